/*
 * Base class for parsers that turn an input file into import folders, secret templates and
 * secrets, gathered into an ImportFile or its XML form. The caller sets options through setFolder
 * and useSuppliedFolders, then calls Init. Init builds the templates, resolves the supplied folder
 * into DefinedRootFolder, and loads the subclass's records. The caller then calls
 * processNextSecretAndFolder while Next is true, and finally reads GetImportFile or GetAsXml.
 * Folders, SecretTypes and Secrets are the shared state that subclasses fill and the export
 * methods read.
 */
using System;
using System.Collections.Generic;
using Zendedex.ihawu.Business.Import;
using Zendedex.ihawu.Business.SecretDesigner;
using Zendedex.ihawu.Business.SecretTypeDesigner;

namespace Importer
{
    public abstract class FileParserBase
    {
        protected readonly string _filePath;
        /// <summary>
        /// Target folder supplied by the caller; setFolder rewrites it as backslash-separated
        /// segments, and null or empty means secrets go to the root.
        /// </summary>
        protected string _folder;
        /// <summary>
        /// Set through useSuppliedFolders; false until that method is called.
        /// </summary>
        protected bool _useGroupAsFolders;

        /// <summary>
        /// Keyed by the full backslash-joined path, so each folder path is stored once however many
        /// secrets refer to it; processFolder is what adds entries.
        /// </summary>
        protected Dictionary<string, ImportFolder> Folders;
        protected List<SecretType> SecretTypes;
        protected List<ImportSecret> Secrets;
        /// <summary>
        /// Assigned by Init: the folder for _folder, or RootFolder when _folder is null or empty,
        /// so it is not null once Init has run.
        /// </summary>
        protected ImportFolder DefinedRootFolder;

        public abstract IList<string> VerifyFileContents(bool ignore);
        public abstract int TotalCount { get; }
        /// <summary>
        /// Tells whether another record is waiting for processNextSecretAndFolder; callers loop on
        /// it after Init.
        /// </summary>
        public abstract bool Next { get; }
        public abstract void processNextSecretAndFolder();
        protected abstract void processSecretTypes();
        protected abstract void _init();

        #region constructors

        public FileParserBase(string filePath, string folder = null)
        {
            _filePath = filePath;
            _folder = folder;
            _useGroupAsFolders = false;

            Folders = new Dictionary<string, ImportFolder>();
            SecretTypes = new List<SecretType>();
            Secrets = new List<ImportSecret>();
        }

        #endregion constructors

        #region properties

        public ImportFolder RootFolder
        {
            // A new instance with empty name and path on every read, standing for the import root;
            // it is never added to Folders.
            get { return new ImportFolder {FolderName = "", FolderPath = ""}; }
        }

        #endregion properties

        #region export

        /// <summary>
        /// Returns all the folders and secrets as an xml string
        /// </summary>
        /// <returns></returns>
        public virtual string GetAsXml()
        {
            return ImportFile.ToXml(GetImportFile());
        }

