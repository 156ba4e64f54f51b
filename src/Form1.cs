/*
 * Main window. The user picks a report file and an output file, and Submit runs the export.
 * DoExport passes the report path to ProcessFxCopReport, hands its list to RedXML with the output
 * path, and then raises ExportCompleted. The checkbox switches the output between RedFormat.xml
 * beside the report and the path held before it was checked.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using RedUtility.Classes;
using RedUtility.Properties;

namespace RedUtility
{
    [ExcludeFromCodeCoverage]
    public partial class Form1 : Form
    {
        #region Events
        /// <summary>
        /// Raised only after RedXML has saved the file. A failure earlier in DoExport leaves it
        /// unraised.
        /// </summary>
        public event EventHandler ExportCompleted;
        protected void OnExportCompleted()
        {
            if (this.ExportCompleted != null)
            {
                ExportCompleted(this, new EventArgs());
            }
        }
        #endregion Events

        #region Variables
        /// <summary>
        /// Output path as it stood when the checkbox was last checked. Unchecking the box restores
        /// it.
        /// </summary>
        private string previousSelection = string.Empty;
        #endregion Variables        
        
        #region Constructors
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fixes the input to sourceFile: the text box is read-only and Browse is disabled, so only
        /// the output can be chosen.
        /// </summary>
        public Form1(string sourceFile)
            : this()
        {
            reportPathTB.Text = sourceFile;
            reportPathTB.ReadOnly = true;
            browseBtn.Enabled = false;
        }
        #endregion Constructors

        #region Methods
        private void BrowseBtn_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;
                openFileDialog.Filter = Resources.OpenDialogFilter;

                DialogResult dialogResult = openFileDialog.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
                    string fileName = Path.GetFileName(openFileDialog.FileName);
                    string filePath = Path.GetDirectoryName(openFileDialog.FileName);

                    reportPathTB.Text = Path.Combine(filePath, fileName);
                }
            }
        }

        private void OutputDirectoryBtn_Click(object sender, EventArgs e)
        {            
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.AddExtension = true;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.Filter = Resources.OpenDialogFilter;

                DialogResult dialogResult = saveFileDialog.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
                    string fileName = Path.GetFileName(saveFileDialog.FileName);
                    string filePath = Path.GetDirectoryName(saveFileDialog.FileName);

                    outPutDirectoryTB.Text = Path.Combine(filePath, fileName);
                }
            }
        }        

        private void Form1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A missing input file shows an error and stops. An existing output file needs a Yes
        /// before it is replaced. The success box appears only if DoExport returns without
        /// throwing.
        /// </summary>
        private void SubmitBtn_Click(object sender, EventArgs e)
        {
            bool retValue = true;

            if (!File.Exists(reportPathTB.Text))
            {
                retValue = false;
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.InputPathErrorMessage, reportPathTB.Text), Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;           
            }

            if (retValue)
            {
                string outputFilePath = outPutDirectoryTB.Text;

                if (!File.Exists(outputFilePath) || (File.Exists(outputFilePath) && MessageBox.Show(Resources.OverwriteMessage, Resources.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes))
                {
                    DoExport(outPutDirectoryTB.Text);

                    MessageBox.Show(Resources.ExportSuccessMessage, Resources.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        internal void DoExport(string filePath)
        {
            // Reads the input path from the text box at call time rather than from a parameter.
            // Only the output path is passed in.
            ProcessFxCopReport processFxCopReport = new ProcessFxCopReport(reportPathTB.Text);
            if (processFxCopReport.Process())
            {
                RedXML redXML = new RedXML(filePath);
                redXML.CreateRedXML(processFxCopReport.ReportedIssueListGetSet);
                this.OnExportCompleted();
            }
        }

        private void UseFxDirectoryCB_CheckedChanged(object sender, EventArgs e)
        {
            if (useFxDirectoryCB.Checked == true)
            {
                this.previousSelection = this.outPutDirectoryTB.Text;
                // Needs a report path with a directory part. The output becomes RedFormat.xml in
                // that directory.
                this.outPutDirectoryTB.Text = Path.Combine(Path.GetDirectoryName(this.reportPathTB.Text),"RedFormat.xml");
            }
            else
            {
                this.outPutDirectoryTB.Text = this.previousSelection;
            }
        }
        #endregion Methods
    }
}
