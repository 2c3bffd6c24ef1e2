// A modal pop-up holding a page in an iframe over a mask.
function showPopWin(url, width, height, returnFunc, showCloseBox) {
	var mask = document.createElement('div');
	mask.id = 'popupMask';
	var container = document.createElement('div');
	container.id = 'popupContainer';
	container.style.width = width + 'px';
	container.style.height = height + 'px';
	container.style.left = Math.max(0, (getViewportWidth() - width) / 2) + 'px';
	container.style.top = Math.max(0, (getViewportHeight() - height) / 2) + 'px';
	container.innerHTML = '<iframe id="popupFrame" src="' + url + '" width="100%" height="100%" frameborder="0"></iframe>';
	document.body.appendChild(mask);
	document.body.appendChild(container);
}

function hidePopWin() {
	var ids = ['popupContainer', 'popupMask'];
	for (var i = 0; i < ids.length; i++) {
		var element = document.getElementById(ids[i]);
		if (element) element.parentNode.removeChild(element);
	}
}
