-- Kinds of remote accounts whose passwords the vault can change, and the fields each needs
-- (a template's fields are mapped to them by tbSecretField.PasswordTypeFieldId).
CREATE TABLE tbPasswordType (
	PasswordTypeId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Name VARCHAR(255) NOT NULL
);

CREATE TABLE tbPasswordTypeField (
	PasswordTypeFieldId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	PasswordTypeId INT NOT NULL,
	Name VARCHAR(255) NOT NULL,
	FOREIGN KEY (PasswordTypeId) REFERENCES tbPasswordType (PasswordTypeId)
);

INSERT INTO tbPasswordType (PasswordTypeId, Name) VALUES
	(1, 'Active Directory Account'),
	(2, 'Windows Local Account');

INSERT INTO tbPasswordTypeField (PasswordTypeId, Name) VALUES
	(1, 'domain'), (1, 'username'), (1, 'password'),
	(2, 'machine'), (2, 'username'), (2, 'password');
