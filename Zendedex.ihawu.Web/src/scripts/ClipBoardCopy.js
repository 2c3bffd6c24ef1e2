function copyToClipboardNoMinimize(text) {
	var area = document.createElement('textarea');
	area.value = text;
	document.body.appendChild(area);
	area.select();
	document.execCommand('copy');
	document.body.removeChild(area);
}

function copyToClipboard(text) {
	copyToClipboardNoMinimize(text);
}
