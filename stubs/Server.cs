// Stand-in for SMO's Server and Database together with the server itself (see README.md): a
// server instance is a folder, each of its sub-folders is a database, and each database folder
// holds one sub-folder per collection. Logins are not checked.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Smo
{
    public class Server
    {
        private readonly string _strServerInstance;
        private SmoCollection<Database> _databases;

        /// <param name="serverInstance">folder of the server, absolute or relative to the working directory</param>
        public Server(string serverInstance)
        {
            _strServerInstance = serverInstance;
        }

        public Server(ServerConnection serverConnection)
            : this(serverConnection.ServerInstance)
        {
        }

        /// <summary>
        /// Read on first use; a server folder that doesn't exist throws, as a server out of reach does.
        /// </summary>
        public SmoCollection<Database> Databases
        {
            get
            {
                if (_databases == null)
                {
                    if (string.IsNullOrEmpty(_strServerInstance) || !Directory.Exists(_strServerInstance))
                        throw new InvalidOperationException("Failed to connect to server " + _strServerInstance + ".");

                    List<Database> databases = new List<Database>();
                    foreach (string folder in ScriptObject.Sorted(Directory.GetDirectories(_strServerInstance)))
                    {
                        databases.Add(new Database(folder));
                    }
                    _databases = new SmoCollection<Database>(databases);
                }
                return _databases;
            }
        }
    }

    /// <summary>
    /// Each collection is read from the database folder's sub-folder of the same name.
    /// </summary>
    public class Database : NamedSmoObject
    {
        private readonly string _strFolder;

        internal Database(string folder)
        {
            _strFolder = folder;
            Name = Path.GetFileName(folder);
        }

        public SmoCollection<Table> Tables { get { return ScriptObject.Load<Table>(_strFolder, "Tables"); } }
        public SmoCollection<StoredProcedure> StoredProcedures { get { return ScriptObject.Load<StoredProcedure>(_strFolder, "StoredProcedures"); } }
        public SmoCollection<View> Views { get { return ScriptObject.Load<View>(_strFolder, "Views"); } }
        public SmoCollection<Trigger> Triggers { get { return ScriptObject.Load<Trigger>(_strFolder, "Triggers"); } }
        public SmoCollection<UserDefinedFunction> UserDefinedFunctions { get { return ScriptObject.Load<UserDefinedFunction>(_strFolder, "UserDefinedFunctions"); } }
        public SmoCollection<SqlAssembly> Assemblies { get { return ScriptObject.Load<SqlAssembly>(_strFolder, "Assemblies"); } }
        public SmoCollection<Default> Defaults { get { return ScriptObject.Load<Default>(_strFolder, "Defaults"); } }
        public SmoCollection<Rule> Rules { get { return ScriptObject.Load<Rule>(_strFolder, "Rules"); } }
        public SmoCollection<Synonym> Synonyms { get { return ScriptObject.Load<Synonym>(_strFolder, "Synonyms"); } }
        public SmoCollection<UserDefinedAggregate> UserDefinedAggregates { get { return ScriptObject.Load<UserDefinedAggregate>(_strFolder, "UserDefinedAggregates"); } }
        public SmoCollection<UserDefinedDataType> UserDefinedDataTypes { get { return ScriptObject.Load<UserDefinedDataType>(_strFolder, "UserDefinedDataTypes"); } }
        public SmoCollection<UserDefinedType> UserDefinedTypes { get { return ScriptObject.Load<UserDefinedType>(_strFolder, "UserDefinedTypes"); } }
        public SmoCollection<XmlSchemaCollection> XmlSchemaCollections { get { return ScriptObject.Load<XmlSchemaCollection>(_strFolder, "XmlSchemaCollections"); } }
        public SmoCollection<DatabaseRole> Roles { get { return ScriptObject.Load<DatabaseRole>(_strFolder, "Roles"); } }
        public SmoCollection<Schema> Schemas { get { return ScriptObject.Load<Schema>(_strFolder, "Schemas"); } }
        public SmoCollection<User> Users { get { return ScriptObject.Load<User>(_strFolder, "Users"); } }
    }
}
