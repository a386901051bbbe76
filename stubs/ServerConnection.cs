// Stand-in for SMO's ServerConnection (see README.md): it keeps the connection's parts and writes
// them into, and reads them back from, a SQL Server connection string. Nothing is opened here; the
// stand-in Server reads its databases from a folder.
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        private string _strServerInstance = string.Empty;
        private string _strLogin = string.Empty;
        private string _strPassword = string.Empty;
        private string _strDatabaseName = string.Empty;

        public string ServerInstance
        {
            get { return _strServerInstance; }
            set { _strServerInstance = value; }
        }
        public string Login
        {
            get { return _strLogin; }
            set { _strLogin = value; }
        }
        public string Password
        {
            get { return _strPassword; }
            set { _strPassword = value; }
        }
        public string DatabaseName
        {
            get { return _strDatabaseName; }
            set { _strDatabaseName = value; }
        }

        /// <summary>
        /// User ID and Password are given where a login is set; otherwise Integrated Security.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.DataSource = _strServerInstance;
                if (!string.IsNullOrEmpty(_strDatabaseName))
                    builder.InitialCatalog = _strDatabaseName;
                if (!string.IsNullOrEmpty(_strLogin))
                {
                    builder.UserID = _strLogin;
                    builder.Password = _strPassword;
                }
                else
                    builder.IntegratedSecurity = true;
                return builder.ConnectionString;
            }
            set
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(value);
                _strServerInstance = builder.DataSource;
                _strDatabaseName = builder.InitialCatalog;
                _strLogin = builder.UserID;
                _strPassword = builder.Password;
            }
        }
    }
}
