/*
 * Builds the table of standard EOBD live items for mode $01 or $02 from a fixed run of calls.
 * GetEOBDDataItems calls Add once per item, either directly or through AddSensor, which adds each
 * oxygen sensor item twice, once per sensor layout. Add makes the request, a repeatable id, the
 * scaled LiveDataItem and its reliance, and files the item under the next key. The key and the id
 * both come from the count of items added so far, so the order of the calls fixes both.
 */
using System;
using System.Collections.Generic;
using Brinetra.ThreeG.DataTypes.EOBD;

namespace Brinetra.ThreeG.DataTypes
{
    /// <summary>
    /// The live items of the EOBD standard (SAE J1979 modes $01 and $02), each with a fixed id and
    /// the PID its meaning relies on. DataPosition counts from the first data byte after the PID
    /// (and after the frame number in mode $02).
    /// </summary>
    public partial class EOBDUIDContainer
    {
        /// <summary>
        /// Reliance of each item, keyed by full mnemonic such as "EOBD_ENGINE_RPM"; Add looks up
        /// every item here, so the map must exist before the first Add.
        /// </summary>
        private static Dictionary<string, PIDReliance> _relianceMap;

        /// <summary>
        /// Each count is 100/128 = 0.78125 %; with the offset of -100 used beside it, raw 0 gives
        /// -100 %, 128 gives 0 % and 255 gives 99.21875 %.
        /// </summary>
        private const double FuelTrimScale = 100.0 / 128.0;

        // Sensor named by each of the PIDs $14..$1B (and $24..$2B, $34..$3B) when PID $13 or PID
        // $1D gives the oxygen sensor locations.
        private static readonly string[] SensorsId13 = { "B1S1", "B1S2", "B1S3", "B1S4", "B2S1", "B2S2", "B2S3", "B2S4" };
        /// <summary>
        /// Both arrays hold eight names, one for each loop index 0..7 used with them; e.g. PID $1B
        /// (index 7) is B2S4 under $13 and B4S2 under $1D.
        /// </summary>
        private static readonly string[] SensorsId1D = { "B1S1", "B1S2", "B2S1", "B2S2", "B3S1", "B3S2", "B4S1", "B4S2" };

