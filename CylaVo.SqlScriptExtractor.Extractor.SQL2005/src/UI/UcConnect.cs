/*
 * A WinForms user control that gathers SQL Server connection settings and turns them into a
 * connection string and a configured SQL2005Extractor. The authentication combo decides which
 * credential controls are enabled and which Utils.GetDatabases overload fills the database list.
 * That list is filled only when the user opens it. Edits to the server, user name or password, a
 * database selection, and an authentication change all end in OnPropertyChanged, so the host can
 * call ValidateForm again. The options panel is created lazily by UcOptions(), and GetExtractor
 * applies its checkboxes only if the host called UcOptions() first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CylaVo.SqlScriptExtractor.UI.UC;

namespace CylaVo.SqlScriptExtractor.Extractor.SQL2005.UI
{
    /// <summary>
    /// Supplies the SQL Server 2005 implementation of the UcConnectAbstract contract: validation,
    /// connection string, provider value, extractor and options panel.
    /// </summary>
    public class UcConnect : UcConnectAbstract
    {
        #region IContainer Members

        /// <summary>
        /// Container for designer components; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region constructeur

        /// <summary>
        /// Stays null until UcOptions() is called; GetExtractor checks for null before reading its
        /// checkboxes.
        /// </summary>
        private UcOptions ucOptions;
        private System.Windows.Forms.CheckBox _chkRemeberPassword;
        private System.Windows.Forms.ComboBox _cmbDatabase;
        private System.Windows.Forms.Label _lblDatabase;
        private System.Windows.Forms.TextBox _txtPassword;
        private System.Windows.Forms.Label _lblPassword;
        private System.Windows.Forms.TextBox _txtUserName;
        private System.Windows.Forms.Label _lblUserName;
        private System.Windows.Forms.ComboBox _cmbAuthentificationType;
        private System.Windows.Forms.Label _lblAuthentificationType;
        private System.Windows.Forms.TextBox _txtServerName;
        private System.Windows.Forms.Label _lblServerName;
        public UcConnect()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which adds the two items and hooks the change
            // handler. Selecting index 0 runs that handler, which disables the credential fields
            // and raises OnPropertyChanged.
            _cmbAuthentificationType.SelectedIndex = 0;
            ProviderName = "SQL Server 2005";
        }

        #endregion

        #region properties

        public string ServerName
        {
            get { return _txtServerName.Text; }
        }

        /// <summary>
        /// Only index 0 counts as Windows authentication; index 1, or -1 before the constructor
        /// selects an item, reads as false here.
        /// </summary>
        public bool WindowsAuthentification
        {
            get
            {
                if (_cmbAuthentificationType.SelectedIndex == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string UserName
        {
            get { return _txtUserName.Text; }
        }

        public string Password
        {
            get { return _txtPassword.Text; }
        }

        /// <summary>
        /// Reports the checkbox even while it is disabled under Windows authentication;
        /// GetConnectionString ignores it in that case.
        /// </summary>
        public bool SavePassword
        {
            get { return _chkRemeberPassword.Checked; }
        }

        /// <summary>
        /// Throws if no database is selected. ValidateForm returning true guarantees a selection.
        /// </summary>
        public string Databasename
        {
            get { return _cmbDatabase.SelectedItem.ToString(); }
        }

        #endregion

        #region methode

        /// <summary>
        /// Standard dispose pattern: managed components are released only on an explicit dispose,
        /// then the base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region implementation de UcConnectAbstract

        public override void Extract()
        {
        }

        /// <summary>
        /// Index 0 is Windows authentication and needs only a server name and a database. Index 1
        /// is SQL Server authentication and also needs a non-empty user name and password. Any
        /// other index fails.
        /// </summary>
        public override bool ValidateForm()
        {
            // Example: server "srv", a database picked, index 1, user "u" and an empty password
            // gives false; switching to index 0 with the same fields gives true.
            if ((!String.IsNullOrEmpty(_txtServerName.Text)) && _cmbDatabase.SelectedIndex != -1)
            {
                if (_cmbAuthentificationType.SelectedIndex == 0)
                {
                    return true;
                }
                else if (_cmbAuthentificationType.SelectedIndex == 1)
                {
                    if ((!String.IsNullOrEmpty(_txtUserName.Text))
                        && (!String.IsNullOrEmpty(_txtPassword.Text)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Login and password go into the string only when "Remember password" is checked under
        /// SQL Server authentication. Otherwise the string carries just the server instance and the
        /// database.
        /// </summary>
        public override string GetConnectionString()
        {
            Microsoft.SqlServer.Management.Common.ServerConnection connection = 
                new Microsoft.SqlServer.Management.Common.ServerConnection();
            // Example: under SQL Server authentication with the checkbox cleared, neither Login
            // nor Password is set, even when both text boxes are filled.
            if (_chkRemeberPassword.Checked && !WindowsAuthentification)
            {
                connection.Password = _txtPassword.Text;
                connection.Login = _txtUserName.Text;
            }
            connection.ServerInstance = _txtServerName.Text;
            // Throws if no database is selected.
            connection.DatabaseName = _cmbDatabase.SelectedItem.ToString();

            // The string is read back from ServerConnection after every property is set, so it
            // reflects the instance, the database and any credentials assigned above.
            return connection.ConnectionString;
        }

        public override DatabaseProviders GetDatabaseprovider()
        {
            // A fixed value that identifies this control's provider to the caller.
            return DatabaseProviders.SQL2005;
        }

        /// <summary>
        /// Without the options panel, the extractor keeps its own defaults for every object type.
        /// </summary>
        public override ExtractorBase GetExtractor(string directoryOutput, string connectionString)
        {
            // Output directory and connection string are passed through unchanged; the caller
            // normally supplies the result of GetConnectionString.
            SQL2005Extractor e = new SQL2005Extractor(directoryOutput, 
                connectionString);
            if (ucOptions != null)
            {
                // Each extractor flag is copied one-to-one from the matching options checkbox at
                // call time, so later checkbox changes affect only extractors built afterwards.
                e.Checks = ucOptions._chkChecks.Checked;
                e.ForeignKeys = ucOptions._chkForeignKeys.Checked;
                e.Functions = ucOptions._chkFunctions.Checked;
                e.Indexes = ucOptions._chkIndexes.Checked;
                e.StoredProcedures = ucOptions._chkStoredProcedures.Checked;
                e.Tables = ucOptions._chkTables.Checked;
                e.Triggers = ucOptions._chkTriggers.Checked;
                e.Views = ucOptions._chkViews.Checked;
                e.Aggregates = ucOptions._chkAggregates.Checked;
                e.Assemblies = ucOptions._chkAssemblies.Checked;
                e.AssembliesSources = ucOptions._chkAssembliesSources.Checked;
                e.DataTypes = ucOptions._chkDataTypes.Checked;
                e.Defaults = ucOptions._chkDefault.Checked;
                e.Roles = ucOptions._chkRoles.Checked;
                e.Rules = ucOptions._chkRules.Checked;
                e.Schemas = ucOptions._chkSchema.Checked;
                e.Synonyms = ucOptions._chkSynonyms.Checked;
                e.Types = ucOptions._chkTypes.Checked;
                e.Users = ucOptions._chkUsers.Checked;
                e.XmlSchemaCollections = ucOptions._chkXmlSchemaCollections.Checked;
                // Set from the checkbox for extracting all system objects; the property name is
                // used as declared.
                e.SytemObjects = ucOptions._chkExtractAllSysObjects.Checked;
            }
            return e;
        }

        /// <summary>
        /// Created once and reused, so GetExtractor reads the same checkboxes the user set.
        /// </summary>
        public override UserControl UcOptions()
        {
            // Lazy creation on first request; later calls return the same instance instead of a
            // fresh panel with default checks.
            if (ucOptions == null)
            {
                ucOptions = new UcOptions();
            }
            return ucOptions;
        }

        #endregion

        #region events handlers

        /// <summary>
        /// The combo is a fixed two-item drop-down list, so any index other than 0 or 1 throws.
        /// </summary>
        private void _cmbAuthentificationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The designer starts the credential controls disabled, which matches index 0 before
            // the constructor selects it.
            if (_cmbAuthentificationType.SelectedIndex == 0)
            {
                _lblPassword.Enabled = false;
                _lblUserName.Enabled = false;
                _chkRemeberPassword.Enabled = false;
                _txtPassword.Enabled = false;
                _txtUserName.Enabled = false;
            }
            else if (_cmbAuthentificationType.SelectedIndex == 1)
            {
                _lblPassword.Enabled = true;
                _lblUserName.Enabled = true;
                _chkRemeberPassword.Enabled = true;
                _txtPassword.Enabled = true;
                _txtUserName.Enabled = true;
            }
            else
            {
                throw new Exception();
            }

            // Raised after the enabled states change, so listeners re-validating see the new
            // authentication mode.
            OnPropertyChanged();
        }

        /// <summary>
        /// The list is rebuilt every time it opens, so it follows the current server and
        /// credentials. Clearing it also drops the selection, so ValidateForm fails until a
        /// database is picked again.
        /// </summary>
        private void _cmbDatabase_DropDown(object sender, EventArgs e)
        {
            // Clearing happens before the server check, so an empty server name leaves an empty
            // list rather than stale entries.
            _cmbDatabase.Items.Clear();
            if (!String.IsNullOrEmpty(_txtServerName.Text))
            {
                if (_cmbAuthentificationType.SelectedIndex == 0)
                {
                    // Windows authentication uses the overload that takes only the server name.
                    _cmbDatabase.Items.AddRange(Utils.GetDatabases(_txtServerName.Text).ToArray());
                }
                else if (_cmbAuthentificationType.SelectedIndex == 1)
                {
                    // With SQL Server authentication and a missing user name or password, the
                    // server is not queried and the list stays empty.
                    if ((!String.IsNullOrEmpty(_txtUserName.Text))
                        && (!String.IsNullOrEmpty(_txtPassword.Text)))
                    {
                        _cmbDatabase.Items.AddRange(Utils
                            .GetDatabases(_txtServerName.Text, _txtUserName.Text, _txtPassword.Text).ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the server, user name and password TextChanged events and the database
        /// SelectedIndexChanged event. The remember-password checkbox is not wired to it, so
        /// toggling it raises no change.
        /// </summary>
        private void _ctrl_PropertyChanged(object sender, EventArgs e)
        {
            OnPropertyChanged();
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Creates and lays out the controls and fills the authentication combo with its two items.
        /// It wires TextChanged on the three text boxes, and SelectedIndexChanged and DropDown on
        /// the database combo. Both combos are drop-down lists, so only listed items can be
        /// selected.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblServerName = new System.Windows.Forms.Label();
            this._txtServerName = new System.Windows.Forms.TextBox();
            this._lblAuthentificationType = new System.Windows.Forms.Label();
            this._cmbAuthentificationType = new System.Windows.Forms.ComboBox();
            this._txtUserName = new System.Windows.Forms.TextBox();
            this._lblUserName = new System.Windows.Forms.Label();
            this._txtPassword = new System.Windows.Forms.TextBox();
            this._lblPassword = new System.Windows.Forms.Label();
            this._cmbDatabase = new System.Windows.Forms.ComboBox();
            this._lblDatabase = new System.Windows.Forms.Label();
            this._chkRemeberPassword = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _lblServerName
            // 
            this._lblServerName.AutoSize = true;
            this._lblServerName.Location = new System.Drawing.Point(3, 6);
            this._lblServerName.Name = "_lblServerName";
            this._lblServerName.Size = new System.Drawing.Size(73, 13);
            this._lblServerName.TabIndex = 0;
            this._lblServerName.Text = "Server name :";
            // 
            // _txtServerName
            // 
            this._txtServerName.Location = new System.Drawing.Point(115, 3);
            this._txtServerName.Name = "_txtServerName";
            this._txtServerName.Size = new System.Drawing.Size(214, 20);
            this._txtServerName.TabIndex = 1;
            this._txtServerName.TextChanged += new System.EventHandler(this._ctrl_PropertyChanged);
            // 
            // _lblAuthentificationType
            // 
            this._lblAuthentificationType.AutoSize = true;
            this._lblAuthentificationType.Location = new System.Drawing.Point(3, 32);
            this._lblAuthentificationType.Name = "_lblAuthentificationType";
            this._lblAuthentificationType.Size = new System.Drawing.Size(86, 13);
            this._lblAuthentificationType.TabIndex = 2;
            this._lblAuthentificationType.Text = "Authentification :";
            // 
            // _cmbAuthentificationType
            // 
            this._cmbAuthentificationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbAuthentificationType.FormattingEnabled = true;
            this._cmbAuthentificationType.Items.AddRange(new object[] {
            "Windows Authentification",
            "SQL Server Authentification"});
            this._cmbAuthentificationType.Location = new System.Drawing.Point(115, 29);
            this._cmbAuthentificationType.MaxDropDownItems = 2;
            this._cmbAuthentificationType.Name = "_cmbAuthentificationType";
            this._cmbAuthentificationType.Size = new System.Drawing.Size(214, 21);
            this._cmbAuthentificationType.TabIndex = 3;
            this._cmbAuthentificationType.SelectedIndexChanged += new System.EventHandler(this._cmbAuthentificationType_SelectedIndexChanged);
            // 
            // _txtUserName
            // 
            this._txtUserName.Enabled = false;
            this._txtUserName.Location = new System.Drawing.Point(115, 56);
            this._txtUserName.Name = "_txtUserName";
            this._txtUserName.Size = new System.Drawing.Size(214, 20);
            this._txtUserName.TabIndex = 5;
            this._txtUserName.TextChanged += new System.EventHandler(this._ctrl_PropertyChanged);
            // 
            // _lblUserName
            // 
            this._lblUserName.AutoSize = true;
            this._lblUserName.Enabled = false;
            this._lblUserName.Location = new System.Drawing.Point(19, 59);
            this._lblUserName.Name = "_lblUserName";
            this._lblUserName.Size = new System.Drawing.Size(64, 13);
            this._lblUserName.TabIndex = 4;
            this._lblUserName.Text = "User name :";
            // 
            // _txtPassword
            // 
            this._txtPassword.Enabled = false;
            this._txtPassword.Location = new System.Drawing.Point(115, 82);
            this._txtPassword.Name = "_txtPassword";
            this._txtPassword.Size = new System.Drawing.Size(214, 20);
            this._txtPassword.TabIndex = 7;
            this._txtPassword.TextChanged += new System.EventHandler(this._ctrl_PropertyChanged);
            // 
            // _lblPassword
            // 
            this._lblPassword.AutoSize = true;
            this._lblPassword.Enabled = false;
            this._lblPassword.Location = new System.Drawing.Point(19, 85);
            this._lblPassword.Name = "_lblPassword";
            this._lblPassword.Size = new System.Drawing.Size(59, 13);
            this._lblPassword.TabIndex = 6;
            this._lblPassword.Text = "Password :";
            // 
            // _cmbDatabase
            // 
            this._cmbDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbDatabase.FormattingEnabled = true;
            this._cmbDatabase.Location = new System.Drawing.Point(115, 131);
            this._cmbDatabase.Name = "_cmbDatabase";
            this._cmbDatabase.Size = new System.Drawing.Size(214, 21);
            this._cmbDatabase.TabIndex = 9;
            this._cmbDatabase.SelectedIndexChanged += new System.EventHandler(this._ctrl_PropertyChanged);
            this._cmbDatabase.DropDown += new System.EventHandler(this._cmbDatabase_DropDown);
            // 
            // _lblDatabase
            // 
            this._lblDatabase.AutoSize = true;
            this._lblDatabase.Location = new System.Drawing.Point(3, 134);
            this._lblDatabase.Name = "_lblDatabase";
            this._lblDatabase.Size = new System.Drawing.Size(59, 13);
            this._lblDatabase.TabIndex = 8;
            this._lblDatabase.Text = "Database :";
            // 
            // _chkRemeberPassword
            // 
            this._chkRemeberPassword.AutoSize = true;
            this._chkRemeberPassword.Enabled = false;
            this._chkRemeberPassword.Location = new System.Drawing.Point(115, 108);
            this._chkRemeberPassword.Name = "_chkRemeberPassword";
            this._chkRemeberPassword.Size = new System.Drawing.Size(125, 17);
            this._chkRemeberPassword.TabIndex = 10;
            this._chkRemeberPassword.Text = "Remember password";
            this._chkRemeberPassword.UseVisualStyleBackColor = true;
            // 
            // UcConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._chkRemeberPassword);
            this.Controls.Add(this._cmbDatabase);
            this.Controls.Add(this._lblDatabase);
            this.Controls.Add(this._txtPassword);
            this.Controls.Add(this._lblPassword);
            this.Controls.Add(this._txtUserName);
            this.Controls.Add(this._lblUserName);
            this.Controls.Add(this._cmbAuthentificationType);
            this.Controls.Add(this._lblAuthentificationType);
            this.Controls.Add(this._txtServerName);
            this.Controls.Add(this._lblServerName);
            this.Name = "UcConnect";
            this.Size = new System.Drawing.Size(332, 156);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
