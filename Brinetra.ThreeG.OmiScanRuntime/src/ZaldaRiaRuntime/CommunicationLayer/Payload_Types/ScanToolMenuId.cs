/*
 * Mutable pair of menu level and menu key that identifies a menu entry. The default constructor
 * sets both to zero, and ToString gives text such as 'Level: 2 Key: 5'.
 */
namespace Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types
{
    public class ScanToolMenuId
    {
        public int MenuLevel { get; set; }
        public int MenuKey { get; set; }

        public ScanToolMenuId()
        {
            MenuLevel = 0;
            MenuKey = 0;
        }

        public ScanToolMenuId(int level, int key)
        {
            MenuLevel = level;
            MenuKey = key;
        }

        public override string ToString()
        {
            return "Level: " + MenuLevel + " Key: " + MenuKey;
        }
    }
}
