using System.Xml.Serialization;
using System.IO;

namespace CylaVo.SqlScriptExtractor.Extractor.Project
{
    //Classe statique.
    //Permet de lire et d'écrire les informations d'un projet
    public static class ProjectManager
    {
        //méthode permettant d'écrire les informations d'un projet
        public static void SetProjectData(string fileName, ProjectData root)
        {
            //""Serialiseur Xml"
            XmlSerializer serializer = new XmlSerializer(typeof(ProjectData));

            //un fichier caché ne peut pas être écrasé : on retire l'attribut avant l'écriture
            if (File.Exists(fileName))
            {
                // Only the Hidden bit is cleared and every other attribute is kept; the bit is set
                // again once the file has been written.
                File.SetAttributes(fileName, File.GetAttributes(fileName) & ~FileAttributes.Hidden);
            }

            //Déclaration variable de flux ..représente le flux d'écriture du fichier xml
            TextWriter TxtWriter = new StreamWriter(fileName);

            //utilisation d'un flux pour écrire dans le fichier xml              

            serializer.Serialize(TxtWriter, root);
            // If Serialize throws, the writer is never closed and the file stays visible.
            TxtWriter.Close();
            TxtWriter.Dispose();
            TxtWriter = null;
            FileInfo fic = new FileInfo(fileName);
            // The project file is hidden again after every write.
            fic.Attributes |= FileAttributes.Hidden;
        }

        //méthode permettant de lire les informations d'un projet
        public static ProjectData GetProjectData(string fileName)
        {
            // A missing file gives null rather than an exception, so callers must check for null.
            if (!File.Exists(fileName))
                return null;

            //""Serialiseur Xml"
            XmlSerializer serializer = new XmlSerializer(typeof(ProjectData));

            //Déclaration variable de flux ..représente le flux de lecture du fichier xml
            TextReader TxtReader = new StreamReader(fileName);

            //utilisation d'un flux pour lire dans le fichier xml              
            ProjectData configurationFile;
            try
            {
                configurationFile = (ProjectData)serializer.Deserialize(TxtReader);
            }
            finally
            {
                // A file that can't be read is closed too before the error goes on.
                TxtReader.Close();
            }
            TxtReader.Dispose();
            TxtReader = null;
            FileInfo fic = new FileInfo(fileName);
            // Reading also hides the file, so a file that was shown by hand is hidden again after
            // it is loaded.
            fic.Attributes |= FileAttributes.Hidden;

            return configurationFile;
        }
    }
    
    /// <summary>
    /// XmlSerializer needs this public parameterless shape; its public read-write properties form
    /// the saved XML.
    /// </summary>
    public class ProjectData
    {
        //Attributs
        
        private string _strProjectName;
        /// <summary>
        /// A project saved without a provider has the first value of the enum, SQL2005, not None.
        /// </summary>
        private DatabaseProviders _enumProvider ;
        private string _strConnectionString;
        #region Accesseurs
        public DatabaseProviders Provider
        {
            get { return _enumProvider; }
            set { _enumProvider = value; }
        }
        public string ConnectionString
        {
            get { return _strConnectionString; }
            set { _strConnectionString = value; }
        }
        public string ProjectName
        {
            get { return _strProjectName; }
            set { _strProjectName = value; }
        }
        #endregion
    }
}
