/*
 * Wraps PS4000Driver to take single averaged readings on channel A. Setup picks a range from a
 * table, stores its full-scale value and binds _buffer to the driver, so it must run before any
 * read. ReadBlock starts a block capture, waits on a ManualResetEvent that the driver's callback
 * sets, fetches the samples into that same buffer, then averages and scales them with the full
 * scale from the last Setup. Because ReadingUpdated is static, its subscribers hear readings from
 * every instance. Opening, closing, ApplyFix and DriverInformation pass straight through to the
 * driver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Brinetra.ThreeG.Runtime.AppLayer.Oscilloscope
{
    /// <summary>
    /// Reads a voltage or a resistance on channel A of a PicoScope 4000 through PS4000Driver: each
    /// read takes one block of samples and raises ReadingUpdated with their mean, in volts or ohms.
    /// Every call returns false on a driver failure and leaves its code in ScopeErrorCode.
    /// </summary>
    public class PS4000PicoScope : IOscilloscope
    {
        public enum ReadingType
        {
            Voltage,
            Resistance
        }

        public delegate void ReadingUpdatedEventHandler(ReadingUpdatedEventArgs e);

        /// <summary>
        /// Raised with each reading, by whichever scope took it.
        /// </summary>
        public static event ReadingUpdatedEventHandler ReadingUpdated;

        /// <summary>The samples of one block; PS4000Driver hands the driver a buffer of this size.</summary>
        private const int BlockSamples = 100;
        /// <summary>The sample value of a full-scale reading.</summary>
        private const double MaxAdcValue = 32764;
        /// <summary>Timebase 8: 80 ns between samples, so a block takes 8 us.</summary>
        private const uint Timebase = 8;
        /// <summary>
        /// Upper bound on the wait for the block-ready callback. Past it the capture is stopped and
        /// the read returns false.
        /// </summary>
        private const int BlockTimeoutMs = 1000;

        /// <summary>
        /// Must stay in ascending order: Setup takes the first entry whose value is at least the
        /// requested maximum.
        /// </summary>
        private static readonly KeyValuePair<PS4000Driver.Range, double>[] VoltageRanges =
        {
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range100mV, 0.1),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range200mV, 0.2),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range500mV, 0.5),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range1V, 1),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range2V, 2),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range5V, 5),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range10V, 10),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range20V, 20),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range50V, 50),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Range100V, 100),
        };

        /// <summary>
        /// The same rule applies as for the voltage table, with values in ohms.
        /// </summary>
        private static readonly KeyValuePair<PS4000Driver.Range, double>[] ResistanceRanges =
        {
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Resistance100R, 100),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Resistance1K, 1000),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Resistance10K, 10000),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Resistance100K, 100000),
            new KeyValuePair<PS4000Driver.Range, double>(PS4000Driver.Range.Resistance1M, 1000000),
        };

        private readonly PS4000Driver _driver = new PS4000Driver();
        /// <summary>
        /// Not readonly because it is passed by ref to SetDataBuffer. GetValues fills it after each
        /// block.
        /// </summary>
        private short[] _buffer = new short[BlockSamples];
        /// <summary>
        /// The full-scale value (volts or ohms) of the range chosen by the last Setup. It is 0
        /// until Setup runs, so any read before then reports 0.
        /// </summary>
        private double _fullScale;
        /// <summary>
        /// Created unsignalled; ReadBlock resets it before each capture.
        /// </summary>
        private readonly ManualResetEvent _blockReady = new ManualResetEvent(false);
        private readonly PS4000Driver.ps4000BlockReady _blockReadyCallback;

        public PS4000PicoScope()
        {
            // Kept in a field: the driver calls it after RunBlock has returned.
            _blockReadyCallback = OnBlockReady;
        }

        /// <summary>
        /// The code left by the last driver call that failed, read from the driver on each access.
        /// </summary>
        public PS4000Driver.ErrorCode ScopeErrorCode
        {
            get { return _driver.ScopeErrorCode; }
        }

        public bool ApplyFix()
        {
            return _driver.ApplyFix();
        }

        public bool OpenScope()
        {
            return _driver.Open();
        }

        public void CloseScope()
        {
            _driver.Close();
        }

        public Dictionary<string, string> DriverInformation
        {
            get
            {
                // Builds a new dictionary on every get with the same five keys.
                return new Dictionary<string, string>
                {
                    { "DriverVersion", _driver.DriverVersion },
                    { "HardwareVersion", _driver.HardwareVersion },
                    { "VariantInfo", _driver.VariantInfo },
                    { "Serial", _driver.Serial },
                    { "CalibrationDate", _driver.CalibrationDate }
                };
            }
        }

        /// <summary>
        /// Sets channel A, DC coupled, to the smallest voltage range that holds maxValue volts.
        /// </summary>
        public bool SetupReadCurrentVoltageFromScope(double maxValue)
        {
            return Setup(VoltageRanges, maxValue);
        }

        /// <summary>
        /// Sets channel A to the smallest resistance range that holds maxValue ohms.
        /// </summary>
        public bool SetupReadResistanceFromScope(double maxValue)
        {
            return Setup(ResistanceRanges, maxValue);
        }

        public bool ReadCurrentVoltageFromScope()
        {
            return ReadBlock(true);
        }

        public bool ReadCurrentResistanceFromScope()
        {
            return ReadBlock(false);
        }

        private bool Setup(KeyValuePair<PS4000Driver.Range, double>[] ranges, double maxValue)
        {
            // Example: maxValue 3 V passes 0.1 to 2 and stops at the 5 V range. When no entry
            // fits, FirstOrDefault returns the default pair, whose value is 0.
            KeyValuePair<PS4000Driver.Range, double> range = ranges.FirstOrDefault(r => r.Value >= maxValue);
            // Nothing large enough (e.g. 150 V asked of the voltage table) falls back to the
            // largest range. A maxValue of 0 or less picks the smallest.
            if (range.Value == 0)
            {
                range = ranges[ranges.Length - 1];
            }
            // Stored before the driver calls, so it changes even if one of them then fails.
            _fullScale = range.Value;
            int nsInterval = 0;
            int maxSamples = 0;
            // && stops at the first failing driver call, so ScopeErrorCode then holds that call's
            // code and the later calls are skipped.
            return _driver.SetChannel(PS4000Driver.Channel.ChannelA, PS4000Driver.Enabled.True, PS4000Driver.Coupling.DC, range.Key)
                && _driver.GetTimebase(Timebase, BlockSamples, ref nsInterval, 0, ref maxSamples, 0)
                && _driver.SetDataBuffer(PS4000Driver.Channel.ChannelA, ref _buffer, BlockSamples);
        }

        private bool ReadBlock(bool useMultipliers)
        {
            int timeIndisposedMs = 0;
            IntPtr parameter = IntPtr.Zero;
            // Reset before starting so a signal left from an earlier block cannot release the wait
            // at once.
            _blockReady.Reset();
            if (!_driver.RunBlock(0, BlockSamples, Timebase, 0, ref timeIndisposedMs, 0, _blockReadyCallback, ref parameter))
            {
                return false;
            }
            // Blocks the calling thread for up to BlockTimeoutMs while the driver captures.
            if (!_blockReady.WaitOne(BlockTimeoutMs))
            {
                // Stops the outstanding capture before giving up on it.
                _driver.Stop();
                return false;
            }

            // In/out: passes in the buffer size, and the driver sets it to the number of samples
            // it actually returned.
            uint samples = BlockSamples;
            short overflow = 0;
            // A zero count is refused so that Average is never called on an empty sequence, which
            // would throw.
            if (!_driver.GetValues(0, ref samples, 1, PS4000Driver.RatioMode.RatioModeNone, 0, ref overflow) || samples == 0)
            {
                return false;
            }
            // Only the samples the driver reported are averaged; any rest of the buffer is
            // ignored.
            double mean = _buffer.Take((int)samples).Average(s => (double)s);
            ReadingUpdatedEventHandler handler = ReadingUpdated;
            if (handler != null)
            {
                // Example: a mean of 16382 on the 5 V range gives 16382 / 32764 × 5 = 2.5 V.
                // useMultipliers is true for voltage reads and false for resistance reads.
                handler(new ReadingUpdatedEventArgs((decimal)(mean / MaxAdcValue * _fullScale), useMultipliers));
            }
            return true;
        }

        private void OnBlockReady(short handle, PS4000Driver.ErrorCode status, ref IntPtr parameter)
        {
            // Runs on the driver's thread and only releases the wait in ReadBlock; status and
            // parameter are not used.
            _blockReady.Set();
        }
    }
}
