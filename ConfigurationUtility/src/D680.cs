/*
 * Runs a data-server tab that offers only not in use, wired and wireless; the emulator radio is
 * always hidden. InitialiseTab loads the inherited settings, fills the port list, then refreshes
 * and translates the tab. TranslateTab also runs on every language change. Unlike the other tabs
 * here, this one keeps no separate active flag, so what the tab shows comes only from the stored
 * mode and the availability checks. Loading and saving use the inherited versions unchanged.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ConfigurationUtility{
  class D680 : DataServer{

    //----------------------
    // constructor
    //----------------------
    public D680(ConfigUtilityMainForm mainform) : base(mainform) {
      m_MainForm.LanguageChangedEvent += TranslateTab;
    }


    //-------------------------------------
    // functions we have to provide
    //-------------------------------------
    public override string GetServerKeyName() {
      return "D680";
    }


    public override string GetServerName() {
      return "D680Server.exe";
    }


    public override void InitialiseTab() {
      // load everything it is needed
      LoadSettings();

      // init com-port combo box
      List<string> commports = m_MainForm.GetPortNames();
      foreach( string port in commports )
        m_MainForm.D680Portcombo.Items.Add( port );

      UpdateTab();
      TranslateTab();
    }


    void UpdateTab() {
      // Hidden unconditionally, so the mode check below never offers the emulator.
      m_MainForm.D680EmulatorRadio.Visible = false;
      m_MainForm.D680WiredRadio.Enabled = IsWiredAvailable();
      m_MainForm.D680WirelessRadio.Enabled = IsWirelessAvailable();
      m_MainForm.D680BluetoothAddress.Text = _bluetoothAddress;
      // -1 from IndexOf, when the stored port is not listed, leaves the combo with no selection.
      m_MainForm.D680Portcombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf( string.Format( "COM{0:D}", m_nServerPort ));

      // Wired is tried before wireless; with no active flag, a stored mode shows as checked
      // whenever its transport is available.
      if ( IsWiredServer() && IsWiredAvailable() ) {
        m_MainForm.D680WiredRadio.Checked      = true;
        m_MainForm.D680PortGroup.Enabled       = true;
        m_MainForm.D680BluetoothGroup.Enabled  = false;
      } else if ( IsWirelessServer() && IsWirelessAvailable() ) {
        m_MainForm.D680WirelessRadio.Checked   = true;
        m_MainForm.D680PortGroup.Enabled       = false;
        m_MainForm.D680BluetoothGroup.Enabled  = true;
      } else {
        // Also reached when the stored mode's transport is unavailable.
        m_MainForm.D680NotInUseRadio.Checked   = true;
        m_MainForm.D680WiredRadio.Checked      = false;
        m_MainForm.D680EmulatorRadio.Checked   = false;
        m_MainForm.D680PortGroup.Enabled       = false;
        m_MainForm.D680BluetoothGroup.Enabled  = false;
      }
    }


    void TranslateTab() {
      m_MainForm.D680Tab.Text                       = LanguageManager.Instance.Translator( "d680" );

      m_MainForm.D680ConnectionGroup.Text           = LanguageManager.Instance.Translator( "connection" );
      m_MainForm.D680NotInUseRadio.Text             = LanguageManager.Instance.Translator( "notinuseradio" );
      m_MainForm.D680WiredRadio.Text                = LanguageManager.Instance.Translator( "wiredradio" );
      m_MainForm.D680WirelessRadio.Text             = LanguageManager.Instance.Translator( "wirelessradio" );

      m_MainForm.D680TabTitleLabel.Text             = LanguageManager.Instance.Translator( "d680" ) + "\n" + VendorSpecific.Instance.GetVendorText( "d680" );

      m_MainForm.D680PortGroup.Text                 = LanguageManager.Instance.Translator( "port" );
      m_MainForm.D680BluetoothGroup.Text            = LanguageManager.Instance.Translator( "bluetoothaddress" );
    }


    /// <summary>
    /// There is no emulator branch; if no radio is checked, the mode stays as it was and the tab is
    /// still refreshed.
    /// </summary>
    public void ConnectionChanged() {
      if ( m_MainForm.D680NotInUseRadio.Checked ) {
        SetNotInUse();
      } else if ( m_MainForm.D680WiredRadio.Checked ) {
        SetWiredServer();
      } else if ( m_MainForm.D680WirelessRadio.Checked ) {
        SetWirelessServer();
      }
      UpdateTab();
    }

    // dummy baudrate
    protected override int GetBaudRate()
    {
      // A fixed rate replaces the inherited one for this server.
      return 38400;
    }

    public void BluetoothChanged() {
      // Copies the text box into the inherited address on each change, without validation.
      _bluetoothAddress = m_MainForm.D680BluetoothAddress.Text;
    }


    public void PortChanged()
    {
      // Passes the combo text to the inherited port update.
      UpdateServerComPort( m_MainForm.D680Portcombo.Text );
    }
  }  // end of class 'D680'
}
