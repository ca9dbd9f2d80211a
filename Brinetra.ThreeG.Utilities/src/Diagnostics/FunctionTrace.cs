namespace Brinetra.ThreeG.Utilities.Diagnostics
{
    /// <summary>
    /// The switch of function (API) tracing as the hosts name it: it is ApiTrace's switch.
    /// </summary>
    public static class FunctionTrace
    {
        public static bool Enabled
        {
            get { return ApiTrace.Enabled; }
            set { ApiTrace.Enabled = value; }
        }
    }
}
