CREATE TABLE tbDatabaseScript (
	ScriptName VARCHAR(200) NOT NULL PRIMARY KEY,
	Applied DATETIME NOT NULL
);

CREATE TABLE tbOrganization (
	OrganizationId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	OrganizationName VARCHAR(255) NOT NULL,
	OrganizationCode VARCHAR(50) NOT NULL UNIQUE,
	Created DATETIME NOT NULL
);

CREATE TABLE tbConfiguration (
	ConfigurationId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	OrganizationId INT NOT NULL UNIQUE,
	AllowRememberMe BOOL NOT NULL DEFAULT 1,
	AllowRememberMeMinutes INT NOT NULL DEFAULT 20160,
	AllowAutoComplete BOOL NOT NULL DEFAULT 0,
	AllowLogoutTimeout BOOL NOT NULL DEFAULT 0,
	TimeoutInMinutes INT NOT NULL DEFAULT 30,
	MaxLoginFailures INT NOT NULL DEFAULT 5,
	SmtpServer VARCHAR(255) NOT NULL DEFAULT '',
	FromEmailAddress VARCHAR(255) NOT NULL DEFAULT '',
	AllowSoftwareUpdateChecks BOOL NOT NULL DEFAULT 1,
	AllowToolbarWebService BOOL NOT NULL DEFAULT 1,
	ForceHttps BOOL NOT NULL DEFAULT 0,
	ForcePasswordMasking BOOL NOT NULL DEFAULT 0,
	RequireSymbols BOOL NOT NULL DEFAULT 0,
	RequireLowercase BOOL NOT NULL DEFAULT 0,
	RequireUppercase BOOL NOT NULL DEFAULT 0,
	RequireNumbers BOOL NOT NULL DEFAULT 0,
	MinLength INT NOT NULL DEFAULT 0,
	EnablePasswordChanging BOOL NOT NULL DEFAULT 0,
	EnableActiveDirectoryIntegration BOOL NOT NULL DEFAULT 0,
	AuthenticateAgainstActiveDirectory BOOL NOT NULL DEFAULT 0,
	AllowActiveDirectorySynchronization BOOL NOT NULL DEFAULT 0,
	ActiveDirectorySynchronizationInterval INT NOT NULL DEFAULT 60
);

CREATE TABLE tbUser (
	UserId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	UserName VARCHAR(255) NOT NULL,
	DisplayName VARCHAR(255) NOT NULL,
	EmailAddress VARCHAR(255) NOT NULL DEFAULT '',
	PasswordHash VARCHAR(100) NULL,
	PasswordSalt VARCHAR(100) NULL,
	Enabled BOOL NOT NULL DEFAULT 1,
	TwoFactor BOOL NOT NULL DEFAULT 0,
	UserType CHAR(1) NOT NULL DEFAULT 'U',
	OrganizationId INT NOT NULL,
	DomainId INT NULL,
	UserLcid INT NULL,
	Created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
	LastLogin DATETIME NULL,
	SessionKey VARCHAR(100) NULL,
	PinCode VARCHAR(100) NULL,
	LoginFailures INT NOT NULL DEFAULT 0
);

CREATE TABLE tbUserPreference (
	UserId INT NOT NULL,
	PreferenceId INT NOT NULL,
	PRIMARY KEY (UserId, PreferenceId)
);

CREATE TABLE tbGroup (
	GroupId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	GroupName VARCHAR(255) NOT NULL,
	Enabled BOOL NOT NULL DEFAULT 1,
	IsPersonal BOOL NOT NULL DEFAULT 0,
	Synchronized BOOL NOT NULL DEFAULT 0,
	OrganizationId INT NOT NULL,
	DomainId INT NULL,
	Created DATETIME NOT NULL
);

CREATE TABLE tbUserGroup (
	UserId INT NOT NULL,
	GroupId INT NOT NULL,
	PRIMARY KEY (UserId, GroupId)
);

CREATE TABLE tbIpAddressRange (
	IpAddressRangeId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	Name VARCHAR(255) NOT NULL,
	StartIP VARCHAR(15) NOT NULL,
	EndIP VARCHAR(15) NOT NULL,
	OrganizationId INT NOT NULL
);

CREATE TABLE tbUserIpAddressRange (
	UserId INT NOT NULL,
	IpAddressRangeId INT NOT NULL,
	PRIMARY KEY (UserId, IpAddressRangeId)
);

CREATE TABLE tbDomain (
	DomainId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	DomainName VARCHAR(255) NOT NULL,
	UserName VARCHAR(255) NOT NULL,
	EncryptedPassword VARCHAR(1000) NULL,
	Active BOOL NOT NULL DEFAULT 1,
	ConfigurationId INT NOT NULL
);

CREATE TABLE tbLicense (
	LicenseId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
	LicenseName VARCHAR(255) NOT NULL,
	LicenseKey VARCHAR(50) NOT NULL,
	OrganizationId INT NOT NULL
);

INSERT INTO tbOrganization (OrganizationId, OrganizationName, OrganizationCode, Created) VALUES (1, 'Default', 'DEFAULT', NOW());
INSERT INTO tbConfiguration (OrganizationId) VALUES (1);
