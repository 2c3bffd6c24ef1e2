CREATE TABLE tbPreference (
	PreferenceId INT NOT NULL PRIMARY KEY,
	PreferenceCode VARCHAR(100) NOT NULL
);

-- Until 005_users.sql, which owns it, creates it first.
CREATE TABLE IF NOT EXISTS tbAuditUser (
	AuditUserId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserId INT NOT NULL,
	UserIdAffected INT NOT NULL,
	Action VARCHAR(50) NOT NULL,
	DateRecorded DATETIME NOT NULL,
	IpAddress VARCHAR(50) NULL,
	Notes VARCHAR(1000) NULL
);

INSERT INTO tbPreference (PreferenceId, PreferenceCode) VALUES (1, 'MaskFieldsMarkedAsPasswords'), (2, 'SendEmailAlerts');
