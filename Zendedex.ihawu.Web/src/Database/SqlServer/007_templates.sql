CREATE TABLE tbSecretType (
	SecretTypeId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Name VARCHAR(255) NOT NULL,
	SecretTypeDescription VARCHAR(2000) NULL,
	Active BOOL NOT NULL DEFAULT 1,
	OrganizationId INT NOT NULL,
	NamePattern VARCHAR(255) NULL,
	NamePatternErrorMessage VARCHAR(255) NULL,
	ExpirationFieldId INT NULL,
	ExpirationDays INT NOT NULL DEFAULT 0,
	SecretNameHistoryLength INT NOT NULL DEFAULT 0,
	PasswordTypeId INT NULL,
	PasswordTypeReady BOOL NOT NULL DEFAULT 0
);

CREATE TABLE tbSecretField (
	SecretFieldId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SecretTypeId INT NOT NULL,
	SecretFieldName VARCHAR(255) NOT NULL,
	SecretFieldDisplayName VARCHAR(255) NOT NULL,
	SecretFieldDescription VARCHAR(2000) NULL,
	SortOrder INT NOT NULL DEFAULT 0,
	Required BOOL NOT NULL DEFAULT 0,
	MustEncrypt BOOL NOT NULL DEFAULT 1,
	DataType VARCHAR(50) NOT NULL DEFAULT 'string',
	IsPassword BOOL NOT NULL DEFAULT 0,
	IsUrl BOOL NOT NULL DEFAULT 0,
	IsNotes BOOL NOT NULL DEFAULT 0,
	IsIndexable BOOL NOT NULL DEFAULT 0,
	HistoryLength INT NOT NULL DEFAULT 2147483647,
	GeneratePasswordLength INT NOT NULL DEFAULT 12,
	GeneratePasswordCharacterSet VARCHAR(255) NOT NULL DEFAULT '',
	PasswordTypeFieldId INT NULL,
	FOREIGN KEY (SecretTypeId) REFERENCES tbSecretType (SecretTypeId) ON DELETE CASCADE
);

INSERT INTO tbSecretType (SecretTypeId, Name, SecretTypeDescription, OrganizationId) VALUES
	(1, 'Web Password', 'A login to a web site.', 1),
	(2, 'Windows Account', 'A Windows user account.', 1);

INSERT INTO tbSecretField (SecretTypeId, SecretFieldName, SecretFieldDisplayName, SecretFieldDescription, SortOrder, IsPassword, IsUrl, IsNotes, IsIndexable) VALUES
	(1, 'URL', 'URL', 'The address of the web site.', 1, 0, 1, 0, 1),
	(1, 'Username', 'Username', 'The user name on the web site.', 2, 0, 0, 0, 1),
	(1, 'Password', 'Password', 'The password on the web site.', 3, 1, 0, 0, 0),
	(1, 'Notes', 'Notes', 'Any additional notes.', 4, 0, 0, 1, 1),
	(2, 'Machine', 'Machine', 'The computer or domain of the account.', 1, 0, 0, 0, 1),
	(2, 'Username', 'Username', 'The user name of the account.', 2, 0, 0, 0, 1),
	(2, 'Password', 'Password', 'The password of the account.', 3, 1, 0, 0, 0),
	(2, 'Notes', 'Notes', 'Any additional notes.', 4, 0, 0, 1, 1);
