/*
 * Builds a one-column window from the provider's connection panel, its options panel, two path
 * fields, four buttons and a progress list. Each change on the panel runs CheckForm, which enables
 * Extract and Save only while the panel validates. Extract gets an extractor from the panel, sends
 * its progress events to AddLine and runs it on a background thread. It keeps that extractor in
 * _extractor so that Stop can reach it. Save writes the panel's provider and connection string to
 * the project file, and Open reads them back and extracts with them.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CylaVo.SqlScriptExtractor.Extractor;
using CylaVo.SqlScriptExtractor.Extractor.Project;
using CylaVo.SqlScriptExtractor.Extractor.SQL2005.UI;
using CylaVo.SqlScriptExtractor.UI.UC;

namespace CylaVo.SqlScriptExtractor.Host
{
    /// <summary>
    /// The host's part: it shows the provider's panels, checks the form, runs the extraction on a
    /// background thread, and saves and opens projects.
    /// </summary>
    public class MainForm : Form
    {
        #region Private variables
        /// <summary>
        /// Held by its abstract type; the title, the options panel, validation, the connection
        /// string, the provider and the extractor all come from it.
        /// </summary>
        private readonly UcConnectAbstract _ucConnect = new UcConnect();
        private readonly TextBox _txtOutput = new TextBox();
        private readonly TextBox _txtProject = new TextBox();
        private readonly Button _btnExtract = new Button();
        private readonly Button _btnStop = new Button();
        private readonly Button _btnSave = new Button();
        private readonly Button _btnOpen = new Button();
        private readonly ListBox _lstProgress = new ListBox();
        /// <summary>
        /// Null until the first Extract; each new Extract replaces it, so Stop only reaches the
        /// latest run.
        /// </summary>
        private ExtractorBase _extractor;
        #endregion Private variables

        public MainForm()
        {
            Text = _ucConnect.ProviderName;
            FlowLayoutPanel layout = new FlowLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.FlowDirection = FlowDirection.TopDown;
            // Without wrapping, the top-down flow keeps every panel and row in one column, and
            // AutoScroll adds a scroll bar when they outgrow the window.
            layout.WrapContents = false;
            layout.AutoScroll = true;
            layout.Controls.Add(_ucConnect);
            layout.Controls.Add(_ucConnect.UcOptions());
            layout.Controls.Add(Row(Sized(new Label(), "Output folder :", 105), Sized(_txtOutput, "", 330)));
            layout.Controls.Add(Row(Sized(new Label(), "Project file :", 105), Sized(_txtProject, "", 330)));
            layout.Controls.Add(Row(Sized(_btnExtract, "Extract", 105), Sized(_btnStop, "Stop", 105),
                Sized(_btnSave, "Save project", 105), Sized(_btnOpen, "Open project", 105)));
            _lstProgress.Size = new System.Drawing.Size(440, 160);
            layout.Controls.Add(_lstProgress);
            Controls.Add(layout);
            ClientSize = new System.Drawing.Size(500, 700);

            // The connection string is read at click time, so later edits on the panel are used.
            _btnExtract.Click += delegate { Extract(_ucConnect.GetConnectionString()); };
            _btnStop.Click += delegate
            {
                // Before any extraction there is nothing to stop; SetKilling only flags the
                // extractor, which stops on its own thread.
                if (_extractor != null)
                    _extractor.SetKilling();
            };
            _btnSave.Click += delegate { SaveProject(); };
            _btnOpen.Click += delegate { OpenProject(); };
            _ucConnect.PropertyChanged += delegate { CheckForm(); };
            // Runs once here so that Extract and Save start disabled until the panel first
            // validates.
            CheckForm();
        }

        private static FlowLayoutPanel Row(params Control[] controls)
        {
            FlowLayoutPanel row = new FlowLayoutPanel();
            row.AutoSize = true;
            row.Controls.AddRange(controls);
            return row;
        }

        private static Control Sized(Control control, string text, int width)
        {
            // Returns the same control, so it can be built inline inside a Row call.
            control.Text = text;
            control.Width = width;
            return control;
        }

        private void CheckForm()
        {
            // Stop and Open are never disabled: Open takes its connection string from the project
            // file, not from the panel.
            bool valid = _ucConnect.ValidateForm();
            _btnExtract.Enabled = valid;
            _btnSave.Enabled = valid;
        }

        private void Extract(string connectionString)
        {
            ExtractorBase extractor = _ucConnect.GetExtractor(_txtOutput.Text, connectionString);
            // These handlers run on the worker thread, which is why they only call AddLine.
            extractor.ExtractionTypeObjectStart += delegate(DatabaseObjectsTypes type) { AddLine("Extracting " + type); };
            extractor.ObjectExtractionBegin += delegate(ExtractorEventArgs args) { AddLine("Begin " + args.DatabaseObjectType + " " + args.ObjectName); };
            extractor.ObjectExtractionFinished += delegate(string name, DatabaseObjectsTypes type) { AddLine("Written " + type + " " + name); };
            _extractor = extractor;

            Thread thread = new Thread(delegate()
            {
                // Each failure becomes a progress line, because an exception left unhandled on
                // this thread would end the whole process.
                try
                {
                    extractor.Extract();
                }
                catch (ExtractorConnectException ex)
                {
                    AddLine("Could not connect: " + ex.Message);
                }
                catch (ExtractorException ex)
                {
                    AddLine("Failed on " + ex.DatabaseObjectType + " " + ex.ObjectName + ": " + ex.Message);
                }
                catch (Exception ex)
                {
                    AddLine("Extraction failed: " + ex.Message);
                }
                AddLine("Extraction ended.");
            });
            // A background thread does not keep the process alive, so closing the form also ends a
            // running extraction.
            thread.IsBackground = true;
            thread.Start();
        }

        private void SaveProject()
        {
            ProjectData project = new ProjectData();
            // For example, a project file named sales.xml gives the project name sales.
            project.ProjectName = Path.GetFileNameWithoutExtension(_txtProject.Text);
            project.Provider = _ucConnect.GetDatabaseprovider();
            project.ConnectionString = _ucConnect.GetConnectionString();
            ProjectManager.SetProjectData(_txtProject.Text, project);
            AddLine("Project saved: " + _txtProject.Text);
        }

        private void OpenProject()
        {
            ProjectData project = ProjectManager.GetProjectData(_txtProject.Text);
            if (project == null)
            {
                AddLine("There is no project " + _txtProject.Text);
                return;
            }
            AddLine("Project " + project.ProjectName + ", " + project.Provider + ": " + project.ConnectionString);
            // The project's connection string is used as it stands, with the current output
            // folder; the panel's fields are not filled from it.
            Extract(project.ConnectionString);
        }

        /// <summary>
        /// Adds a progress line on the UI thread.
        /// </summary>
        private void AddLine(string line)
        {
            // Progress events arrive on the worker thread, and a control may only be touched on
            // the thread that made it. Invoke therefore passes the call to the UI thread and waits
            // until the line is added.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(AddLine), line);
                return;
            }
            _lstProgress.Items.Add(line);
            _lstProgress.TopIndex = _lstProgress.Items.Count - 1;
        }
    }
}
