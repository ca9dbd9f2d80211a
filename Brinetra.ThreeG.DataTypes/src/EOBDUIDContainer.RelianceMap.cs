/*
 * Builds a static lookup table that ties EOBD value name strings to a PIDReliance, each pairing
 * PIDLogic.Supported with one of two oxygen sensor location parameter IDs, 0x13 or 0x1D.
 * PopulateRelianceMap fills the shared static field _relianceMap in one pass, and only when that
 * field is null or empty, so calling it again after a full fill leaves the existing dictionary as
 * it is. The entries come in blocks. Keys ending in _ID13 map to LocationOfOxygenSensors_0x13.
 * Keys ending in _ID1D, and the bank 3 and bank 4 fuel trim keys that have no suffix, map to
 * LocationOfOxygenSensors_0x1D. A lookup against _relianceMap finds these keys only after this
 * method has run.
 */
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.EOBD;

namespace Brinetra.ThreeG.DataTypes
{
    public partial class EOBDUIDContainer
    {
        #region Static Functions

        /// <summary>
        /// Populate the reliance map with the corresponding values.
        /// </summary>
        private static void PopulateRelianceMap()
        {
            // The table is built only once. A null field and an empty dictionary both count as not
            // yet built. A dictionary holding even one entry makes the method return at once,
            // without checking whether its contents match the list below, so a map with a single
            // entry is taken as complete and nothing is added to it.
            if (_relianceMap == null || _relianceMap.Count == 0)
            {
                // A new dictionary replaces any empty one instead of adding into it, so the map
                // holds only what this list adds. It uses the default string comparer, so lookups
                // are ordinal and case-sensitive: "eobd_short_term_fuel_trim_bank_3" in lower case
                // would not find the entry added next.
                _relianceMap = new Dictionary<string, PIDReliance>();
                // Dictionary.Add throws ArgumentException on a repeated key, so every key in this
                // list must stay unique. The field is already assigned before the first Add, so a
                // throw partway through leaves it holding a partly filled, non-empty dictionary,
                // and the guard above then skips any later refill.
                _relianceMap.Add("EOBD_SHORT_TERM_FUEL_TRIM_BANK_3",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // Each key gets its own new PIDReliance instance, so no two keys share a value
                // object. Across the whole list, only the ParameterID argument varies. Every entry
                // passes PIDLogic.Supported as the first argument.
                _relianceMap.Add("EOBD_LONG_TERM_FUEL_TRIM_BANK_3",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // These four opening keys carry no _ID suffix but use the same 0x1D location
                // parameter as the _ID1D keys for B3 and B4 further down. This keeps every bank 3
                // and bank 4 name on the 0x1D parameter.
                _relianceMap.Add("EOBD_SHORT_TERM_FUEL_TRIM_BANK_4",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_LONG_TERM_FUEL_TRIM_BANK_4",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // A block of 16 keys ending in _ID13 starts here, all tied to
                // LocationOfOxygenSensors_0x13. They run B1S1 to B1S4 and then B2S1 to B2S4, with
                // an OXY_SENS_OUT_VOLTAGE key and a SHORT_TERM_FUEL_TRIM key for each.
                _relianceMap.Add("EOBD_B1S1_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S1_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S2_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S2_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S3_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S3_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S4_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S4_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                // The second half of the _ID13 block covers B2S1 through B2S4, with the same two
                // key kinds and the same 0x13 parameter as the B1 entries above.
                _relianceMap.Add("EOBD_B2S1_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S1_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S2_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S2_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S3_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S3_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S4_OXY_SENS_OUT_VOLTAGE_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S4_SHORT_TERM_FUEL_TRIM_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                // The 16 _ID1D counterparts start here, tied to LocationOfOxygenSensors_0x1D.
                // Unlike the _ID13 set, they run B1 to B4 but only S1 and S2. So B1S3 has an _ID13
                // key and no _ID1D key, while B3S1 has an _ID1D key and no _ID13 key.
                _relianceMap.Add("EOBD_B1S1_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S1_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S2_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S2_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S1_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S1_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S2_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S2_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // B3 and B4 names appear only in _ID1D keys and the unsuffixed bank keys, never
                // with _ID13. This matches the 0x1D parameter used for every bank 3 and bank 4
                // entry.
                _relianceMap.Add("EOBD_B3S1_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S1_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S2_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S2_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S1_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S1_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S2_OXY_SENS_OUT_VOLTAGE_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S2_SHORT_TERM_FUEL_TRIM_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // The EQUIV_RATIO and OXY_SENS_VOLT keys for the _ID13 layout start here. They
                // follow the same B1S1 to B2S4 order and use the same 0x13 parameter as the first
                // _ID13 block, so any key ending in _ID13 resolves to 0x13.
                _relianceMap.Add("EOBD_B1S1_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S1_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S2_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S2_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S3_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S3_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S4_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S4_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                // The B2 half of the EQUIV_RATIO and OXY_SENS_VOLT _ID13 keys, one pair for each
                // of S1 to S4.
                _relianceMap.Add("EOBD_B2S1_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S1_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S2_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S2_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S3_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S3_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S4_EQUIV_RATIO_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S4_OXY_SENS_VOLT_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                // The EQUIV_RATIO and OXY_SENS_VOLT keys for the _ID1D layout run B1S1 to B4S2,
                // tied to 0x1D. For example, looking up "EOBD_B4S2_OXY_SENS_VOLT_ID1D" returns the
                // PIDReliance built at the end of this block, whose parameter is
                // LocationOfOxygenSensors_0x1D.
                _relianceMap.Add("EOBD_B1S1_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S1_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S2_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S2_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S1_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S1_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S2_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S2_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // The B3 and B4 pairs of the EQUIV_RATIO and OXY_SENS_VOLT _ID1D keys. These have
                // no _ID13 twins.
                _relianceMap.Add("EOBD_B3S1_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S1_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S2_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S2_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S1_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S1_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S2_EQUIV_RATIO_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S2_OXY_SENS_VOLT_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // The WR variants for the _ID13 layout start here. They pair EQUIV_RATIO_WR with
                // OXY_SENS_CURR_WR, so they do not clash with the EQUIV_RATIO and OXY_SENS_VOLT
                // keys above, which would otherwise make Add throw. Like every _ID13 key, they use
                // 0x13.
                _relianceMap.Add("EOBD_B1S1_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S1_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S2_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S2_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S3_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S3_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S4_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B1S4_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                // The B2 half of the WR _ID13 keys, S1 to S4, still on the 0x13 parameter.
                _relianceMap.Add("EOBD_B2S1_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S1_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S2_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S2_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S3_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S3_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S4_EQUIV_RATIO_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                _relianceMap.Add("EOBD_B2S4_OXY_SENS_CURR_WR_ID13",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x13));
                // The WR variants for the _ID1D layout run B1S1 to B4S2 on the 0x1D parameter.
                // They mirror the EQUIV_RATIO and OXY_SENS_VOLT _ID1D block, with EQUIV_RATIO_WR
                // and OXY_SENS_CURR_WR in place of the earlier names.
                _relianceMap.Add("EOBD_B1S1_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S1_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S2_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B1S2_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S1_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S1_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S2_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B2S2_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // The B3 and B4 WR keys, which exist only in the _ID1D form.
                _relianceMap.Add("EOBD_B3S1_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S1_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S2_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B3S2_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S1_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S1_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S2_EQUIV_RATIO_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_B4S2_OXY_SENS_CURR_WR_ID1D",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // The closing four keys mirror the opening four for the SEC_O2_SENS fuel trim
                // names: bank 3 and bank 4, short and long term, all on 0x1D. The SEC_O2_SENS part
                // of each name keeps it distinct from EOBD_SHORT_TERM_FUEL_TRIM_BANK_3 and its
                // siblings, so Add accepts it.
                _relianceMap.Add("EOBD_SHORT_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_3",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                _relianceMap.Add("EOBD_LONG_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_3",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // Bank 4 short-term and long-term secondary keys, still on 0x1D, like every bank 4
                // key in this table.
                _relianceMap.Add("EOBD_SHORT_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_4",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
                // This is the last entry. After it, the map holds 104 keys: 48 tied to
                // LocationOfOxygenSensors_0x13 (three _ID13 blocks of 16) and 56 tied to
                // LocationOfOxygenSensors_0x1D (three _ID1D blocks of 16 plus the eight unsuffixed
                // bank keys).
                _relianceMap.Add("EOBD_LONG_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_4",
                    new PIDReliance(PIDLogic.Supported, ParameterID.LocationOfOxygenSensors_0x1D));
            }
        }
        #endregion
    }
}
