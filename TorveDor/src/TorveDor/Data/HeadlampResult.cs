/*
 * Plain data holders: each side carries pass/fail outcomes for high, low, left and right, and the
 * test result adds one overall outcome.
 */
namespace TorveDor.Data
{
    public class HeadlampResult
    {
        public HeadlampPassFailResult High { get; set; }
        public HeadlampPassFailResult Low { get; set; }
        public HeadlampPassFailResult Left { get; set; }
        public HeadlampPassFailResult Right { get; set; }
    }

    public class HeadlampTestResult
    {
        public HeadlampResult Nearside { get; set; }
        public HeadlampResult Offside { get; set; }
        public HeadlampPassFailResult OverallTestResult { get; set; }
    }
}
