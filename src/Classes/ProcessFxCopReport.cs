/*
 * Reads a scan report XML file and turns each finding into an entry in one ArrayList, which
 * callers read through ReportedIssueListGetSet after calling Process. Process loads the file and
 * lets GetInputFileType choose a branch from the root element. A FxCopReport root yields
 * RedCatNetInformation entries, an ObjectCollector root yields RedWacaInfo entries after one
 * placeholder, and any other root adds nothing. The WACA branch drops rules whose name suffix is
 * in the list from GetAllSuppressedRuleID, and it builds its XPath queries with ToXPathLiteral.
 * RedInfo carries the fields both entry kinds share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using ScanServiceLibrary;

namespace RedUtility.Classes
{
    internal class ProcessFxCopReport
    {
        #region Variables
        /// <summary>
        /// Path given at construction. Process reads it, and GetAllSuppressedRuleID also passes it
        /// to ScanRuleHelper to locate the suppression file.
        /// </summary>
        private string pathToReportFile;
        /// <summary>
        /// Holds entries of one kind for a call of Process. The WACA branch clears it first, but
        /// the FxCop branch only appends, so a second Process call on the same instance adds to the
        /// earlier FxCop entries.
        /// </summary>
        private ArrayList reportedIssueList;
        #endregion

        #region Constructor
        public ProcessFxCopReport(string pathToReportFile)
        {
            this.pathToReportFile = pathToReportFile;
            reportedIssueList = new ArrayList();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true whenever it completes. Any parse, XPath or number-format failure leaves
        /// through the catch, which rethrows it unchanged, so callers never receive false.
        /// </summary>
        public bool Process()
        {
            try
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                XPathDocument documentToProcess;
                // With DtdProcessing.Ignore and a null resolver, a DOCTYPE is skipped and no
                // external DTD or entity is fetched while the file is read into the XPathDocument.
                using (XmlReader reader = XmlReader.Create(pathToReportFile, readerSettings))
                {
                    documentToProcess = new XPathDocument(reader);
                }
                XPathNavigator documentNavigator = documentToProcess.CreateNavigator();

                EnumInputFileType inputFileType = GetInputFileType(documentNavigator);

                if (inputFileType == EnumInputFileType.FxCop)
                {
                    // Only Message elements under exactly this Target/Module/Namespace/Type/Member
                    // nesting are found. Messages at any other depth produce no entries.
                    XPathNodeIterator xPathNodeIterator = documentNavigator.Select("/FxCopReport/Targets/Target/Modules/Module/Namespaces/Namespace/Types/Type/Members/Member/Messages/Message");

                    if (0 < xPathNodeIterator.Count)
                    {
                        string category;
                        string checkId;
                        string typeName;
                        string createdDate;
                        Guid guid;
                        string type;
                        int certainty;
                        int lineNumber;
                        string level;
                        string message;

                        while (xPathNodeIterator.MoveNext())
                        {
                            // GetAttribute returns an empty string, not null, for an attribute the
                            // Message lacks.
                            category = xPathNodeIterator.Current.GetAttribute("Category", string.Empty);
                            checkId = xPathNodeIterator.Current.GetAttribute("CheckId", string.Empty);
                            typeName = xPathNodeIterator.Current.GetAttribute("TypeName", string.Empty);
                            createdDate = xPathNodeIterator.Current.GetAttribute("Created", string.Empty);
                            // A missing or unparseable Created attribute makes DateTime.Parse
                            // throw, which ends the whole Process call.
                            DateTime createdDateInDateTime = DateTime.Parse(createdDate, CultureInfo.InvariantCulture);
                            // Parsed in the invariant culture and written back with seven fractional
                            // digits and the local offset. For example, 14:05:09 becomes
                            // 14:05:09.0000000+01:00 on a UTC+1 machine.
                            createdDate = createdDateInDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);
                            // Each issue gets a fresh GUID, so processing the same report twice
                            // yields different keys.
                            guid = Guid.NewGuid();
                            type = "Check";
                            // -1 marks a number the child element did not supply. Level and
                            // message stay empty for a Message with no child.
                            certainty = -1;
                            lineNumber = -1;
                            level = string.Empty;
                            message = string.Empty;
                            XPathNavigator xpn = xPathNodeIterator.Current;
                            // Only the first child supplies the details, and later children are
                            // ignored. Certainty must then be an integer, or int.Parse throws; a
                            // missing Line, as for an issue without source, leaves the line at -1.
                            if (xpn.MoveToFirstChild())
                            {
                                certainty = int.Parse(xpn.GetAttribute("Certainty", string.Empty), CultureInfo.CurrentCulture);
                                if (!string.IsNullOrEmpty(xpn.GetAttribute("Line", string.Empty)))
                                {
                                    lineNumber = int.Parse(xpn.GetAttribute("Line", string.Empty), CultureInfo.CurrentCulture);
                                }
                                level = xpn.GetAttribute("Level", string.Empty);
                                message = xpn.OuterXml;
                            }

                            // Arguments fill fields in constructor order: Category becomes
                            // CategoryOfIssue, CheckId becomes SubCategoryOfIssue, the reformatted
                            // Created becomes LogTime, TypeName becomes Description, and the
                            // child's outer XML becomes Mitigation.
                            RedCatNetInformation info = new RedCatNetInformation(guid, category, checkId, type, createdDate, certainty, lineNumber, level, typeName, message);
                            reportedIssueList.Add(info);
                        }
                    }
                }
                else if (inputFileType == EnumInputFileType.WACA)
                {
                    // Loaded once per WACA run, and each entry is already upper-cased to match
                    // suppressKey below.
                    List<string> allSuppressedRules = GetAllSuppressedRuleID();
                    // The StartTime setting must be present, because its Value is read without a
                    // null check. An empty value leaves the start time empty, and DateTime.Parse
                    // then throws for the first check that has a Message.
                    XPathNavigator logTimeNavigator = documentNavigator.SelectSingleNode("/ObjectCollector/Object/Instance/Setting[@Key1='StartTime']/Value");
                    string acaLogFileStartLogTime = string.Empty;
                    if (!string.IsNullOrEmpty(logTimeNavigator.Value))
                    {
                        acaLogFileStartLogTime = logTimeNavigator.Value;
                    }

                    // Keeps a Rule only when no earlier Rule in document order has the same Name,
                    // and then requires Pass='True'. A name whose first occurrence does not pass
                    // is therefore skipped, even if a later occurrence passes.
                    XPathNodeIterator allChecks = documentNavigator.Select("descendant::Rule[not(@Name=preceding::Rule/@Name)][@Pass='True']");

                    if (allChecks != null)
                    {
                        // Clearing and then adding the placeholder keeps index 0 a RedWacaInfo
                        // even when no check survives. RedXML relies on this to choose the WACA
                        // header and to skip that entry.
                        reportedIssueList.Clear();

                        //this has to happen to overcome a shortcoming of XPathNodeIterator.MoveNext.
                        //reference link http://stackoverflow.com/questions/6391662/no-node-count-in-sequential-iterative-for-xpathnodeiterator
                        reportedIssueList.Add(new RedWacaInfo(Guid.NewGuid(), "", "", "", "", "", 0, "", "", ""));

                        // Each distinct passing rule name is visited once here. The per-name query
                        // below then finds every passing occurrence of that name.
                        foreach (XPathNavigator node in allChecks)
                        {
                            string ruleName = node.GetAttribute("Name", string.Empty);

                            // The key is the text after the last underscore, upper-cased:
                            // Rule_Part_ab1 gives AB1. A name with no underscore is used whole.
                            string suppressKey = ruleName.Split('_').Last().ToUpper(CultureInfo.CurrentCulture);

                            if (allSuppressedRules.Contains(suppressKey))
                            {
                                continue; //these are the rules we need to suppress
                            }

                            // ToXPathLiteral quotes the name so that an apostrophe or double quote
                            // in it cannot end the literal early.
                            XPathNodeIterator passedChecksOfName = documentNavigator.Select("/descendant::Rule[@Name=" + ToXPathLiteral(ruleName) + "]" + "[@Pass='True']");

                            if (passedChecksOfName != null)
                            {
                                foreach (XPathNavigator passedCheck in passedChecksOfName)
                                {
                                    RedWacaInfo passedCheckDetails = new RedWacaInfo();

                                    passedChecksOfName.MoveNext();

                                    // An occurrence without a sibling Message element adds no
                                    // entry.
                                    if (passedCheck.SelectSingleNode("../Message") != null)
                                    {
                                        passedCheckDetails.UniqueId = Guid.NewGuid();

                                        // For Alpha.Beta.Gamma the first dot is at 5, giving
                                        // category Alpha. A name with no dot, or one starting with
                                        // a dot, leaves CategoryOfIssue null.
                                        if (ruleName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 0)
                                        {
                                            passedCheckDetails.CategoryOfIssue = ruleName.Substring(0, ruleName.IndexOf(".", StringComparison.OrdinalIgnoreCase));
                                        }

                                        // The second dot is searched from just after the first.
                                        // For Alpha.Beta.Gamma it is at 10, so Substring(6, 10 -
                                        // 6) gives Beta. A name with fewer than two dots leaves
                                        // SubCategoryOfIssue null.
                                        if (ruleName.IndexOf(".", ruleName.IndexOf(".", StringComparison.OrdinalIgnoreCase) + 1, StringComparison.OrdinalIgnoreCase) > 0)
                                        {
                                            passedCheckDetails.SubCategoryOfIssue = ruleName.Substring(ruleName.IndexOf(".", StringComparison.OrdinalIgnoreCase) + 1, ruleName.IndexOf(".", ruleName.IndexOf(".", StringComparison.OrdinalIgnoreCase) + 1, StringComparison.OrdinalIgnoreCase) - (ruleName.IndexOf(".", StringComparison.OrdinalIgnoreCase) + 1));
                                        }

                                        // The start time is read with en-US rules, so numeric
                                        // dates are taken month first. It is written back in the
                                        // same pattern and local offset as the FxCop dates, and
                                        // every entry of one run shares it.
                                        passedCheckDetails.LogTime = DateTime.Parse(acaLogFileStartLogTime, CultureInfo.CreateSpecificCulture("en-US")).ToString("yyyy-MM-ddTHH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);

                                        passedCheckDetails.TypeString = "Check";
                                        passedCheckDetails.RuleId = ruleName;
                                        passedCheckDetails.Title = passedCheck.SelectSingleNode("../Message").GetAttribute("Title", string.Empty);
                                        passedCheckDetails.Description = passedCheck.SelectSingleNode("../Message").Value;

                                        // Severity stays 0 when Sev is absent or empty. A
                                        // non-numeric Sev makes Convert.ToInt32 throw.
                                        if (!string.IsNullOrEmpty(passedCheck.SelectSingleNode("../Message").GetAttribute("Sev", string.Empty)))
                                        {
                                            passedCheckDetails.Severity = Convert.ToInt32(passedCheck.SelectSingleNode("../Message").GetAttribute("Sev", string.Empty), CultureInfo.CurrentCulture);
                                        }

                                        // Resolution stays null when the attribute is absent.
                                        if (!string.IsNullOrEmpty(passedCheck.SelectSingleNode("../Message").GetAttribute("Resolution", string.Empty)))
                                        {
                                            passedCheckDetails.Resolution = passedCheck.SelectSingleNode("../Message").GetAttribute("Resolution", string.Empty);
                                        }

                                        reportedIssueList.Add(passedCheckDetails);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            #region retValue
            return true;
            #endregion retValue
        }

        /// <summary>
        /// XPath 1.0 literals have no escape character, so the value is wrapped in whichever quote
        /// it lacks. Only a value holding both kinds is split into a concat call: a'b"c becomes
        /// concat('a',"'",'b"c').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }

            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }

            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Returns an empty list, so that no rule is suppressed, when ScanSuppressions.Load returns
        /// null. Otherwise it returns every listed ID upper-cased in the current culture.
        /// </summary>
        private List<string> GetAllSuppressedRuleID()
        {
            string suppressionFilePath = ScanRuleHelper.GetScanSuppressionFilePath(pathToReportFile);
            ScanSuppressions wacaSuppressions = ScanSuppressions.Load(suppressionFilePath);
            if (wacaSuppressions == null)
            {
                return new List<string>();
            }

            return (from ruleID in wacaSuppressions.Suppressions
                    select ruleID.ToUpper(CultureInfo.CurrentCulture)).ToList();
        }

        /// <summary>
        /// Decides only by the root element name, and FxCopReport is tested first. Any other root
        /// gives None, for which Process adds no entries.
        /// </summary>
        private static EnumInputFileType GetInputFileType(XPathNavigator documentNavigator)
        {
            if (documentNavigator.SelectSingleNode("/FxCopReport") != null)
            {
                return EnumInputFileType.FxCop;
            }
            else if (documentNavigator.SelectSingleNode("/ObjectCollector") != null)
            {
                return EnumInputFileType.WACA;
            }
            return EnumInputFileType.None;
        }

        #endregion Methods

        #region Class Properties
        /// <summary>
        /// Returns the list instance itself, so callers see, and can change, the entries Process
        /// added.
        /// </summary>
        public ArrayList ReportedIssueListGetSet
        {
            get
            {
                return reportedIssueList;
            }
        }
        #endregion Class Properties
    }

    /// <summary>
    /// Fields shared by both entry kinds. RedXML writes the category, subcategory, key, type and
    /// log time for every item.
    /// </summary>
    internal class RedInfo
    {
        private Guid uniqueID;
        private string categoryOfIssue;
        private string subCategoryOfIssue;
        private string type;
        private string logTime;

        /// <summary>
        /// Leaves every field at its default, Guid.Empty and null strings, until the setters run.
        /// Process uses it for WACA entries.
        /// </summary>
        public RedInfo() { }

        public RedInfo(Guid uniqueID, string categoryOfIssue, string subCategoryOfIssue, string type, string logTime)
        {
            this.uniqueID = uniqueID;
            this.categoryOfIssue = categoryOfIssue;
            this.subCategoryOfIssue = subCategoryOfIssue;
            this.type = type;
            this.logTime = logTime;
        }

        public Guid UniqueId
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }

        public string CategoryOfIssue
        {
            get { return categoryOfIssue; }
            set { categoryOfIssue = value; }
        }

        public string SubCategoryOfIssue
        {
            get { return subCategoryOfIssue; }
            set { subCategoryOfIssue = value; }
        }

        public string TypeString
        {
            get { return type; }
            set { type = value; }
        }

        public string LogTime
        {
            get { return logTime; }
            set { logTime = value; }
        }
    }

    /// <summary>
    /// Holds one FxCop message. Values are only stored here, and RedXML reads them back by property
    /// name, whatever the constructor parameter names suggest.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal class RedCatNetInformation : RedInfo
    {
        private int certainty;
        private int lineNumber;
        private string level;
        private string description;
        private string mitigation;

        public RedCatNetInformation(Guid uniqueID, string categoryOfIssue, string subCategoryOfIssue, string type, string logTime, int certainty, int lineNumber, string level, string description, string mitigation)
            : base(uniqueID, categoryOfIssue, subCategoryOfIssue, type, logTime)
        {
            this.certainty = certainty;
            this.lineNumber = lineNumber;
            this.level = level;
            this.description = description;
            this.mitigation = mitigation;
        }

        public int Certainty
        {
            get { return certainty; }
            set { certainty = value; }
        }

        public int LineNumber
        {
            get { return lineNumber; }
            set { lineNumber = value; }
        }

        public string Level
        {
            get { return level; }
            set { level = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Mitigation
        {
            get { return mitigation; }
            set { mitigation = value; }
        }
    }

    /// <summary>
    /// Holds one passing WACA rule occurrence. At list index 0 it is instead the all-empty
    /// placeholder that Process inserts.
    /// </summary>
    internal class RedWacaInfo : RedInfo
    {
        public RedWacaInfo() { }

        public RedWacaInfo(Guid uniqueID, string categoryOfIssue, string subCategoryOfIssue, string type, string logTime, string ruleId, int severity, string title, string description, string resolution)
            : base(uniqueID, categoryOfIssue, subCategoryOfIssue, type, logTime)
        {
            this.RuleId = ruleId;
            this.Severity = severity;
            this.Title = title;
            this.Description = description;
            this.Resolution = resolution;
        }

        public string RuleId { get; set; }

        public int Severity { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Resolution { get; set; }
    }
}
