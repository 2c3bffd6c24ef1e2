CREATE TABLE tbFolder (
	FolderId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	FolderName VARCHAR(255) NOT NULL,
	ParentFolderId INT NULL,
	OrganizationId INT NOT NULL
);

CREATE TABLE tbSecret (
	SecretId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SecretName VARCHAR(4000) NOT NULL,
	SecretTypeId INT NOT NULL,
	FolderId INT NOT NULL DEFAULT 0,
	Active BOOL NOT NULL DEFAULT 1,
	AutoChangeOnExpiration BOOL NOT NULL DEFAULT 0,
	Created DATETIME NOT NULL,
	ExpiredFieldChangedDate DATETIME NOT NULL,
	OutOfSyncDate DATETIME NULL,
	FOREIGN KEY (SecretTypeId) REFERENCES tbSecretType (SecretTypeId)
);

CREATE TABLE tbSecretItem (
	SecretItemId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SecretId INT NOT NULL,
	SecretFieldId INT NOT NULL,
	ItemValue VARCHAR(8000) CHARACTER SET ascii NOT NULL,
	FOREIGN KEY (SecretId) REFERENCES tbSecret (SecretId) ON DELETE CASCADE,
	FOREIGN KEY (SecretFieldId) REFERENCES tbSecretField (SecretFieldId) ON DELETE CASCADE
);

-- Every value a field was given (SecretItemId) and every name the secret had (SecretItemId NULL), encrypted.
CREATE TABLE tbSecretItemHistory (
	SecretItemHistoryId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SecretId INT NOT NULL,
	SecretItemId INT NULL,
	Date DATETIME NOT NULL,
	NewValue VARCHAR(8000) CHARACTER SET ascii NOT NULL,
	FOREIGN KEY (SecretId) REFERENCES tbSecret (SecretId) ON DELETE CASCADE,
	FOREIGN KEY (SecretItemId) REFERENCES tbSecretItem (SecretItemId) ON DELETE CASCADE
);

CREATE TABLE tbSecretAudit (
	SecretAuditId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	SecretId INT NOT NULL,
	UserId INT NOT NULL,
	Action VARCHAR(50) NOT NULL,
	DateRecorded DATETIME NOT NULL,
	FOREIGN KEY (SecretId) REFERENCES tbSecret (SecretId) ON DELETE CASCADE
);

CREATE TABLE tbSecretFavorite (
	UserId INT NOT NULL,
	SecretId INT NOT NULL,
	PRIMARY KEY (UserId, SecretId),
	FOREIGN KEY (SecretId) REFERENCES tbSecret (SecretId) ON DELETE CASCADE
);

-- What the members of a group may do with a secret.
CREATE TABLE tbSecretPermission (
	SecretId INT NOT NULL,
	GroupId INT NOT NULL,
	CanView BOOL NOT NULL DEFAULT 0,
	CanEdit BOOL NOT NULL DEFAULT 0,
	CanShare BOOL NOT NULL DEFAULT 0,
	PRIMARY KEY (SecretId, GroupId),
	FOREIGN KEY (SecretId) REFERENCES tbSecret (SecretId) ON DELETE CASCADE
);
