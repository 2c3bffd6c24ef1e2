// Shows one of the weak, medium and strong markers for the password typed so far.
function EvalPwd(password, weakId, mediumId, strongId) {
	var score = 0;
	if (password.length >= 8) score++;
	if (password.length >= 12) score++;
	if (/[a-z]/.test(password) && /[A-Z]/.test(password)) score++;
	if (/[0-9]/.test(password)) score++;
	if (/[^a-zA-Z0-9]/.test(password)) score++;
	var level = password.length == 0 ? '' : score <= 2 ? weakId : score <= 3 ? mediumId : strongId;
	var ids = [weakId, mediumId, strongId];
	for (var i = 0; i < ids.length; i++) {
		var marker = document.getElementById(ids[i]);
		if (marker) marker.style.display = ids[i] == level ? '' : 'none';
	}
}
