using System;
using System.Windows.Forms;
using CylaVo.SqlScriptExtractor.Extractor;

namespace CylaVo.SqlScriptExtractor.UI.UC
{
    /// <summary>
    /// Base of the connection panel that each database provider gives to the host.
    /// </summary>
    public abstract class UcConnectAbstract : UserControl
    {
        #region Private variables
        private string _strProviderName = string.Empty;
        #endregion Private variables

        #region Public Properties
        /// <summary>
        /// Name of the database provider, shown by the host.
        /// </summary>
        public string ProviderName
        {
            get { return _strProviderName; }
            set { _strProviderName = value; }
        }
        #endregion Public Properties

        #region Events
        /// <summary>
        /// Raised when a value of the panel changes, so the host can check the form again.
        /// </summary>
        public event EventHandler PropertyChanged;

        protected void OnPropertyChanged()
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, EventArgs.Empty);
            }
        }
        #endregion Events

        #region Abstract methods
        public abstract void Extract();
        public abstract bool ValidateForm();
        public abstract string GetConnectionString();
        public abstract DatabaseProviders GetDatabaseprovider();
        public abstract ExtractorBase GetExtractor(string directoryOutput, string connectionString);
        public abstract UserControl UcOptions();
        #endregion Abstract methods
    }
}
