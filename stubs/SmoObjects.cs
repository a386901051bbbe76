// Stand-in for SMO's collections and scriptable objects (see README.md): an object is a
// <name>.sql file of its collection's folder, and those in a "sys" sub-folder of it are system
// objects. An object's own collections (a table's indexes, an assembly's files) lie in the folder
// named like the object beside its file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace Microsoft.SqlServer.Management.Smo
{
    public abstract class NamedSmoObject
    {
        private string _strName = string.Empty;

        public string Name
        {
            get { return _strName; }
            internal set { _strName = value; }
        }
    }

    public class SmoCollection<T> : IEnumerable<T> where T : NamedSmoObject
    {
        private readonly List<T> _items;

        internal SmoCollection(List<T> items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Names are compared without case, as the server's default collation does; null where absent.
        /// </summary>
        public T this[string name]
        {
            // Names always match without case in this stub, whereas SMO compares them by the
            // database's collation.
            get { return _items.Find(delegate(T item) { return string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase); }); }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class ScriptObject : NamedSmoObject
    {
        private string _strFile;
        private bool _blnIsSystemObject;

        public bool IsSystemObject
        {
            get { return _blnIsSystemObject; }
        }

        /// <summary>
        /// The file's batches, split at the lines that hold only GO.
        /// </summary>
        public StringCollection Script()
        {
            // In this stub Script reads the object's .sql file and splits it at GO lines, whereas
            // SMO builds the script from the server's metadata.
            StringCollection batches = new StringCollection();
            StringBuilder batch = new StringBuilder();
            foreach (string line in File.ReadAllLines(_strFile))
            {
                if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                    AddBatch(batches, batch);
                else
                    batch.AppendLine(line);
            }
            AddBatch(batches, batch);
            return batches;
        }

        private static void AddBatch(StringCollection batches, StringBuilder batch)
        {
            string text = batch.ToString().Trim('\r', '\n');
            if (text.Trim().Length > 0)
                batches.Add(text);
            batch.Length = 0;
        }

        /// <summary>
        /// The folder named like the object beside its file.
        /// </summary>
        protected string Folder
        {
            get { return Path.Combine(Path.GetDirectoryName(_strFile), Name); }
        }

        protected SmoCollection<T> Load<T>(string collectionName) where T : ScriptObject, new()
        {
            return Load<T>(Folder, collectionName);
        }

        internal static SmoCollection<T> Load<T>(string parentFolder, string collectionName) where T : ScriptObject, new()
        {
            string folder = Path.Combine(parentFolder, collectionName);
            List<T> items = new List<T>();
            AddObjects(items, folder, false);
            AddObjects(items, Path.Combine(folder, "sys"), true);
            return new SmoCollection<T>(items);
        }

        private static void AddObjects<T>(List<T> items, string folder, bool isSystemObject) where T : ScriptObject, new()
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Sorted(Directory.GetFiles(folder, "*.sql")))
            {
                T item = new T();
                item.Name = Path.GetFileNameWithoutExtension(file);
                item._strFile = file;
                item._blnIsSystemObject = isSystemObject;
                items.Add(item);
            }
        }

        internal static string[] Sorted(string[] paths)
        {
            Array.Sort(paths, StringComparer.Ordinal);
            return paths;
        }
    }

    public class Table : ScriptObject
    {
        /// <summary>
        /// Each get builds a new collection from the folders, whereas SMO keeps the collection it
        /// loaded on the object.
        /// </summary>
        public SmoCollection<Index> Indexes { get { return Load<Index>("Indexes"); } }
        public SmoCollection<Check> Checks { get { return Load<Check>("Checks"); } }
        public SmoCollection<ForeignKey> ForeignKeys { get { return Load<ForeignKey>("ForeignKeys"); } }
    }

    public class View : ScriptObject
    {
        public SmoCollection<Index> Indexes { get { return Load<Index>("Indexes"); } }
    }

    public class SqlAssembly : ScriptObject
    {
        /// <summary>
        /// Every file below the assembly's folder, named by its path below it with '\' between
        /// folders, as SQL Server names them.
        /// </summary>
        public SmoCollection<SqlAssemblyFile> SqlAssemblyFiles
        {
            get
            {
                string folder = Folder;
                List<SqlAssemblyFile> files = new List<SqlAssemblyFile>();
                if (Directory.Exists(folder))
                {
                    foreach (string path in Sorted(Directory.GetFiles(folder, "*", SearchOption.AllDirectories)))
                    {
                        string name = path.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '\\');
                        files.Add(new SqlAssemblyFile(name, path));
                    }
                }
                return new SmoCollection<SqlAssemblyFile>(files);
            }
        }
    }

    public class SqlAssemblyFile : NamedSmoObject
    {
        private readonly string _strPath;

        internal SqlAssemblyFile(string name, string path)
        {
            Name = name;
            _strPath = path;
        }

        public byte[] GetFileBytes()
        {
            // Reads the bytes from a file on disk in this stub, whereas SMO gets the assembly
            // file's bytes from the server.
            return File.ReadAllBytes(_strPath);
        }
    }

    public class StoredProcedure : ScriptObject { }
    public class Trigger : ScriptObject { }
    public class UserDefinedFunction : ScriptObject { }
    public class Index : ScriptObject { }
    public class Check : ScriptObject { }
    public class ForeignKey : ScriptObject { }
    public class Default : ScriptObject { }
    public class Rule : ScriptObject { }
    public class Synonym : ScriptObject { }
    public class UserDefinedAggregate : ScriptObject { }
    public class UserDefinedDataType : ScriptObject { }
    public class UserDefinedType : ScriptObject { }
    public class XmlSchemaCollection : ScriptObject { }
    public class DatabaseRole : ScriptObject { }
    public class Schema : ScriptObject { }
    public class User : ScriptObject { }
}
