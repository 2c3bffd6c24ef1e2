// Logs the user out after the given minutes without activity on the page.
var logoutTimer = null;
function setLogoutTimeout(minutes) {
	var reset = function () {
		if (logoutTimer) window.clearTimeout(logoutTimer);
		logoutTimer = window.setTimeout(function () { location.href = 'logouttimeoutexpired.aspx'; }, minutes * 60000);
	};
	document.onkeydown = reset;
	document.onmousedown = reset;
	reset();
}
