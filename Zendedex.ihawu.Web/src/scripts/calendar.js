// The date fields are plain text boxes (see the eWorld.UI stand-in); no script is needed.
