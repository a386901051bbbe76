using System;
using System.IO;
using Xunit;

// The panels' controls are made on the test's thread; one test at a time keeps Windows Forms on one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CylaVo.SqlScriptExtractor.Tests
{
    /// <summary>
    /// A folder of the test's own: a server of the SQL Server stand-in under Server/, and an output
    /// folder Out/ for the extraction.
    /// </summary>
    public sealed class ServerFolder : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "extractor-tests-" + Guid.NewGuid().ToString("N"));

        public string Server { get { return Path.Combine(Root, "Server"); } }
        public string Out { get { return Path.Combine(Root, "Out"); } }

        /// <summary>Writes a file of the server, path given with '/'.</summary>
        public ServerFolder Add(string path, string content)
        {
            string file = Under(Server, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
            return this;
        }

        /// <summary>A file of the output, path given with '/'; null where it wasn't written.</summary>
        public string Output(string path)
        {
            string file = Under(Out, path);
            return File.Exists(file) ? File.ReadAllText(file).Replace("\r\n", "\n") : null;
        }

        private static string Under(string folder, string path)
        {
            return Path.Combine(folder, path.Replace('/', Path.DirectorySeparatorChar));
        }

        public void Dispose()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }
}
