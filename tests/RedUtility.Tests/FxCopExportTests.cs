using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace RedUtility.Tests
{
    public class FxCopExportTests
    {
        #region Tests
        /// <summary>
        /// Jobs 1, 6 and 8: a window fixed on one /FxCopReport report exports one item per Member
        /// Message and raises ExportCompleted.
        /// </summary>
        [Fact]
        public void FixedReportExportsMemberMessages()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string reportPath = Path.Combine(folder, "report.xml");
            string outputPath = Path.Combine(folder, "red.xml");
            File.WriteAllText(reportPath,
                "<FxCopReport><Targets><Target><Modules><Module><Namespaces><Namespace><Types><Type>" +
                "<Messages><Message Category='TypeCat' CheckId='T1' TypeName='OnType' Created='2012-05-10 13:02:03'/></Messages>" +
                "<Members><Member><Messages>" +
                "<Message Category='Security' CheckId='CA2100' TypeName='ReviewSql' Created='2012-05-10 13:02:03'>" +
                "<Issue Certainty='95' Line='42' Level='Error'>Text</Issue></Message>" +
                "<Message Category='Design' CheckId='CA1000' TypeName='NoStatics' Created='2012-05-10 13:02:03'/>" +
                "</Messages></Member></Members></Type></Types></Namespace></Namespaces></Module></Modules></Target></Targets></FxCopReport>");

            using (Form1 form = new Form1(reportPath))
            {
                Assert.True(((TextBox)form.Controls["reportPathTB"]).ReadOnly);
                Assert.False(form.Controls["browseBtn"].Enabled);
                int completed = 0;
                form.ExportCompleted += (sender, e) => completed++;

                form.DoExport(outputPath);

                Assert.Equal(1, completed);
            }

            XElement red = XElement.Load(outputPath);
            Assert.Equal("CAT.NET", (string)red.Element("settings").Element("toolName"));
            string[] fields = { "issueClass", "issueType", "description", "certainty", "lineNumber", "level" };
            string[][] items = red.Element("items").Elements("item").Select(item => fields.Select(field => (string)item.Element(field)).ToArray()).ToArray();
            Assert.Equal(new[]
            {
                new[] { "Security", "CA2100", "ReviewSql", "95", "42", "Error" },
                new[] { "Design", "CA1000", "NoStatics", "-1", "-1", string.Empty }
            }, items);
        }
        #endregion Tests
    }
}
