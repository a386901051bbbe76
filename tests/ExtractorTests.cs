/*
 * Runs SQL2005Extractor against databases laid out as folders of .sql files and checks what it
 * writes and what it raises. The tests cover the output folder of every kind of object, both ways
 * to connect, system objects, the order of progress events with cancelling and stopping, the list
 * of kinds to extract, and the exceptions with their resource messages. Each test fills _folder
 * with the files it needs, builds an extractor on _folder.Server, calls Extract and reads the
 * results back with _folder.Output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using CylaVo.SqlScriptExtractor.Extractor;
using CylaVo.SqlScriptExtractor.Extractor.SQL2005;
using Xunit;

namespace CylaVo.SqlScriptExtractor.Tests
{
    public class ExtractorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test and calls Dispose after it, so each test gets
        /// a server folder of its own.
        /// </summary>
        private readonly ServerFolder _folder = new ServerFolder();

        public void Dispose()
        {
            _folder.Dispose();
        }

        private static string Message(string name)
        {
            // The expected messages come from the extractor assembly's Errors resources, so the
            // tests follow any change to that text instead of holding a copy of it.
            return new ResourceManager("CylaVo.SqlScriptExtractor.Extractor.SQL2005.Properties.Errors",
                typeof(SQL2005Extractor).Assembly).GetString(name);
        }

        [Fact]
        public void Extract_WritesEveryKindIntoItsFolderWithGoAfterEachBatch()
        {
            // Orders holds two batches. Split at the GO lines they are 'CREATE TABLE Orders (Id
            // int)' and 'EXEC sp_help Orders', and each is expected back followed by a GO line,
            // which gives the input text again. A file without GO, like IX_Orders, is one batch
            // and gets a GO added. An object's own indexes, checks and foreign keys lie in the
            // folder named after it.
            _folder.Add("Db/Tables/Orders.sql", "CREATE TABLE Orders (Id int)\nGO\nEXEC sp_help Orders\nGO\n")
                .Add("Db/Tables/Orders/Indexes/IX_Orders.sql", "CREATE INDEX IX_Orders")
                .Add("Db/Tables/Orders/Checks/CK_Orders.sql", "ADD CONSTRAINT CK_Orders")
                .Add("Db/Tables/Orders/ForeignKeys/FK_Orders.sql", "ADD CONSTRAINT FK_Orders")
                .Add("Db/Views/Totals.sql", "CREATE VIEW Totals")
                .Add("Db/Views/Totals/Indexes/IX_Totals.sql", "CREATE INDEX IX_Totals")
                .Add("Db/StoredProcedures/GetOrders.sql", "CREATE PROCEDURE GetOrders")
                .Add("Db/Triggers/OnDdl.sql", "CREATE TRIGGER OnDdl")
                .Add("Db/UserDefinedFunctions/Total.sql", "CREATE FUNCTION Total")
                .Add("Db/Assemblies/Clr.sql", "CREATE ASSEMBLY Clr")
                .Add("Db/Assemblies/Clr/Clr", "MZ binary")
                .Add("Db/Assemblies/Clr/Clr.pdb", "pdb")
                .Add("Db/Assemblies/Clr/Code/Sum.cs", "class Sum {}")
                .Add("Db/Assemblies/Clr/notes.txt", "skipped")
                .Add("Db/Defaults/Zero.sql", "CREATE DEFAULT Zero")
                .Add("Db/Rules/Positive.sql", "CREATE RULE Positive")
                .Add("Db/Synonyms/Ord.sql", "CREATE SYNONYM Ord")
                .Add("Db/UserDefinedAggregates/Concat.sql", "CREATE AGGREGATE Concat")
                .Add("Db/UserDefinedDataTypes/Phone.sql", "CREATE TYPE Phone")
                .Add("Db/UserDefinedTypes/Point.sql", "CREATE TYPE Point")
                .Add("Db/XmlSchemaCollections/Invoice.sql", "CREATE XML SCHEMA COLLECTION Invoice")
                .Add("Db/Roles/Readers.sql", "CREATE ROLE Readers")
                .Add("Db/Schemas/Sales.sql", "CREATE SCHEMA Sales")
                .Add("Db/Users/Ann.sql", "CREATE USER Ann")
                .Add("Db/Users/DOMAIN\\ann.sql", "CREATE USER [DOMAIN\\ann]");

            new SQL2005Extractor(_folder.Out, "Db", _folder.Server).Extract();

            Assert.Equal("CREATE TABLE Orders (Id int)\nGO\nEXEC sp_help Orders\nGO\n", _folder.Output("Tables/Orders.sql"));
            // Output is grouped by kind, not by parent: the indexes of the table and of the view
            // both land in the one Indexes folder.
            Assert.Equal("CREATE INDEX IX_Orders\nGO\n", _folder.Output("Indexes/IX_Orders.sql"));
            Assert.Equal("CREATE INDEX IX_Totals\nGO\n", _folder.Output("Indexes/IX_Totals.sql"));
            Assert.Equal("ADD CONSTRAINT CK_Orders\nGO\n", _folder.Output("Checks/CK_Orders.sql"));
            Assert.Equal("ADD CONSTRAINT FK_Orders\nGO\n", _folder.Output("ForeignKeys/FK_Orders.sql"));
            Assert.Equal("CREATE VIEW Totals\nGO\n", _folder.Output("Views/Totals.sql"));
            Assert.Equal("CREATE PROCEDURE GetOrders\nGO\n", _folder.Output("StoredProcedures/GetOrders.sql"));
            Assert.Equal("CREATE TRIGGER OnDdl\nGO\n", _folder.Output("Triggers/OnDdl.sql"));
            // Output folders carry the names of the DatabaseObjectsTypes kinds, so user-defined
            // functions go to Functions, aggregates to Aggregates, data types to DataTypes and
            // types to Types.
            Assert.Equal("CREATE FUNCTION Total\nGO\n", _folder.Output("Functions/Total.sql"));
            Assert.Equal("CREATE ASSEMBLY Clr\nGO\n", _folder.Output("Assemblies/Clr.sql"));
            // The assembly file named like the assembly, Clr, is written with .dll added, and the
            // .pdb keeps its name. The source below Code goes to Files/Sources with its sub-folder
            // kept, and the .txt file is not written at all.
            Assert.Equal("MZ binary", _folder.Output("Assemblies/Files/Clr.dll"));
            Assert.Equal("pdb", _folder.Output("Assemblies/Files/Clr.pdb"));
            Assert.Equal("class Sum {}", _folder.Output("Assemblies/Files/Sources/Code/Sum.cs"));
            Assert.False(File.Exists(Path.Combine(_folder.Out, "Assemblies", "Files", "notes.txt")));
            Assert.Equal("CREATE DEFAULT Zero\nGO\n", _folder.Output("Defaults/Zero.sql"));
            Assert.Equal("CREATE RULE Positive\nGO\n", _folder.Output("Rules/Positive.sql"));
            Assert.Equal("CREATE SYNONYM Ord\nGO\n", _folder.Output("Synonyms/Ord.sql"));
            Assert.Equal("CREATE AGGREGATE Concat\nGO\n", _folder.Output("Aggregates/Concat.sql"));
            Assert.Equal("CREATE TYPE Phone\nGO\n", _folder.Output("DataTypes/Phone.sql"));
            Assert.Equal("CREATE TYPE Point\nGO\n", _folder.Output("Types/Point.sql"));
            Assert.Equal("CREATE XML SCHEMA COLLECTION Invoice\nGO\n", _folder.Output("XmlSchemaCollections/Invoice.sql"));
            Assert.Equal("CREATE ROLE Readers\nGO\n", _folder.Output("Roles/Readers.sql"));
            Assert.Equal("CREATE SCHEMA Sales\nGO\n", _folder.Output("Schemas/Sales.sql"));
            Assert.Equal("CREATE USER Ann\nGO\n", _folder.Output("Users/Ann.sql"));
            // The expected file name has the backslash of the user name replaced by an underscore.
            Assert.Equal("CREATE USER [DOMAIN\\ann]\nGO\n", _folder.Output("Users/DOMAIN_ann.sql"));
        }

        [Fact]
        public void Extract_ConnectsWithLoginAndPasswordOrWithAConnectionString()
        {
            _folder.Add("Db/Tables/Orders.sql", "CREATE TABLE Orders");

            // The two runs write into different sub-folders of Out, so each assertion can only be
            // met by its own run.
            new SQL2005Extractor(Path.Combine(_folder.Out, "Login"), "Db", _folder.Server, "sa", "secret").Extract();
            string connectionString = "Data Source=" + _folder.Server + ";Initial Catalog=Db;User ID=sa;Password=secret";
            new SQL2005Extractor(Path.Combine(_folder.Out, "String"), connectionString).Extract();

            Assert.NotNull(_folder.Output("Login/Tables/Orders.sql"));
            Assert.NotNull(_folder.Output("String/Tables/Orders.sql"));
        }

        [Fact]
        public void Extract_WritesSystemObjectsOnlyWhenAsked()
        {
            // sysfiles lies in the sys sub-folder of Tables and IX_sys in that of Orders' indexes,
            // so both count as system objects.
            _folder.Add("Db/Tables/Orders.sql", "CREATE TABLE Orders")
                .Add("Db/Tables/sys/sysfiles.sql", "CREATE TABLE sysfiles")
                .Add("Db/Tables/Orders/Indexes/sys/IX_sys.sql", "CREATE INDEX IX_sys");
            List<string> reportedAsSystem = new List<string>();
            SQL2005Extractor extractor = new SQL2005Extractor(_folder.Out, "Db", _folder.Server);
            // ObjectExtractionBegin is raised for system objects too, with IsSystemObject set,
            // even when they are then not written. sysfiles comes first because tables are
            // extracted before indexes.
            extractor.ObjectExtractionBegin += delegate(ExtractorEventArgs args)
            {
                if (args.IsSystemObject)
                    reportedAsSystem.Add(args.ObjectName);
            };

            extractor.Extract();
            Assert.NotNull(_folder.Output("Tables/Orders.sql"));
            Assert.Null(_folder.Output("Tables/sysfiles.sql"));
            Assert.Null(_folder.Output("Indexes/IX_sys.sql"));
            Assert.Equal(new[] { "sysfiles", "IX_sys" }, reportedAsSystem);

            // A second extractor with SytemObjects set writes both system objects into the same
            // output folder.
            extractor = new SQL2005Extractor(_folder.Out, "Db", _folder.Server);
            extractor.SytemObjects = true;
            extractor.Extract();
            Assert.NotNull(_folder.Output("Tables/sysfiles.sql"));
            Assert.NotNull(_folder.Output("Indexes/IX_sys.sql"));
        }

        [Fact]
        public void Extract_RaisesProgressEventsAndSkipsACancelledObject()
        {
            _folder.Add("Db/Tables/Orders.sql", "CREATE TABLE Orders")
                .Add("Db/Tables/Skipped.sql", "CREATE TABLE Skipped")
                .Add("Db/Users/Ann.sql", "CREATE USER Ann");
            List<DatabaseObjectsTypes> started = new List<DatabaseObjectsTypes>();
            List<string> finished = new List<string>();
            SQL2005Extractor extractor = new SQL2005Extractor(_folder.Out, "Db", _folder.Server);
            extractor.ExtractionTypeObjectStart += delegate(DatabaseObjectsTypes type) { started.Add(type); };
            // Setting Cancel here skips that object: Skipped is neither written nor reported as
            // finished, while the other objects go on.
            extractor.ObjectExtractionBegin += delegate(ExtractorEventArgs args) { args.Cancel = args.ObjectName == "Skipped"; };
            extractor.ObjectExtractionFinished += delegate(string name, DatabaseObjectsTypes type) { finished.Add(type + " " + name); };

            extractor.Extract();

            // Every kind is announced in this order even when it has no objects. None is announced
            // too, between ForeignKeys and Assemblies, although it is not one of the 20 kinds that
            // GetListOfObjectsToExtract gives.
            Assert.Equal(new[] { DatabaseObjectsTypes.Tables, DatabaseObjectsTypes.StoredProcedures, DatabaseObjectsTypes.Views,
                DatabaseObjectsTypes.Triggers, DatabaseObjectsTypes.Functions, DatabaseObjectsTypes.Indexes,
                DatabaseObjectsTypes.Checks, DatabaseObjectsTypes.ForeignKeys, DatabaseObjectsTypes.None,
                DatabaseObjectsTypes.Assemblies, DatabaseObjectsTypes.AssembliesSources, DatabaseObjectsTypes.Defaults,
                DatabaseObjectsTypes.Rules, DatabaseObjectsTypes.Synonyms, DatabaseObjectsTypes.Aggregates,
                DatabaseObjectsTypes.DataTypes, DatabaseObjectsTypes.Types, DatabaseObjectsTypes.XmlSchemaCollections,
                DatabaseObjectsTypes.Roles, DatabaseObjectsTypes.Schemas, DatabaseObjectsTypes.Users }, started.ToArray());
            // Only written objects are reported as finished, as type and name, in extraction
            // order.
            Assert.Equal(new[] { "Tables Orders", "Users Ann" }, finished);
            Assert.Null(_folder.Output("Tables/Skipped.sql"));
        }

        [Fact]
        public void SetKilling_FromAnEvent_StopsTheExtraction()
        {
            _folder.Add("Db/Tables/A.sql", "CREATE TABLE A")
                .Add("Db/Tables/B.sql", "CREATE TABLE B")
                .Add("Db/Views/V.sql", "CREATE VIEW V")
                .Add("Db/Users/Ann.sql", "CREATE USER Ann");
            SQL2005Extractor extractor = new SQL2005Extractor(_folder.Out, "Db", _folder.Server);
            // SetKilling is called from the first ObjectExtractionFinished. A is written by then,
            // and nothing after it is: neither B of the same kind nor any later kind.
            extractor.ObjectExtractionFinished += delegate { extractor.SetKilling(); };

            extractor.Extract();

            Assert.NotNull(_folder.Output("Tables/A.sql"));
            Assert.Null(_folder.Output("Tables/B.sql"));
            Assert.Null(_folder.Output("Views/V.sql"));
            Assert.Null(_folder.Output("Users/Ann.sql"));
            // After the stop, the list of kinds to extract is empty.
            Assert.Empty(extractor.GetListOfObjectsToExtract());
        }

        [Fact]
        public void GetListOfObjectsToExtract_ListsTheChosenKindsInEnumOrder()
        {
            SQL2005Extractor extractor = new SQL2005Extractor(_folder.Out, "Db", _folder.Server);
            Assert.Equal(20, extractor.GetListOfObjectsToExtract().Count);

            // Each kind has its own switch: with Tables and Assemblies off, Indexes, Checks,
            // ForeignKeys and AssembliesSources stay in the list, and the rest keep their order.
            extractor.Tables = false;
            extractor.Assemblies = false;
            extractor.Users = false;
            Assert.Equal(new[] { DatabaseObjectsTypes.StoredProcedures, DatabaseObjectsTypes.Views,
                DatabaseObjectsTypes.Triggers, DatabaseObjectsTypes.Functions, DatabaseObjectsTypes.Indexes,
                DatabaseObjectsTypes.Checks, DatabaseObjectsTypes.ForeignKeys,
                DatabaseObjectsTypes.AssembliesSources, DatabaseObjectsTypes.Defaults, DatabaseObjectsTypes.Rules,
                DatabaseObjectsTypes.Synonyms, DatabaseObjectsTypes.Aggregates, DatabaseObjectsTypes.DataTypes,
                DatabaseObjectsTypes.Types, DatabaseObjectsTypes.XmlSchemaCollections, DatabaseObjectsTypes.Roles,
                DatabaseObjectsTypes.Schemas }, extractor.GetListOfObjectsToExtract().ToArray());
        }

        [Fact]
        public void Extract_ThrowsConnectExceptionsWithTheirMessages()
        {
            _folder.Add("Db/Tables/Orders.sql", "CREATE TABLE Orders");
            // No folder exists at this path, so connecting to it fails.
            string missing = Path.Combine(_folder.Root, "NoServer");

            // An empty database or server name gives PARAMETERS_NULL_OR_EMPTY. A database that the
            // server lacks gives DATABASE_NOT_EXISTS, with or without a login, and so does a
            // connection string with no Initial Catalog.
            Assert.Equal(Message("PARAMETERS_NULL_OR_EMPTY"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "", _folder.Server).Extract()).Message);
            Assert.Equal(Message("PARAMETERS_NULL_OR_EMPTY"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "Db", "").Extract()).Message);
            Assert.Equal(Message("DATABASE_NOT_EXISTS"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "Other", _folder.Server).Extract()).Message);
            Assert.Equal(Message("DATABASE_NOT_EXISTS"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "Other", _folder.Server, "sa", "secret").Extract()).Message);
            Assert.Equal(Message("DATABASE_NOT_EXISTS"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "Data Source=" + _folder.Server).Extract()).Message);
            Assert.Equal(Message("DATABASE_NOT_EXISTS"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "Data Source=" + _folder.Server + ";Initial Catalog=Other").Extract()).Message);
            Assert.Equal(Message("COULD_NOT_CONNECT_TO_SERVER"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "Db", missing).Extract()).Message);
            Assert.Equal(Message("COULD_NOT_CONNECT_TO_SERVER"), Assert.Throws<ExtractorConnectException>(
                () => new SQL2005Extractor(_folder.Out, "Db", missing, "sa", "secret").Extract()).Message);
            // Checks that this message is really found in the resources, so the comparisons above
            // are against actual text.
            Assert.False(string.IsNullOrEmpty(Message("COULD_NOT_CONNECT_TO_SERVER")));
        }

        [Fact]
        public void Extract_NamesTheTypeAndObjectThatFailed()
        {
            _folder.Add("Db/Tables/Orders.sql", "CREATE TABLE Orders");
            // A file at the output folder's path makes writing fail; the test relies on
            // _folder.Out being this path.
            File.WriteAllText(Path.Combine(_folder.Root, "Out"), "a file where the output folder should be");

            ExtractorException ex = Assert.Throws<ExtractorException>(
                () => new SQL2005Extractor(_folder.Out, "Db", _folder.Server).Extract());

            // The exception names the kind and the object that was being written when writing
            // failed.
            Assert.Equal(DatabaseObjectsTypes.Tables, ex.DatabaseObjectType);
            Assert.Equal("Orders", ex.ObjectName);
        }
    }
}
