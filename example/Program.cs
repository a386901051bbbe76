using System;
using System.Windows.Forms;

namespace CylaVo.SqlScriptExtractor.Host
{
    /// <summary>
    /// Example host: one window that loads the SQL Server 2005 panels and runs an extraction.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
