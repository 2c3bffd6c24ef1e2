-- What the members of a group may do with the secrets of a folder.
CREATE TABLE tbFolderPermission (
	FolderId INT NOT NULL,
	GroupId INT NOT NULL,
	CanView BOOL NOT NULL DEFAULT 0,
	CanEdit BOOL NOT NULL DEFAULT 0,
	CanShare BOOL NOT NULL DEFAULT 0,
	PRIMARY KEY (FolderId, GroupId),
	FOREIGN KEY (FolderId) REFERENCES tbFolder (FolderId) ON DELETE CASCADE
);

-- Whether the folder dialog on Home is collapsed for the user.
ALTER TABLE tbUser ADD HomeFolderDialogCollapsed BOOL NOT NULL DEFAULT 0;
