/*
 * Writes the entries gathered by ProcessFxCopReport to an XML file with a RED root, in the order
 * version, settings, items, summaries. The runtime type of the list's first entry picks the tool
 * name and settings type. For a WACA list it also makes item output start at index 1, past the
 * placeholder. Each item gets child elements matching its entry type, and XmlDocument.Save writes
 * the whole document to the constructor's path at the end.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RedUtility.Common;
using System.Windows.Forms;
using System.Xml;

namespace RedUtility.Classes
{
    internal class RedXML
    {
        #region Members
        /// <summary>
        /// Output path. Save creates the file there or overwrites an existing one.
        /// </summary>
        private string logFilePath;
        #endregion Members

        #region Constructor
        public RedXML(string logFilePath)
        {
            this.logFilePath = logFilePath;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// The list must hold at least one element, because index 0 is read before any loop.
        /// Entries are matched by exact type, so an object of any other type, including a subclass,
        /// yields an empty item element. Returns true or throws.
        /// </summary>
        public bool CreateRedXML(ArrayList reportedIssueList)
        {
            #region Document Header

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<RED></RED>");

            XmlElement documentVersion = xmlDoc.CreateElement("version");
            documentVersion.InnerText = "1.0.0.0";
            xmlDoc.DocumentElement.AppendChild(documentVersion);

            XmlElement settings = xmlDoc.CreateElement("settings");

            string toolName = string.Empty;
            string toolVersion = string.Empty;
            string type = string.Empty;

            // If the first entry is of neither type, toolName, toolVersion and type are written as
            // empty elements.
            if (reportedIssueList[0].GetType() == typeof(RedCatNetInformation))
            {
                toolName = "CAT.NET";
                toolVersion = "2.0";
                type = "CATNETRunSettings";
            }
            else if (reportedIssueList[0].GetType() == typeof(RedWacaInfo))
            {
                toolName = "WACA";
                toolVersion = "2.0";
                type = "RunSettings";
            }
            
            XmlElement toolNameNode = xmlDoc.CreateElement("toolName");
            toolNameNode.InnerText = toolName;
            settings.AppendChild(toolNameNode);
            
            XmlElement toolVersionNode = xmlDoc.CreateElement("toolVersion");
            toolVersionNode.InnerText = toolVersion;
            settings.AppendChild(toolVersionNode);

            XmlElement platformOSName = xmlDoc.CreateElement("PlatformOSName");
            platformOSName.InnerText = Utility.OperatingSystemName();
            settings.AppendChild(platformOSName);

            XmlElement platformOSVersion = xmlDoc.CreateElement("platformOSVersion");
            platformOSVersion.InnerText = Utility.OperatingSystemVersion();
            settings.AppendChild(platformOSVersion);

            // A new Random on each call makes the id an arbitrary non-negative integer that
            // differs between runs.
            Random rndObj = new Random();

            XmlElement platformId = xmlDoc.CreateElement("id");
            platformId.InnerText = rndObj.Next().ToString(CultureInfo.CurrentCulture);
            settings.AppendChild(platformId);

            XmlElement platformMachineName = xmlDoc.CreateElement("machineName");
            platformMachineName.InnerText = SystemInformation.ComputerName;
            settings.AppendChild(platformMachineName);

            XmlElement runSettingsNode = xmlDoc.CreateElement("type");
            runSettingsNode.InnerText = type;
            settings.AppendChild(runSettingsNode);

            // Captured once and reused for the settings logTime, the startTime and the summaries
            // logTime, so all three match.
            DateTime currentTime = DateTime.Now;
            string logTime = currentTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);

            XmlElement platformLogTime = xmlDoc.CreateElement("logTime");
            platformLogTime.InnerText = logTime;
            settings.AppendChild(platformLogTime);

            //append complete settings node to the document
            xmlDoc.DocumentElement.AppendChild(settings);
            #endregion Document Header

            #region Document Issues
            XmlElement items = xmlDoc.CreateElement("items");

            //The ArrayList done for WACA inserts an empty element as the first element, so WACA issues start from index 1
            int firstIssueIndex = reportedIssueList[0].GetType() == typeof(RedWacaInfo) ? 1 : 0;
            // For a CAT.NET list, index 0 is a real issue and is written like the rest.
            for (int count = firstIssueIndex; count < reportedIssueList.Count; count++)
            {
                XmlElement item = xmlDoc.CreateElement("item");

                // CAT.NET items carry certainty, lineNumber, level and mitigation. A -1 in
                // certainty or lineNumber means the report did not supply that value.
                if (reportedIssueList[count].GetType() == typeof(RedCatNetInformation))
                {
                    RedCatNetInformation catnetInfo = (RedCatNetInformation)reportedIssueList[count];

                    XmlElement issueClass = xmlDoc.CreateElement("issueClass");
                    issueClass.InnerText = catnetInfo.CategoryOfIssue;
                    item.AppendChild(issueClass);

                    XmlElement issueType = xmlDoc.CreateElement("issueType");
                    issueType.InnerText = catnetInfo.SubCategoryOfIssue;
                    item.AppendChild(issueType);

                    XmlElement key = xmlDoc.CreateElement("key");
                    key.InnerText = catnetInfo.UniqueId.ToString();
                    item.AppendChild(key);

                    XmlElement typeElement = xmlDoc.CreateElement("type");
                    typeElement.InnerText = catnetInfo.TypeString;
                    item.AppendChild(typeElement);

                    XmlElement certainty = xmlDoc.CreateElement("certainty");
                    certainty.InnerText = catnetInfo.Certainty.ToString(CultureInfo.CurrentCulture);
                    item.AppendChild(certainty);

                    XmlElement lineNumber = xmlDoc.CreateElement("lineNumber");
                    lineNumber.InnerText = catnetInfo.LineNumber.ToString(CultureInfo.CurrentCulture);
                    item.AppendChild(lineNumber);

                    XmlElement level = xmlDoc.CreateElement("level");
                    level.InnerText = catnetInfo.Level;
                    item.AppendChild(level);

                    XmlElement description = xmlDoc.CreateElement("description");
                    description.InnerText = catnetInfo.Description;
                    item.AppendChild(description);

                    XmlElement mitigation = xmlDoc.CreateElement("mitigation");
                    mitigation.InnerText = catnetInfo.Mitigation;
                    item.AppendChild(mitigation);

                    XmlElement checkLogTime = xmlDoc.CreateElement("logTime");
                    checkLogTime.InnerText = catnetInfo.LogTime;
                    item.AppendChild(checkLogTime);
                }
                else if (reportedIssueList[count].GetType() == typeof(RedWacaInfo))
                {
                    // WACA items carry severity, ruleId, title and resolution instead. A severity
                    // of 0 means Sev was absent.
                    RedWacaInfo wacaInfo = (RedWacaInfo)reportedIssueList[count];

                    XmlElement issueClass = xmlDoc.CreateElement("issueClass");
                    issueClass.InnerText = wacaInfo.CategoryOfIssue;
                    item.AppendChild(issueClass);

                    XmlElement issueType = xmlDoc.CreateElement("issueType");
                    issueType.InnerText = wacaInfo.SubCategoryOfIssue;
                    item.AppendChild(issueType);

                    XmlElement key = xmlDoc.CreateElement("key");
                    key.InnerText = wacaInfo.UniqueId.ToString();
                    item.AppendChild(key);

                    XmlElement typeElement = xmlDoc.CreateElement("type");
                    typeElement.InnerText = wacaInfo.TypeString;
                    item.AppendChild(typeElement);

                    XmlElement severity = xmlDoc.CreateElement("severity");
                    severity.InnerText = wacaInfo.Severity.ToString(CultureInfo.CurrentCulture);
                    item.AppendChild(severity);

                    XmlElement ruleId = xmlDoc.CreateElement("ruleId");
                    ruleId.InnerText = wacaInfo.RuleId;
                    item.AppendChild(ruleId);                    

                    XmlElement title = xmlDoc.CreateElement("title");
                    title.InnerText = wacaInfo.Title;
                    item.AppendChild(title);

                    XmlElement description = xmlDoc.CreateElement("description");
                    description.InnerText = wacaInfo.Description;
                    item.AppendChild(description);

                    XmlElement resolution = xmlDoc.CreateElement("resolution");
                    resolution.InnerText = wacaInfo.Resolution;
                    item.AppendChild(resolution);

                    XmlElement rulelogTime = xmlDoc.CreateElement("logTime");
                    rulelogTime.InnerText = wacaInfo.LogTime;
                    item.AppendChild(rulelogTime);
                }

                items.AppendChild(item);
            }

            xmlDoc.DocumentElement.AppendChild(items);
            #endregion Document Issues

            #region Document Footer

            XmlElement summaries = xmlDoc.CreateElement("summaries");

            XmlElement startTime = xmlDoc.CreateElement("startTime");
            startTime.InnerText = logTime;
            summaries.AppendChild(startTime);

            XmlElement endTime = xmlDoc.CreateElement("endTime");
            // Read after all items are appended, so the gap from startTime covers building the
            // items.
            endTime.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);
            summaries.AppendChild(endTime);

            XmlElement typeSummaries = xmlDoc.CreateElement("type");
            typeSummaries.InnerText = "Summaries";
            summaries.AppendChild(typeSummaries);

            XmlElement summariesLogTime = xmlDoc.CreateElement("logTime");
            summariesLogTime.InnerText = logTime;
            summaries.AppendChild(summariesLogTime);

            xmlDoc.DocumentElement.AppendChild(summaries);
            #endregion Document Footer

            // Nothing reaches disk before this call, and any IO failure here propagates to the
            // caller.
            xmlDoc.Save(logFilePath);

            #region retValue
            return true;
            #endregion retValue
        }

        #endregion Methods
    }
}
