using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Xunit;

namespace RedUtility.Tests
{
    public class Form1Tests
    {
        #region Tests
        /// <summary>
        /// A window fixed on one /FxCopReport report exports one item per Member Message and raises
        /// ExportCompleted.
        /// </summary>
        [Fact]
        public void FixedReportExportsMemberMessages()
        {
            string reportPath = WriteReport(
                "<FxCopReport><Targets><Target><Modules><Module><Namespaces><Namespace><Types><Type>" +
                "<Messages><Message Category='TypeCat' CheckId='T1' TypeName='OnType' Created='2012-05-10 13:02:03'/></Messages>" +
                "<Members><Member><Messages>" +
                "<Message Category='Security' CheckId='CA2100' TypeName='ReviewSql' Created='2012-05-10 13:02:03'>" +
                "<Issue Certainty='95' Line='42' Level='Error'>Text</Issue></Message>" +
                "<Message Category='Design' CheckId='CA1000' TypeName='NoStatics' Created='2012-05-10 13:02:03'/>" +
                "<Message Category='Design' CheckId='CA1001' TypeName='NoSource' Created='2012-05-10 13:02:03'>" +
                "<Issue Certainty='75' Level='Warning'>Text</Issue></Message>" +
                "</Messages></Member></Members></Type></Types></Namespace></Namespaces></Module></Modules></Target></Targets></FxCopReport>");
            string outputPath = Path.Combine(Path.GetDirectoryName(reportPath), "red.xml");

            using (Form1 form = new Form1(reportPath))
            {
                Assert.True(((TextBox)form.Controls["reportPathTB"]).ReadOnly);
                Assert.False(form.Controls["browseBtn"].Enabled);
                int completed = 0;
                form.ExportCompleted += (sender, e) => completed++;

                // A culture with another calendar must not change the written years.
                InCulture("th-TH", () => form.DoExport(outputPath));

                Assert.Equal(1, completed);
            }

            XElement red = XElement.Load(outputPath);
            Assert.Equal("CAT.NET", (string)red.Element("settings").Element("toolName"));
            Assert.Equal(DateTime.Now.Year, XmlConvert.ToDateTimeOffset((string)red.Element("settings").Element("logTime")).Year);
            string logTime = LogTime(new DateTime(2012, 5, 10, 13, 2, 3));
            Assert.Equal(new[]
            {
                new[] { "Security", "CA2100", "ReviewSql", "95", "42", "Error", logTime },
                new[] { "Design", "CA1000", "NoStatics", "-1", "-1", string.Empty, logTime },
                new[] { "Design", "CA1001", "NoSource", "75", "-1", "Warning", logTime }
            }, ReadItems(red, "issueClass", "issueType", "description", "certainty", "lineNumber", "level", "logTime"));
        }

        /// <summary>
        /// An /ObjectCollector report keeps each passing occurrence of a rule whose first occurrence
        /// passes and that has a Message, minus the suppressed rules.
        /// </summary>
        [Fact]
        public void ObjectCollectorExportAppliesRulesAndSuppressions()
        {
            string reportPath = WriteReport(
                "<ObjectCollector><Object><Instance><Setting Key1='StartTime'><Value>5/10/2012 1:02:03 PM</Value></Setting></Instance></Object>" +
                "<Object><Check><Rule Name='Sec.Input.Twice_A1' Pass='True'/><Message Title='T1' Sev='3'>First</Message></Check>" +
                "<Check><Rule Name='Sec.Input.Twice_A1' Pass='True'/><Message Title='T2' Resolution='Fix it'>Second</Message></Check>" +
                "<Check><Rule Name='Web.Failed_B2' Pass='False'/><Message Title='T3'>Failed</Message></Check>" +
                "<Check><Rule Name='Web.Failed_B2' Pass='True'/><Message Title='T3'>Failed</Message></Check>" +
                "<Check><Rule Name='Sec.Hidden_c12' Pass='True'/><Message Title='T4'>Hidden</Message></Check>" +
                "<Check><Rule Name='Lone_D4' Pass='True'/></Check>" +
                "<Check><Rule Name=\"It's_E5\" Pass='True'/><Message Title='T5'>Quote</Message></Check></Object></ObjectCollector>");
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(reportPath), "ScanSuppressions.xml"),
                "<ScanSuppressions><Suppressions><string>C12</string></Suppressions></ScanSuppressions>");
            string outputPath = Path.Combine(Path.GetDirectoryName(reportPath), "red.xml");

