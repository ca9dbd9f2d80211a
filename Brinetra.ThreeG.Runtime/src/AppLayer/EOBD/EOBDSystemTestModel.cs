/*
 * Builds the catalogues of EOBD system tests that the base test model exposes, as lists of test
 * items, each holding a numeric id, a two-byte request message, a localised label and a
 * NotExecuted status. ObtainLocalEOBDSystemTest empties the shared item list and refills it with
 * one of two catalogues. The choice depends on the physical layer stored in _layer, which
 * ObtainLocalEOBDSystemTestsByPhysicalLayer sets before rebuilding. A separate O2 sensor list gets
 * ten items, each with a scaling factor and a unit. Every public method reports failure by
 * returning an Error object, and returns null on success.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.Runtime.AppLayer.Scalings;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.DataTypes.Errors;

namespace Brinetra.ThreeG.Runtime.AppLayer.EOBD
{
	/// <summary>
	/// Model class for the EOBD system tests repository.
	/// </summary>
	public class EOBDSystemTestModel : SystemTest.SystemTestModel
	{
        /// <summary>
        /// Selects which catalogue ObtainLocalEOBDSystemTest builds. It keeps its value between
        /// calls, so a later rebuild with no layer argument reuses the last layer passed in.
        /// </summary>
        PhysicalLayer _layer;
        /// <summary>
        /// The language manager and its connection to the localization files.
        /// </summary>
        private LanguageManager _languageMngr = LanguageManager.Instance;

        /// <summary>
        /// Fills the id-to-label table and the scaling list once per instance. The labels are
        /// looked up here, so this table keeps the language that was current at construction. The
        /// test item lists resolve their labels again each time they are rebuilt.
        /// </summary>
        public EOBDSystemTestModel()
        {
            // Keys 1 to 10 use the same label keys as items 1 to 10 of the non-ISO15765 catalogue.
            // Items 11 and 12 of that catalogue have no entry in this table.
            _eobdTIDList.Add(1, _languageMngr.GetString("RICH_TO_LEAN_SENSOR_THRESHOLD_VOLTAGE_CONSTANT"));
            _eobdTIDList.Add(2, _languageMngr.GetString("LEAN_TO_RICH_SENSOR_THRESHOLD_VOLTAGE_CONSTANT"));
            _eobdTIDList.Add(3, _languageMngr.GetString("LOW_SENSOR_VOLTAGE_FOR_SWITCH_TIME_CALCULATION_CONSTANT"));
            _eobdTIDList.Add(4, _languageMngr.GetString("HIGH_SENSOR_VOLTAGE_FOR_SWITCH_TIME_CALCULATION_CONSTANT"));
            _eobdTIDList.Add(5, _languageMngr.GetString("RICH_TO_LEAN_SENSOR_SWITCH_TIME_CALCULATED"));
            _eobdTIDList.Add(6, _languageMngr.GetString("LEAN_TO_RICH_SENSOR_SWITCH_TIME_CALCULATED"));
            _eobdTIDList.Add(7, _languageMngr.GetString("MINIMUM_SENSOR_VOLTAGE_FOR_TEST_CYCLE_CALCULATED"));
            _eobdTIDList.Add(8, _languageMngr.GetString("MAXIMUM_SENSOR_VOLTAGE_FOR_TEST_CYCLE_CALCULATED"));
            _eobdTIDList.Add(9, _languageMngr.GetString("TIME_BETWEEN_SENSOR_TRANSITIONS_CALCULATED"));
            _eobdTIDList.Add(10, _languageMngr.GetString("SENSOR_PERIOD_CALCULATED"));

            // Takes the scaling list from EOBDScaling and stores it in a field this class does not
            // declare, so the field comes from the base model.
            _eobdScaling = EOBDScaling.CreateEOBDScalingList();
            // Starts with no layer chosen. Any value other than ISO15765 takes the non-ISO15765
            // branch, so a rebuild before a layer is set yields the 12-item catalogue.
            _layer = PhysicalLayer.None;
        }

        /// <summary>
        /// Obtains the local EOBD system tests by physical layer.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <returns>An error object.</returns>
        public Error ObtainLocalEOBDSystemTestsByPhysicalLayer(PhysicalLayer layer)
        {
            // The layer must be stored before the rebuild, because ObtainLocalEOBDSystemTest reads
            // only the field and takes no argument.
            _layer = layer;
            // Returns the rebuild's Error unchanged, so null here means the list was refilled for
            // the given layer.
            return ObtainLocalEOBDSystemTest();                
        }

        /// <summary>
        /// Create the test items list for non ISO15765 protocols
        /// </summary>
        /// <returns>An error object</returns>
        public Error CreateNonISO15765TIDs()
        {
            // Stays null unless an exception is caught, and null is what callers read as success.
            Error error = null;

            // Only appends to _allTestItems and never clears it first. ObtainLocalEOBDSystemTest
            // clears or creates the list before calling here. A direct call on a filled list adds
            // a second set, and a call while the list is null throws on the first Add, which the
            // catch turns into an Error.
            try
            {
                // In every item, the first argument is a position from 1 upward and the second
                // equals the second byte of the request message. The first message byte is the
                // same for all twelve items, and only the label key differs between them.
                _allTestItems.Add(new EOBDTestItem(1, 01, new Message(new byte[] { 0x06, 0x01 }), "", _languageMngr.GetString("RICH_TO_LEAN_SENSOR_THRESHOLD_VOLTAGE_CONSTANT"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(2, 02, new Message(new byte[] { 0x06, 0x02 }), "", _languageMngr.GetString("LEAN_TO_RICH_SENSOR_THRESHOLD_VOLTAGE_CONSTANT"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(3, 03, new Message(new byte[] { 0x06, 0x03 }), "", _languageMngr.GetString("LOW_SENSOR_VOLTAGE_FOR_SWITCH_TIME_CALCULATION_CONSTANT"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(4, 04, new Message(new byte[] { 0x06, 0x04 }), "", _languageMngr.GetString("HIGH_SENSOR_VOLTAGE_FOR_SWITCH_TIME_CALCULATION_CONSTANT"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(5, 05, new Message(new byte[] { 0x06, 0x05 }), "", _languageMngr.GetString("RICH_TO_LEAN_SENSOR_SWITCH_TIME_CALCULATED"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(6, 06, new Message(new byte[] { 0x06, 0x06 }), "", _languageMngr.GetString("LEAN_TO_RICH_SENSOR_SWITCH_TIME_CALCULATED"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(7, 07, new Message(new byte[] { 0x06, 0x07 }), "", _languageMngr.GetString("MINIMUM_SENSOR_VOLTAGE_FOR_TEST_CYCLE_CALCULATED"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(8, 08, new Message(new byte[] { 0x06, 0x08 }), "", _languageMngr.GetString("MAXIMUM_SENSOR_VOLTAGE_FOR_TEST_CYCLE_CALCULATED"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(9, 09, new Message(new byte[] { 0x06, 0x09 }), "", _languageMngr.GetString("TIME_BETWEEN_SENSOR_TRANSITIONS_CALCULATED"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                // The switch to hex literals changes nothing, because 0x0A is 10 and the earlier
                // 01 to 09 are plain decimal values. The second argument still matches the message
                // byte.
                _allTestItems.Add(new EOBDTestItem(10, 0x0A, new Message(new byte[] { 0x06, 0x0A }), "", _languageMngr.GetString("SENSOR_PERIOD_CALCULATED"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                // Items 11 and 12 extend the catalogue past the ten shared with the constructor's
                // table, giving 12 items in all.
                _allTestItems.Add(new EOBDTestItem(11, 0x0B, new Message(new byte[] { 0x06, 0x0B }), "", _languageMngr.GetString("MISFIRE_COUNTS"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(12, 0x0C, new Message(new byte[] { 0x06, 0x0C }), "", _languageMngr.GetString("EWM_AVERAGE"), "LongDescription", " ", SystemTestStatus.NotExecuted));
            }
            catch (Exception exception)
            {
                // Items added before the failing line stay in the list, so after an error the list
                // can be partial. The caller gets this Error back instead of an exception.
                error = new Error(exception, ErrorLevel.Critical, ErrorNumber.STE_AL_MODEL_OBDGENERAL_POPULATING_LIST_ERROR, "Unable to CreateNonISO15765TIDs list", "EOBDSystemTestModel");
            }

            // Null on success. The caller passes this value straight on as its own result.
            return error;
        }

        /// <summary>
        /// Create the test items list for ISO15765 protocols
        /// </summary>
        /// <returns>An error object</returns>
        public Error CreateISO15765OBDMIDs()
        {
            // Same contract as the non-ISO15765 builder: null on success, and items added before a
            // failure stay in the list.
            Error error = null;
            // Appends 70 items to the list that the caller has already emptied. As in the other
            // catalogue, the first argument counts 1 to 70 without gaps, while the second argument
            // and the second message byte follow the codes written on each line.
            try
            {
                // Items 1 to 16 map positions 1 to 16 straight onto codes 0x01 to 0x10, four banks
                // of four sensors each.
                _allTestItems.Add(new EOBDTestItem(1, 01, new Message(new byte[] { 0x06, 0x01 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_1_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(2, 02, new Message(new byte[] { 0x06, 0x02 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_1_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(3, 03, new Message(new byte[] { 0x06, 0x03 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_1_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(4, 04, new Message(new byte[] { 0x06, 0x04 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_1_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(5, 05, new Message(new byte[] { 0x06, 0x05 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_2_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(6, 06, new Message(new byte[] { 0x06, 0x06 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_2_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(7, 07, new Message(new byte[] { 0x06, 0x07 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_2_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(8, 08, new Message(new byte[] { 0x06, 0x08 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_2_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(9, 09, new Message(new byte[] { 0x06, 0x09 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_3_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(10, 0x0A, new Message(new byte[] { 0x06, 0x0A }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_3_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(11, 0x0B, new Message(new byte[] { 0x06, 0x0B }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_3_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(12, 0x0C, new Message(new byte[] { 0x06, 0x0C }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_3_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(13, 0x0D, new Message(new byte[] { 0x06, 0x0D }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_4_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(14, 0x0E, new Message(new byte[] { 0x06, 0x0E }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_4_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(15, 0x0F, new Message(new byte[] { 0x06, 0x0F }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_4_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(16, 0x10, new Message(new byte[] { 0x06, 0x10 }), "", _languageMngr.GetString("OXYGEN_SENSOR_MONITOR_BANK_4_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                // From here the code jumps and stops matching the position. Item 17 carries 0x21,
                // so code that looks items up by position must not assume the position equals the
                // code.
                _allTestItems.Add(new EOBDTestItem(17, 0x21, new Message(new byte[] { 0x06, 0x21 }), "", _languageMngr.GetString("CATALYST_MONITOR_BANK_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(18, 0x22, new Message(new byte[] { 0x06, 0x22 }), "", _languageMngr.GetString("CATALYST_MONITOR_BANK_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(19, 0x23, new Message(new byte[] { 0x06, 0x23 }), "", _languageMngr.GetString("CATALYST_MONITOR_BANK_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(20, 0x24, new Message(new byte[] { 0x06, 0x24 }), "", _languageMngr.GetString("CATALYST_MONITOR_BANK_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(21, 0x31, new Message(new byte[] { 0x06, 0x31 }), "", _languageMngr.GetString("EGR_MONITOR_BANK_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(22, 0x32, new Message(new byte[] { 0x06, 0x32 }), "", _languageMngr.GetString("EGR_MONITOR_BANK_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(23, 0x33, new Message(new byte[] { 0x06, 0x33 }), "", _languageMngr.GetString("EGR_MONITOR_BANK_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(24, 0x34, new Message(new byte[] { 0x06, 0x34 }), "", _languageMngr.GetString("EGR_MONITOR_BANK_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                // The evaporative group uses the consecutive codes 0x39 to 0x3D for items 25 to
                // 29, with no per-bank split.
                _allTestItems.Add(new EOBDTestItem(25, 0x39, new Message(new byte[] { 0x06, 0x39 }), "", _languageMngr.GetString("EVAP_MONITOR_CAP_OFF"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(26, 0x3A, new Message(new byte[] { 0x06, 0x3A }), "", _languageMngr.GetString("EVAP_MONITOR_0_090_LEAK"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(27, 0x3B, new Message(new byte[] { 0x06, 0x3B }), "", _languageMngr.GetString("EVAP_MONITOR_0_040_LEAK"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(28, 0x3C, new Message(new byte[] { 0x06, 0x3C }), "", _languageMngr.GetString("EVAP_MONITOR_0_020_LEAK"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(29, 0x3D, new Message(new byte[] { 0x06, 0x3D }), "", _languageMngr.GetString("PURGE_FLOW_MONITOR"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                // The heater group repeats the bank and sensor layout of items 1 to 16 on codes
                // 0x41 to 0x50. Bank 1 sensor 1 is item 30 here, against item 1 for the sensor
                // monitor.
                _allTestItems.Add(new EOBDTestItem(30, 0x41, new Message(new byte[] { 0x06, 0x41 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_1_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(31, 0x42, new Message(new byte[] { 0x06, 0x42 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_1_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(32, 0x43, new Message(new byte[] { 0x06, 0x43 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_1_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(33, 0x44, new Message(new byte[] { 0x06, 0x44 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_1_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(34, 0x45, new Message(new byte[] { 0x06, 0x45 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_2_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(35, 0x46, new Message(new byte[] { 0x06, 0x46 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_2_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(36, 0x47, new Message(new byte[] { 0x06, 0x47 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_2_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(37, 0x48, new Message(new byte[] { 0x06, 0x48 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_2_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(38, 0x49, new Message(new byte[] { 0x06, 0x49 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_3_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(39, 0x4A, new Message(new byte[] { 0x06, 0x4A }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_3_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(40, 0x4B, new Message(new byte[] { 0x06, 0x4B }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_3_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(41, 0x4C, new Message(new byte[] { 0x06, 0x4C }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_3_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(42, 0x4D, new Message(new byte[] { 0x06, 0x4D }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_4_SENSOR_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(43, 0x4E, new Message(new byte[] { 0x06, 0x4E }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_4_SENSOR_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(44, 0x4F, new Message(new byte[] { 0x06, 0x4F }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_4_SENSOR_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(45, 0x50, new Message(new byte[] { 0x06, 0x50 }), "", _languageMngr.GetString("OXYGEN_SENSOR_HEATER_MONITOR_BANK_4_SENSOR_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                // The heated catalyst, secondary air and fuel system groups each hold four banks,
                // on codes 0x61 to 0x64, 0x71 to 0x74 and 0x81 to 0x84.
                _allTestItems.Add(new EOBDTestItem(46, 0x61, new Message(new byte[] { 0x06, 0x61 }), "", _languageMngr.GetString("HEATED_CATALYST_MONITOR_BANK_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(47, 0x62, new Message(new byte[] { 0x06, 0x62 }), "", _languageMngr.GetString("HEATED_CATALYST_MONITOR_BANK_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(48, 0x63, new Message(new byte[] { 0x06, 0x63 }), "", _languageMngr.GetString("HEATED_CATALYST_MONITOR_BANK_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(49, 0x64, new Message(new byte[] { 0x06, 0x64 }), "", _languageMngr.GetString("HEATED_CATALYST_MONITOR_BANK_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(50, 0x71, new Message(new byte[] { 0x06, 0x71 }), "", _languageMngr.GetString("SECONDARY_AIR_MONITOR_BANK_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(51, 0x72, new Message(new byte[] { 0x06, 0x72 }), "", _languageMngr.GetString("SECONDARY_AIR_MONITOR_BANK_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(52, 0x73, new Message(new byte[] { 0x06, 0x73 }), "", _languageMngr.GetString("SECONDARY_AIR_MONITOR_BANK_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(53, 0x74, new Message(new byte[] { 0x06, 0x74 }), "", _languageMngr.GetString("SECONDARY_AIR_MONITOR_BANK_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(54, 0x81, new Message(new byte[] { 0x06, 0x81 }), "", _languageMngr.GetString("FUEL_SYSTEM_MONITOR_BANK_1"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(55, 0x82, new Message(new byte[] { 0x06, 0x82 }), "", _languageMngr.GetString("FUEL_SYSTEM_MONITOR_BANK_2"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(56, 0x83, new Message(new byte[] { 0x06, 0x83 }), "", _languageMngr.GetString("FUEL_SYSTEM_MONITOR_BANK_3"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(57, 0x84, new Message(new byte[] { 0x06, 0x84 }), "", _languageMngr.GetString("FUEL_SYSTEM_MONITOR_BANK_4"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                // The misfire group starts with one general entry at 0xA1. It is followed by
                // cylinders 1 to 12 on 0xA2 to 0xAD, so cylinder n has code 0xA1 + n; for example,
                // cylinder 5 is 0xA6, item 63.
                _allTestItems.Add(new EOBDTestItem(58, 0xA1, new Message(new byte[] { 0x06, 0xA1 }), "", _languageMngr.GetString("MIS_FIRE_MONITOR_GENERAL_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(59, 0xA2, new Message(new byte[] { 0x06, 0xA2 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_1_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(60, 0xA3, new Message(new byte[] { 0x06, 0xA3 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_2_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(61, 0xA4, new Message(new byte[] { 0x06, 0xA4 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_3_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(62, 0xA5, new Message(new byte[] { 0x06, 0xA5 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_4_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(63, 0xA6, new Message(new byte[] { 0x06, 0xA6 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_5_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(64, 0xA7, new Message(new byte[] { 0x06, 0xA7 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_6_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(65, 0xA8, new Message(new byte[] { 0x06, 0xA8 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_7_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(66, 0xA9, new Message(new byte[] { 0x06, 0xA9 }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_8_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(67, 0xAA, new Message(new byte[] { 0x06, 0xAA }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_9_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(68, 0xAB, new Message(new byte[] { 0x06, 0xAB }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_10_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(69, 0xAC, new Message(new byte[] { 0x06, 0xAC }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_11_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));
                _allTestItems.Add(new EOBDTestItem(70, 0xAD, new Message(new byte[] { 0x06, 0xAD }), "", _languageMngr.GetString("MIS_FIRE_CYLINDER_12_DATA"), "LongDescription", " ", SystemTestStatus.NotExecuted));

            }
            catch (Exception exception)
            {
                // Uses the same error number as the other catalogue, so only the message text
                // tells which builder failed.
                error = new Error(exception, ErrorLevel.Critical, ErrorNumber.STE_AL_MODEL_OBDGENERAL_POPULATING_LIST_ERROR, "Unable to CreateISO15765TIDs list", "EOBDSystemTestModel");
            }

            // Null on success. ObtainLocalEOBDSystemTest returns this value unchanged.
            return error;
        }

		/// <summary>
		/// Method that obtains the EOBD system tests. 
		/// </summary>
		/// <returns>
		/// An error object.
		/// </returns>
		public override Error ObtainLocalEOBDSystemTest()
		{
			// Stays null on success. It can also take the builder's Error, or one made by the
			// catch below.
			Error error = null;
			
			// Reuses the existing list object when there is one. Any code holding a reference to
			// the list sees it emptied and refilled, not swapped for a new list.
			try
			{
				// Clear the list if contains values
				if (_allTestItems != null)
					_allTestItems.Clear();
				else
					_allTestItems = new List<TestItem>();
                
                // Only ISO15765 picks the 70-item catalogue, and every other layer, including
                // None, gets the 12-item one. The builders catch their own exceptions, so their
                // failures come back through this assignment and not through the catch below.
                error = _layer == PhysicalLayer.ISO15765
                    ? CreateISO15765OBDMIDs()
                    : CreateNonISO15765TIDs();
				
			}
			catch (Exception exception)
			{
				// Reached only if clearing or creating the list throws, because the builders
				// handle their own exceptions.
				error = new Error(exception, ErrorLevel.Critical, ErrorNumber.STE_AL_MODEL_OBDGENERAL_POPULATING_LIST_ERROR, "Unable to populate all test items list", "EOBDSystemTestModel");
			}
			
			// Null means the list holds exactly one freshly built catalogue.
			return error;
		}

		/// <summary>
		/// Method that obtains the local O2 sensor tests.
		/// </summary>
		/// <returns>An error object.</returns>
		public override Error ObtainLocalO2SensorTests()
		{
			// Null on success, or the Error created in the catch below.
			Error error = null;

			// Clears and refills the list just as the main rebuild does, but does not depend on
			// _layer, so the same ten items appear whatever layer is set.
			try
			{	
				// Clear the list if contains values
				if (_allO2SensorTestItems != null)
					_allO2SensorTestItems.Clear();
				else
					_allO2SensorTestItems = new List<TestItem>();

				// Uses the item constructor overload that takes a factor and a unit instead of
				// text fields. The request messages use a different first byte from the system
				// test catalogues, while the second byte again equals the item code.
				_allO2SensorTestItems.Add(new EOBDTestItem(1, 0x01, new Message(new byte[] { 0x05, 0x01 }), _languageMngr.GetString("RICH_TO_LEAN_SENSOR_THRESHOLD_VOLTAGE_CONSTANT"), 0.005f, "V", SystemTestStatus.NotExecuted));
				_allO2SensorTestItems.Add(new EOBDTestItem(2, 0x02, new Message(new byte[] { 0x05, 0x02 }), _languageMngr.GetString("LEAN_TO_RICH_SENSOR_THRESHOLD_VOLTAGE_CONSTANT"), 0.005f, "V", SystemTestStatus.NotExecuted));
				_allO2SensorTestItems.Add(new EOBDTestItem(3, 0x03, new Message(new byte[] { 0x05, 0x03 }), _languageMngr.GetString("LOW_SENSOR_VOLTAGE_FOR_SWITCH_TIME_CALCULATION_CONSTANT"), 0.005f, "V", SystemTestStatus.NotExecuted));
				_allO2SensorTestItems.Add(new EOBDTestItem(4, 0x04, new Message(new byte[] { 0x05, 0x04 }), _languageMngr.GetString("HIGH_SENSOR_VOLTAGE_FOR_SWITCH_TIME_CALCULATION_CONSTANT"), 0.005f, "V", SystemTestStatus.NotExecuted));
				// The two switch-time items use factor 0.004 with unit s. The voltage items, 1 to
				// 4, 7 and 8, use 0.005 with unit V.
				_allO2SensorTestItems.Add(new EOBDTestItem(5, 0x05, new Message(new byte[] { 0x05, 0x05 }), _languageMngr.GetString("RICH_TO_LEAN_SENSOR_SWITCH_TIME_CALCULATED"), 0.004f, "s", SystemTestStatus.NotExecuted));
				_allO2SensorTestItems.Add(new EOBDTestItem(6, 0x06, new Message(new byte[] { 0x05, 0x06 }), _languageMngr.GetString("LEAN_TO_RICH_SENSOR_SWITCH_TIME_CALCULATED"), 0.004f, "s", SystemTestStatus.NotExecuted));
				_allO2SensorTestItems.Add(new EOBDTestItem(7, 0x07, new Message(new byte[] { 0x05, 0x07 }), _languageMngr.GetString("MINIMUM_SENSOR_VOLTAGE_FOR_TEST_CYCLE_CALCULATED"), 0.005f, "V", SystemTestStatus.NotExecuted));
				_allO2SensorTestItems.Add(new EOBDTestItem(8, 0x08, new Message(new byte[] { 0x05, 0x08 }), _languageMngr.GetString("MAXIMUM_SENSOR_VOLTAGE_FOR_TEST_CYCLE_CALCULATED"), 0.005f, "V", SystemTestStatus.NotExecuted));
				// Items 9 and 10 are the only ones with factor 0.040, ten times the switch-time
				// factor of 0.004, and both use unit s.
				_allO2SensorTestItems.Add(new EOBDTestItem(9, 0x09, new Message(new byte[] { 0x05, 0x09 }), _languageMngr.GetString("TIME_BETWEEN_SENSOR_TRANSITIONS_CALCULATED"), 0.040f, "s", SystemTestStatus.NotExecuted));
				_allO2SensorTestItems.Add(new EOBDTestItem(10, 0x0A, new Message(new byte[] { 0x05, 0x0A }), _languageMngr.GetString("SENSOR_PERIOD_CALCULATED"), 0.040f, "s", SystemTestStatus.NotExecuted));

			}
			catch (Exception exception)
			{
				// Any items added before the exception stay in the list, and the failure comes
				// back as this Error instead of a thrown exception.
				error = new Error(exception, ErrorLevel.Critical, ErrorNumber.STE_AL_MODEL_OBDGENERAL_POPULATING_LIST_ERROR, "Unable to populate all O2 sensor test items list", "EOBDSystemTestModel");
			}

			// Null means all ten O2 sensor items were added.
			return error;
		}

		}//end class EOBDSystemTestModel
}//end namespace Brinetra.ThreeG.Runtime.AppLayer.EOBD
