CREATE TABLE tbPreference (
	PreferenceId INT NOT NULL PRIMARY KEY,
	PreferenceCode VARCHAR(100) NOT NULL
);

INSERT INTO tbPreference (PreferenceId, PreferenceCode) VALUES (1, 'MaskFieldsMarkedAsPasswords'), (2, 'SendEmailAlerts');
