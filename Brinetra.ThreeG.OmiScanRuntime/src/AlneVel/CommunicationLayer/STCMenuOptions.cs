using System.Collections.Generic;

namespace Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer
{
    internal class STCMenuOptions : STCBase //To take a List<MenuReference> and convert to a byte Array to transmit
    {
        public List<byte> Items
        {
            get { return m_MenuOptions; }
            set { m_MenuOptions = value; }
        }
        private List<byte> m_MenuOptions = new List<byte>();

        public STCMenuOptions(List<byte> messageBytes)  //Converts Byte Array to List of Enums
        {
            m_MenuOptions.Clear();
            if (messageBytes.Count > 2)
            {
                // Copies every byte except the final two into Items.
                for (var i = 0; i < (messageBytes.Count - 2); i++)
                {
                    m_MenuOptions.Add(messageBytes[i]);
                }
            }
        }
    }//End STCMenuOptions Class

}  //End Brinetra.ThreeG.AlneVel.CommunicationLayer
