/*
 * Answers RESULTS by returning one entry from the list that RESCONFIG built in
 * SessionData.SupportedTests. SetParameters turns the client's 1-based "id" into a 0-based index
 * and raises ParameterError when the id is out of range. GetResponse formats that entry as one
 * "DATA:" line with value, units, hex test and monitor ids, limits, ECU, mode and description. It
 * returns "FAILED" outside Comm mode, on any parameter or earlier error, for an invalid entry, or
 * when an exception occurs.
 */
using System.Text;
using System;
using Brinetra.ThreeG.DataTypes;
using Elbenor.Dataservers.OBDPassThruServer;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    public class ResultsCommand : OBDPassThruCommand
    {
        #region Constructor
        #endregion Constructor

        #region Public properties

        /// <summary>
        /// get the string which references the command
        /// </summary>
        public override string CommandString
        {
            get
            {
                return "RESULTS";
            }
        }

        /// <summary>
        /// get response string
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            if (Mode != HostMode.Comm
            || ParameterError || MissingParameters || LastError != null)
            {
                return "FAILED";
            }
            // An index past the end of the list throws ArgumentOutOfRangeException, and the catch
            // turns that into "FAILED".
            try
            {
                if ((SessionData.SupportedTests != null) && (SessionData.SupportedTests.Count >= (_id - 1)))
                {
                    EOBDTestResultsData testItem = SessionData.SupportedTests[_id];
                    // An entry that reports itself invalid is refused instead of being formatted.
                    if (testItem.IsValid())
                    return GetReturnString(testItem);
                    return "FAILED";
                }
                return "FAILED";
            }
            catch
            {
                return "FAILED";
            }
        }


        #endregion Public properties

        #region Private methods

        /// <summary>
        /// TestId 11 and MonitorId 33 print as "TID: B CID: 21". The extra spaces appended before
        /// MAX and before ECU leave two spaces ahead of each of those labels.
        /// </summary>
        private string GetReturnString(EOBDTestResultsData testItem)
        {
            StringBuilder sb = new StringBuilder("DATA: ");
            sb.Append(testItem.TestResult.GetTestValueDisplayString());
            sb.Append(" "); sb.Append(testItem.TestResult.Units);
            sb.Append(" TID: "); sb.Append(testItem.TestResult.TestId.ToString("X"));
            sb.Append(" CID: "); sb.Append(testItem.TestResult.MonitorId.ToString("X"));
            sb.Append(" MIN: "); sb.Append(testItem.TestResult.GetMinTestLimitDisplayString());
            sb.Append(" ");
            sb.Append(" MAX: "); sb.Append(testItem.TestResult.GetMaxTestLimitDisplayString());
            sb.Append(" ");
            sb.Append(" ECU: ");
            sb.Append(testItem.EcuID);
            sb.Append(" MODE: ");
            sb.Append(testItem.Mode.ToString());
            sb.Append(" TEXT: ");
            sb.Append(testItem.TestResult.TestIdDescription);


            testItem.TestResult.ToString();

            return sb.ToString();
        }


        private string GetResultString(EOBDTestResult testItemEobdTestResult)
        {
            double value = Convert.ToDouble(testItemEobdTestResult.TestValue) * testItemEobdTestResult.Scaler;
            string units = testItemEobdTestResult.Units;
            return value.ToString("N2") + " " + units;
        }
        #endregion Private methods

        #region implementation of IGenericCommand
        /// <summary>
        /// Set the parameters for this command
        /// </summary>
        protected override void SetParameters()
        {
            int id = 0;
            if (!GetParameter("id", ref id))
            {
                MissingParameters = true;
                return;
            }
            // Valid ids run from 1 to the list's current Count, so RESCONFIG must have filled the
            // list first. With 15 entries, id 15 becomes index 14, and id 16 raises
            // ParameterError.
            if (id < 1 || SessionData.SupportedTests == null || id > SessionData.SupportedTests.Count)
            {
                _id = 0;
                ParameterError = true;
                return;
            }
            _id = id -1;
        }
        #endregion
        #region Private vars
        /// <summary>
        /// 0-based index into SessionData.SupportedTests; only SetParameters assigns it.
        /// </summary>
        private int _id;
        #endregion private vars
    }
}
