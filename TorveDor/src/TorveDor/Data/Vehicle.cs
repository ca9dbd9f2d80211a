/*
 * Holds a vehicle's identity details and fuel type, which Newtonsoft.Json writes and reads through
 * the private fields. The full constructor sets every field, and the empty constructor serves the
 * deserializer. IsValid counts the record as complete only when all six strings are non-empty and
 * the fuel type is not NONE. Both fuel flags read the same field.
 */
using TorveDor.Data;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace TorveDor.Data
{
    public class Vehicle : IVehicle
    {
        [JsonProperty]
        private readonly string make;
        [JsonProperty]
        private readonly string model;
        [JsonProperty]
        private readonly string vrm;
        [JsonProperty]
        private readonly string vin;
        [JsonProperty]
        private readonly string firstRegistrationDate;
        [JsonProperty]
        private readonly string vehicleClass;
        [JsonProperty]
        private FuelType fuelType = FuelType.NONE;

        #region Constructors

        // Needed for Json Deseriliser
        public Vehicle()
        {
        }

        /// <summary>
        /// No argument is checked here. An empty string or FuelType.NONE is stored as given and
        /// shows up only later, when IsValid returns false.
        /// </summary>
        public Vehicle(string vehMake, string vehModel, string vehVrm, string vehVin, string vehFirstRegDate, string vehClass, FuelType fuel)
        {
            this.make = vehMake;
            this.model = vehModel;
            this.vrm = vehVrm;
            this.vin = vehVin;
            this.firstRegistrationDate = vehFirstRegDate;
            this.vehicleClass = vehClass;
            this.fuelType = fuel;
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Both flags are false for NONE or for any other fuel type, so a false here does not mean
        /// the vehicle is petrol.
        /// </summary>
        [JsonIgnore]
        public bool IsDieselFuelType => (this.fuelType == FuelType.DIESEL); // Check if Vehicle is Diesel or Petrol or Unknown

        [JsonIgnore]
        public bool IsPetrolFuelType => (this.fuelType == FuelType.PETROL); // Check if Vehicle is Petrol or Diesel or Unknown

        #endregion

        #region Public Methods

        #region Getters

        public FuelType GetFuelType() => this.fuelType;

        public string GetMake() => this.make;

        public string GetModel() => this.model;

        public string GetVRM() => this.vrm;

        public string GetVIN() => this.vin;

        public string GetFirstRegistrationDate() => this.firstRegistrationDate;

        public string GetVehicleClass() => this.vehicleClass;

        #endregion

        // Check if all data fields are valid
        public bool IsValid()
        {
            // For example, a vehicle with every string filled but fuelType NONE returns false.
            // Strings of only spaces count as filled, because only null and empty are rejected.
            return !(string.IsNullOrEmpty(this.make) ||
                   string.IsNullOrEmpty(this.model) ||
                   string.IsNullOrEmpty(this.vrm) ||
                   string.IsNullOrEmpty(this.vin) ||
                   string.IsNullOrEmpty(this.firstRegistrationDate) ||
                   string.IsNullOrEmpty(this.vehicleClass) ||
                   (this.fuelType == FuelType.NONE));
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Only an exact-case FuelType name changes the field: "DIESEL" sets DIESEL, while "diesel"
        /// or null leaves it unchanged.
        /// </summary>
        private void SetFuelType(string fType)
        {
            if (Enum.GetNames(typeof(FuelType)).Contains(fType))
            {
                this.fuelType = (FuelType)Enum.Parse(typeof(FuelType), fType, true);
            }
        }
        #endregion
    }
}
