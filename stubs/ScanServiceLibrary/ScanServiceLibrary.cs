// Stand-in for the scanner's own ScanServiceLibrary, which no package registry serves. It holds
// only the members that RedUtility calls: the suppression file path for a report, and loading
// the list of suppressed rule IDs from that file.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ScanServiceLibrary
{
    /// <summary>
    /// Locates the files that go with a scan report.
    /// </summary>
    public static class ScanRuleHelper
    {
        #region Methods
        /// <summary>
        /// The suppression file is ScanSuppressions.xml in the report's folder.
        /// </summary>
        public static string GetScanSuppressionFilePath(string reportFilePath)
        {
            return Path.Combine(Path.GetDirectoryName(reportFilePath), "ScanSuppressions.xml");
        }
        #endregion Methods
    }

    /// <summary>
    /// The suppressed rule IDs, stored as
    /// &lt;ScanSuppressions&gt;&lt;Suppressions&gt;&lt;string&gt;C12&lt;/string&gt;&lt;/Suppressions&gt;&lt;/ScanSuppressions&gt;.
    /// </summary>
    public class ScanSuppressions
    {
        #region Class Properties
        public List<string> Suppressions { get; set; }
        #endregion Class Properties

        #region Methods
        /// <summary>
        /// Returns null when the file does not exist.
        /// </summary>
        public static ScanSuppressions Load(string suppressionFilePath)
        {
            if (!File.Exists(suppressionFilePath))
            {
                return null;
            }

            using (FileStream stream = File.OpenRead(suppressionFilePath))
            {
                return (ScanSuppressions)new XmlSerializer(typeof(ScanSuppressions)).Deserialize(stream);
            }
        }
        #endregion Methods
    }
}
