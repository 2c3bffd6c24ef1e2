// Functions the pages and controls call.
var onLoadFunctions = [];
function addOnLoad(f) { onLoadFunctions.push(f); }
window.onload = function () { for (var i = 0; i < onLoadFunctions.length; i++) onLoadFunctions[i](); };

// Debug output, silent unless the page defines a console.
function $D(message) { if (window.console) window.console.log(message); }

// Enter in a text box posts the page back without clicking a button, so the box's TextChanged runs.
function textBoxPostBack(id, e) {
	e = e || window.event;
	if (e.keyCode == 13) {
		document.getElementById(id).form.submit();
		if (e.preventDefault) e.preventDefault();
		return false;
	}
	return true;
}

// Enter in a text box clicks the given button.
function defaultButton(button, e) {
	if ((e || window.event).keyCode == 13) {
		if (typeof button == 'string') button = document.getElementById(button);
		button.click();
		return false;
	}
	return true;
}

function CollapseNewDialog(collapsedTableId, dialogTableId) {
	document.getElementById(collapsedTableId).style.display = '';
	document.getElementById(dialogTableId).style.display = 'none';
}

function ExpandNewDialog(collapsedTableId, dialogTableId) {
	document.getElementById(collapsedTableId).style.display = 'none';
	document.getElementById(dialogTableId).style.display = '';
	AjaxFunction('0');
}

// Remembers whether the home page's folder dialog is collapsed.
function AjaxFunction(collapsed) {
	var request = new XMLHttpRequest();
	request.open('GET', 'CollapseExpand.aspx?HomeFolderDialog=' + collapsed, true);
	request.send(null);
}

function SetDescriptionText(text) {
	var div = document.getElementById('DescriptionDiv');
	if (div) div.innerHTML = text;
}

function UnmaskPassword(labelId, value, callerId) {
	document.getElementById(labelId).innerHTML = value;
	document.getElementById(callerId).childNodes[0].setAttribute('src', 'images/lock_small_opened.gif');
}

function MaskPassword(labelId, callerId) {
	document.getElementById(labelId).innerHTML = '********';
	document.getElementById(callerId).childNodes[0].setAttribute('src', 'images/lock_small.gif');
}

function updateCounter(textBox, maxLength) {
	var counter = document.getElementById(textBox.id + '_counter');
	if (textBox.value.length > maxLength) textBox.value = textBox.value.substring(0, maxLength);
	if (counter) counter.innerHTML = maxLength - textBox.value.length;
}

function convertToXmlFromEncoded(text) {
	var area = document.createElement('textarea');
	area.innerHTML = text;
	return area.value;
}

function focusTextBox(id) {
	var textBox = document.getElementById(id);
	if (textBox && textBox.focus) textBox.focus();
}
