/*
 * Carries the filter values for a job search by VIN, registration, customer surname and date
 * range. It only holds values and applies no matching itself.
 */
using System;

namespace Brinetra.ThreeG.DataTypes.JobSheet
{
    public class JobSearchCriteria
    {
        private string _vin;
        private string _registrationNumber;
        private string _customerSurname;
        /// <summary>
        /// Unset dates stay DateTime.MinValue and unset strings stay null. Nothing here requires
        /// _DateFrom to be earlier than _DateTo.
        /// </summary>
        private DateTime _dateFrom;
        private DateTime _dateTo;

        public string _VIN
        {
            get { return this._vin; }
            set { this._vin = value; }
        }
        public string _RegistrationNumber
        {
            get { return this._registrationNumber; }
            set { this._registrationNumber = value; }
        }
        public string _CustomerSurname
        {
            get { return this._customerSurname; }
            set { this._customerSurname = value; }
        }
        public DateTime _DateFrom
        {
            get { return this._dateFrom; }
            set { this._dateFrom = value; }
        }
        public DateTime _DateTo
        {
            get { return this._dateTo; }
            set { this._dateTo = value; }
        }
    }
}
