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
                    if (!Directory.Exists(_strServerInstance))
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
        private readonly Dictionary<string, object> _collections = new Dictionary<string, object>();

        internal Database(string folder)
        {
            _strFolder = folder;
            Name = Path.GetFileName(folder);
        }

        /// <summary>
        /// Each collection is read on first use and kept, as the server's databases are.
        /// </summary>
        private SmoCollection<T> Collection<T>(string collectionName) where T : ScriptObject, new()
        {
            object collection;
            if (!_collections.TryGetValue(collectionName, out collection))
            {
                collection = ScriptObject.Load<T>(_strFolder, collectionName);
                _collections.Add(collectionName, collection);
            }
            return (SmoCollection<T>)collection;
        }

        public SmoCollection<Table> Tables { get { return Collection<Table>("Tables"); } }
        public SmoCollection<StoredProcedure> StoredProcedures { get { return Collection<StoredProcedure>("StoredProcedures"); } }
        public SmoCollection<View> Views { get { return Collection<View>("Views"); } }
        public SmoCollection<Trigger> Triggers { get { return Collection<Trigger>("Triggers"); } }
        public SmoCollection<UserDefinedFunction> UserDefinedFunctions { get { return Collection<UserDefinedFunction>("UserDefinedFunctions"); } }
        public SmoCollection<SqlAssembly> Assemblies { get { return Collection<SqlAssembly>("Assemblies"); } }
        public SmoCollection<Default> Defaults { get { return Collection<Default>("Defaults"); } }
        public SmoCollection<Rule> Rules { get { return Collection<Rule>("Rules"); } }
        public SmoCollection<Synonym> Synonyms { get { return Collection<Synonym>("Synonyms"); } }
        public SmoCollection<UserDefinedAggregate> UserDefinedAggregates { get { return Collection<UserDefinedAggregate>("UserDefinedAggregates"); } }
        public SmoCollection<UserDefinedDataType> UserDefinedDataTypes { get { return Collection<UserDefinedDataType>("UserDefinedDataTypes"); } }
        public SmoCollection<UserDefinedType> UserDefinedTypes { get { return Collection<UserDefinedType>("UserDefinedTypes"); } }
        public SmoCollection<XmlSchemaCollection> XmlSchemaCollections { get { return Collection<XmlSchemaCollection>("XmlSchemaCollections"); } }
        public SmoCollection<DatabaseRole> Roles { get { return Collection<DatabaseRole>("Roles"); } }
        public SmoCollection<Schema> Schemas { get { return Collection<Schema>("Schemas"); } }
        public SmoCollection<User> Users { get { return Collection<User>("Users"); } }
    }
}
