/*
 * Defines the shared frame for extractors that write database object scripts to files. Subclasses
 * supply one step per object kind plus Initialize. Extract runs the eight steps in a fixed order,
 * announcing each kind through ExtractionTypeObjectStart before it and None after the last. The
 * boolean switches record which kinds a caller wants: GetListOfObjectsToExtract turns them into an
 * ordered list and SetKilling clears them all. Subclasses can report single objects through
 * OnObjectExtrationBegin, whose handlers may veto the object, and OnObjectExtrationFinished. They
 * can write output through CheckDirectory and Write, both of which pass paths through LocalPath
 * first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace CylaVo.SqlScriptExtractor.Extractor
{
    /// <summary>
    /// Codes of the different type of objects for informing about the extraction progress.
    /// </summary>
    public enum DatabaseObjectsTypes
    {
        /// <summary>
        /// Extract announces Tables through ForeignKeys in this declaration order, then None to
        /// mark the end. Values are numbered by position (Tables is 0, None is 8), so inserting a
        /// member earlier shifts every later number.
        /// </summary>
        Tables,
        StoredProcedures,
        Views,
        Triggers,
        Functions,
        Indexes,
        Checks,
        ForeignKeys,
        /// <summary>
        /// None is the type of event arguments built without parameters, and it is the end marker
        /// Extract raises after ForeignKeys.
        /// </summary>
        None,
        Assemblies,
        AssembliesSources,
        Defaults,
        Rules,
        Synonyms,
        Aggregates,
        DataTypes,
        Types,
        XmlSchemaCollections,
        Roles,
        Schemas,
        Users,
    }

    /// <summary>
    /// Arguments for the event passed by object extractor.
    /// </summary>
    public class ExtractorEventArgs : EventArgs
    {
        #region Private variables
        /// <summary>
        /// These start as empty, None and false, which is what the public parameterless constructor
        /// leaves them at; only the internal constructor sets name, type and system flag.
        /// </summary>
        private string _strObjectName = string.Empty;
        private DatabaseObjectsTypes _enumDatabaseObjectType = DatabaseObjectsTypes.None;
        private bool _blnCancel = false;
        #endregion Private variables

        #region Public Properties
        /// <summary>
        /// Name of the object whom wants to extract
        /// </summary>
        public string ObjectName
        {
            get { return _strObjectName; }
        }
        /// <summary>
        /// Code of the type of object
        /// </summary>
        public DatabaseObjectsTypes DatabaseObjectType
        {
            get { return _enumDatabaseObjectType; }
        }
        /// <summary>
        /// Ask to cancel the extraction of the object
        /// </summary>
        public bool Cancel
        {
            get { return _blnCancel; }
            // Cancel is the only writable member, so a handler of ObjectExtractionBegin reports
            // its decision by setting it. OnObjectExtrationBegin reads it after all handlers have
            // run, so with several handlers the last value written wins.
            set { _blnCancel = value; }
        }
        /// <summary>
        /// Say to know if the object is a system object which be not extracted
        /// </summary>
        public bool IsSystemObject
        {
            get { return _blnIsSystemObject; }
        }
        #endregion Public Properties
        #region Private variables
        /// <summary>
        /// Belongs with the fields above even though it is declared here; only the internal
        /// constructor fills it.
        /// </summary>
        private bool _blnIsSystemObject = false;
        #endregion Private variables

        /// <summary>
        /// Constructor by default.
        /// </summary>
        public ExtractorEventArgs() { }

        /// <summary>
        /// Constructor for initialize the event's properties with parameters.
        /// Can't be use by an external class
        /// </summary>
        internal ExtractorEventArgs(string objectName, DatabaseObjectsTypes datebaseObjectType, bool isSystemObject)
        {
            _strObjectName = objectName;
            _enumDatabaseObjectType = datebaseObjectType;
            _blnIsSystemObject = isSystemObject;
        }
    }

    /// <summary>
    /// Base for all object extractor.
    /// </summary>
    public abstract class ExtractorBase
    {
        #region Private variables

        /// <summary>
        /// Every kind starts switched on except system objects. Private switches are read back
        /// through the public properties and GetListOfObjectsToExtract; Extract calls every step
        /// whatever their values.
        /// </summary>
        private bool _blnTables = true;
        private bool _blnStoredProcedures = true;
        private bool _blnViews = true;
        private bool _blnTriggers = true;
        private bool _blnFunctions = true;
        private bool _blnIndexes = true;
        private bool _blnChecks = true;
        private bool _blnForeignKeys = true;
        private bool _blnSytemObjects = false;

        /// <summary>
        /// Protected so subclasses can read the settings given to the constructors. Which ones are
        /// filled depends on the constructor used, and the rest stay empty strings.
        /// </summary>
        protected string _strDirectoryOutput = string.Empty;
        protected string _strDatabaseName = string.Empty;
        protected string _strLogin = string.Empty;
        protected string _strPassword = string.Empty;
        protected string _strConnectionString = string.Empty;
        protected string _strServerInstance = string.Empty;

        #endregion Private variables


        #region Protected abstracts methods

        protected abstract void ExtractScriptTables();
        protected abstract void ExtractScriptStoredProcedures();
        protected abstract void ExtractScriptViews();
        protected abstract void ExtractScriptTriggers();
        protected abstract void ExtractScriptFunctions();
        protected abstract void ExtractScriptIndexes();
        protected abstract void ExtractScriptChecks();
        protected abstract void ExtractScriptForeignKeys();
        /// <summary>
        /// Declared for subclasses, but nothing in this class calls Initialize.
        /// </summary>
        protected abstract void Initialize();
        #endregion Protected abstracts methods

        #region Public Properties
        public bool Tables
        {
            get { return _blnTables; }
            set { _blnTables = value; }
        }
        public bool StoredProcedures
        {
            get { return _blnStoredProcedures; }
            set { _blnStoredProcedures = value; }
        }
        public bool Views
        {
            get { return _blnViews; }
            set { _blnViews = value; }
        }
        public bool Triggers
        {
            get { return _blnTriggers; }
            set { _blnTriggers = value; }
        }
        public bool Functions
        {
            get { return _blnFunctions; }
            set { _blnFunctions = value; }
        }
        public bool Indexes
        {
            get { return _blnIndexes; }
            set { _blnIndexes = value; }
        }
        public bool Checks
        {
            get { return _blnChecks; }
            set { _blnChecks = value; }
        }
        public bool ForeignKeys
        {
            get { return _blnForeignKeys; }
            set { _blnForeignKeys = value; }
        }
        public string DirectoryOutput
        {
            get { return _strDirectoryOutput; }
            set { _strDirectoryOutput = value; }
        }
        public string DatabaseName
        {
            get { return _strDatabaseName; }
            set { _strDatabaseName = value; }
        }
        /// <summary>
        /// Only sets the system-object switch; GetListOfObjectsToExtract leaves it out of its list
        /// and SetKilling clears it.
        /// </summary>
        public bool SytemObjects
        {
            get { return _blnSytemObjects; }
            set { _blnSytemObjects=value; }
        }
        #endregion Public Properties

        #region Constructors and Destructors

        protected ExtractorBase() { }

        /// <summary>
        /// Server-based form: leaves login, password and connection string empty. Chaining to
        /// this() runs the protected constructor, which adds nothing beyond the field initializers.
        /// </summary>
        public ExtractorBase(string directoryOutput, string dbName, string serverInstance
            ) : this()
        {
            _strDirectoryOutput = directoryOutput;
            _strDatabaseName = dbName;

            _strServerInstance = serverInstance;
        }

        /// <summary>
        /// The three-argument form runs first and sets directory, database and server; this body
        /// then adds login and password.
        /// </summary>
        public ExtractorBase(string directoryOutput, string dbName, string serverInstance,
            string login, string password
            ) : this(directoryOutput, dbName, serverInstance)
        {
            _strLogin = login;
            _strPassword = password;
        }

        /// <summary>
        /// Connection-string form: it does not chain to the other constructors, so database name,
        /// server, login and password stay empty unless DatabaseName is set afterwards.
        /// </summary>
        public ExtractorBase(string directoryOutput, string connectionString
            )
        {
            _strDirectoryOutput = directoryOutput;

            _strConnectionString = connectionString;

        }

        #endregion Constructors and Destructors

        #region Public Methods

        /// <summary>
        /// Allow the thread to extract object
        /// </summary>
        public virtual void Extract()
        {
            // Each step is announced before it runs. If a step throws ThreadInterruptedException,
            // the catch below ends Extract quietly, so later steps and the closing None are
            // skipped. Any other exception is not handled here and reaches the caller.
            try
            {

                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.Tables);
                }
                ExtractScriptTables();
                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.StoredProcedures);
                }
                ExtractScriptStoredProcedures();
                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.Views);
                }
                ExtractScriptViews();
                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.Triggers);
                }
                ExtractScriptTriggers();
                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.Functions);
                }
                ExtractScriptFunctions();
                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.Indexes);
                }
                ExtractScriptIndexes();
                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.Checks);
                }
                ExtractScriptChecks();
                if (this.ExtractionTypeObjectStart != null)
                {
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.ForeignKeys);
                }
                ExtractScriptForeignKeys();
                if (this.ExtractionTypeObjectStart != null)
                {
                    // None tells listeners that all eight steps have returned.
                    this.ExtractionTypeObjectStart(DatabaseObjectsTypes.None);
                }
            }
            catch (System.Threading.ThreadInterruptedException)
            {
            }

        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Create the directory path if it not exist
        /// </summary>
        /// <param name="directoryPath">path of directory we want to check the existing</param>
        protected void CheckDirectory(string directoryPath)
        {
            // The path is converted first so that the existence check and the creation see the
            // same path; Directory.CreateDirectory also builds any missing parent folders.
            directoryPath = LocalPath(directoryPath);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }

        /// <summary>
        /// Write the file contents
        /// </summary>
        /// <param name="script">String collections for the files contents</param>
        /// <param name="file">path of file for the spool of script</param>
        protected void Write(StringCollection script, string file)
        {
            // File.CreateText creates the file or overwrites an existing one, so each call
            // replaces earlier content. Its folder must already exist, which CheckDirectory can
            // ensure beforehand.
            using (StreamWriter writer = File.CreateText(LocalPath(file)))
            {
                // Every entry is followed by its own GO line, so a collection of "A" and "B" gives
                // four lines: A, GO, B, GO. An empty collection gives an empty file.
                foreach (string strLine in script)
                {
                    writer.WriteLine(strLine);
                    writer.WriteLine("GO");
                }
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Paths are built with backslashes; this turns them into paths of the running system, where
        /// the separator may be another character.
        /// </summary>
        /// <param name="path">path built with backslashes between folders</param>
        protected static string LocalPath(string path)
        {
            // Where the separator is a backslash, the path comes back unchanged. Where it is '/',
            // "out\Tables\t.sql" becomes "out/Tables/t.sql". A null path throws
            // NullReferenceException.
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        #endregion Protected Methods

        #region Killing extraction

        /// <summary>
        /// Set the attributes for killing the extraction.
        /// Used when the user press the stop button
        /// </summary>
        public virtual void SetKilling()
        {
            // Clears every switch, including system objects, so a later GetListOfObjectsToExtract
            // returns an empty list; Extract itself does not read these fields.
            _blnChecks = false;
            _blnForeignKeys = false;
            _blnFunctions = false;
            _blnIndexes = false;
            _blnStoredProcedures = false;
            _blnSytemObjects = false;
            _blnTables = false;
            _blnTriggers = false;
            _blnViews = false;
        }

        #endregion Killing extraction

        #region Database Objects Extraction
        /// <summary>
        /// In function of the extractor's attributes, create a collection of database object code's type needed to extract.
        /// Use list instead of StringCollection for a question of performance.
        /// </summary>
        /// <returns>Collection of database object code's type</returns>
        public virtual List<DatabaseObjectsTypes> GetListOfObjectsToExtract()
        {
            // Kinds are added in the same order Extract runs them, and the system-object switch is
            // not included. With only Tables and Views on, the result is [Tables, Views]; with
            // every switch off it is an empty list, not null.
            List<DatabaseObjectsTypes> listOfObjectsToExtract = new List<DatabaseObjectsTypes>();
            if (_blnTables)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.Tables);
            }
            if (_blnStoredProcedures)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.StoredProcedures);
            }
            if (_blnViews)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.Views);
            }
            if (_blnTriggers)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.Triggers);
            }
            if (_blnFunctions)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.Functions);
            }
            if (_blnIndexes)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.Indexes);
            }
            if (_blnChecks)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.Checks);
            }
            if (_blnForeignKeys)
            {
                listOfObjectsToExtract.Add(DatabaseObjectsTypes.ForeignKeys);
            }
            return listOfObjectsToExtract;
        }
        #endregion Database Objects Extraction

        #region Events
        /// <summary>
        /// ObjectExtractionBegin lets listeners skip one object, ObjectExtractionFinished reports
        /// one object done, and ExtractionTypeObjectStart reports that a new kind begins.
        /// </summary>
        public event delOnExtractionBegin ObjectExtractionBegin;
        public event delOnExtractionFinished ObjectExtractionFinished;
        public event delExtractionTypeObjectStart ExtractionTypeObjectStart;

        public delegate void delExtractionTypeObjectStart(DatabaseObjectsTypes databaseObjectType);
        public delegate void delOnExtractionBegin(ExtractorEventArgs args);
        public delegate void delOnExtractionFinished(string objectName, DatabaseObjectsTypes databaseObjectType);
        #endregion Events

        #region Protected Methods For Raising Events
        /// <summary>
        /// Returns whether extraction of the object may go on. With no listener it is true;
        /// otherwise it is the inverse of Cancel after the handlers ran. The arguments object is
        /// built only when someone listens.
        /// </summary>
        protected bool OnObjectExtrationBegin(string objectName, DatabaseObjectsTypes databaseObjectType, bool isSystemObject)
        {
            ExtractorEventArgs args = null;
            if (this.ObjectExtractionBegin != null)
            {
                args = new ExtractorEventArgs(objectName, databaseObjectType, isSystemObject);
                this.ObjectExtractionBegin(args);
                return !args.Cancel;
            }
            return true;
        }

        protected void OnObjectExtrationFinished(string objectName, DatabaseObjectsTypes databaseObjectType)
        {
            if (this.ObjectExtractionFinished != null)
            {
                this.ObjectExtractionFinished(objectName, databaseObjectType);
            }
        }

        /// <summary>
        /// Rise the event when we start extraction a user object type
        /// </summary>
        /// <param name="databaseObjectType">The code of object's type</param>
        protected void OnExtractionTypeObjectStart(DatabaseObjectsTypes databaseObjectType)
        {
            // Same null check as in Extract: raising an event with no subscriber would throw
            // NullReferenceException.
            if (this.ExtractionTypeObjectStart != null)
            {
                this.ExtractionTypeObjectStart(databaseObjectType);
            }
        }

        #endregion Protected Methods For Raising Events
    }
}