        /// <summary>
        /// Every standard item of the mode ($01 current data, $02 freeze frame), keyed 0, 1, 2... in
        /// PID order, with its reliance from the map (null for items that rely on no PID). Any
        /// other mode gives no items.
        /// </summary>
        public static Dictionary<int, EOBDDataItem> GetEOBDDataItems(byte mode)
        {
            PopulateRelianceMap();
            Dictionary<int, EOBDDataItem> items = new Dictionary<int, EOBDDataItem>();
            if (mode != 0x01 && mode != 0x02)
            {
                return items;
            }

            // Arguments after the units are the byte position and byte width of the raw value,
            // then scale and offset, read as raw × scale + offset; e.g. raw 128 here gives 50.2 %.
            Add(items, mode, 0x04, "ENGINE_LOAD", "Calculated engine load", "%", 0, 1, 100.0 / 255, 0, false);
            Add(items, mode, 0x05, "ENGINE_COOLANT_TEMP", "Engine coolant temperature", "°C", 0, 1, 1, -40, false);
            // Two items share PID $06: bank 1 reads the byte at position 0 and bank 3 the byte at
            // position 1 of the same reply; $07..$09 and $55..$58 pair their banks the same way.
            Add(items, mode, 0x06, "SHORT_TERM_FUEL_TRIM_BANK_1", "Short term fuel trim - bank 1", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x06, "SHORT_TERM_FUEL_TRIM_BANK_3", "Short term fuel trim - bank 3", "%", 1, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x07, "LONG_TERM_FUEL_TRIM_BANK_1", "Long term fuel trim - bank 1", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x07, "LONG_TERM_FUEL_TRIM_BANK_3", "Long term fuel trim - bank 3", "%", 1, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x08, "SHORT_TERM_FUEL_TRIM_BANK_2", "Short term fuel trim - bank 2", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x08, "SHORT_TERM_FUEL_TRIM_BANK_4", "Short term fuel trim - bank 4", "%", 1, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x09, "LONG_TERM_FUEL_TRIM_BANK_2", "Long term fuel trim - bank 2", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x09, "LONG_TERM_FUEL_TRIM_BANK_4", "Long term fuel trim - bank 4", "%", 1, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x0A, "FUEL_PRESSURE", "Fuel pressure", "kPa", 0, 1, 3, 0, false);
            Add(items, mode, 0x0B, "INTAKE_MANIFOLD_PRESSURE", "Intake manifold absolute pressure", "kPa", 0, 1, 1, 0, false);
            // Two-byte value at a quarter rpm per count: raw 0x1AF8 = 6904 gives 1726 rpm, and the
            // top of the range is 65535 × 0.25 = 16383.75.
            Add(items, mode, 0x0C, "ENGINE_RPM", "Engine speed", "rpm", 0, 2, 0.25, 0, false);
            Add(items, mode, 0x0D, "VEHICLE_SPEED", "Vehicle speed", "km/h", 0, 1, 1, 0, false);
            Add(items, mode, 0x0E, "TIMING_ADVANCE", "Ignition timing advance", "°", 0, 1, 0.5, -64, false);
            Add(items, mode, 0x0F, "INTAKE_AIR_TEMP", "Intake air temperature", "°C", 0, 1, 1, -40, false);
            Add(items, mode, 0x10, "MAF_AIR_FLOW_RATE", "Mass air flow rate", "g/s", 0, 2, 0.01, 0, false);
            Add(items, mode, 0x11, "THROTTLE_POSITION", "Absolute throttle position", "%", 0, 1, 100.0 / 255, 0, false);
            // Each of the eight PIDs $14..$1B gives two readings (voltage at byte 0, trim at byte
            // 1), and each reading is added under both layouts: 4 items per PID, 32 in all.
            for (int i = 0; i < 8; i++)
            {
                AddSensor(items, mode, 0x14 + i, i, "OXY_SENS_OUT_VOLTAGE", "oxygen sensor output voltage", "V", 0, 1, 0.005, 0);
                AddSensor(items, mode, 0x14 + i, i, "SHORT_TERM_FUEL_TRIM", "short term fuel trim", "%", 1, 1, FuelTrimScale, -100);
            }
            Add(items, mode, 0x1F, "RUN_TIME_SINCE_START", "Time since engine start", "s", 0, 2, 1, 0, false);
            Add(items, mode, 0x21, "DISTANCE_MIL_ON", "Distance travelled with MIL on", "km", 0, 2, 1, 0, false);
            Add(items, mode, 0x23, "FUEL_RAIL_PRESSURE", "Fuel rail pressure", "kPa", 0, 2, 10, 0, false);
            // Bytes 0-1 hold the ratio at 2/65536 per count, so raw 32768 is 1.0; bytes 2-3 hold
            // the voltage at 8/65536 per count, up to 65535 × 8 / 65536 ≈ 7.9999 V.
            for (int i = 0; i < 8; i++)
            {
                AddSensor(items, mode, 0x24 + i, i, "EQUIV_RATIO", "equivalence ratio", "", 0, 2, 2.0 / 65536, 0);
                AddSensor(items, mode, 0x24 + i, i, "OXY_SENS_VOLT", "oxygen sensor voltage", "V", 2, 2, 8.0 / 65536, 0);
            }
            Add(items, mode, 0x2C, "COMMANDED_EGR", "Commanded EGR", "%", 0, 1, 100.0 / 255, 0, false);
            Add(items, mode, 0x2F, "FUEL_LEVEL", "Fuel level input", "%", 0, 1, 100.0 / 255, 0, false);
            Add(items, mode, 0x31, "DISTANCE_SINCE_CODES_CLEARED", "Distance since codes cleared", "km", 0, 2, 1, 0, false);
            Add(items, mode, 0x33, "BAROMETRIC_PRESSURE", "Barometric pressure", "kPa", 0, 1, 1, 0, false);
            // The wide range current is bytes 2-3 at 1/256 mA per count from -128, so raw 32768
            // gives 0 mA.
            for (int i = 0; i < 8; i++)
            {
                AddSensor(items, mode, 0x34 + i, i, "EQUIV_RATIO_WR", "equivalence ratio (wide range)", "", 0, 2, 2.0 / 65536, 0);
                AddSensor(items, mode, 0x34 + i, i, "OXY_SENS_CURR_WR", "oxygen sensor current (wide range)", "mA", 2, 2, 1.0 / 256, -128);
            }
            Add(items, mode, 0x42, "CONTROL_MODULE_VOLTAGE", "Control module voltage", "V", 0, 2, 0.001, 0, false);
            Add(items, mode, 0x46, "AMBIENT_AIR_TEMP", "Ambient air temperature", "°C", 0, 1, 1, -40, false);
            Add(items, mode, 0x55, "SHORT_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_1", "Short term secondary O2 sensor fuel trim - bank 1", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x55, "SHORT_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_3", "Short term secondary O2 sensor fuel trim - bank 3", "%", 1, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x56, "LONG_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_1", "Long term secondary O2 sensor fuel trim - bank 1", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x56, "LONG_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_3", "Long term secondary O2 sensor fuel trim - bank 3", "%", 1, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x57, "SHORT_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_2", "Short term secondary O2 sensor fuel trim - bank 2", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x57, "SHORT_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_4", "Short term secondary O2 sensor fuel trim - bank 4", "%", 1, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x58, "LONG_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_2", "Long term secondary O2 sensor fuel trim - bank 2", "%", 0, 1, FuelTrimScale, -100, false);
            Add(items, mode, 0x58, "LONG_TERM_SEC_O2_SENS_FUEL_TRIM_BANK_4", "Long term secondary O2 sensor fuel trim - bank 4", "%", 1, 1, FuelTrimScale, -100, false);
            // The calls above give 131 items, under keys 0 to 130.
            return items;
        }

