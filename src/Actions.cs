/*
 * Implements the action half of an Office smart tag for two tag types, reports and projects, which
 * the host queries for names, captions, verb counts and verb IDs before calling InvokeVerb when
 * the user picks a menu item. The constructor builds a table of 18 verbs indexed by a global verb
 * ID: report verbs take IDs 0 to 14 and project verbs take IDs 15 to 17. get_VerbID turns a schema
 * plus a 1-based menu position into that ID. On invocation the cached term list is refreshed
 * through SmartTagHelper, the host application is attached, and the terms whose alias matches the
 * tagged text are passed to SmartTagHelper to run a report in a chosen presentation or to act on a
 * project.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using EVRELOROfficeInterface;
using Microsoft.Office.Interop.SmartTag;


namespace LandeFen
{
    /// <summary>
    /// The fixed Guid gives the class a stable COM class identity, and ProgId returns the matching
    /// programmatic name, so both must stay unchanged for registration to keep working.
    /// </summary>
    [Guid("0231A289-CCA1-4256-A8EC-C0BDDBA4CC2A")]
    public class Actions : ISmartTagAction
    {
        /// <summary>
        /// Number of report verbs, which occupy global IDs 0 to 14; this must equal the count of
        /// report members at the start of EnumSmartTagVerb, because get_VerbID offsets project
        /// verbs by it.
        /// </summary>
        private const int _reportVerbCount = 15;
        /// <summary>
        /// Number of project verbs, which occupy global IDs 15 to 17 directly after the report
        /// verbs.
        /// </summary>
        private const int _projectVerbCount = 3;
        /// <summary>
        /// Total of 15 + 3 = 18, used as the array length in PopulateVerbs and as the exclusive
        /// upper bound when verb IDs are checked.
        /// </summary>
        private const int _verbCount = _reportVerbCount + _projectVerbCount;
        /// <summary>
        /// Indexed by global verb ID, which is also the integer value of EnumSmartTagVerb, so entry
        /// i holds the caption, name and enum for ID i.
        /// </summary>
        private Verb[] _verbs;

        /// <summary>
        /// Two tag types are exposed, report and project; smart tag IDs are cast to
        /// EnumSmartTagType in get_SmartTagName and get_SmartTagCaption.
        /// </summary>
        private const int _smartTagCount = 2;
        /// <summary>
        /// Cached list of all known terms, passed by reference to SmartTagHelper.LoadSmartTagTerms
        /// and filtered per invocation by GetSmartTagTerms.
        /// </summary>
        private SmartTagTerms _smartTagTerms = new SmartTagTerms();
        /// <summary>
        /// Timestamp passed by reference together with the term list; it starts at
        /// DateTime.MinValue, which is earlier than any real time value.
        /// </summary>
        private DateTime _lastUpdate = DateTime.MinValue;


        #region Public Action Interface Functions
        public Actions()
        {
            // The verb table must be filled before the host asks for captions or names, because
            // those getters index _verbs directly.
            this.PopulateVerbs();
        }

        public string ProgId
        {
            get
            {
                return "LandeFen.Actions";
            }
        }

        public int SmartTagCount
        {
            get
            {
                return _smartTagCount;
            }
        }

        public string get_Desc(int localeID)
        {
            // The description is a localized resource string built with the long product name; the
            // locale ID from the host is not used.
            return SmartTagHelper.GetEVRELOROfficeString("MOZ_ACTIONS_DESC", EVRELOROfficeInterface.Utils.ProductNameLong);
        }

        public string get_Name(int localeID)
        {
            return SmartTagHelper.GetEVRELOROfficeString("MOZ_SMART_TAG_NAME", EVRELOROfficeInterface.Utils.ProductNameLong);
        }

        /// <summary>
        /// The integer ID is cast straight to the enum and the schema string comes from Recognizer,
        /// so the action and recognizer sides report the same schema for each tag type.
        /// </summary>
        public string get_SmartTagName(int smartTagID)
        {
            EnumSmartTagType type = (EnumSmartTagType)smartTagID;
            return Recognizer.SmartTagSchema(type);
        }

        /// <summary>
        /// Returns the popup caption for the tag type; an ID that matches neither report nor
        /// project yields an empty string rather than null.
        /// </summary>
        public string get_SmartTagCaption(int smartTagID, int localeID)
        {
            EnumSmartTagType type = (EnumSmartTagType)smartTagID;
            string caption = "";
            switch (type)
            {
                case EnumSmartTagType.SMART_TAG_REPORT:
                    caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_POPUP_CAPTION", EVRELOROfficeInterface.Utils.ProductName);
                    break;
                case EnumSmartTagType.SMART_TAG_PROJECT:
                    caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_ACTIONS_POPUP_CAPTION", EVRELOROfficeInterface.Utils.ProductName);
                    break;
                default:
                    break;
            }
            return caption;
        }

        /// <summary>
        /// Tells the host how many verbs to list under each schema: 15 for the report schema, 3 for
        /// the project schema, and 0 for any other string. Schemas are compared by exact,
        /// case-sensitive string equality against resource strings.
        /// </summary>
        public int get_VerbCount(string smartTagSchema)
        {
            if (smartTagSchema == SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_SCHEMA_NAME"))
            {
                return _reportVerbCount;
            }
            if (smartTagSchema == SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_SCHEMA_NAME"))
            {
                return _projectVerbCount;
            }
            return 0;
        }

        /// <summary>
        /// verbID is the global ID produced by get_VerbID; IDs outside 0 to 17 return null instead
        /// of indexing past the array.
        /// </summary>
        public string get_VerbCaptionFromID(int verbID, string applicationName, int localeID)
        {
            if (verbID < 0 || verbID >= _verbCount)
            {
                return null;
            }
            return _verbs[verbID].caption;
        }

        /// <summary>
        /// Same range rule as the caption lookup, returning the verb's name string for IDs 0 to 17
        /// and null otherwise.
        /// </summary>
        public string get_VerbNameFromID(int verbID)
        {
            if (verbID < 0 || verbID >= _verbCount)
            {
                return null;
            }
            return _verbs[verbID].name;
        }

        /// <summary>
        /// Converts a schema and a 1-based menu position into a global verb ID. For the report
        /// schema, position 3 becomes ID 2 (VERB_RUN_TO_GRID). For the project schema, position 2
        /// becomes 15 + 1 = 16 (VERB_DISCONNECT_FROM_PROJECT). Any other schema returns 0, which is
        /// also the ID of VERB_RUN_REPORT.
        /// </summary>
        public int get_VerbID(string smartTagSchema, int verbIndex)
        {
            if (smartTagSchema == SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_SCHEMA_NAME"))
            {
                return verbIndex - 1;
            }
            if (smartTagSchema == SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_SCHEMA_NAME"))
            {
                return _reportVerbCount + (verbIndex - 1);
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Runs the verb the user chose on the tagged text. The order of steps matters: the ID is
        /// range-checked, the terms are reloaded, the host is attached, and only then is the action
        /// dispatched. If host initialization fails, the call returns silently with no action
        /// taken.
        /// </summary>
        public void InvokeVerb(int verbID, string applicationName, object target, ISmartTagProperties properties, string text, string xml)
        {

            // if the verb is invalid, do nothing
            if (verbID < 0 || verbID >= _verbCount)
            {
                return;
            }

            // The term list and its timestamp are passed by reference, so the helper may replace
            // or update either before the lookups below run.
            SmartTagHelper.LoadSmartTagTerms(ref _smartTagTerms, ref _lastUpdate);
            if (!InitializeApplication(applicationName, target))
            {
                return;
            }

            // Dispatch goes through the stored enum rather than the raw ID, so the switch stays
            // correct as long as PopulateVerbs stores the matching enum at each index.
            switch (_verbs[verbID].ID)
            {
                case EnumSmartTagVerb.VERB_RUN_REPORT:
                    // Each report verb filters the cached terms down to report entries whose alias
                    // equals the tagged text, then hands them to the helper with a presentation
                    // mode.
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_BY_DEFAULT);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_HISTORY:
                    // Same as a default run, but the extra true argument is passed only for the
                    // history verb.
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_BY_DEFAULT, true);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_GRID:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_Grid);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_CHART:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_Chart);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_GRID_CHART:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_GridChart);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_OUTLINE:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_Outline);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_PivotTable);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_PIVOTCHART:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_PivotChart);
                    break;

                case EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE_PIVOTCHART:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_PivotTableChart);
                    break;

                case EnumSmartTagVerb.VERB_RUN_FLATTENED:
                    // The flattened verb uses the EPA_By_Default_Hide presentation mode rather
                    // than EPA_BY_DEFAULT.
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_By_Default_Hide);
                    break;

                case EnumSmartTagVerb.VERB_RUN_CSV_GRID:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_CSV_Grid);
                    break;

                case EnumSmartTagVerb.VERB_RUN_CUSTOM_FLASH:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_CustomFlash);
                    break;
                case EnumSmartTagVerb.VERB_RUN_TO_VIEW_MODE:
                    // The view-mode verb passes EPA_Grid, the same presentation mode as
                    // VERB_RUN_TO_GRID.
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_Grid);
                    break;
                case EnumSmartTagVerb.VERB_RUN_TO_FLASH:
                    SmartTagHelper.ExecuteReportOrDocument(this.GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_REPORT), text, EnumPresentAs.EPA_Flash);
                    break;
                case EnumSmartTagVerb.VERB_OPTIONS:
                    // The options and open-connect verbs ignore the tagged text and the term list
                    // entirely.
                    SmartTagHelper.DisplayOptions();
                    break;
                case EnumSmartTagVerb.VERB_CONNECT_TO_PROJECT:
                    // Project verbs filter on the project tag type, so a report term with the same
                    // alias is not included.
                    SmartTagHelper.ConnectToProject(GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_PROJECT), text);
                    break;
                case EnumSmartTagVerb.VERB_DISCONNECT_FROM_PROJECT:
                    SmartTagHelper.DisconnectFromProject(GetSmartTagTerms(text, EnumSmartTagType.SMART_TAG_PROJECT), text);
                    break;
                case EnumSmartTagVerb.VERB_OPEN_CONNECT:
                    SmartTagHelper.OpenConnectDialog();
                    break;
            }
        }

        /// <summary>
        /// Builds a new collection of the cached terms whose type equals smartTagType and whose
        /// alias matches aliasName ignoring case; for example, "Sales" matches a stored alias
        /// "sales". If nothing matches, an empty collection is returned. aliasName must not be
        /// null, because ToLower is called on it for each entry.
        /// </summary>
        private SmartTagTerms GetSmartTagTerms(string aliasName, EnumSmartTagType smartTagType)
        {
            SmartTagTerms terms = new SmartTagTerms();
            for (int i = 0; i < _smartTagTerms.Count; i++)
            {
                // Both sides are lowercased on every iteration, so the comparison is
                // case-insensitive under the current culture's rules.
                if (_smartTagTerms.Item(i).type == smartTagType && _smartTagTerms.Item(i).aliasName.ToLower() == aliasName.ToLower())
                {
                    terms.Add(_smartTagTerms.Item(i));
                }
            }
            return terms;
        }

        private void PopulateVerbs()
        {
            // The array length is _verbCount, so the enum must have exactly 18 members in this
            // order, or the index casts below go out of range or leave slots empty.
            _verbs = new Verb[_verbCount];

            // Each verb gets a localized caption for the menu, a localized name, and its own enum
            // value; the enum cast used as the index keeps slot i aligned with verb ID i.
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_REPORT].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_REPORT_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_REPORT].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_REPORT_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_REPORT].ID = EnumSmartTagVerb.VERB_RUN_REPORT;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_HISTORY].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_HISTORY_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_HISTORY].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_HISTORY_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_HISTORY].ID = EnumSmartTagVerb.VERB_RUN_TO_HISTORY;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_GRID].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_GRID_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_GRID].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_GRID_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_GRID].ID = EnumSmartTagVerb.VERB_RUN_TO_GRID;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_CHART].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_CHART_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_CHART].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_CHART_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_CHART].ID = EnumSmartTagVerb.VERB_RUN_TO_CHART;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_GRID_CHART].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_GRID_CHART_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_GRID_CHART].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_GRID_CHART_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_GRID_CHART].ID = EnumSmartTagVerb.VERB_RUN_TO_GRID_CHART;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_OUTLINE].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_OUTLINE_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_OUTLINE].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_OUTLINE_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_OUTLINE].ID = EnumSmartTagVerb.VERB_RUN_TO_OUTLINE;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_PIVOTTABLE_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_PIVOTTABLE_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE].ID = EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTCHART].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_PIVOTCHART_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTCHART].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_PIVOTCHART_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTCHART].ID = EnumSmartTagVerb.VERB_RUN_TO_PIVOTCHART;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE_PIVOTCHART].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_PIVOTTABLE_PIVOTCHART_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE_PIVOTCHART].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_PIVOTTABLE_PIVOTCHART_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE_PIVOTCHART].ID = EnumSmartTagVerb.VERB_RUN_TO_PIVOTTABLE_PIVOTCHART;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_FLATTENED].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_FLATTENED_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_FLATTENED].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_FLATTENED_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_FLATTENED].ID = EnumSmartTagVerb.VERB_RUN_FLATTENED;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_CSV_GRID].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_CSV_GRID_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_CSV_GRID].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_CSV_GRID_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_CSV_GRID].ID = EnumSmartTagVerb.VERB_RUN_CSV_GRID;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_CUSTOM_FLASH].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_CUSTOM_FLASH_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_CUSTOM_FLASH].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_CUSTOM_FLASH_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_CUSTOM_FLASH].ID = EnumSmartTagVerb.VERB_RUN_CUSTOM_FLASH;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_VIEW_MODE].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_VIEW_MODE_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_VIEW_MODE].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_VIEW_MODE_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_VIEW_MODE].ID = EnumSmartTagVerb.VERB_RUN_TO_VIEW_MODE;

            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_FLASH].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_FLASH_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_FLASH].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_RUN_FLASH_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_RUN_TO_FLASH].ID = EnumSmartTagVerb.VERB_RUN_TO_FLASH;

            // VERB_OPTIONS is the fifteenth report verb (ID 14), even though its resource keys do
            // not follow the run-report pattern.
            _verbs[(int)EnumSmartTagVerb.VERB_OPTIONS].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_OPTIONS_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_OPTIONS].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_ACTIONS_OPTIONS_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_OPTIONS].ID = EnumSmartTagVerb.VERB_OPTIONS;

            // The project verbs start at ID 15, immediately after the report verbs, matching the
            // offset used in get_VerbID.
            _verbs[(int)EnumSmartTagVerb.VERB_CONNECT_TO_PROJECT].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_ACTIONS_CONNECT_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_CONNECT_TO_PROJECT].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_ACTIONS_CONNECT_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_CONNECT_TO_PROJECT].ID = EnumSmartTagVerb.VERB_CONNECT_TO_PROJECT;

            _verbs[(int)EnumSmartTagVerb.VERB_DISCONNECT_FROM_PROJECT].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_ACTIONS_DISCONNECT_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_DISCONNECT_FROM_PROJECT].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_ACTIONS_DISCONNECT_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_DISCONNECT_FROM_PROJECT].ID = EnumSmartTagVerb.VERB_DISCONNECT_FROM_PROJECT;

            _verbs[(int)EnumSmartTagVerb.VERB_OPEN_CONNECT].caption = SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_ACTIONS_OPEN_CONNECT_CAPTION");
            _verbs[(int)EnumSmartTagVerb.VERB_OPEN_CONNECT].name = SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_ACTIONS_OPEN_CONNECT_NAME");
            _verbs[(int)EnumSmartTagVerb.VERB_OPEN_CONNECT].ID = EnumSmartTagVerb.VERB_OPEN_CONNECT;
        }

        /// <summary>
        /// Member order defines the global verb IDs: report verbs run from 0 (VERB_RUN_REPORT) to
        /// 14 (VERB_OPTIONS), then the project verbs take 15 to 17. Inserting or reordering members
        /// shifts every ID and must be matched in the count constants.
        /// </summary>
        enum EnumSmartTagVerb
        {
            VERB_RUN_REPORT,
            VERB_RUN_TO_HISTORY,
            VERB_RUN_TO_GRID,
            VERB_RUN_TO_CHART,
            VERB_RUN_TO_GRID_CHART,
            VERB_RUN_TO_OUTLINE,
            VERB_RUN_TO_PIVOTTABLE,
            VERB_RUN_TO_PIVOTCHART,
            VERB_RUN_TO_PIVOTTABLE_PIVOTCHART,
            VERB_RUN_FLATTENED,
            VERB_RUN_CSV_GRID,
            VERB_RUN_CUSTOM_FLASH,
            VERB_RUN_TO_VIEW_MODE,
            VERB_RUN_TO_FLASH,
            VERB_OPTIONS,
            VERB_CONNECT_TO_PROJECT,
            VERB_DISCONNECT_FROM_PROJECT,
            VERB_OPEN_CONNECT
        }

        /// <summary>
        /// One row of the verb table, holding the menu caption, the name reported to the host, and
        /// the enum used for dispatch.
        /// </summary>
        struct Verb
        {
            public string caption;
            public string name;
            public EnumSmartTagVerb ID;
        }


        /// <summary>
        /// Attaches SmartTagHelper.MOIOffice to the host application chosen by a substring test on
        /// appName. For Excel and Word the target is cast to that host's Range and its Application
        /// is used. For PowerPoint the running instance is fetched with Marshal.GetActiveObject and
        /// the target is ignored. An appName that matches no host returns true without initializing
        /// anything.
        /// </summary>
        private bool InitializeApplication(string appName, object target)
        {
            EVRELOROfficeInterface.EnumMOIErrorStatus errorStatus;
            bool result = true;
            try
            {
                if (appName.Contains("Excel"))
                {
                    // Connect to MOI

                    Excel.Range range = (Excel.Range)target;
                    // The error status written by Initialize is not inspected, so only an
                    // exception turns the result false.
                    SmartTagHelper.MOIOffice.Initialize(range.Application, out errorStatus);
                }
                else if (appName.Contains("PowerPoint"))
                {
                    // Connect to MOI

                    SmartTagHelper.MOIOffice.Initialize(Marshal.GetActiveObject("PowerPoint.Application"), out errorStatus);
                }
                else if (appName.Contains("Word"))
                {
                    // A target that is not a Word Range makes this cast throw, which the catch
                    // below turns into a false result.
                    Word.Range range = (Word.Range)target;
                    SmartTagHelper.MOIOffice.Initialize(range.Application, out errorStatus);
                }
            }
            catch
            {
                // Any exception, such as a failed cast, no running PowerPoint instance, or a null
                // appName, makes InvokeVerb return without dispatching the verb.
                result = false;
            }
            return result;
        }


    }
}
