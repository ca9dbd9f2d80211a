/*
 * Pairs an EOBD test result with its mode and ECU; SessionData keeps a list of these.
 */
using Brinetra.ThreeG.DataTypes;

namespace Elbenor.Dataservers.OBDPassThruServer
{
    public class EOBDTestResultsData
    {
        public int Mode;
        
        public int EcuID
        {
            get;
            set;
        }
        public EOBDTestResult TestResult
        {
            get;
            set;
        }

        /// <summary>
        /// For example, mode 5 with a null TestResult gives false.
        /// </summary>
        public bool IsValid()
        {
            return ((Mode == 5 || Mode == 6) && TestResult != null);
        }
    }

}