        /// <summary>
        /// Adds the item of one oxygen sensor PID under both sensor layouts, e.g. PID $16 is
        /// B1S3 under $13 and B2S1 under $1D.
        /// </summary>
        private static void AddSensor(Dictionary<int, EOBDDataItem> items, byte mode, int pid, int sensor, string name, string description,
                                      string units, int position, int width, double scaler, double offset)
        {
            // The _ID13 and _ID1D endings keep the two layouts' mnemonics apart under one PID and
            // position, e.g. EOBD_B1S3_OXY_SENS_OUT_VOLTAGE_ID13 and
            // EOBD_B2S1_OXY_SENS_OUT_VOLTAGE_ID1D for PID $16, so each gets its own reliance
            // lookup.
            Add(items, mode, pid, SensorsId13[sensor] + "_" + name + "_ID13", SensorsId13[sensor] + " " + description, units, position, width, scaler, offset, false);
            Add(items, mode, pid, SensorsId1D[sensor] + "_" + name + "_ID1D", SensorsId1D[sensor] + " " + description, units, position, width, scaler, offset, false);
        }

        private static void Add(Dictionary<int, EOBDDataItem> items, byte mode, int pid, string name, string description, string units,
                                int position, int width, double scaler, double offset, bool signed)
        {
            // The key is the number of items already added, so keys run 0, 1, 2... in call order;
            // the id uses it too, so inserting a call shifts the key and id of every later item.
            int index = items.Count;
            // A mode $02 request carries a third byte, the frame number 0, e.g. {0x02, 0x0C,
            // 0x00}; a mode $01 request holds only the mode and the PID.
            Message request = new Message(mode == 0x02 ? new byte[] { mode, (byte)pid, 0x00 } : new byte[] { mode, (byte)pid });
            // The id holds the mode, the PID and the item's place in the list, so it is the same
            // every time the list is built.
            Guid uid = new Guid(0x0E0B0000 | (mode << 8) | pid, (short)index, 0, new byte[8]);
            string mnemonic = "EOBD_" + name;
            // The two values after the four flags span the whole raw range, offset up to offset +
            // scale × (256^width − 1): e.g. -40 .. 215 for coolant temperature and 0 .. 16383.75
            // for engine speed.
            LiveDataItem item = new LiveDataItem(uid, request, mnemonic, description, string.Empty, units, false, signed, false, false,
                                                 offset, offset + scaler * (Math.Pow(256, width) - 1), width, position, 0, scaler, offset, 2);
            item.CreateDefaultScaling();
            // An item whose mnemonic is not in the map gets a null reliance; the lookup throws if
            // the map itself is null.
            items.Add(index, new EOBDDataItem(item, _relianceMap.ContainsKey(mnemonic) ? _relianceMap[mnemonic] : null));
        }
    }
}
