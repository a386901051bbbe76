/*
 * Declares the provider choice stored in project data, plus two exceptions: one carrying the kind
 * and name of a database object, one for connection failures.
 */
using System;

namespace CylaVo.SqlScriptExtractor.Extractor
{
    public enum DatabaseProviders
    {
        /// <summary>
        /// SQL2005 comes first and so has value 0, which makes it the value of a Provider field
        /// never set.
        /// </summary>
        SQL2005,
        None
    }

    public class ExtractorException : Exception
    {
        #region Private variables
        private DatabaseObjectsTypes _enumDatabaseObjectType;
        private string _strObjectName;
        #endregion Private variables

        #region Public Properties
        public DatabaseObjectsTypes DatabaseObjectType
        {
            get { return _enumDatabaseObjectType; }
        }
        public string ObjectName
        {
            get { return _strObjectName; }
        }
        #endregion Public Properties
        /// <summary>
        /// Keeps the kind and name of the object concerned so that a catcher can tell which one
        /// failed.
        /// </summary>
        public ExtractorException(string message, DatabaseObjectsTypes databaseObjectType, string objectName)
            : base(message)
        {
            _enumDatabaseObjectType = databaseObjectType;
            _strObjectName = objectName;
        }
    }

    /// <summary>
    /// Carries only a message, with no object kind or name.
    /// </summary>
    public class ExtractorConnectException : Exception
    {
        public ExtractorConnectException(string message) : base(message) { }

    }
}
