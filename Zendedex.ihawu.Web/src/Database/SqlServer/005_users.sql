CREATE TABLE tbUserType (
	Code CHAR(1) NOT NULL PRIMARY KEY,
	Description VARCHAR(50) NOT NULL
);

CREATE TABLE tbAuditUser (
	AuditUserId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserId INT NULL,
	UserIdAffected INT NOT NULL,
	Action VARCHAR(50) NOT NULL,
	DateRecorded DATETIME NOT NULL,
	IpAddress VARCHAR(50) NULL,
	Notes TEXT NULL
);

INSERT INTO tbUserType (Code, Description) VALUES ('A', 'Administrator');
INSERT INTO tbUserType (Code, Description) VALUES ('U', 'User');
