/*
 * Scripts each object of one SQL Server database into its own .sql file under an output folder,
 * using SMO, with one subfolder per object type, and also writes the binary files stored with CLR
 * assemblies. Extract runs the base class's object types first, then each type added here in a
 * fixed order, announcing each one with OnExtractionTypeObjectStart. Every ExtractScript* method
 * follows the same steps: return if its flag is off, call Initialize to get the shared svr and db,
 * walk the matching SMO collection, ask OnObjectExtrationBegin for each object, write its script
 * and report OnObjectExtrationFinished. Initialize resolves the server and database once and keeps
 * them in svr and db for all later calls. The boolean flags both choose which types run and act as
 * a stop signal, because SetKilling clears them and each loop reads its flag again for every
 * object.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using CylaVo.SqlScriptExtractor.Extractor.SQL2005.Properties;
using System.IO;
using System.Data.SqlClient;

namespace CylaVo.SqlScriptExtractor.Extractor.SQL2005
{
    /// <summary>
    /// SMO-based extractor that adds assemblies, defaults, rules, synonyms, aggregates, types, XML
    /// schema collections, roles, schemas and users to the object types handled by the base class.
    /// </summary>
    public sealed class SQL2005Extractor : ExtractorBase
    {
        #region Declarations

        /// <summary>
        /// Stays null until the first Initialize call that reaches a connection branch, and
        /// Initialize uses it as a once-only guard, so it must not be reset while an extraction is
        /// running.
        /// </summary>
        private Server svr;
        /// <summary>
        /// The database whose collections every ExtractScript* method walks; Initialize sets it
        /// together with svr, and all the loops below read it without checking it for null.
        /// </summary>
        private Database db;

        //Data types
        private bool _blnAssemblies = true;
        /// <summary>
        /// Every flag starts true, so a new extractor scripts all types unless the caller clears
        /// some. This flag drives a second pass over db.Assemblies that writes the stored assembly
        /// files instead of scripts, and it is independent of _blnAssemblies.
        /// </summary>
        private bool _blnAssembliesSources = true;
        private bool _blnDefaults = true;
        private bool _blnRules = true;
        private bool _blnSynonyms = true;
        private bool _blnAggregates = true;
        private bool _blnDataTypes = true;
        private bool _blnTypes = true;
        private bool _blnXmlSchemaCollections = true;
        private bool _blnRoles = true;
        private bool _blnSchemas = true;
        private bool _blnUsers = true;


        #endregion

        #region Properties

        /// <summary>
        /// The properties are plain accessors with no checks; setting one to false while extraction
        /// runs has the same effect for that type as SetKilling, because the loops read the flag
        /// again for each object.
        /// </summary>
        public bool Assemblies
        {
            get { return _blnAssemblies; }
            set { _blnAssemblies = value; }
        }
        /// <summary>
        /// May be true while Assemblies is false; the file pass then still runs and writes into
        /// Assemblies\Files without the scripts.
        /// </summary>
        public bool AssembliesSources
        {
            get { return _blnAssembliesSources; }
            set { _blnAssembliesSources = value; }
        }
        public bool Defaults
        {
            get { return _blnDefaults; }
            set { _blnDefaults = value; }
        }
        public bool Rules
        {
            get { return _blnRules; }
            set { _blnRules = value; }
        }
        public bool Synonyms
        {
            get { return _blnSynonyms; }
            set { _blnSynonyms = value; }
        }
        public bool Aggregates
        {
            get { return _blnAggregates; }
            set { _blnAggregates = value; }
        }
        /// <summary>
        /// Maps to db.UserDefinedDataTypes, the alias types, and writes to the DataTypes folder;
        /// Types below is a separate flag for db.UserDefinedTypes.
        /// </summary>
        public bool DataTypes
        {
            get { return _blnDataTypes; }
            set { _blnDataTypes = value; }
        }
        /// <summary>
        /// Maps to db.UserDefinedTypes, the CLR types in SMO, and writes to the Types folder.
        /// </summary>
        public bool Types
        {
            get { return _blnTypes; }
            set { _blnTypes = value; }
        }
        public bool XmlSchemaCollections
        {
            get { return _blnXmlSchemaCollections; }
            set { _blnXmlSchemaCollections = value; }
        }
        public bool Roles
        {
            get { return _blnRoles; }
            set { _blnRoles = value; }
        }
        public bool Schemas
        {
            get { return _blnSchemas; }
            set { _blnSchemas = value; }
        }
        public bool Users
        {
            get { return _blnUsers; }
            set { _blnUsers = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds an extractor without connection details; Initialize will throw unless they are
        /// set some other way.
        /// </summary>
        protected SQL2005Extractor()
            : base()
        {
        }

        /// <summary>
        /// Nothing is connected here; the server and database are resolved lazily by the first
        /// Initialize call.
        /// </summary>
        public SQL2005Extractor(string directoryOutput, string dbName, string serverInstance)
            : base(directoryOutput, dbName, serverInstance)
        {
        }

        /// <summary>
        /// Initialize uses login and password only when both are non-empty; an empty password makes
        /// it fall back to connecting by instance name alone.
        /// </summary>
        public SQL2005Extractor(string directoryOutput, string dbName, string serverInstance, string login, string password)
            : base(directoryOutput, dbName, serverInstance, login, password)
        {
        }

        /// <summary>
        /// The connection string may name the database through Initial Catalog when no database
        /// name is given.
        /// </summary>
        public SQL2005Extractor(string directoryOutput, string connectionString)
            : base(directoryOutput, connectionString)
        {
        }

        #endregion

        /// <summary>
        /// The flag is tested before Initialize, so a disabled type never opens a connection. The
        /// count test returns before any folder is touched, so a database with zero assemblies gets
        /// no Assemblies folder at all.
        /// </summary>
        private void ExtractScriptAssemblies()
        {
            if (!Assemblies)
                return;

            // Any ExtractorConnectException from Initialize is not caught here, so it leaves
            // Extract and stops every type that follows.
            Initialize();

            if (db.Assemblies.Count == 0)
                return;

            // SMO yields one SqlAssembly per assembly in the database; each one produces one
            // script file.
            foreach (SqlAssembly asm in db.Assemblies)
            {
                // The object is written only when OnObjectExtrationBegin returns true, so the
                // caller can skip single objects.
                if (OnObjectExtrationBegin(asm.Name, DatabaseObjectsTypes.Assemblies, false))
                {
                    try
                    {
                        // The flag is read again inside the loop because SetKilling clears it,
                        // which stops the remaining objects without leaving the loop early.
                        if (Assemblies)
                        {
                            // The folder is checked inside the loop, so it is only touched once at
                            // least one object has been accepted by OnObjectExtrationBegin, and it
                            // is checked again for every later object.
                            CheckDirectory(_strDirectoryOutput + "\\Assemblies");
                            // Script() returns the SMO script lines for the object, and Write
                            // saves them to the path built from the object name; for an assembly
                            // named MyLib the target is the output folder plus
                            // \Assemblies\MyLib.sql.
                            Write(asm.Script(), _strDirectoryOutput + "\\Assemblies\\" + asm.Name + ".sql");
                            // Runs only after Write returns, so an object whose write fails is
                            // never reported as finished.
                            OnObjectExtrationFinished(asm.Name, DatabaseObjectsTypes.Assemblies);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure is rethrown with the object type and name, so the first
                        // failing object ends the whole extraction for this type.
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Assemblies, asm.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Writes the binary files stored with each assembly: .pdb files and the file named like
        /// the assembly (saved with a .dll extension) go to Assemblies\Files, and .cs files go to
        /// Assemblies\Files\Sources. Files with any other name are skipped.
        /// </summary>
        private void ExtractScriptAssembliesSources()
        {
            // Same start-up steps as the script pass: flag first, then Initialize, then an empty
            // collection returns before any folder is created.
            if (!AssembliesSources)
                return;

            Initialize();

            if (db.Assemblies.Count == 0)
                return;

            // This is a second walk over the same assemblies, so each assembly is offered to
            // OnObjectExtrationBegin once in each pass, under a different type.
            foreach (SqlAssembly asmSource in db.Assemblies)
            {
                // Progress is reported under AssembliesSources, the type of this pass.
                if (OnObjectExtrationBegin(asmSource.Name, DatabaseObjectsTypes.AssembliesSources, false))
                {
                    try
                    {
                        if (AssembliesSources)
                        {
                            // Declared outside the file loop so the catch block below can reach
                            // the writer of the file that failed.
                            BinaryWriter writter = null;
                            // Assemblies\Files is checked once per accepted assembly, even when
                            // none of its files match a branch; the Sources subfolder is only
                            // checked when a .cs file is written.
                            CheckDirectory(_strDirectoryOutput + "\\Assemblies\\Files");

                            foreach (SqlAssemblyFile file in asmSource.SqlAssemblyFiles)
                            {
                                try
                                {
                                    // Reset for every file, so a writer already closed for the
                                    // previous file is never closed again by the catch block.
                                    writter = null;
                                    // EndsWith with no comparison argument is case-sensitive and
                                    // culture-sensitive, so a name such as "X.PDB" matches no
                                    // branch and is skipped.
                                    if (file.Name.EndsWith(".pdb"))
                                        writter = new BinaryWriter(File.Create(LocalPath(_strDirectoryOutput + "\\Assemblies\\Files\\" + file.Name)));
                                    else if (file.Name.EndsWith(".cs"))
                                    {
                                        // A file named Proj\Class1.cs lands at
                                        // Assemblies\Files\Sources\Proj\Class1.cs, and
                                        // info.DirectoryName gives the ...\Sources\Proj folder
                                        // that is checked next.
                                        FileInfo info = new FileInfo(LocalPath(_strDirectoryOutput + "\\Assemblies\\Files\\Sources\\" + file.Name));
                                        // .cs names can hold subfolders, so the folder is taken
                                        // from the full path and created before the file is
                                        // written.
                                        CheckDirectory(info.DirectoryName);
                                        // FullName is the resolved form of the LocalPath result,
                                        // so the file is created at the same place whose folder
                                        // was just checked.
                                        writter = new BinaryWriter(File.Create(info.FullName));
                                    }
                                    else if (file.Name == asmSource.Name)
                                        writter = new BinaryWriter(File.Create(LocalPath(_strDirectoryOutput + "\\Assemblies\\Files\\" + file.Name + ".dll")));

                                    // A null writer means no branch matched; such a file is
                                    // skipped without any event or error.
                                    if (writter != null)
                                    {
                                        // GetFileBytes returns the whole stored content, which is
                                        // written in one call.
                                        writter.Write(file.GetFileBytes());
                                        writter.Flush();
                                        // Closing the BinaryWriter also closes the FileStream made
                                        // by File.Create, releasing the file before the next one
                                        // is opened.
                                        writter.Close();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failed write closes its file before the error goes on.
                                    if (writter != null)
                                        writter.Close();
                                    // This inner error names the file, but the outer catch wraps
                                    // it again under the assembly's name, so the caller only sees
                                    // the assembly.
                                    throw new ExtractorException(ex.Message, DatabaseObjectsTypes.AssembliesSources, file.Name);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Assemblies, asmSource.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Scripts the bound default objects in db.Defaults with the same per-object steps as
        /// assemblies; column default constraints are not part of this collection.
        /// </summary>
        private void ExtractScriptDefaults()
        {
            if (!Defaults)
                return;

            Initialize();

            if (db.Defaults.Count == 0)
                return;

            foreach (Default _default in db.Defaults)
            {
                // Defaults have no system flag in this code, so false is always passed to the
                // caller.
                if (OnObjectExtrationBegin(_default.Name, DatabaseObjectsTypes.Defaults, false))
                {
                    try
                    {
                        if (Defaults)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Defaults");
                            Write(_default.Script(), _strDirectoryOutput + "\\Defaults\\" + _default.Name + ".sql");
                            OnObjectExtrationFinished(_default.Name, DatabaseObjectsTypes.Defaults);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Defaults, _default.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Scripts the rule objects in db.Rules into the Rules folder, one file per rule name.
        /// </summary>
        private void ExtractScriptRules()
        {
            if (!Rules)
                return;

            Initialize();

            if (db.Rules.Count == 0)
                return;

            foreach (Rule rule in db.Rules)
            {
                if (OnObjectExtrationBegin(rule.Name, DatabaseObjectsTypes.Rules, false))
                {
                    try
                    {
                        if (Rules)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Rules");
                            Write(rule.Script(), _strDirectoryOutput + "\\Rules\\" + rule.Name + ".sql");
                            OnObjectExtrationFinished(rule.Name, DatabaseObjectsTypes.Rules);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Rules, rule.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Scripts each synonym into the Synonyms folder; this.db is the same field the other
        /// methods read as db.
        /// </summary>
        private void ExtractScriptSynonyms()
        {
            if (!Synonyms)
                return;

            Initialize();

            if (this.db.Synonyms.Count == 0)
                return;

            foreach (Synonym syn in this.db.Synonyms)
            {
                if (OnObjectExtrationBegin(syn.Name, DatabaseObjectsTypes.Synonyms, false))
                {
                    try
                    {
                        if (Synonyms)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Synonyms");
                            Write(syn.Script(), _strDirectoryOutput + "\\Synonyms\\" + syn.Name + ".sql");
                            OnObjectExtrationFinished(syn.Name, DatabaseObjectsTypes.Synonyms);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Synonyms, syn.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Walks db.UserDefinedAggregates, the CLR aggregates, and reports them under
        /// DatabaseObjectsTypes.Aggregates.
        /// </summary>
        private void ExtractScriptAggregates()
        {
            if (!Aggregates)
                return;

            Initialize();

            if (db.UserDefinedAggregates.Count == 0)
                return;

            foreach (UserDefinedAggregate aggreg in db.UserDefinedAggregates)
            {
                if (OnObjectExtrationBegin(aggreg.Name, DatabaseObjectsTypes.Aggregates, false))
                {
                    try
                    {
                        if (Aggregates)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Aggregates");
                            Write(aggreg.Script(), _strDirectoryOutput + "\\Aggregates\\" + aggreg.Name + ".sql");
                            OnObjectExtrationFinished(aggreg.Name, DatabaseObjectsTypes.Aggregates);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Aggregates, aggreg.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Walks db.UserDefinedDataTypes and writes each alias type to the DataTypes folder.
        /// </summary>
        private void ExtractScriptDataTypes()
        {
            if (!DataTypes)
                return;

            Initialize();

            if (db.UserDefinedDataTypes.Count == 0)
                return;

            foreach (UserDefinedDataType dataType in db.UserDefinedDataTypes)
            {
                if (OnObjectExtrationBegin(dataType.Name, DatabaseObjectsTypes.DataTypes, false))
                {
                    try
                    {
                        if (DataTypes)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\DataTypes");
                            Write(dataType.Script(), _strDirectoryOutput + "\\DataTypes\\" + dataType.Name + ".sql");
                            OnObjectExtrationFinished(dataType.Name, DatabaseObjectsTypes.DataTypes);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.DataTypes, dataType.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Walks db.UserDefinedTypes and writes each CLR type to the Types folder.
        /// </summary>
        private void ExtractScriptTypes()
        {
            if (!Types)
                return;

            Initialize();

            if (db.UserDefinedTypes.Count == 0)
                return;

            foreach (UserDefinedType type in db.UserDefinedTypes)
            {
                if (OnObjectExtrationBegin(type.Name, DatabaseObjectsTypes.Types, false))
                {
                    try
                    {
                        if (Types)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Types");
                            Write(type.Script(), _strDirectoryOutput + "\\Types\\" + type.Name + ".sql");
                            OnObjectExtrationFinished(type.Name, DatabaseObjectsTypes.Types);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Types, type.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Each XML schema collection is scripted as a whole into one file named after the
        /// collection.
        /// </summary>
        private void ExtractScriptXmlSchemaCollections()
        {
            if (!XmlSchemaCollections)
                return;

            Initialize();

            if (db.XmlSchemaCollections.Count == 0)
                return;

            foreach (XmlSchemaCollection collection in db.XmlSchemaCollections)
            {
                if (OnObjectExtrationBegin(collection.Name, DatabaseObjectsTypes.XmlSchemaCollections, false))
                {
                    try
                    {
                        if (XmlSchemaCollections)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\XmlSchemaCollections");
                            Write(collection.Script(), _strDirectoryOutput + "\\XmlSchemaCollections\\" + collection.Name + ".sql");
                            OnObjectExtrationFinished(collection.Name, DatabaseObjectsTypes.XmlSchemaCollections);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.XmlSchemaCollections, collection.Name);
                    }
                }
            }
        }
        /// <summary>
        /// No system-object filter is applied here, unlike the overrides below, so every entry the
        /// collection returns is scripted and false is passed as the system flag.
        /// </summary>
        private void ExtractScriptRoles()
        {
            if (!Roles)
                return;

            Initialize();

            if (db.Roles.Count == 0)
                return;

            foreach (DatabaseRole role in db.Roles)
            {
                if (OnObjectExtrationBegin(role.Name, DatabaseObjectsTypes.Roles, false))
                {
                    try
                    {
                        if (Roles)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Roles");
                            Write(role.Script(), _strDirectoryOutput + "\\Roles\\" + role.Name + ".sql");
                            OnObjectExtrationFinished(role.Name, DatabaseObjectsTypes.Roles);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Roles, role.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Like roles, schemas pass false as the system flag and are written whatever the
        /// SytemObjects setting is.
        /// </summary>
        private void ExtractScriptSchemas()
        {
            if (!Schemas)
                return;

            Initialize();

            if (db.Schemas.Count == 0)
                return;

            foreach (Schema schema in db.Schemas)
            {
                if (OnObjectExtrationBegin(schema.Name, DatabaseObjectsTypes.Schemas, false))
                {
                    try
                    {
                        if (Schemas)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Schemas");
                            Write(schema.Script(), _strDirectoryOutput + "\\Schemas\\" + schema.Name + ".sql");
                            OnObjectExtrationFinished(schema.Name, DatabaseObjectsTypes.Schemas);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Schemas, schema.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Users pass false as the system flag and are written whatever the SytemObjects setting
        /// is.
        /// </summary>
        private void ExtractScriptUsers()
        {
            if (!Users)
                return;

            Initialize();

            if (db.Users.Count == 0)
                return;

            foreach (User user in db.Users)
            {
                // The event gets the raw user name with its backslash; only the file name has the
                // backslash changed to an underscore.
                if (OnObjectExtrationBegin(user.Name, DatabaseObjectsTypes.Users, false))
                {
                    try
                    {
                        if (Users)
                        {
                            CheckDirectory(_strDirectoryOutput + "\\Users");
                            // A user of a Windows login is named DOMAIN\login; its backslash
                            // would point into a subfolder, so it is written as an underscore.
                            Write(user.Script(), _strDirectoryOutput + "\\Users\\" + user.Name.Replace('\\', '_') + ".sql");
                            OnObjectExtrationFinished(user.Name, DatabaseObjectsTypes.Users);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Users, user.Name);
                    }
                }
            }
        }

        #region Overrides

        /// <summary>
        /// Tables, stored procedures, views, triggers and functions follow the same steps as the
        /// methods above, plus a system-object filter driven by SytemObjects.
        /// </summary>
        protected override void ExtractScriptTables()
        {
            if (!Tables) return;

            Initialize();

            // An empty table collection returns before the Tables folder is touched.
            if (db.Tables.Count == 0) return;

            foreach (Table table in db.Tables)
            {
                // The third argument passes the system flag to the caller so it can tell system
                // objects apart; object types that have no such flag pass false.
                if (OnObjectExtrationBegin(table.Name, DatabaseObjectsTypes.Tables, table.IsSystemObject))
                {
                    try
                    {
                        if (Tables)
                        {
                            // The caller is told about system objects through
                            // OnObjectExtrationBegin, but they are written only when SytemObjects
                            // is set; continue skips OnObjectExtrationFinished for them.
                            if (table.IsSystemObject && !SytemObjects)
                                continue;

                            CheckDirectory(_strDirectoryOutput + "\\Tables");
                            // Files are named by object name only, not by schema, so objects with
                            // the same name in different schemas overwrite each other.
                            Write(table.Script(), _strDirectoryOutput + "\\Tables\\" + table.Name + ".sql");
                            OnObjectExtrationFinished(table.Name, DatabaseObjectsTypes.Tables);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The first table that fails to script ends the table pass and, through
                        // Extract, every type after it.
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Tables, table.Name);
                    }
                }
            }
        }
        /// <summary>
        /// A system procedure is still offered to OnObjectExtrationBegin; it is only skipped at the
        /// write step when SytemObjects is false.
        /// </summary>
        protected override void ExtractScriptStoredProcedures()
        {
            if (!StoredProcedures)
                return;

            Initialize();

            if (db.StoredProcedures.Count == 0)
                return;

            foreach (StoredProcedure proc in db.StoredProcedures)
            {
                if (OnObjectExtrationBegin(proc.Name, DatabaseObjectsTypes.StoredProcedures, proc.IsSystemObject))
                {
                    try
                    {
                        if (StoredProcedures)
                        {
                            // continue moves on to the next procedure and skips both the write and
                            // the finished event, so the caller sees a begin event with no
                            // matching finish.
                            if (proc.IsSystemObject && !SytemObjects)
                                continue;

                            CheckDirectory(_strDirectoryOutput + "\\StoredProcedures");
                            Write(proc.Script(), _strDirectoryOutput + "\\StoredProcedures\\" + proc.Name + ".sql");
                            OnObjectExtrationFinished(proc.Name, DatabaseObjectsTypes.StoredProcedures);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.StoredProcedures, proc.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Same filter rule as tables: system views are reported to the caller but written only
        /// when SytemObjects is set.
        /// </summary>
        protected override void ExtractScriptViews()
        {
            if (!Views)
                return;

            Initialize();

            if (db.Views.Count == 0)
                return;

            foreach (View view in db.Views)
            {
                if (OnObjectExtrationBegin(view.Name, DatabaseObjectsTypes.Views, view.IsSystemObject))
                {
                    try
                    {
                        if (Views)
                        {
                            if (view.IsSystemObject && !SytemObjects)
                                continue;

                            CheckDirectory(_strDirectoryOutput + "\\Views");
                            Write(view.Script(), _strDirectoryOutput + "\\Views\\" + view.Name + ".sql");
                            OnObjectExtrationFinished(view.Name, DatabaseObjectsTypes.Views);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Views, view.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Walks db.Triggers, the database-level triggers; table triggers are not part of this
        /// collection.
        /// </summary>
        protected override void ExtractScriptTriggers()
        {
            if (!Triggers)
                return;

            Initialize();

            if (db.Triggers.Count == 0)
                return;

            foreach (Trigger trigger in db.Triggers)
            {
                if (OnObjectExtrationBegin(trigger.Name, DatabaseObjectsTypes.Triggers, trigger.IsSystemObject))
                {
                    try
                    {
                        if (Triggers)
                        {
                            if (trigger.IsSystemObject && !SytemObjects)
                                continue;

                            CheckDirectory(_strDirectoryOutput + "\\Triggers");
                            Write(trigger.Script(), _strDirectoryOutput + "\\Triggers\\" + trigger.Name + ".sql");
                            OnObjectExtrationFinished(trigger.Name, DatabaseObjectsTypes.Triggers);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Triggers, trigger.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Walks db.UserDefinedFunctions and applies the same system-object filter as the other
        /// overrides.
        /// </summary>
        protected override void ExtractScriptFunctions()
        {
            if (!Functions)
                return;

            Initialize();

            if (db.UserDefinedFunctions.Count == 0)
                return;

            foreach (UserDefinedFunction function in db.UserDefinedFunctions)
            {
                if (OnObjectExtrationBegin(function.Name, DatabaseObjectsTypes.Functions, function.IsSystemObject))
                {
                    try
                    {
                        if (Functions)
                        {
                            if (function.IsSystemObject && !SytemObjects)
                                continue;

                            CheckDirectory(_strDirectoryOutput + "\\Functions");
                            Write(function.Script(), _strDirectoryOutput + "\\Functions\\" + function.Name + ".sql");
                            OnObjectExtrationFinished(function.Name, DatabaseObjectsTypes.Functions);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Functions, function.Name);
                    }
                }
            }
        }
        /// <summary>
        /// Indexes of tables and indexed views are all written to one Indexes folder, named only by
        /// index name, so two indexes with the same name on different objects overwrite each
        /// other's file.
        /// </summary>
        protected override void ExtractScriptIndexes()
        {
            // A disabled flag returns before Initialize; otherwise all table indexes are handled
            // first, then all view indexes.
            if (!Indexes)
                return;

            Initialize();

            // There is no count check here; an empty table or view collection just makes the loop
            // do nothing.
            foreach (Table table in db.Tables)
            {
                // Read once per table, so after SetKilling the remaining tables are passed over
                // without looking at their indexes.
                if (Indexes)
                {
                    foreach (Index index in table.Indexes)
                    {
                        if (OnObjectExtrationBegin(index.Name, DatabaseObjectsTypes.Indexes, index.IsSystemObject))
                        {
                            try
                            {
                                if (Indexes)
                                {
                                    // continue here moves to the next index of the same table, not
                                    // to the next table.
                                    if (index.IsSystemObject && !SytemObjects)
                                        continue;

                                    CheckDirectory(_strDirectoryOutput + "\\Indexes");
                                    // An index named IX_A on one table and IX_A on another both
                                    // map to Indexes\IX_A.sql.
                                    Write(index.Script(), _strDirectoryOutput + "\\Indexes\\" + index.Name + ".sql");
                                    OnObjectExtrationFinished(index.Name, DatabaseObjectsTypes.Indexes);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Indexes, index.Name);
                            }
                        }
                    }
                }
            }

            // View indexes are walked only after every table has been handled, so a view index
            // replaces a table index file of the same name.
            foreach (View view in db.Views)
            {
                if (Indexes)
                {
                    foreach (Index viewIndex in view.Indexes)
                    {
                        if (OnObjectExtrationBegin(viewIndex.Name, DatabaseObjectsTypes.Indexes, viewIndex.IsSystemObject))
                        {
                            try
                            {
                                if (Indexes)
                                {
                                    if (viewIndex.IsSystemObject && !SytemObjects)
                                        continue;

                                    CheckDirectory(_strDirectoryOutput + "\\Indexes");
                                    Write(viewIndex.Script(), _strDirectoryOutput + "\\Indexes\\" + viewIndex.Name + ".sql");
                                    OnObjectExtrationFinished(viewIndex.Name, DatabaseObjectsTypes.Indexes);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Indexes, viewIndex.Name);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Check constraints pass false as the system flag and have no SytemObjects filter, so all
        /// checks on every table are written.
        /// </summary>
        protected override void ExtractScriptChecks()
        {
            if (!Checks)
                return;

            Initialize();

            // Checks from all tables go into one folder keyed by constraint name; a later check
            // with the same name replaces the earlier file.
            foreach (Table table in db.Tables)
            {
                // Read once per table, so a cleared flag skips the checks of all remaining tables.
                if (Checks)
                {
                    foreach (Check ck in table.Checks)
                    {
                        if (OnObjectExtrationBegin(ck.Name, DatabaseObjectsTypes.Checks, false))
                        {
                            try
                            {
                                if (Checks)
                                {
                                    CheckDirectory(_strDirectoryOutput + "\\Checks");
                                    Write(ck.Script(), _strDirectoryOutput + "\\Checks\\" + ck.Name + ".sql");
                                    OnObjectExtrationFinished(ck.Name, DatabaseObjectsTypes.Checks);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new ExtractorException(ex.Message, DatabaseObjectsTypes.Checks, ck.Name);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Foreign keys pass false as the system flag and, like checks, have no SytemObjects
        /// filter.
        /// </summary>
        protected override void ExtractScriptForeignKeys()
        {
            if (!ForeignKeys)
                return;

            Initialize();

            // Foreign keys share a single folder keyed by key name, the same as checks.
            foreach (Table table in db.Tables)
            {
                // Read once per table, so a cleared flag skips the foreign keys of all remaining
                // tables.
                if (ForeignKeys)
                {
                    foreach (ForeignKey fk in table.ForeignKeys)
                    {
                        if (OnObjectExtrationBegin(fk.Name, DatabaseObjectsTypes.ForeignKeys, false))
                        {
                            try
                            {
                                if (ForeignKeys)
                                {
                                    CheckDirectory(_strDirectoryOutput + "\\ForeignKeys");
                                    Write(fk.Script(), _strDirectoryOutput + "\\ForeignKeys\\" + fk.Name + ".sql");
                                    OnObjectExtrationFinished(fk.Name, DatabaseObjectsTypes.ForeignKeys);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new ExtractorException(ex.Message, DatabaseObjectsTypes.ForeignKeys, fk.Name);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Every ExtractScript* method calls this before touching db, so it must leave db set or
        /// throw; the connection-string branch is tried first, then login and password, then
        /// instance name alone.
        /// </summary>
        protected override void Initialize()
        {
            ServerConnection conn = null;
            // A connection string alone is enough; without one a database name is required, and
            // the server instance or login details are checked further down.
            if (string.IsNullOrEmpty(_strDatabaseName) && string.IsNullOrEmpty(_strConnectionString))
                throw new ExtractorConnectException(Errors.PARAMETERS_NULL_OR_EMPTY);

            // Connection and database are resolved once and reused; every ExtractScript* method
            // calls Initialize, so later calls keep the first server even if the connection fields
            // change afterwards.
            if (svr == null)
            {
                if (!string.IsNullOrEmpty(_strConnectionString))
                {
                    // The builder is only used to read Initial Catalog; a connection string it
                    // cannot parse throws here, and that error is not turned into an
                    // ExtractorConnectException.
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(_strConnectionString);
                    conn = new ServerConnection();
                    // The full connection string goes to SMO as given, so its own settings such as
                    // server and authentication apply.
                    conn.ConnectionString = _strConnectionString;
                    // SMO opens the connection when it is first needed, so an unreachable server
                    // surfaces at the Databases lookup below, not on this line.
                    svr = new Server(conn);

                    // An explicit database name wins over Initial Catalog: with name Sales and
                    // Initial Catalog=Test, db is set to Sales.
                    if (!string.IsNullOrEmpty(_strDatabaseName))
                        db = svr.Databases[_strDatabaseName];
                    else if (!string.IsNullOrEmpty(builder.InitialCatalog))
                        db = svr.Databases[builder.InitialCatalog];

                    // No database name, or one that the server doesn't hold.
                    if (db == null)
                        throw new ExtractorConnectException(Errors.DATABASE_NOT_EXISTS);
                }
                else
                {
                    // Login and password are used only when both are non-empty; if either is
                    // missing, the branch below connects by instance name alone.
                    if (!string.IsNullOrEmpty(_strLogin) && !string.IsNullOrEmpty(_strPassword))
                    {
                        // All three settings go on the connection before the Server is built from
                        // it.
                        conn = new ServerConnection();
                        conn.Login = _strLogin;
                        conn.Password = _strPassword;
                        conn.ServerInstance = _strServerInstance;
                        svr = new Server(conn);

                        try
                        {
                            // Contains is tested before indexing, so a database that is not on the
                            // server gives DATABASE_NOT_EXISTS, while any other failure, such as a
                            // refused login when SMO connects, is mapped to
                            // COULD_NOT_CONNECT_TO_SERVER.
                            if (svr.Databases.Contains(_strDatabaseName))
                            {
                                db = svr.Databases[_strDatabaseName];
                            }
                            else
                                throw new ExtractorConnectException(Errors.DATABASE_NOT_EXISTS);
                        }
                        catch (ExtractorConnectException)
                        {
                            // Rethrows the database-not-found error unchanged so the catch-all
                            // below does not turn it into the generic connection error.
                            throw;
                        }
                        catch
                        {
                            // The catch-all drops the original exception and its message, leaving
                            // only the connection error code.
                            throw new ExtractorConnectException(Errors.COULD_NOT_CONNECT_TO_SERVER);
                        }
                    }
                    else if (!string.IsNullOrEmpty(_strServerInstance))
                    {
                        // This branch connects with only the instance name and sets no login or
                        // password.
                        svr = new Server(_strServerInstance);

                        try
                        {
                            // Same lookup and error mapping as the login branch.
                            if (svr.Databases.Contains(_strDatabaseName))
                            {
                                db = svr.Databases[_strDatabaseName];
                            }
                            else
                                throw new ExtractorConnectException(Errors.DATABASE_NOT_EXISTS);
                        }
                        catch (ExtractorConnectException)
                        {
                            throw;
                        }
                        catch
                        {
                            throw new ExtractorConnectException(Errors.COULD_NOT_CONNECT_TO_SERVER);
                        }
                    }
                    else
                        throw new ExtractorConnectException(Errors.PARAMETERS_NULL_OR_EMPTY);
                }
            }
        }

        /// <summary>
        /// The base class extracts its own object types first; then the types added here follow in
        /// a fixed order, each preceded by its start event.
        /// </summary>
        public override void Extract()
        {
            // The base types run first; an exception from any type stops the whole method, so none
            // of the later types below are extracted.
            base.Extract();
            // The start event fires even when a type is disabled; the method called after it then
            // returns at once, so listeners can see a start with no objects.
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Assemblies);
            this.ExtractScriptAssemblies();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.AssembliesSources);
            this.ExtractScriptAssembliesSources();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Defaults);
            this.ExtractScriptDefaults();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Rules);
            this.ExtractScriptRules();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Synonyms);
            this.ExtractScriptSynonyms();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Aggregates);
            this.ExtractScriptAggregates();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.DataTypes);
            this.ExtractScriptDataTypes();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Types);
            this.ExtractScriptTypes();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.XmlSchemaCollections);
            this.ExtractScriptXmlSchemaCollections();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Roles);
            this.ExtractScriptRoles();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Schemas);
            this.ExtractScriptSchemas();
            this.OnExtractionTypeObjectStart(DatabaseObjectsTypes.Users);
            this.ExtractScriptUsers();
        }

        #endregion

        #region Others

        /// <summary>
        /// Adds the enabled types of this class to the base list and sorts the result by enum
        /// value, so the list order does not follow the order in which Extract runs.
        /// </summary>
        public override List<DatabaseObjectsTypes> GetListOfObjectsToExtract()
        {
            // The base list holds the enabled base types; this method appends to it rather than
            // building a new list.
            List<DatabaseObjectsTypes> lstTypes = base.GetListOfObjectsToExtract();

            if (_blnAssemblies)
                lstTypes.Add(DatabaseObjectsTypes.Assemblies);
            if (_blnAssembliesSources)
                lstTypes.Add(DatabaseObjectsTypes.AssembliesSources);
            if (_blnDefaults)
                lstTypes.Add(DatabaseObjectsTypes.Defaults);
            if (_blnRules)
                lstTypes.Add(DatabaseObjectsTypes.Rules);
            if (_blnSynonyms)
                lstTypes.Add(DatabaseObjectsTypes.Synonyms);
            if (_blnAggregates)
                lstTypes.Add(DatabaseObjectsTypes.Aggregates);
            if (_blnDataTypes)
                lstTypes.Add(DatabaseObjectsTypes.DataTypes);
            if (_blnTypes)
                lstTypes.Add(DatabaseObjectsTypes.Types);
            if (_blnXmlSchemaCollections)
                lstTypes.Add(DatabaseObjectsTypes.XmlSchemaCollections);
            if (_blnRoles)
                lstTypes.Add(DatabaseObjectsTypes.Roles);
            if (_blnSchemas)
                lstTypes.Add(DatabaseObjectsTypes.Schemas);
            if (_blnUsers)
                lstTypes.Add(DatabaseObjectsTypes.Users);

            // Sort orders by the enum's underlying values, so the returned order depends on how
            // DatabaseObjectsTypes numbers its members.
            lstTypes.Sort();
            return lstTypes;
        }

        /// <summary>
        /// Clearing every flag makes each running or later ExtractScript* method stop at its next
        /// flag check, so extraction winds down without an abort.
        /// </summary>
        public override void SetKilling()
        {
            // The base call clears the base class's own flags; the lines after it clear every flag
            // declared here.
            base.SetKilling();
            // The fields are written directly, bypassing the properties, which has the same effect
            // since the properties only wrap them.
            _blnAggregates = false;
            _blnAssemblies = false;
            _blnAssembliesSources = false;
            _blnDataTypes = false;
            _blnDefaults = false;
            _blnRoles = false;
            _blnRules = false;
            _blnSchemas = false;
            _blnSynonyms = false;
            _blnTypes = false;
            _blnUsers = false;
            _blnXmlSchemaCollections = false;
        }

        #endregion
    }
}
