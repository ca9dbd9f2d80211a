/*
 * Names the Config Wizard pages as an internal enum whose members are numbered from zero in
 * declaration order and grouped by wizard flow.
 */
namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard
{
    /// <summary>
    /// Identifies each of the Pages in the Config Wizard
    /// </summary>
    internal enum PageNames
    {
        /// <summary>
        /// Each later member is one higher than the previous, so inserting or reordering entries
        /// shifts every following number.
        /// </summary>
        MainMenu = 0,

        GettingVciDetails,

        SettingVciDetails,

        /// <summary>
        /// Peer-to-peer pages run from this welcome entry through PeerToPeerFinished.
        /// </summary>
        PeerToPeerWelcome,

        NetworkInterfaceDetails,

        SelectNetworkInterface,

        NewNetworkInterfaceDetails,

        PeerToPeerFinished,

        ChangeIPAddressWelcome,

        ChangeIPAddressFinished,

        AdvancedVciConfigWelcome,

        VciNetworkSettings,

        VciWirelessSettings,

        VciSecuritySettings,

        AdvancedVciConfigFinish,
    }
}
