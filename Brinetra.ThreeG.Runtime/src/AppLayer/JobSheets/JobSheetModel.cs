/*
 * Keeps the job sheet state for the application: one current Job, a list of recorded activities
 * not yet merged into it, and five DataTables whose rows mirror job lists and activity lists.
 * RecordActivity adds activities to the unsaved list and table. AppendUnsavedData then moves them
 * into the current job's session activity, adds one ECU information activity per captured ident,
 * and rebuilds both activity tables. Saved jobs come from DBUserData into the completed, suspended
 * and search tables. Row indexes in those tables line up with the job lists, so DeleteJobSheet and
 * LoadJobSheet can use the same index. VRN, VIN and the selection path are read from ap, and VRN
 * and VIN are written back to ap when UpdateStatus runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.JobSheet;
using Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration;
using Brinetra.ThreeG.Runtime.AppLayer.UserDataAccess;
using Brinetra.ThreeG.Utilities;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Utilities.Reporting;
using System.Collections;
using System.Xml.Linq;
using Brinetra.ThreeG.Security;


namespace Brinetra.ThreeG.Runtime.AppLayer.JobSheets
{
    /// <summary>
    /// Row order in every table is the order of its backing list, and the index-based remove, load
    /// and delete methods depend on that.
    /// </summary>
    public class JobSheetModel : AppLayerModelBase, IJobSheetModel
    {
        /// <summary>
        /// The instance is created eagerly. The setter lets another IJobSheetModel replace it, so
        /// callers of Instance get whichever object was assigned last.
        /// </summary>
        private static IJobSheetModel _instance = new JobSheetModel();
        public static IJobSheetModel Instance
        {
            get { return JobSheetModel._instance; }
            set { JobSheetModel._instance = value; }
        }



        /// <summary>
        /// Raised by CreateNewJobSheet with an empty EventArgs.
        /// </summary>
        public event EventHandler _createNewJobSheetEvent;
        public delegate void JobSheetActivityEventHandler(object obj, JobSheetActivityEventArgs e);
        /// <summary>
        /// Raised by RecordActivity after the unsaved table is rebuilt, passing the same list the
        /// caller supplied.
        /// </summary>
        public event JobSheetActivityEventHandler JobSheetActivityEvent;

        /// <summary>
        /// Activities recorded but not yet appended to CurrentJob, in the same order as the rows of
        /// TableUnsavedActivity.
        /// </summary>
        private readonly List<Activity> _unsavedActivityData;

        /// <summary>
        /// Cached results of the last search and suspended query, in the same order as the rows of
        /// their tables; both are null until their query first runs.
        /// </summary>
        private List<Job> _searchedJobs;
        private List<Job> _suspendedJobs;

        /// <summary>
        /// Last captured ident XML per ECU description. A later capture for the same description
        /// replaces the earlier one, and AppendUnsavedData turns each entry into an activity.
        /// </summary>
        readonly Dictionary<string, XElement> EcuIdents;

        public DataTable TableJobSheetsCompleted { get; set; }
        public DataTable TableJobSheetsSuspended { get; set; }
        public DataTable TableJobSheetsSearch { get; set; }
        public DataTable TableSessionActivity { get; set; }
        public DataTable TableUnsavedActivity { get; set; }

        public Job CurrentJob { get; set; }
        public JobStatus CurrentJobStatus { get; set; }

        public bool HasUnsavedActivityData
        {
            get { return _unsavedActivityData.Count > 0; }
        }

        /// <summary>
        /// Last vehicle selection path received through OnVehicleSelectionUpdated; null until the
        /// first such update.
        /// </summary>
        private string _vsPath;

        // Used for splitting up the path name
        private readonly char[] _vsPathDelimiter = new[] { '>' };

        /// <summary>
        /// Builds the five tables, calls ap.Initialise, then subscribes OnVehicleSelectionUpdated
        /// so _vsPath follows later selection changes.
        /// </summary>
        public JobSheetModel()
        {
            CurrentJobStatus = JobStatus.Open;
            CurrentJob = new Job();
            EcuIdents = new Dictionary<string, XElement>();

            SetupTables();

            ap.Initialise();
            ap._vehicleSelectionUpdated += OnVehicleSelectionUpdated;

            _unsavedActivityData = new List<Activity>();
        }


        /// <summary>
        /// Only the VehicleSelectionPath key is used; other keys in the same update are ignored,
        /// and _vsPath keeps its value if the key is absent.
        /// </summary>
        void OnVehicleSelectionUpdated(object obj, HubUpdateEventArgs e)
        {
            foreach (HubAccessId key in e._data.Keys)
            {
                if (key == HubAccessId.VehicleSelectionPath)
                {
                    _vsPath = e._data[key].ToString();
                }
            }
        }

        /// <summary>
        /// Renames existing columns in place, by position, after a language change, so rows are
        /// kept. The activity tables' fifth xmldata column is left untouched.
        /// </summary>
        public void TranslateTables()
        {
            TranslateJobSheetDataTable(TableJobSheetsCompleted);
            TranslateJobSheetDataTable(TableJobSheetsSuspended);
            TranslateJobSheetDataTable(TableJobSheetsSearch);
            TranslateJobSheetActivityTable(TableSessionActivity);
            TranslateJobSheetActivityTable(TableUnsavedActivity);
        }

        private void SetupTables()
        {
            TableJobSheetsCompleted = SetupJobSheetDataTable("JobSheetRecentTable");
            TableJobSheetsSearch = SetupJobSheetDataTable("JobSheetSearchResultsTable");
            TableSessionActivity = SetupJobSheetActivityTable("SessionActivity");
            TableUnsavedActivity = SetupJobSheetActivityTable("UnsavedActivity");
            TableJobSheetsSuspended = SetupJobSheetDataTable("JobSheetSuspendedTable");
        }

        /// <summary>
        /// Column positions are fixed: 0 date, 1 ECU, 2 description, 3 result, 4 raw XML. Row
        /// builders write by these indexes and TranslateJobSheetActivityTable renames by them.
        /// </summary>
        private DataTable SetupJobSheetActivityTable(string tableName)
        {
            DataTable dt = new DataTable(tableName);
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("JOBSHEET_DATE"), typeof(DateTime)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("GENERIC_ECUNAME"), typeof(String)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("JOBSHEET_ACTIVITYDESCRIPTION"), typeof(String)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("JOBSHEET_ACTIVITYRESULT"), typeof(String)));
            dt.Columns.Add(CreateDataColumn("xmldata", typeof(String)));
            return dt;
        }

        /// <summary>
        /// Six columns in the order UpdateJobTable fills them: date, manufacturer, model,
        /// registration, VIN, surname.
        /// </summary>
        private DataTable SetupJobSheetDataTable(string tableName)
        {
            DataTable dt = new DataTable(tableName);
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("JOBSHEET_DATE"), typeof(DateTime)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("JOBSHEET_MANUFACTURER_TITLE"), typeof(String)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("JOBSHEET_MODEL_TITLE"), typeof(String)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("VS_VEHICLE_REGISTRATION"), typeof(String)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("GENERIC_VIN"), typeof(String)));
            dt.Columns.Add(CreateDataColumn(LanguageManager.Instance.GetString("JOBSHEET_SURNAME_TITLE"), typeof(String)));
            return dt;
        }

        /// <summary>
        /// ReadOnly in a DataTable only blocks changing a value after its row has been added, so
        /// filling a NewRow before Rows.Add still works.
        /// </summary>
        private DataColumn CreateDataColumn(string columnName, Type dataType)
        {
            DataColumn column = new DataColumn();
            column.DataType = dataType;
            column.ColumnName = columnName;
            column.ReadOnly = true;
            column.Unique = false;
            return column;
        }

        private void TranslateJobSheetActivityTable(DataTable jsTable)
        {
            DataColumnCollection jsColumnCollection = jsTable.Columns;
            jsColumnCollection[0].ColumnName = LanguageManager.Instance.GetString("JOBSHEET_DATE");
            jsColumnCollection[1].ColumnName = LanguageManager.Instance.GetString("GENERIC_ECUNAME");
            jsColumnCollection[2].ColumnName = LanguageManager.Instance.GetString("JOBSHEET_ACTIVITYDESCRIPTION");
            jsColumnCollection[3].ColumnName = LanguageManager.Instance.GetString("JOBSHEET_ACTIVITYRESULT");
        }

        private void TranslateJobSheetDataTable(DataTable jsTable)
        {
            DataColumnCollection jsColumnCollection = jsTable.Columns;
            jsColumnCollection[0].ColumnName = LanguageManager.Instance.GetString("JOBSHEET_DATE");
            jsColumnCollection[1].ColumnName = LanguageManager.Instance.GetString("JOBSHEET_MANUFACTURER_TITLE");
            jsColumnCollection[2].ColumnName = LanguageManager.Instance.GetString("JOBSHEET_MODEL_TITLE");
            jsColumnCollection[3].ColumnName = LanguageManager.Instance.GetString("VS_VEHICLE_REGISTRATION");
            jsColumnCollection[4].ColumnName = LanguageManager.Instance.GetString("GENERIC_VIN");
            jsColumnCollection[5].ColumnName = LanguageManager.Instance.GetString("JOBSHEET_SURNAME_TITLE");
        }


        /// <summary>
        /// Builds the whole nested object graph (customer, address, session, vehicle), so later
        /// code can set these members directly. VRN and VIN are prefilled from ap data and left
        /// empty when absent.
        /// </summary>
        public void CreateNewJob()
        {
            CurrentJob = new Job();
            CurrentJob._Customer = new Person();
            CurrentJob._Customer._Address = new Address();
            CurrentJob._VehicleSession = new VehicleSession();
            CurrentJob._VehicleSession._Vehicle = new Vehicle();
            CurrentJob._VehicleSession._Vehicle._RegistrationNumber = GetVrnFromHub();
            CurrentJob._VehicleSession._Vehicle._VIN = GetVinFromHub();
            CurrentJobStatus = JobStatus.Open;
        }

        /// <summary>
        /// Returns an empty string when the data from ap has no VehicleSelectionVRN entry.
        /// </summary>
        private string GetVrnFromHub()
        {

            object vrn;
            IDictionary<HubAccessId, object> data = ap.GetData(new[] { HubAccessId.VehicleSelectionVRN });
            if (!data.TryGetValue(HubAccessId.VehicleSelectionVRN, out vrn))
                return string.Empty;

            return ValidateHubData(vrn);
        }

        /// <summary>
        /// The VehicleSelectionVin value wins when it is non-empty; otherwise the DTC VIN is used.
        /// For example, "" and "X1" give "X1", while "A1" and "X1" give "A1".
        /// </summary>
        private string GetVinFromHub()
        {
            IDictionary<HubAccessId, object> data = ap.GetData(new[] { HubAccessId.VehicleSelectionVin, HubAccessId.VehicleSelectionDTC_VIN });
            object obdvin;
            string obdVinString = data.TryGetValue(HubAccessId.VehicleSelectionVin, out obdvin) ? ValidateHubData(obdvin) : string.Empty;
            object dtcvin;
            string dtcVinString = data.TryGetValue(HubAccessId.VehicleSelectionDTC_VIN, out dtcvin) ? ValidateHubData(dtcvin) : string.Empty;
            return obdVinString == string.Empty ? dtcVinString : obdVinString;
        }

        private string ValidateHubData(object val)
        {
            string valAsString = val.ToString();
            return valAsString ?? string.Empty;
        }

        /// <summary>
        /// Rows are rebuilt from scratch, so a null list leaves the table empty.
        /// </summary>
        private void UpdateJobTable(DataTable dt, List<Job> jobSheets)
        {
            dt.Rows.Clear();
            if (jobSheets == null)
                return;
            foreach (Job theJobSheet in jobSheets)
            {
                DataRow dr = dt.NewRow();
                dr[0] = theJobSheet._DateCompleted;
                dr[1] = theJobSheet._VehicleSession._Vehicle._Manufacturer;
                dr[2] = theJobSheet._VehicleSession._Vehicle._Model;
                dr[3] = theJobSheet._VehicleSession._Vehicle._RegistrationNumber;
                dr[4] = theJobSheet._VehicleSession._Vehicle._VIN;
                dr[5] = theJobSheet._Customer._Surname;
                dt.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Pushes the current job's registration number to ap under VehicleSelectionVRN.
        /// </summary>
        private void SetVrnOnHub()
        {
            Dictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();
            data.Add(HubAccessId.VehicleSelectionVRN, CurrentJob._VehicleSession._Vehicle._RegistrationNumber);
            ap.SetData(data);
        }

        /// <summary>
        /// Pushes the current job's VIN to ap under VehicleSelectionVin.
        /// </summary>
        private void SetVinOnHub()
        {
            Dictionary<HubAccessId, object> data = new Dictionary<HubAccessId, object>();
            data.Add(HubAccessId.VehicleSelectionVin, CurrentJob._VehicleSession._Vehicle._VIN);
            ap.SetData(data);
        }



        /// <summary>
        /// Stamps the local time and the given status on CurrentJob, then sends its VRN and VIN to
        /// ap. CurrentJobStatus is not changed here.
        /// </summary>
        public void UpdateStatus(JobStatus jobStatus)
        {
            CurrentJob._DateCompleted = DateTime.Now;
            CurrentJob._JobStatus = jobStatus;
            SetVrnOnHub();
            SetVinOnHub();
        }

        /// <summary>
        /// Will update the session activity table with the activity of the current job sheet
        /// </summary>
        public void UpdateJobCurrentActivity()
        {
            // Cleared first, so a job with no session activity ends with an empty table.
            TableSessionActivity.Rows.Clear();
            if (CurrentJob._VehicleSession._SessionActivity == null)
                return;
            // Fills blank descriptions before the loop copies ActivityIDDescription into column 2.
            AddActivityDescriptions(CurrentJob._VehicleSession._SessionActivity);
            foreach (Activity theActivity in CurrentJob._VehicleSession._SessionActivity)
            {
                DataRow theRow = TableSessionActivity.NewRow();
                theRow[0] = theActivity._ActivityDate;
                theRow[1] = theActivity._ECUDescription;
                theRow[2] = theActivity.ActivityIDDescription;
                // A null result leaves columns 3 and 4 as DBNull. Live data and ECU information
                // keep their XML in column 4 and show a label in column 3; other activities show
                // the result text with empty XML.
                if (theActivity._ActivityResult != null)
                {
                    // For live data, the label is the XML root's name attribute, or a generic
                    // string when that attribute is missing.
                    if (theActivity._ActivityID == JobSheetActivity.LIVEDATA)
                    {
                        theRow[4] = theActivity._ActivityResult;
                        theRow[3] = CreateLiveDataStreamResultText(theActivity._ActivityResult);

                    }
                    else if (theActivity._ActivityID == JobSheetActivity.ECUINFORMATION)
                    {
                        theRow[4] = theActivity._ActivityResult;
                        theRow[3] = LanguageManager.Instance.GetString("JOBSHEET_ECUINFORMATION");
                    }
                    else
                    {
                        theRow[4] = string.Empty;
                        theRow[3] = theActivity._ActivityResult;
                    }
                }
                TableSessionActivity.Rows.Add(theRow);
            }
        }

        /// <summary>
        /// Uses the same column mapping as UpdateJobCurrentActivity, applied to the unsaved list.
        /// That list is created in the constructor, so no null check is needed.
        /// </summary>
        private void UpdateJobUnsavedActivty()
        {
            AddActivityDescriptions(_unsavedActivityData);
            TableUnsavedActivity.Rows.Clear();
            foreach (Activity theActivity in _unsavedActivityData)
            {
                DataRow theRow = TableUnsavedActivity.NewRow();
                theRow[0] = theActivity._ActivityDate;
                theRow[1] = theActivity._ECUDescription;
                theRow[2] = theActivity.ActivityIDDescription;
                if (theActivity._ActivityResult != null)
                {
                    if (theActivity._ActivityID == JobSheetActivity.LIVEDATA)
                    {
                        theRow[4] = theActivity._ActivityResult;
                        theRow[3] = CreateLiveDataStreamResultText(theActivity._ActivityResult);
                    }
                    else if (theActivity._ActivityID == JobSheetActivity.ECUINFORMATION)
                    {
                        theRow[4] = theActivity._ActivityResult;
                        theRow[3] = LanguageManager.Instance.GetString("JOBSHEET_ECUINFORMATION");
                    }
                    else
                    {
                        theRow[4] = string.Empty;
                        theRow[3] = theActivity._ActivityResult;
                    }
                }
                TableUnsavedActivity.Rows.Add(theRow);
            }
        }

        /// <summary>
        /// XElement.Parse throws on malformed XML, and the exception reaches whichever table
        /// rebuild called this.
        /// </summary>
        string CreateLiveDataStreamResultText(string xmlData)
        {
            XElement el = XElement.Parse(xmlData);
            XAttribute attr = el == null ? null : el.Attribute("name");
            return attr == null ? LanguageManager.Instance.GetString("JOBSHEET_LIVEDATASTREAM") : attr.Value;
        }

        /// <summary>
        /// Only descriptions equal to "" are replaced, so text set by the caller is kept. Activity
        /// kinds with no translation stay empty.
        /// </summary>
        private void AddActivityDescriptions(List<Activity> activityList)
        {
            foreach (Activity theActivity in activityList)
            {
                if (theActivity.ActivityIDDescription == "")
                {
                    theActivity.ActivityIDDescription = GetActivityTranslation(theActivity._ActivityID);
                }
            }
        }

        /// <summary>
        /// HARDCODED_MEASSAGE shares the live data title. Any value without a case, ECUINFORMATION
        /// included, gives an empty string.
        /// </summary>
        private string GetActivityTranslation(JobSheetActivity jsActivity)
        {
            switch (jsActivity)
            {
                case JobSheetActivity.ACTUATION:
                    return LanguageManager.Instance.GetString("ACTUATOR_TITLE");
                case JobSheetActivity.CLEARFAULTCODES:
                    return LanguageManager.Instance.GetString("FAULTCODE_CLEARFAULTCODES");
                case JobSheetActivity.READFAULTCODES:
                    return LanguageManager.Instance.GetString("FAULTCODE_READFAULTCODES");
                case JobSheetActivity.HARDCODED_MEASSAGE:
                case JobSheetActivity.LIVEDATA:
                    return LanguageManager.Instance.GetString("LIVEDATA_TITLE");
                case JobSheetActivity.RAW:
                    return LanguageManager.Instance.GetString("GENERIC_DATA");
            }
            return string.Empty;
        }

        /// <summary>
        /// Always refreshes VRN and VIN from ap. It returns true when no path is known, and false
        /// once a path has been handled, even if handling failed. Manufacturer, model and engine
        /// type are only filled while still empty, so values already on the job are kept.
        /// </summary>
        public bool SetJobFromVehicleSelection()
        {
            Vehicle v = CurrentJob._VehicleSession._Vehicle;
            v._RegistrationNumber = GetVrnFromHub();
            v._VIN = GetVinFromHub();

            if (_vsPath == null || _vsPath.Length <= 0)
                return true;

            //Vehicle Selection Path should be of form 'Make>Model>Fuel>Engine>Year'.
            //If this form is deviated from then we will not be able to determine
            //what the car is.

            string[] attrs = StringUtil.SplitCE(_vsPath, _vsPathDelimiter, StringSplitOptionsCE.RemoveEmptyEntries);
            try
            {
                // Trace: "Make> Model> Fuel" splits into three parts, giving manufacturer "Make",
                // model "Model" and engine type "Fuel" after leading spaces are trimmed. A path
                // with one part sets nothing; with two parts only the manufacturer is set.
                if (attrs.Length > 1)
                {
                    if (string.IsNullOrEmpty(v._Manufacturer))
                        v._Manufacturer = attrs[0].TrimStart(new[] { ' ' });

                    if (attrs.Length >= 3) //This won't affect the others
                    {
                        if (string.IsNullOrEmpty(v._Model))
                        {
                            if (attrs[1].Contains("...")) //This happens while the user is scrolling through the menu
                                v._Model = "";
                            else
                                v._Model = attrs[1].TrimStart(new[] { ' ' });
                        }
                        if (string.IsNullOrEmpty(v._EngineType))
                        {
                            if (attrs[2].Contains("...")) //This happens while the user is scrolling through the menu
                                v._EngineType = "";
                            else
                                v._EngineType = attrs[2].TrimStart(new[] { ' ' });
                        }
                    }
                }
            }
            catch (Exception)
            {
                //If the vehicle selection path cannot be parsed we just need to give up.
                v._Manufacturer = "";
                v._Model = "";
                v._EngineType = "";
            }
            return false;
        }

        /// <summary>
        /// Unsaved activities go in first, then one ECUINFORMATION activity per stored ident, dated
        /// now. Both stores are then cleared and both tables rebuilt, so the unsaved table ends up
        /// empty.
        /// </summary>
        public void AppendUnsavedData()
        {
            // Make sure the jobsheet activity list is ready to accept data
            if (CurrentJob._VehicleSession._SessionActivity == null)
                CurrentJob._VehicleSession._SessionActivity = new List<Activity>();

            foreach (Activity activity in _unsavedActivityData)
                CurrentJob._VehicleSession._SessionActivity.Add(activity);

            // Each ident's XML still has the ecudescription attribute added by AppendEcuIdents,
            // which ExtractEcuDescription reads back for the activity's ECU name.
            foreach (KeyValuePair<string, XElement> kvp in EcuIdents)
            {
                var activity = new Activity
                {
                    _ActivityDate = DateTime.Now,
                    _ActivityResult = kvp.Value.ToString(),
                    _ActivityID = JobSheetActivity.ECUINFORMATION,
                    _ECUDescription = ExtractEcuDescription(kvp.Value)
                };

                CurrentJob._VehicleSession._SessionActivity.Add(activity);
            }

            EcuIdents.Clear();

            _unsavedActivityData.Clear();
            UpdateJobUnsavedActivty();
            UpdateJobCurrentActivity();
        }

        /// <summary>
        /// Removes the table row and the list entry at the same index, which relies on
        /// UpdateJobUnsavedActivty having built the rows in list order.
        /// </summary>
        public void RemoveUnsavedActivity(int index)
        {
            TableUnsavedActivity.Rows.RemoveAt(index);
            _unsavedActivityData.RemoveAt(index);
        }

        /// <summary>
        /// Same pairing for the session table and CurrentJob's session activity list.
        /// </summary>
        public void RemoveActivity(int rowIndex)
        {
            TableSessionActivity.Rows.RemoveAt(rowIndex);
            CurrentJob._VehicleSession._SessionActivity.RemoveAt(rowIndex);
        }

        /// <summary>
        /// EcuIdents is not cleared here, so captured idents stay until the next AppendUnsavedData.
        /// </summary>
        public void ClearUnsavedActivityData()
        {
            _unsavedActivityData.Clear();
            TableUnsavedActivity.Clear();
        }

        /// <summary>
        /// Suspended jobs are fetched with JobStatus.Closed and cached in _suspendedJobs so deletes
        /// and loads can index into them.
        /// </summary>
        public void GetSuspendedJobSheets()
        {
            TableJobSheetsSuspended.Clear();
            _suspendedJobs = DBUserData.Instance.GetJobSheetsByStatus(JobStatus.Closed);
            UpdateJobTable(TableJobSheetsSuspended, _suspendedJobs);

        }

        /// <summary>
        /// Fills the completed job sheets table with previously saved completed Jobs.
        /// </summary>
        public void GetCompletedJobSheets()
        {
            // The completed list is not cached; RetrieveJob queries the Completed status again
            // when it needs a job by index.
            TableJobSheetsCompleted.Clear();
            UpdateJobTable(TableJobSheetsCompleted, DBUserData.Instance.GetJobSheetsByStatus(JobStatus.Completed));

        }

        /// <summary>
        /// Returns a list of previously saved Jobs matching the indicated search criteria.
        /// </summary>
        /// <param name="objCriteria">JobSearchCriteria object containing the search criteria</param>
        public List<Job> GetJobSheetsBySearchCriteria(JobSearchCriteria objCriteria)
        {
            // Each search replaces the cache, so Search indexes always refer to the latest
            // results.
            _searchedJobs = DBUserData.Instance.FindJobSheets(objCriteria);
            UpdateJobTable(TableJobSheetsSearch, _searchedJobs);
            return _searchedJobs;
        }

        /// <summary>
        /// Searches the Job Control database table for any Jobs matching the search string
        /// </summary>
        /// <param name="searchString">A String to be used for searching the database</param>
        /// <returns>A list of Job Sheets in the database that match the search string.</returns>
        public List<Job> GetJobSheetsBySearchCriteria(string searchString)
        {
            _searchedJobs = DBUserData.Instance.FindJobSheets(searchString);
            UpdateJobTable(TableJobSheetsSearch, _searchedJobs);
            return _searchedJobs;
        }

        public string CreateReport(Job jobSheet)
        {
            // Company details are read from a new SystemConfigurationModel on each call.
            return ReportManager.CreateReport(jobSheet, GetCompanyDetails());
        }

        public XElement CreateXmlReport(Job jobSheet)
        {
            return ReportManager.CreateXmlReport(jobSheet, GetCompanyDetails());
        }

        public Error SaveJobSheet(Job job)
        {
            return DBUserData.Instance.SaveJobRecord(job);
        }

        /// <summary>
        /// The job is looked up before any row is removed, because removal shifts later indexes.
        /// For Completed, only the table row is removed since that list is queried afresh.
        /// </summary>
        public Error DeleteJobSheet(JobSheetCategory category, int index)
        {
            Job j = RetrieveJob(category, index);
            switch (category)
            {
                case JobSheetCategory.Completed:
                    TableJobSheetsCompleted.Rows.RemoveAt(index);
                    break;
                case JobSheetCategory.Search:
                    TableJobSheetsSearch.Rows.RemoveAt(index);
                    _searchedJobs.RemoveAt(index);
                    break;
                case JobSheetCategory.Suspended:
                    TableJobSheetsSuspended.Rows.RemoveAt(index);
                    _suspendedJobs.RemoveAt(index);
                    break;
            }
            return DBUserData.Instance.DeleteJobSheet(j);
        }

        /// <summary>
        /// Copies the loaded job's stored status into CurrentJobStatus and rebuilds the session
        /// activity table from it.
        /// </summary>
        public bool LoadJobSheet(JobSheetCategory category, int index)
        {
            CurrentJob = RetrieveJob(category, index);
            CurrentJobStatus = CurrentJob._JobStatus;
            UpdateJobCurrentActivity();
            return (CurrentJob != null);
        }

        /// <summary>
        /// Appends the specified information to the ECU Idents dictionary to reflect the vehicle identification information
        /// that has been recorded in the job. 
        /// </summary>
        /// <param name="ecuDescription">The ECU description of the recorded activity</param>
        void AppendEcuIdents(string ecuDescription)
        {
            // Nothing is stored when ap returns null. Otherwise the value's string form is parsed
            // as XML, which throws if it is malformed.
            object theData = ap.GetData(HubAccessId.VehicleSelectionItemInformation);
           
            if (theData == null)
                return;

            var el = XElement.Parse(theData.ToString());
            if (el == null)
                return;

            // The description is encoded with XmlCompatibleString.ToXml here and decoded with
            // FromXml in ExtractEcuDescription.
            el.Add(new XAttribute("ecudescription", XmlCompatibleString.ToXml(ecuDescription)));
            EcuIdents[ecuDescription] = el; //Only - want - last - one
        }

        /// <summary>
        /// The first recorded activity moves an Open job to In_Progress; other statuses are left as
        /// they are. Each activity also takes an ident snapshot for its ECU description.
        /// </summary>
        public void RecordActivity(List<Activity> newActivity)
        {
            if (CurrentJobStatus == JobStatus.Open)
                CurrentJobStatus = JobStatus.In_Progress;
            foreach (Activity theActivity in newActivity)
            {
                _unsavedActivityData.Add(theActivity);
                AppendEcuIdents(theActivity._ECUDescription);
            }
            UpdateJobUnsavedActivty();

            if (JobSheetActivityEvent != null)
                JobSheetActivityEvent(this, new JobSheetActivityEventArgs { JobSheetActivity = newActivity });
        }


        public void CreateNewJobSheet()
        {
            _createNewJobSheetEvent(this, new EventArgs());
        }

        /// <summary>
        /// Completed runs a new database query; Search and Suspended read their caches. An index
        /// past the end of the list gives back CurrentJob.
        /// </summary>
        private Job RetrieveJob(JobSheetCategory category, int index)
        {
            switch (category)
            {
                case JobSheetCategory.Completed:
                    List<Job> jsCompleteList = DBUserData.Instance.GetJobSheetsByStatus(JobStatus.Completed);
                    if (jsCompleteList.Count > index)
                        return jsCompleteList[index];
                    break;
                case JobSheetCategory.Search:
                    if (_searchedJobs.Count > index)
                        return _searchedJobs[index];
                    break;
                case JobSheetCategory.Suspended:
                    if (_suspendedJobs.Count > index)
                        return _suspendedJobs[index];
                    break;
            }
            return CurrentJob;
        }

        /// <summary>
        /// A new SystemConfigurationModel is created on each call.
        /// </summary>
        private CompanyDetails GetCompanyDetails()
        {
            SystemConfigurationModel configuration = new SystemConfigurationModel();
            return configuration.GetCompanyDetails();
        }

        /// <summary>
        /// Extracts the ECU description from the node's ecudescription attribute.
        /// </summary>
        /// <param name="el">An XML Element containing the ECU description.</param>
        /// <returns>The ECU description, or an empty string if there is none</returns>
        string ExtractEcuDescription(XElement el)
        {
            var attr = el.Attribute("ecudescription");
            if (attr == null)
                return "";
            return XmlCompatibleString.FromXml(attr.Value);
        }
    }
}
