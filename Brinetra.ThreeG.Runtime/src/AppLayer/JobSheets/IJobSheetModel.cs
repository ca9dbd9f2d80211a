using System;
using System.Data;
using System.Xml.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.JobSheet;

namespace Brinetra.ThreeG.Runtime.AppLayer.JobSheets
{
    /// <summary>
    /// Defines the public members of a JobSheetModel
    /// </summary>
    public interface IJobSheetModel : IAppLayerModelBase, IDisposable
    {
        /// <summary>
        /// Gets or sets the table job sheets completed.
        /// </summary>
        /// <value>The table job sheets completed.</value>
        DataTable TableJobSheetsCompleted { get; set; }
        /// <summary>
        /// Gets or sets the table job sheets suspended.
        /// </summary>
        /// <value>The table job sheets suspended.</value>
        DataTable TableJobSheetsSuspended { get; set; }
        /// <summary>
        /// Gets or sets the table job sheets search.
        /// </summary>
        /// <value>The table job sheets search.</value>
        DataTable TableJobSheetsSearch { get; set; }
        /// <summary>
        /// Gets or sets the table session activity.
        /// </summary>
        /// <value>The table session activity.</value>
        DataTable TableSessionActivity { get; set; }
        /// <summary>
        /// Gets or sets the table unsaved activity.
        /// </summary>
        /// <value>The table unsaved activity.</value>
        DataTable TableUnsavedActivity { get; set; }

        /// <summary>
        /// Gets or sets the current status of the current job.
        /// </summary>
        /// <value>The current job status.</value>
        JobStatus CurrentJobStatus { get; set; }

        /// <summary>
        /// Gets or sets the current job.
        /// </summary>
        /// <value>The current job.</value>
        Job CurrentJob { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has any recorded but unsaved activity.
        /// </summary>
        /// <value><c>true</c> if this instance has unsaved activity data; otherwise, <c>false</c>.</value>
        bool HasUnsavedActivityData { get; }

        /// <summary>
        /// ActivityEvent - Notify of a change in the activity dataset
        /// </summary>
        event JobSheetModel.JobSheetActivityEventHandler JobSheetActivityEvent;

        /// <summary>
        /// Translates all DataTables
        /// </summary>
        void TranslateTables();

        /// <summary>
        /// Creates a new job object.
        /// </summary>
        void CreateNewJob();
        
        /// <summary>
        /// Updates the status of the currently selected Job.
        /// </summary>
        /// <param name="jobStatus">The status to which to update.</param>
        void UpdateStatus(JobStatus jobStatus);

        /// <summary>
        /// Refreshes the current job's activity data; the detail lives in the implementation.
        /// </summary>
        void UpdateJobCurrentActivity();

        /// <summary>
        /// Sets the Job to the details of the currently selected vehicle.
        /// </summary>
        /// <returns>A value indicating whether the current vehicle specification can be used for a new Job.</returns>
        bool SetJobFromVehicleSelection();

        /// <summary>
        /// Appends the recorded unsaved data to the current job.
        /// </summary>
        void AppendUnsavedData();

        /// <summary>
        /// Removes an Activity from the unsaved Activity log.
        /// </summary>
        /// <param name="index">The index of the unsaved activity.</param>
        void RemoveUnsavedActivity(int index);

        /// <summary>
        /// Removes an Activity.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        void RemoveActivity(int rowIndex);

        /// <summary>
        /// Clears the value of the unsaved activity data.
        /// </summary>
        void ClearUnsavedActivityData();

        /// <summary>
        /// Gets the suspended job sheets.
        /// </summary>
        void GetSuspendedJobSheets();

        /// <summary>
        /// Gets the completed job sheets.
        /// </summary>
        void GetCompletedJobSheets();

        /// <summary>
        /// Gets the job sheets by search criteria.
        /// </summary>
        /// <param name="objCriteria">The object criteria.</param>
        /// <returns></returns>
        System.Collections.Generic.List<Job> GetJobSheetsBySearchCriteria(JobSearchCriteria objCriteria);

        /// <summary>
        /// Gets the job sheets by search criteria.
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <returns></returns>
        System.Collections.Generic.List<Job> GetJobSheetsBySearchCriteria(string searchString);

        /// <summary>
        /// Creates the Job Sheet Report text.
        /// </summary>
        /// <param name="jobSheet">The job sheet.</param>
        /// <returns>The Complete job sheet text</returns>
        string CreateReport(Job jobSheet);

        /// <summary>
        /// Creates an XML based Report of the Job Sheet.
        /// </summary>
        /// <param name="jobSheet">The job sheet.</param>
        XElement CreateXmlReport(Job jobSheet);

        /// <summary>
        /// Saves a JobSheet.
        /// </summary>
        /// <param name="job">The job to save.</param>
        /// <returns>An error object describing the status of the save operation.</returns>
        Error SaveJobSheet(Job job);

        /// <summary>
        /// Deletes a JobSheet.
        /// </summary>
        /// <param name="jobSheetCategory">The job sheet category.</param>
        /// <param name="index">The index of the job sheet to delete.</param>
        /// <returns>An error object describing the status of the operation.</returns>
        Error DeleteJobSheet(JobSheetCategory jobSheetCategory, int index);

        /// <summary>
        /// Loads a JobSheet.
        /// </summary>
        /// <param name="jobSheetCategory">The job sheet category.</param>
        /// <param name="index">The index of the job sheet to load. -1 to resume the current Job Sheet</param>
        /// <returns><c>true</c> if the jobsheet was loaded; otherwise, <c>false</c>.</returns>
        bool LoadJobSheet(JobSheetCategory jobSheetCategory, int index);

        /// <summary>
        /// Records an Activity
        /// </summary>        
        void RecordActivity(System.Collections.Generic.List<Activity> newActivity);
    }
}