            using (Form1 form = new Form1(reportPath))
            {
                // A culture whose time separator is not a colon must not change the timestamps.
                InCulture("fi-FI", () => form.DoExport(outputPath));
            }

            XElement red = XElement.Load(outputPath);
            Assert.Equal("WACA", (string)red.Element("settings").Element("toolName"));
            Assert.Equal("RunSettings", (string)red.Element("settings").Element("type"));
            string logTime = LogTime(new DateTime(2012, 5, 10, 13, 2, 3));
            Assert.Equal(new[]
            {
                new[] { "Sec", "Input", "3", "Sec.Input.Twice_A1", "T1", "First", string.Empty, logTime },
                new[] { "Sec", "Input", "0", "Sec.Input.Twice_A1", "T2", "Second", "Fix it", logTime },
                new[] { string.Empty, string.Empty, "0", "It's_E5", "T5", "Quote", string.Empty, logTime }
            }, ReadItems(red, "issueClass", "issueType", "severity", "ruleId", "title", "description", "resolution", "logTime"));
        }

        /// <summary>
        /// A root that is neither /FxCopReport nor /ObjectCollector leaves the list empty, so the
        /// export throws before anything is written.
        /// </summary>
        [Fact]
        public void UnknownReportThrowsAndWritesNothing()
        {
            string reportPath = WriteReport("<OtherReport><Message/></OtherReport>");
            string outputPath = Path.Combine(Path.GetDirectoryName(reportPath), "red.xml");

            using (Form1 form = new Form1(reportPath))
            {
                int completed = 0;
                form.ExportCompleted += (sender, e) => completed++;

                Assert.Throws<ArgumentOutOfRangeException>(() => form.DoExport(outputPath));

                Assert.Equal(0, completed);
            }

            Assert.False(File.Exists(outputPath));
        }

        /// <summary>
        /// The check box switches the output box to RedFormat.xml beside the report, and back to
        /// what it held before.
        /// </summary>
        [Fact]
        public void ReportFolderCheckBoxSwitchesAndRestoresOutputPath()
        {
            string reportFolder = Path.Combine(Path.GetTempPath(), "reports");

            using (Form1 form = new Form1())
            {
                Control outputBox = form.Controls["outPutDirectoryTB"];
                CheckBox useFxDirectory = (CheckBox)form.Controls["useFxDirectoryCB"];
                form.Controls["reportPathTB"].Text = Path.Combine(reportFolder, "report.xml");
                outputBox.Text = "chosen.xml";

                useFxDirectory.Checked = true;
                Assert.Equal(Path.Combine(reportFolder, "RedFormat.xml"), outputBox.Text);

                useFxDirectory.Checked = false;
                Assert.Equal("chosen.xml", outputBox.Text);
            }
        }
        #endregion Tests

        #region Helpers
        /// <summary>
        /// Writes the report as report.xml in a new folder of its own and returns its path.
        /// </summary>
        private static string WriteReport(string xml)
        {
            string reportPath = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "report.xml");
            File.WriteAllText(reportPath, xml);
            return reportPath;
        }

        /// <summary>
        /// Runs the action with the given current culture, then restores the one before.
        /// </summary>
        private static void InCulture(string name, Action action)
        {
            CultureInfo previous = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        /// <summary>
        /// The time in the RED document's timestamp pattern.
        /// </summary>
        private static string LogTime(DateTime time)
        {
            return time.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The given fields of every item of a RED document, in order.
        /// </summary>
        private static string[][] ReadItems(XElement red, params string[] fields)
        {
            return red.Element("items").Elements("item").Select(item => fields.Select(field => (string)item.Element(field)).ToArray()).ToArray();
        }
        #endregion Helpers
    }
}
