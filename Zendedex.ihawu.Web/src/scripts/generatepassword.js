// A generated password replaces a typed one only when the user agrees.
function GeneratePasswordPrompt(id) {
	var textBox = document.getElementById(id);
	return textBox == null || textBox.value.length == 0 || confirm('Replace the current password with a generated one?');
}
