// Size of the browser window, for placing the pop-up.
function getViewportHeight() { return window.innerHeight || document.documentElement.clientHeight; }
function getViewportWidth() { return window.innerWidth || document.documentElement.clientWidth; }
