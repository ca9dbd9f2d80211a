/*
 * Pairs a one-byte PID with its text. The parameterless constructor leaves PID at 0 and ItemText
 * null until the properties are set.
 */
namespace Brinetra.ThreeG.DataTypes.EOBD
{
    /// <summary>
    /// Container for parsed EOBD items
    /// </summary>
    public class EOBDItemID
    {
        public EOBDItemID()
        {

        }

        public EOBDItemID(byte pid, string itemText)
        {
            PID = pid;
            ItemText = itemText;
        }

        public byte PID { get; set; }
        public string ItemText { get; set; }
    }
}
