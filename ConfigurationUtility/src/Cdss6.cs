/*
 * Drives one data-server tab of the main configuration form. It reads the stored connection mode
 * and an on/off flag, shows them as radio buttons and enabled group boxes, and writes the user's
 * choices back. InitialiseTab loads settings, fills the port list, then refreshes and translates
 * the tab. TranslateTab also runs on every language change. The form calls ConnectionChanged,
 * BluetoothChanged and PortChanged, which update the inherited server state and m_bActive, and
 * SaveSettings persists both. Switching this server on also sets the not-in-use radios of the
 * Cdss4 and Cdss10 tabs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ConfigurationUtility{
  class Cdss6 : DataServer{

    /// <summary>
    /// Whether this server is switched on; it is kept as the "CDSS6" value under the Interfaces key
    /// and gates every mode branch in UpdateTab, so an inactive server shows as not in use whatever
    /// mode is stored.
    /// </summary>
    bool m_bActive;


    //----------------------
    // constructor
    //----------------------
    public Cdss6(ConfigUtilityMainForm mainform) : base(mainform) {
      m_MainForm.LanguageChangedEvent += TranslateTab;
    }


    //-------------------------------------
    // functions we have to provide
    //-------------------------------------
    public override string GetServerKeyName() {
      return "CDSS4";
    }


    public override string GetServerName() {
      return "cdss4server.exe";
    }


    protected override string GetEmulatorName() {
      return "cdss4emulator.exe";
    }


    protected override string GetEmulatorPort() {
      return "1754";
    }


    public override void InitialiseTab() {
      // load everything it is needed
      LoadSettings();

      // init com-port combo box
      List<string> commports = m_MainForm.GetPortNames();
      foreach( string port in commports )
        m_MainForm.Cdss4Portcombo.Items.Add( port );

      UpdateTab();
      TranslateTab();
    }


    protected override void LoadSettings() {
      base.LoadSettings();
      // The active flag is read on its own from the platform Interfaces key, not from the
      // inherited server settings.
      m_bActive = GetActiveStatus();
    }


    public override void SaveSettings() {
      // Clears the scan status and hides the search result list before persisting, so no stale
      // search results stay on screen.
      m_MainForm.lblCDSS6BTScanStatus.Text = "";
      m_MainForm.listViewCDSS6.Visible = false;
      base.SaveSettings();
      // Written after the base save; false stores 0, which GetActiveStatus reads back as inactive.
      SetActiveStatus( m_bActive );
    }


    void UpdateTab() {
      m_MainForm.Cdss6EmulatorRadio.Visible = IsEmulatorAvailable();
      m_MainForm.Cdss6WiredRadio.Enabled    = IsWiredAvailable();
      m_MainForm.Cdss6WirelessRadio.Enabled = IsWirelessAvailable();
      m_MainForm.Cdss6BluetoothAddress.Text = _bluetoothAddress;
      // IndexOf gives -1 when the stored port is not in the list, e.g. port 3 looks for "COM3"; -1
      // leaves the combo with no selection.
      m_MainForm.Cdss4Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf( string.Format( "COM{0:D}", m_nServerPort ));

      // Modes are tried in the order wired, wireless, emulator; the first whose stored mode,
      // availability and active flag all hold wins, and only that branch enables its matching
      // group box.
      if ( IsWiredServer() && IsWiredAvailable() && m_bActive ) {
        m_MainForm.Cdss6WiredRadio.Checked      = true;
        m_MainForm.Cdss6PortGroup.Enabled       = true;
        m_MainForm.Cdss6BluetoothGroup.Enabled  = false;
      } 
      else if ( IsWirelessServer() && IsWirelessAvailable() && m_bActive ) {
        m_MainForm.Cdss6WirelessRadio.Checked   = true;
        m_MainForm.Cdss6PortGroup.Enabled       = false;
        m_MainForm.Cdss6BluetoothGroup.Enabled  = true;
      } 
      else if ( IsEmulator() && IsEmulatorAvailable() && m_bActive ) {
        m_MainForm.Cdss6EmulatorRadio.Checked   = true;
        m_MainForm.Cdss6PortGroup.Enabled       = false;
        m_MainForm.Cdss6BluetoothGroup.Enabled  = false;
      } 
      else {
        // Also reached when the stored mode's transport is unavailable or the server is inactive;
        // every other radio is cleared explicitly.
        m_MainForm.Cdss6NotInUseRadio.Checked   = true;
        m_MainForm.Cdss6WiredRadio.Checked      = false;
        m_MainForm.Cdss6WirelessRadio.Checked   = false;
        m_MainForm.Cdss6EmulatorRadio.Checked   = false;
        m_MainForm.Cdss6PortGroup.Enabled       = false;
        m_MainForm.Cdss6BluetoothGroup.Enabled  = false;
      }
      // Lower-casing makes the stack name match case-insensitively; the scan button is only ever
      // shown here, never hidden, so for other stacks it keeps its previous visibility.
      if ( string.Compare( GetPreferredStack().ToLower(), "microsoft" ) == 0 )   
        m_MainForm.btnCDSS6BTDeviceScan.Visible = true;

      m_MainForm.lblCDSS6BTScanStatus.Text = "";
      m_MainForm.listViewCDSS6.Visible = false;
    }


    void TranslateTab() {
      m_MainForm.Cdss6Tab.Text                       = LanguageManager.Instance.Translator( "cdss6" );

      m_MainForm.Cdss6ConnectionGroup.Text           = LanguageManager.Instance.Translator( "connection" );
      m_MainForm.Cdss6NotInUseRadio.Text             = LanguageManager.Instance.Translator( "notinuseradio" );
      m_MainForm.Cdss6WiredRadio.Text                = LanguageManager.Instance.Translator( "wiredradio" );
      m_MainForm.Cdss6WirelessRadio.Text             = LanguageManager.Instance.Translator( "wirelessradio" );

      // The title is the translated name with the vendor text on a second line.
      m_MainForm.Cdss6TabTitleLabel.Text             = LanguageManager.Instance.Translator( "cdss6" ) + "\n" + VendorSpecific.Instance.GetVendorText( "cdss6" );

      m_MainForm.Cdss6PortGroup.Text                 = LanguageManager.Instance.Translator( "port" );
      m_MainForm.Cdss6BluetoothGroup.Text            = LanguageManager.Instance.Translator( "bluetoothaddress" );
      m_MainForm.btnCDSS6BTDeviceScan.Text           = LanguageManager.Instance.Translator( "search" );
    }


    /// <summary>
    /// Repeats the scan-button and result-list reset from the end of UpdateTab without reloading
    /// settings.
    /// </summary>
    public void TabSelected() {
      if ( string.Compare( GetPreferredStack().ToLower(), "microsoft" ) == 0 )   
        m_MainForm.btnCDSS6BTDeviceScan.Visible = true;
      m_MainForm.lblCDSS6BTScanStatus.Text = "";
      m_MainForm.listViewCDSS6.Visible = false;
    }


    bool GetActiveStatus() {
      RegistryKey key = m_rkHKLM.OpenSubKey( m_sRegistryPlatformPath + @"\Interfaces" );
      // A missing key counts as inactive.
      if ( key == null ) return false;

      // An absent value defaults to 0; any positive stored number counts as active.
      int activeInt = (int) key.GetValue( "CDSS6", 0 );
      key.Close();
      return ( activeInt > 0 ) ? true : false;
    }


    void SetActiveStatus( bool bActive ) {
      // CreateSubKey opens the key or creates it, so the value can be written even when the key
      // does not exist yet.
      RegistryKey key = m_rkHKLM.CreateSubKey( m_sRegistryPlatformPath + @"\Interfaces" );
      if ( key != null ) {
        key.SetValue( "CDSS6", bActive ? 1 : 0 );
        key.Close();
      }
    }


    /// <summary>
    /// Follows whichever radio is checked; if none is, neither the mode nor m_bActive changes, but
    /// the tab is still refreshed.
    /// </summary>
    public void ConnectionChanged() {
      if ( m_MainForm.Cdss6NotInUseRadio.Checked ) {
        SetNotInUse();
        m_bActive = false;
      } else if ( m_MainForm.Cdss6WiredRadio.Checked ) {
        SetWiredServer();
        m_bActive = true;
      } else if ( m_MainForm.Cdss6WirelessRadio.Checked ) {
        SetWirelessServer();
        m_bActive = true;
      } else if ( m_MainForm.Cdss6EmulatorRadio.Checked ) {
        SetEmulator();
        m_bActive = true;
      }
      // Only switching on touches the other two tabs; switching off leaves them as they are.
      if ( m_bActive ) {
        m_MainForm.Cdss4NotInUseRadio.Checked  = true;
        m_MainForm.Cdss10NotInUseRadio.Checked = true;
      }
      UpdateTab();
    }


    public void BluetoothChanged() {
      // Copies the text box into the inherited address on each change, without validation.
      _bluetoothAddress = m_MainForm.Cdss6BluetoothAddress.Text;
    }


    public void PortChanged()
    {
      // Passes the combo text, such as "COM3", to the inherited port update.
      UpdateServerComPort( m_MainForm.Cdss4Portcombo.Text );
    }

  }  // end of class 'cdss6'
}
