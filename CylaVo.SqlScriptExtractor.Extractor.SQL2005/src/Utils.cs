using System.Collections.Generic;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

namespace CylaVo.SqlScriptExtractor.Extractor.SQL2005
{
    /// <summary>
    /// Reads the server's information that the panels show.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Names of the server's databases, connecting by the instance name alone.
        /// </summary>
        public static List<string> GetDatabases(string server)
        {
            return GetDatabases(new Server(server));
        }

        /// <summary>
        /// Names of the server's databases, connecting with a login and its password.
        /// </summary>
        public static List<string> GetDatabases(string server, string login, string password)
        {
            ServerConnection conn = new ServerConnection();
            conn.Login = login;
            conn.Password = password;
            conn.ServerInstance = server;
            return GetDatabases(new Server(conn));
        }

        private static List<string> GetDatabases(Server svr)
        {
            List<string> databases = new List<string>();
            foreach (Database db in svr.Databases)
            {
                databases.Add(db.Name);
            }
            return databases;
        }
    }
}