        /// <summary>
        /// Returns the all folders and secrets as a importFile
        /// </summary>
        /// <returns></returns>
        public virtual ImportFile GetImportFile()
        {
            ImportFile importFile = new ImportFile();
            importFile.SecretTemplates.SecretTemplates = SecretTypes;
            importFile.Secrets.Secrets = Secrets;
            // One entry per distinct folder path collected in Folders.
            importFile.Folders.Folders = new List<ImportFolder>(Folders.Values);
            return importFile;
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Returns an importFolder that matches the path supplied.
        /// If the folder path is not present, create the folder and sub folders.
        /// </summary>        
        ///         
        /// <param name="secretFolderName"></param>
        /// <param name="useDefinedRootFolder"></param>
        /// <returns></returns>
        protected virtual ImportFolder processFolder(string secretFolderName, bool useDefinedRootFolder = true)
        {
            // An empty name adds no folders and maps to the supplied folder when one was set and
            // allowed, otherwise to the root.
            if (string.IsNullOrEmpty(secretFolderName))
            {
                if (useDefinedRootFolder && !string.IsNullOrEmpty(_folder))
                {
                    return DefinedRootFolder;
                }
                return RootFolder;
            }

            // The appended separator only yields an empty last segment, which the loop below
            // skips.
            string folderPath = secretFolderName + "\\";
            var folderPathString = "";
            var useSeperator = false;

            // Init passes false because DefinedRootFolder is not yet set at that point; a call
            // with true and a non-empty name reads DefinedRootFolder.FolderPath, so it must come
            // after Init.
            if (useDefinedRootFolder && !string.IsNullOrEmpty(DefinedRootFolder.FolderPath))
            {
                folderPathString = DefinedRootFolder.FolderPath;
                useSeperator = true;
            }

            var folderName = "";
            var subFolders = folderPath.Split(new[] { '\\', '/' });
            // Each segment extends the path and registers it, e.g. root "Imports" and name "a/b"
            // add "Imports\a" and "Imports\a\b", and the result has name "b" and path
            // "Imports\a\b".
            foreach (var folder in subFolders)
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    folderName = folder;

                    if (useSeperator)
                    {
                        folderPathString = folderPathString + "\\";
                    }
                    useSeperator = true;

                    folderPathString = folderPathString + folder;

                    if (!string.IsNullOrEmpty(folderPathString) && !Folders.ContainsKey(folderPathString))
                    {
                        Folders.Add(folderPathString, new ImportFolder { FolderName = folderName, FolderPath = folderPathString });
                    }
                }
            }
            // A fresh object with the same name and path as the last registered entry, rather than
            // the instance stored in Folders.
            return new ImportFolder { FolderName = folderName, FolderPath = folderPathString };
        }

        public void setFolder(string folder)
        {
            _folder = folder;
            // Empty segments are dropped and both slash kinds become backslashes, e.g. "/a//b/"
            // becomes "a\b"; this must happen before Init to shape DefinedRootFolder.
            if (!string.IsNullOrEmpty(folder))
            {
                //normalize the folder path.
                var folders = folder.Split(new[] { '/', '\\' });
                var normalized = new System.Text.StringBuilder();
                bool useSeperator = false;
                foreach (var fldr in folders)
                {
                    if (!string.IsNullOrEmpty(fldr))
                    {
                        if (useSeperator)
                        {
                            normalized.Append("\\");
                        }
                        useSeperator = true;
                        normalized.Append(fldr);
                    }
                }
                _folder = normalized.ToString();
            }
        }

        /// <summary>
        /// If true the importFolders will be based on the "Group" attribute
        /// of the cvs file.  If not just import into the supplied folder 
        /// </summary>
        /// <param name="useFolders"></param>
        public void useSuppliedFolders(bool useFolders)
        {
            _useGroupAsFolders = useFolders;
        }

        /// <summary>
        /// Returns the text after the last slash or backslash, e.g. "a\b" gives "b" and "a\b\"
        /// gives an empty string.
        /// </summary>
        protected string getFolderName(string folder)
        {
            var tokens = folder.Split(new[] {'\\', '/'});
            return tokens[tokens.Length - 1];
        }

        /// <summary>
        /// Templates come first, then the root folder, then the subclass's _init, so the records
        /// are loaded only after both are ready.
        /// </summary>
        public void Init()
        {
            processSecretTypes();
            DefinedRootFolder = processFolder(_folder, false);
            _init();
        }

        #endregion helper methods

        public static string XmlDateTimeToString(string xmlDate)
        {
            if (string.IsNullOrEmpty(xmlDate))
                return "";

            // Parsed with DateTime.Parse and written as a 12-hour time with an AM/PM designator;
            // text that cannot be parsed throws.
            return DateTime.Parse(xmlDate).ToString("yyyy-MM-dd hh:mm:ss tt");
        }

        public virtual List<ImportSecret> GetSecrets()
        {
            return Secrets;
        }
    }
}
