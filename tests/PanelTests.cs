/*
 * Every test starts from the same two databases, Sales and Stock, and reaches the panel's child
 * controls by their names. Type sets a control's text, and OpenDatabases drops the database list
 * down and closes it so the panel fills it from the server. ChooseDatabase picks an item after
 * that. The tests check which databases are listed under each authentification, when the form
 * validates, what the connection string holds, and that GetExtractor follows the options panel's
 * boxes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CylaVo.SqlScriptExtractor.Extractor;
using CylaVo.SqlScriptExtractor.Extractor.SQL2005.UI;
using Xunit;

namespace CylaVo.SqlScriptExtractor.Tests
{
    /// <summary>
    /// The panels driven as a user does, through their controls, on a server folder of the test's own.
    /// </summary>
    public class PanelTests : IDisposable
    {
        private readonly ServerFolder _folder = new ServerFolder();
        private readonly UcConnect _panel = new UcConnect();

        public PanelTests()
        {
            _folder.Add("Sales/Tables/Orders.sql", "CREATE TABLE Orders")
                .Add("Sales/Tables/sys/sysfiles.sql", "CREATE TABLE sysfiles")
                .Add("Sales/Views/Totals.sql", "CREATE VIEW Totals")
                .Add("Stock/Tables/Items.sql", "CREATE TABLE Items");
        }

        public void Dispose()
        {
            _panel.Dispose();
            _folder.Dispose();
        }

        private Control Find(Control parent, string name)
        {
            // Searches all nested controls. A name that no longer exists gives an empty array and
            // so an IndexOutOfRangeException, which makes the control names part of what these
            // tests depend on.
            return parent.Controls.Find(name, true)[0];
        }

        private ComboBox Authentification { get { return (ComboBox)Find(_panel, "_cmbAuthentificationType"); } }
        private ComboBox Database { get { return (ComboBox)Find(_panel, "_cmbDatabase"); } }

        private void Type(string name, string text)
        {
            Find(_panel, name).Text = text;
        }

        /// <summary>
        /// Dropping the list down is what loads the databases, as the assertions after each call
        /// show; closing it again keeps the loaded items.
        /// </summary>
        private void OpenDatabases()
        {
            Database.DroppedDown = true;
            Database.DroppedDown = false;
        }

        private void ChooseDatabase(string name)
        {
            OpenDatabases();
            Database.SelectedItem = name;
        }

        [Fact]
        public void DatabaseDropDown_ListsTheServersDatabases()
        {
            Type("_txtServerName", _folder.Server);
            OpenDatabases();
            Assert.Equal(new object[] { "Sales", "Stock" }, Database.Items.Cast<object>());

            // Index 1 is SQL Server authentification, as WindowsAuthentification turning false
            // shows. With a user name but no password, the list stays empty.
            Authentification.SelectedIndex = 1;
            Type("_txtUserName", "sa");
            OpenDatabases();
            Assert.Empty(Database.Items);

            Type("_txtPassword", "secret");
            OpenDatabases();
            Assert.Equal(new object[] { "Sales", "Stock" }, Database.Items.Cast<object>());
        }

        [Fact]
        public void ValidateForm_NeedsADatabaseAndUnderSqlServerAuthentificationAPassword()
        {
            int changes = 0;
            _panel.PropertyChanged += delegate { changes++; };
            Assert.Equal("SQL Server 2005", _panel.ProviderName);
            Assert.True(_panel.WindowsAuthentification);
            Assert.False(Find(_panel, "_chkRemeberPassword").Enabled);

            Type("_txtServerName", _folder.Server);
            Assert.False(_panel.ValidateForm());
            ChooseDatabase("Sales");
            Assert.True(_panel.ValidateForm());

            Authentification.SelectedIndex = 1;
            Assert.False(_panel.WindowsAuthentification);
            Assert.True(Find(_panel, "_chkRemeberPassword").Enabled);
            Type("_txtUserName", "sa");
            Assert.False(_panel.ValidateForm());
            Type("_txtPassword", "secret");
            Assert.True(_panel.ValidateForm());
            // At least one PropertyChanged is raised for each of the five edits: server, database,
            // authentification, user name and password.
            Assert.True(changes >= 5);
        }

        [Fact]
        public void GetConnectionString_HoldsTheLoginOnlyWhenThePasswordIsRemembered()
        {
            Type("_txtServerName", _folder.Server);
            Authentification.SelectedIndex = 1;
            Type("_txtUserName", "sa");
            Type("_txtPassword", "secret");
            ChooseDatabase("Stock");

            // Read before Remember password is ticked, so it should hold neither the login nor the
            // password.
            string forgotten = _panel.GetConnectionString();
            ((CheckBox)Find(_panel, "_chkRemeberPassword")).Checked = true;
            string remembered = _panel.GetConnectionString();

            Assert.Contains("Data Source=" + _folder.Server, forgotten);
            Assert.Contains("Initial Catalog=Stock", forgotten);
            // The server folder's path is cut out first, because it may contain the letters sa
            // itself.
            Assert.DoesNotContain("sa", forgotten.Replace(_folder.Server, ""));
            Assert.DoesNotContain("secret", forgotten);
            Assert.Contains("User ID=sa", remembered);
            Assert.Contains("Password=secret", remembered);
            Assert.Equal(DatabaseProviders.SQL2005, _panel.GetDatabaseprovider());
        }

        [Fact]
        public void GetExtractor_TakesTheOptionsAndExtractsOnlyTheCheckedKinds()
        {
            Type("_txtServerName", _folder.Server);
            ChooseDatabase("Sales");
            // GetExtractor follows these boxes: Views and Users drop out of the list, and with all
            // system objects checked, sysfiles from Tables' sys sub-folder is written too.
            UserControl options = _panel.UcOptions();
            ((CheckBox)Find(options, "_chkViews")).Checked = false;
            ((CheckBox)Find(options, "_chkUsers")).Checked = false;
            ((CheckBox)Find(options, "_chkExtractAllSysObjects")).Checked = true;

            ExtractorBase extractor = _panel.GetExtractor(_folder.Out, _panel.GetConnectionString());
            extractor.Extract();

            Assert.DoesNotContain(DatabaseObjectsTypes.Views, extractor.GetListOfObjectsToExtract());
            Assert.DoesNotContain(DatabaseObjectsTypes.Users, extractor.GetListOfObjectsToExtract());
            Assert.Contains(DatabaseObjectsTypes.Tables, extractor.GetListOfObjectsToExtract());
            Assert.NotNull(_folder.Output("Tables/Orders.sql"));
            Assert.NotNull(_folder.Output("Tables/sysfiles.sql"));
            Assert.Null(_folder.Output("Views/Totals.sql"));
        }
    }
}
