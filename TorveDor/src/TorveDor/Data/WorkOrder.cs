/*
 * Holds one work order: site and test numbers, a state, the vehicle, and optional emissions and
 * headlamp results, which Newtonsoft.Json serializes in the Order given on each field. The state
 * exists twice: as the serialized string and as a non-serialized enum that SetWorkOrderState
 * derives from it, both in the constructor and after deserialization. Each result object is
 * created on the first Get call and dropped by its Clear call, and a null result is left out of
 * the JSON.
 */
using TorveDor.Data;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace TorveDor.Data
{
    public class WorkOrder : IWorkOrder
    {
        [JsonProperty(Order = 1)]
        private string siteNumber;
        [JsonProperty(Order = 2)]
        private string testNumber;
        /// <summary>
        /// Only the constructor or the deserializer writes this field. SetWorkOrderState later
        /// changes the enum but not this string, so the serialized state stays the value given at
        /// creation or load.
        /// </summary>
        [JsonProperty(Order = 3)]
        private readonly string workOrderState;

        public enum State
        {
            INVALID,
            NEW,
            COMPLETE,
            CANCELLED
        }

        [JsonProperty(Order = 4)]
        private Vehicle vehicle;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 5)]
        private IEmissionsTestResult emissionsTestResult = null;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, Order = 6)]
        private HeadlampTestResult headlampTestResult = null;

        #region Constructors

        public WorkOrder() { }

        /// <summary>
        /// veh must be a Vehicle or null; any other IVehicle type throws InvalidCastException at
        /// the cast.
        /// </summary>
        public WorkOrder(string siteNum, string testNum, IVehicle veh, string woState)
        {
            this.siteNumber = siteNum;
            this.testNumber = testNum;
            this.vehicle = (Vehicle)veh;
            this.workOrderState = woState;

            SetWorkOrderState(woState);
        }

        #endregion
        #region Properties

        [JsonIgnore]
        private State eWorkOrderState { get; set; }

        /// <summary>
        /// This dereferences vehicle directly, unlike GetVehicleMake, so it throws when there is no
        /// vehicle.
        /// </summary>
        [JsonIgnore]
        public bool IsDieselFuelType => vehicle.IsDieselFuelType; // Check if Vehicle is Diesel or Petrol or Unknown

        [JsonIgnore]
        public bool IsPetrolFuelType => vehicle.IsPetrolFuelType; // Check if Vehicle is Petrol or Diesel or Unknown

        #endregion
        #region Internal methods

        /// <summary>
        /// After Json fills the fields, the enum is rebuilt from the string. Resetting to INVALID
        /// first means that a stored state that is not an exact State name, such as "new", leaves
        /// the order INVALID and makes IsValid return false.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            this.eWorkOrderState = State.INVALID;
            SetWorkOrderState(this.workOrderState);
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Creates an empty result the first time, so callers can fill it in place. After
        /// ClearEmissionsTestResult, the next call starts a new, empty result.
        /// </summary>
        public IEmissionsTestResult GetEmissionTestResult()
        {
            if (this.emissionsTestResult == null )
            {
                this.emissionsTestResult = new EmissionsTestResult();
            }

            return this.emissionsTestResult;
        }

        /// <summary>
        /// With the field null, NullValueHandling.Ignore leaves it out of the JSON entirely.
        /// </summary>
        public void ClearEmissionsTestResult()
        {
            this.emissionsTestResult = null;
        }
        
        public void ClearHeadlampTestResult()
        {
            this.headlampTestResult = null;
        }

        public HeadlampTestResult GetHeadlampTestResult()
        {
            if( this.headlampTestResult == null )
            {
                this.headlampTestResult = new HeadlampTestResult();
            }

            return this.headlampTestResult;
        }

        public IVehicle GetVehicle() => this.vehicle;

        /// <summary>
        /// Returns an empty string rather than throwing when there is no vehicle. GetVehicleModel
        /// and GetVehicleVRM follow the same pattern.
        /// </summary>
        public string GetVehicleMake()
        {
            if (this.GetVehicle() == null)
            {
                return string.Empty;
            }

            return this.GetVehicle().GetMake();
        }
        public string GetVehicleModel()
        {
            if (this.GetVehicle() == null)
            {
                return string.Empty;
            }

            return this.GetVehicle().GetModel();
        }
        public string GetVehicleVRM()
        {
            if (this.GetVehicle() == null)
            {
                return string.Empty;
            }

            return this.GetVehicle().GetVRM();
        }
        /// <summary>
        /// Because of Trim, a number of only spaces reads as empty and fails IsValid, while a null
        /// number throws here.
        /// </summary>
        public string GetTestNumber() => this.testNumber.Trim();

        public State GetState() => this.eWorkOrderState;

        public string GetSiteNumber() => this.siteNumber.Trim();

        public FuelType GetFuelType() => this.vehicle.GetFuelType();

        /// <summary>
        /// Unknown or wrong-case names are ignored, and the current state is kept.
        /// </summary>
        public void SetWorkOrderState(string state)
        {
            if (Enum.GetNames(typeof(State)).Contains(state))
            {
                this.eWorkOrderState = (State)Enum.Parse(typeof(State), state, true);
            }
        }

        public static bool IsValidState(string state)
        {
            return Enum.GetNames(typeof(State)).Contains(state);
        }

        #endregion
        #region Intrerface Methods

        // Check if all data fields are valid
        public bool IsValid()
        {
            // The checks run left to right and stop at the first failure. For example, test number
            // " 42 ", site "7", state NEW and a valid vehicle give true. A null vehicle throws at
            // vehicle.IsValid() rather than returning false.
            return !(string.IsNullOrEmpty(this.GetTestNumber()) ||
                string.IsNullOrEmpty(this.GetSiteNumber()) ||
                (State.INVALID == eWorkOrderState) ||
                !vehicle.IsValid());
        }

        #endregion
    }
}
