/*
 * Holds the fifteen text values for one issue report, grouped as dealer, vehicle and issue data.
 * The constructor copies each argument into a public field, and PopulateReportView later reads
 * those fields to fill the report tables. The fields stay writable after construction, and nothing
 * checks them for null.
 */
using System;

namespace Brinetra.ThreeG.CommonControls
{
    /// <summary>
    /// Contains Details of the records need to be saved in report
    /// </summary>
    public class ReportRecord
    {
        /// <summary>
        /// Read directly by PopulateReportView, so a value changed after construction still appears
        /// in a report generated later.
        /// </summary>
        public string _dealerName;
        public string _dealerAddress;
        public string _dealerPhone;
        public string _dealerEmail;

        public string _vin;
        public string _model;
        public string _modelYear;
        public string _system;

        public string _product;
        public string _productVersion;
        public string _commsMode;
        public string _errorCodeReported;
        public string _problemArea;
        public string _problemSeenOnMultipleVehicles;
        public string _issueDescription;


        /// <summary>
        /// Constructor initializes all the fields
        /// </summary>
        public ReportRecord(String dealerName, String dealerAddress, String dealerPhone, String dealerEmail,
            String vin, String model, String modelYear, String system, String product, String productVersion,
            String commsMode, String errorCodeReported, String problemArea, String problemSeenOnMultipleVehicles,
            String issueDescription)
        {
            // Every parameter is a string, so the compiler cannot catch callers passing arguments
            // in the wrong order; swapped values land in the wrong report rows.
            _dealerName = dealerName;
            _dealerAddress = dealerAddress;
            _dealerPhone = dealerPhone;
            _dealerEmail = dealerEmail;

            _vin = vin;
            _model = model;
            _modelYear = modelYear;
            _system = system;

            _product = product;
            _productVersion = productVersion;
            _commsMode = commsMode;
            _errorCodeReported = errorCodeReported;
            _problemArea = problemArea;
            _problemSeenOnMultipleVehicles = problemSeenOnMultipleVehicles;
            _issueDescription = issueDescription;
        }
    }
}
