using System;
using System.Linq;
using System.Text;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Elbenor.Dataservers.OBDPassThruServer.ConcreteCommands
{
    /// <summary>
    /// Represents the oxygen sensor reading command.
    /// </summary>
    public class O2SWrCommand : OBDPassThruCommand
    {
        /// <summary>
        /// The oxygen sensor bank.
        /// </summary>
        private int _bank;

        /// <summary>
        /// The oxygen sensor location on the bank.
        /// </summary>
        private int _sensor;

        /// <summary>
        /// Indicator if PID 13 is supported.
        /// </summary>
        bool _pid13Supported;

        /// <summary>
        /// The pid for the oxygen sensor locations reported in response to 01 13.
        /// </summary>
        readonly Guid O2S_B1S1_Loc_13 = new Guid("1ec8bbb1-703e-4ef9-a0b4-a59800fc6e5a");


        #region Pids Supported in response to 01 13
        /// <summary>
        /// The pid for O2 Sensor 1 Bank 1 - Sensor 1.
        /// </summary>
        readonly Guid O2S_B1S1_WR_13_24 = new Guid("d1677e6d-a726-4416-8b60-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 1 - Sensor 2.
        /// </summary>
        readonly Guid O2S_B1S2_WR_13_25 = new Guid("437410fd-3c05-403e-af42-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 3 Bank 1 - Sensor 3.
        /// </summary>
        readonly Guid O2S_B1S3_WR_13_26 = new Guid("15e7dd1b-0838-40fb-a7a9-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 4 Bank 1 - Sensor 4.
        /// </summary>
        readonly Guid O2S_B1S4_WR_13_27 = new Guid("ced5bda9-da81-4d26-ade5-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 2 - Sensor 1.
        /// </summary>
        readonly Guid O2S_B2S1_WR_13_28 = new Guid("20f9f4d8-ee5f-44f5-ab65-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 2 - Sensor 2.
        /// </summary>
        readonly Guid O2S_B2S2_WR_13_29 = new Guid("dc8e07fe-1d5f-40c1-a22a-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 3 Bank 2 - Sensor 3.
        /// </summary>
        readonly Guid O2S_B2S3_WR_13_2A = new Guid("a4c58201-f7ad-451a-a31a-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 4 Bank 2 - Sensor 4.
        /// </summary>
        readonly Guid O2S_B2S4_WR_13_2B = new Guid("da632aa0-babf-49df-9b61-a59800fc6e5b");
        #endregion

        #region Pids Supported in response to 01 1D
        /// <summary>
        /// The pid for O2 Sensor 1 Bank 1 (Left).
        /// </summary>
        readonly Guid O2S_B1S1_WR_1D_24 = new Guid("d1677e6d-a726-4416-8b60-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 1 (Right).
        /// </summary>
        readonly Guid O2S_B1S2_WR_1D_25 = new Guid("437410fd-3c05-403e-af42-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 2 (Left).
        /// </summary>
        readonly Guid O2S_B2S1_WR_1D_26 = new Guid("7473bc1e-d642-4aac-bfae-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 2 (Right).
        /// </summary>
        readonly Guid O2S_B2S2_WR_1D_27 = new Guid("ffb2f2b3-8773-460d-b240-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 3 (Left).
        /// </summary>
        readonly Guid O2S_B3S1_WR_1D_28 = new Guid("0d39b7cb-eefe-4e7a-ae23-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 3 (Right).
        /// </summary>
        readonly Guid O2S_B3S2_WR_1D_29 = new Guid("e226b29d-2e72-4b3f-80b4-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 4 (Left).
        /// </summary>
        readonly Guid O2S_B4S1_WR_1D_2A = new Guid("3081b78f-1ae8-438e-b8dc-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 4 (Right).
        /// </summary>
        readonly Guid O2S_B4S2_WR_1D_2B = new Guid("9901144a-091a-4eba-bdbb-a59800fc6e5b");
        #endregion

        #region Equivalence Ratio PIDs supported in response to 01 13
        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S1.
        /// </summary>
        readonly Guid O2S_B1S1_WR_EQ_13_24 = new Guid("a837d748-a390-449a-b9ce-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S2.
        /// </summary>
        readonly Guid O2S_B1S2_WR_EQ_13_25 = new Guid("f8a16312-7b86-4757-ba06-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S3.
        /// </summary>
        readonly Guid O2S_B1S3_WR_EQ_13_26 = new Guid("31fd053a-1cb7-467e-a797-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S4.
        /// </summary>
        readonly Guid O2S_B1S4_WR_EQ_13_27 = new Guid("a1650e46-a8f3-44d1-b333-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S1.
        /// </summary>
        readonly Guid O2S_B2S1_WR_EQ_13_28 = new Guid("fc545f9e-bf2e-44f4-82f9-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S2.
        /// </summary>
        readonly Guid O2S_B2S2_WR_EQ_13_29 = new Guid("25e17cfb-ec17-468a-ba95-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S3.
        /// </summary>
        readonly Guid O2S_B2S3_WR_EQ_13_2A = new Guid("213e4f47-747c-42d9-b65b-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S4.
        /// </summary>
        readonly Guid O2S_B2S4_WR_EQ_13_2B = new Guid("0bbf46fe-66b9-4467-b321-a59800fc6e5b");
        #endregion

        #region Equivalence Ratio PIDs supported in response to 01 1D
        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S1 (Left).
        /// </summary>
        readonly Guid O2S_B1S1_WR_EQ_1D_24 = new Guid("a837d748-a390-449a-b9ce-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S2 (Right).
        /// </summary>
        readonly Guid O2S_B1S2_WR_EQ_1D_25 = new Guid("f8a16312-7b86-4757-ba06-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S1 (Left).
        /// </summary>
        readonly Guid O2S_B2S1_WR_EQ_1D_26 = new Guid("0d2ac634-c256-4166-8676-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S2 (Right).
        /// </summary>
        readonly Guid O2S_B2S2_WR_EQ_1D_27 = new Guid("bc8fdd2f-85f7-40f6-a5f6-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B3S1 (Left).
        /// </summary>
        readonly Guid O2S_B3S1_WR_EQ_1D_28 = new Guid("bc41b3f6-c0b9-4a4e-8d28-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B3S2 (Right).
        /// </summary>
        readonly Guid O2S_B3S2_WR_EQ_1D_29 = new Guid("f5194917-9241-480a-ae7b-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B4S1 (Left).
        /// </summary>
        readonly Guid O2S_B4S1_WR_EQ_1D_2A = new Guid("17b6125a-dac3-4d6e-af98-a59800fc6e5b");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B4S2 (Right).
        /// </summary>
        readonly Guid O2S_B4S2_WR_EQ_1D_2B = new Guid("57d24a4a-f770-46a2-9ee7-a59800fc6e5b");
        #endregion

        #region Current PIDs supported in response to 01 13
        /// <summary>
        /// The pid for O2 Sensor 1 Bank 1 - Sensor 1 Current.
        /// </summary>
        readonly Guid O2S_B1S1_WRI_13_34 = new Guid("5d6254ce-c15b-4912-8f33-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 1 - Sensor 2 Current.
        /// </summary>
        readonly Guid O2S_B1S2_WRI_13_35 = new Guid("36db84c6-57a6-446a-a11d-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 3 Bank 1 - Sensor 3 Current.
        /// </summary>
        readonly Guid O2S_B1S3_WRI_13_36 = new Guid("43c4a6aa-a7f7-4e97-a303-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 4 Bank 1 - Sensor 4 Current.
        /// </summary>
        readonly Guid O2S_B1S4_WRI_13_37 = new Guid("830cf1f5-7301-49c0-a431-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 2 - Sensor 1 Current.
        /// </summary>
        readonly Guid O2S_B2S1_WRI_13_38 = new Guid("040fcaf6-6219-4f41-a3ea-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 2 - Sensor 2 Current.
        /// </summary>
        readonly Guid O2S_B2S2_WRI_13_39 = new Guid("475cc983-b75b-441f-b1d5-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 3 Bank 2 - Sensor 3 Current.
        /// </summary>
        readonly Guid O2S_B2S3_WRI_13_3A = new Guid("bbf94ec4-0fc6-4c0c-b22b-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 4 Bank 2 - Sensor 4 Current.
        /// </summary>
        readonly Guid O2S_B2S4_WRI_13_3B = new Guid("1d9dbbb5-fa32-4d31-ac0e-a59800fc6e5c");
        #endregion

        #region Current PIDs supported in response to 01 1D
        /// <summary>
        /// The pid for O2 Sensor 1 Bank 1 (Left) Current.
        /// </summary>
        readonly Guid O2S_B1S1_WRI_1D_34 = new Guid("5d6254ce-c15b-4912-8f33-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 1 (Right) Current.
        /// </summary>
        readonly Guid O2S_B1S2_WRI_1D_35 = new Guid("36db84c6-57a6-446a-a11d-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 2 (Left) Current.
        /// </summary>
        readonly Guid O2S_B2S1_WRI_1D_36 = new Guid("ffd205ed-3c18-46d0-a66b-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 2 (Right) Current.
        /// </summary>
        readonly Guid O2S_B2S2_WRI_1D_37 = new Guid("b8cc5f2c-0f1a-43cb-a0aa-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 3 (Left) Current.
        /// </summary>
        readonly Guid O2S_B3S1_WRI_1D_38 = new Guid("4441e029-6c9c-44c6-ae18-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 3 (Right) Current.
        /// </summary>
        readonly Guid O2S_B3S2_WRI_1D_39 = new Guid("6cab37c5-333d-48eb-b652-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 1 Bank 4 (Left) Current.
        /// </summary>
        readonly Guid O2S_B4S1_WRI_1D_3A = new Guid("55bc19ea-e8a5-4e15-86ca-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor 2 Bank 4 (Right) Current.
        /// </summary>
        readonly Guid O2S_B4S2_WRI_1D_3B = new Guid("122b5be6-0c6f-453e-a9ae-a59800fc6e5c");
        #endregion

        #region Equivalence Ratio Current PIDs supported in response to 01 13
        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S1.
        /// </summary>
        readonly Guid O2S_B1S1_WRI_EQ_13_3 = new Guid("054da4ec-113a-40e8-9489-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S2.
        /// </summary>
        readonly Guid O2S_B1S2_WRI_EQ_13_3 = new Guid("b6f4dd50-bfa4-49b2-b2c9-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S3.
        /// </summary>
        readonly Guid O2S_B1S3_WRI_EQ_13_3 = new Guid("0743b6a2-69cc-4cf3-a4c4-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B1S4.
        /// </summary>
        readonly Guid O2S_B1S4_WRI_EQ_13_3 = new Guid("5023fd50-21be-4781-a67a-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S1.
        /// </summary>
        readonly Guid O2S_B2S1_WRI_EQ_13_3 = new Guid("3fac8b8f-3f55-40e1-b01e-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S2.
        /// </summary>
        readonly Guid O2S_B2S2_WRI_EQ_13_3 = new Guid("b266f4f9-e188-4923-a729-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S3.
        /// </summary>
        readonly Guid O2S_B2S3_WRI_EQ_13_3 = new Guid("fbd3b624-7e1c-4ca7-ab23-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of B2S4.
        /// </summary>
        readonly Guid O2S_B2S4_WRI_EQ_13_3 = new Guid("6edbacee-c54e-435c-9cd9-a59800fc6e5c");
        #endregion

        #region Equivalence Ratio Current PIDs supported in response to 01 1D
        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Left B1S1.
        /// </summary>
        readonly Guid O2S_B1S1_WRI_EQ_1D_3 = new Guid("054da4ec-113a-40e8-9489-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Right (B1S2).
        /// </summary>
        readonly Guid O2S_B1S2_WRI_EQ_1D_3 = new Guid("b6f4dd50-bfa4-49b2-b2c9-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Left B2S1.
        /// </summary>
        readonly Guid O2S_B2S1_WRI_EQ_1D_3 = new Guid("d6838774-8d38-400d-8fd4-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Right (B2S2).
        /// </summary>
        readonly Guid O2S_B2S2_WRI_EQ_1D_3 = new Guid("2af6df75-a73b-455b-86b1-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Left B3S1.
        /// </summary>
        readonly Guid O2S_B3S1_WRI_EQ_1D_3 = new Guid("b0b496f8-cfdd-4279-815e-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Right (B3S2).
        /// </summary>
        readonly Guid O2S_B3S2_WRI_EQ_1D_3 = new Guid("f7a834f9-b4b5-4adb-adad-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Left B4S1.
        /// </summary>
        readonly Guid O2S_B4S1_WRI_EQ_1D_3 = new Guid("aa6a4c40-bad7-41c1-9a71-a59800fc6e5c");

        /// <summary>
        /// The pid for O2 Sensor Fuel/Air Equivalence Ratio of Right (B4S2).
        /// </summary>
        readonly Guid O2S_B4S2_WRI_EQ_1D_3 = new Guid("fb834284-4f53-4556-a98b-a59800fc6e5c");
        #endregion

        #region Abstract Command Members Implementation
        /// <summary>
        /// Gets the command string.
        /// </summary>
        /// <value>
        /// The command string.
        /// </value>
        public override string CommandString => "O2SWR";
        #endregion

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <returns></returns>
        public override string GetResponse()
        {
            // Every failure, whether a wrong host mode, a bad or missing parameter, or an error
            // left from an earlier read, gives the same "FAILED" reply. A LastError set by a
            // previous read blocks this command until something else clears it.
            if (Mode != HostMode.Live || ParameterError || MissingParameters || LastError != null)
            {
                return "FAILED";
            }
            // This is recomputed on each call from the current supported list, so a new session's
            // item set takes effect without any reset. It picks the 01 13 layout (two banks of up
            // to four sensors) or the 01 1D layout (four banks of up to two sensors).
            _pid13Supported = PidSupported(O2S_B1S1_Loc_13);
            Guid pidSensor;
            Guid pidEqRatio;
            string units;
            // The returned flag covers only combinations that the 01 1D branches reject. A 01 13
            // lookup always returns true, even if it left the ids as Guid.Empty.
            bool sensorPid = GetPids(out pidSensor, out pidEqRatio, out units);
            if (!sensorPid)
            {
                return "FAILED";
            }
            double value;
            double eqRatio;
            // Both the sensor reading and the ratio must read. If the first fails, the second is
            // never attempted, and LastError keeps the first failure.
            if (!GetLiveDataValue(pidSensor, out value) || !GetLiveDataValue(pidEqRatio, out eqRatio))
            {
                return "FAILED";
            }
            return GetResponseStr(value, eqRatio, units);
        }

        /// <summary>
        /// Gets the oxygen sensor string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="eq">The eq.</param>
        /// <param name="units">The units.</param>
        /// <returns></returns>
        private string GetResponseStr(double value, double eq, string units)
        {
            // An example reply for bank 1, sensor 2 on a voltage sensor is "DATA: BANK: 1 SENSOR:
            // 2 EQ: 0.98 VALUE: 0.45V". The units are appended straight after the number with no
            // space.
            StringBuilder response = new StringBuilder("DATA: BANK: ");
            response.Append(_bank);
            response.Append(" SENSOR: ");
            response.Append(_sensor);
            response.Append(" EQ: ");
            // Appending a double uses the current culture, so a comma decimal separator can appear
            // on some systems.
            response.Append(eq);
            response.Append(" VALUE: ");
            response.Append(value);
            response.Append(units);
            return response.ToString();
        }

        /// <summary>
        /// Gets the live data value.
        /// </summary>
        /// <param name="pid">The pid.</param>
        /// <param name="retValue">The ret value.</param>
        /// <returns></returns>
        private bool GetLiveDataValue(Guid pid, out double retValue)
        {
            // The result is zero on every false return, so callers must test the flag and not the
            // value.
            retValue = 0;
            if (SessionData.SupportedLiveDataItems == null || SessionData.SupportedLiveDataItems.Count <= 0)
            {
                return false;
            }
            // Only the first item whose UID matches is read. An id of Guid.Empty matches nothing
            // unless an item carries that UID, and then the method returns false.
            foreach (LiveDataItem liveItem in SessionData.SupportedLiveDataItems)
            {
                if (liveItem.UID != pid)
                {
                    continue;
                }
                double val;
                // A read failure is stored in LastError as well as returned. This makes later
                // commands fail at their entry check.
                LastError = Services.ReadDataItem(liveItem, out val);
                if (LastError != null)
                {
                    return false;
                }
                retValue = val;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the PIDs.
        /// </summary>
        /// <param name="sensorPid">The sensor pid.</param>
        /// <param name="eqPid">The eq pid.</param>
        /// <param name="sensorUnits">The sensor units.</param>
        /// <returns></returns>
        private bool GetPids(out Guid sensorPid, out Guid eqPid, out string sensorUnits)
        {
            sensorPid = Guid.Empty;
            eqPid = Guid.Empty;
            sensorUnits = string.Empty;
            // Check PIDs as supported by 01 13 response
            if (PidSupported(O2S_B1S1_WR_13_24))
            {
                if (VoltageSensorPids(out sensorPid, out eqPid, out sensorUnits))
                {
                    return true;
                }
            }
            else
            {
                if (CurrentSensorPids(out sensorPid, out eqPid, out sensorUnits))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Currents the sensor pids.
        /// </summary>
        /// <param name="sensorPid">The sensor pid.</param>
        /// <param name="eqPid">The eq pid.</param>
        /// <param name="sensorUnits">The sensor units.</param>
        /// <returns></returns>
        private bool CurrentSensorPids(out Guid sensorPid, out Guid eqPid, out string sensorUnits)
        {
            // The units are set before the id lookup, so they are reported even when no id
            // matches.
            sensorPid = Guid.Empty;
            eqPid = Guid.Empty;
            sensorUnits = "mA";
            if (_pid13Supported)
            {
                // A 01 13 bank outside 1..2 falls through the outer switch with both ids still
                // Guid.Empty, and the method still returns true. That unmatched id then makes the
                // later live read fail.
                switch (_bank)
                {
                    case 1:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B1S1_WRI_13_34;
                                eqPid = O2S_B1S1_WRI_EQ_13_3;
                                break;
                            case 2:
                                sensorPid = O2S_B1S2_WRI_13_35;
                                eqPid = O2S_B1S2_WRI_EQ_13_3;
                                break;
                            case 3:
                                sensorPid = O2S_B1S3_WRI_13_36;
                                eqPid = O2S_B1S3_WRI_EQ_13_3;
                                break;
                            case 4:
                                sensorPid = O2S_B1S4_WRI_13_37;
                                eqPid = O2S_B1S4_WRI_EQ_13_3;
                                break;
                        }
                        break;
                    case 2:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B2S1_WRI_13_38;
                                eqPid = O2S_B2S1_WRI_EQ_13_3;
                                break;
                            case 2:
                                sensorPid = O2S_B2S2_WRI_13_39;
                                eqPid = O2S_B2S2_WRI_EQ_13_3;
                                break;
                            case 3:
                                sensorPid = O2S_B2S3_WRI_13_3A;
                                eqPid = O2S_B2S3_WRI_EQ_13_3;
                                break;
                            case 4:
                                sensorPid = O2S_B2S4_WRI_13_3B;
                                eqPid = O2S_B2S4_WRI_EQ_13_3;
                                break;
                        }
                        break;
                }
            }
            else
            {
                // In 01 1D layout, only sensors 1 and 2 exist per bank, so sensors 3 and 4 return
                // false here. Banks are limited to 1..4 by SetParameters.
                switch (_bank)
                {
                    case 1:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B1S1_WRI_1D_34;
                                eqPid = O2S_B1S1_WRI_EQ_1D_3;
                                break;
                            case 2:
                                sensorPid = O2S_B1S2_WRI_1D_35;
                                eqPid = O2S_B1S2_WRI_EQ_1D_3;
                                break;
                            default:
                                return false;
                        }
                        break;
                    case 2:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B2S1_WRI_1D_36;
                                eqPid = O2S_B2S1_WRI_EQ_1D_3;
                                break;
                            case 2:
                                sensorPid = O2S_B2S2_WRI_1D_37;
                                eqPid = O2S_B2S2_WRI_EQ_1D_3;
                                break;
                            default:
                                return false;
                        }
                        break;
                    case 3:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B3S1_WRI_1D_38;
                                eqPid = O2S_B3S1_WRI_EQ_1D_3;
                                break;
                            case 2:
                                sensorPid = O2S_B3S2_WRI_1D_39;
                                eqPid = O2S_B3S2_WRI_EQ_1D_3;
                                break;
                            default:
                                return false;
                        }
                        break;
                    case 4:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B4S1_WRI_1D_3A;
                                eqPid = O2S_B4S1_WRI_EQ_1D_3;
                                break;
                            case 2:
                                sensorPid = O2S_B4S2_WRI_1D_3B;
                                eqPid = O2S_B4S2_WRI_EQ_1D_3;
                                break;
                            default:
                                return false;
                        }
                        break;
                }
            }
            // True here means only that no 01 1D default branch rejected the pair. It does not
            // mean an id was assigned.
            return true;
        }

        /// <summary>
        /// Voltages the sensor pids.
        /// </summary>
        /// <param name="sensorPid">The sensor pid.</param>
        /// <param name="eqPid">The eq pid.</param>
        /// <param name="sensorUnits">The sensor units.</param>
        /// <returns></returns>
        private bool VoltageSensorPids(out Guid sensorPid, out Guid eqPid, out string sensorUnits)
        {
            sensorPid = Guid.Empty;
            eqPid = Guid.Empty;
            // This is the voltage counterpart of CurrentSensorPids and follows the same bank and
            // sensor rules and Guid.Empty fall-through.
            sensorUnits = "V";
            if (_pid13Supported)
            {
                switch (_bank)
                {
                    case 1:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B1S1_WR_13_24;
                                eqPid = O2S_B1S1_WR_EQ_13_24;
                                break;
                            case 2:
                                sensorPid = O2S_B1S2_WR_13_25;
                                eqPid = O2S_B1S2_WR_EQ_13_25;
                                break;
                            case 3:
                                sensorPid = O2S_B1S3_WR_13_26;
                                eqPid = O2S_B1S3_WR_EQ_13_26;
                                break;
                            case 4:
                                sensorPid = O2S_B1S4_WR_13_27;
                                eqPid = O2S_B1S4_WR_EQ_13_27;
                                break;
                        }
                        break;
                    case 2:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B2S1_WR_13_28;
                                eqPid = O2S_B2S1_WR_EQ_13_28;
                                break;
                            case 2:
                                sensorPid = O2S_B2S2_WR_13_29;
                                eqPid = O2S_B2S2_WR_EQ_13_29;
                                break;
                            case 3:
                                sensorPid = O2S_B2S3_WR_13_2A;
                                eqPid = O2S_B2S3_WR_EQ_13_2A;
                                break;
                            case 4:
                                sensorPid = O2S_B2S4_WR_13_2B;
                                eqPid = O2S_B2S4_WR_EQ_13_2B;
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Several 01 1D ids share their GUID with the 01 13 fields for bank 1. The fields
                // are separate, so editing one does not change the other.
                switch (_bank)
                {
                    case 1:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B1S1_WR_1D_24;
                                eqPid = O2S_B1S1_WR_EQ_1D_24;
                                break;
                            case 2:
                                sensorPid = O2S_B1S2_WR_1D_25;
                                eqPid = O2S_B1S2_WR_EQ_1D_25;
                                break;
                            default:
                                return false;
                        }
                        break;
                    case 2:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B2S1_WR_1D_26;
                                eqPid = O2S_B2S1_WR_EQ_1D_26;
                                break;
                            case 2:
                                sensorPid = O2S_B2S2_WR_1D_27;
                                eqPid = O2S_B2S2_WR_EQ_1D_27;
                                break;
                            default:
                                return false;
                        }
                        break;
                    case 3:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B3S1_WR_1D_28;
                                eqPid = O2S_B3S1_WR_EQ_1D_28;
                                break;
                            case 2:
                                sensorPid = O2S_B3S2_WR_1D_29;
                                eqPid = O2S_B3S2_WR_EQ_1D_29;
                                break;
                            default:
                                return false;
                        }
                        break;
                    case 4:
                        switch (_sensor)
                        {
                            case 1:
                                sensorPid = O2S_B4S1_WR_1D_2A;
                                eqPid = O2S_B4S1_WR_EQ_1D_2A;
                                break;
                            case 2:
                                sensorPid = O2S_B4S2_WR_1D_2B;
                                eqPid = O2S_B4S2_WR_EQ_1D_2B;
                                break;
                            default:
                                return false;
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Pids the supported.
        /// </summary>
        /// <param name="pid">The pid.</param>
        /// <returns></returns>
        private bool PidSupported(Guid pid)
        {
            // This returns false for a null or empty supported list rather than throwing.
            return SessionData.SupportedLiveDataItems != null && SessionData.SupportedLiveDataItems.Count > 0 && 
                (SessionData.SupportedLiveDataItems.Any(liveItem => liveItem.UID == pid));
        }

        /// <summary>
        /// Sets the command specific parameters.
        /// </summary>
        protected override void SetParameters()
        {
            int bank = 0;
            int sensor = 0;
            // Both parameters must be present. If either is missing, MissingParameters is set and
            // range checks are skipped, leaving any earlier bank and sensor values in the fields.
            if (!GetParameter("bank", ref bank) ||
                !GetParameter("sensor", ref sensor))
            {
                MissingParameters = true;
                return;
            }
            // The accepted range is 1..4. An out-of-range value sets ParameterError, which makes
            // GetResponse fail, and stores 0.
            if (bank > 0 && bank < 5)
            {
                _bank = bank;
            }
            else
            {
                ParameterError = true;
                _bank = 0;
            }
            if (sensor > 0 && sensor < 5)
            {
                _sensor = sensor;
            }
            else
            {
                ParameterError = true;
                _sensor = 0;
            }
        }
    }
}
