/*
 * Manages an on/off tab for a server that counts as wired only. Availability depends on a file
 * existing at the generic server path, and the emulator radio is always hidden. The enabled flag
 * is the "Enabled" value in the server's own registry key. It is read after the base settings
 * load, and the overridden SaveSettings writes it together with the path and ports without calling
 * the base save.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;

namespace ConfigurationUtility{
  class Hla : DataServer{

    /// <summary>
    /// Holds the "Enabled" registry value; the enabled branch of UpdateTab requires it.
    /// </summary>
    bool _isEnabled;

    //----------------------
    // constructor
    //----------------------
    public Hla(ConfigUtilityMainForm mainform) : base(mainform) {
      m_MainForm.LanguageChangedEvent += TranslateTab;
    }


    //-------------------------------------
    // functions we have to provide
    //-------------------------------------
    public override string GetServerKeyName() {
      return "HLA";
    }


    public override string GetServerName() {
      return "ggs.dll";
    }


    public override void InitialiseTab() {
      // load everything it is needed
      LoadSettings();

      // init com-port combo box
      List<string> commports = m_MainForm.GetPortNames();
      foreach( string port in commports )
        m_MainForm.HlaPortCombo.Items.Add( port );

      UpdateTab();
      TranslateTab();
    }

    protected override void LoadSettings()
    {
      base.LoadSettings();
      _isEnabled = GetActiveStatus();
    }

    void UpdateTab()
    {
      m_MainForm.HlaEmulatorRadio.Visible = false;
      // The single enable radio can only be used when the server file exists, since that is the
      // wired check here.
      m_MainForm.HlaEnabledRadio.Enabled = IsWiredAvailable();
      m_MainForm.HlaPortCombo.SelectedIndex = m_MainForm.GetCOMPorts().IndexOf( string.Format( "COM{0:D}", m_nServerPort ));

      // All three must hold; otherwise the tab falls back to not in use.
      if (IsWiredServer() && IsWiredAvailable() && _isEnabled)
      {
        m_MainForm.HlaEnabledRadio.Checked = true;
        m_MainForm.HlaPortGroup.Enabled = true;
      }
      else
      {
        // The fallback clears every other radio and disables the port group.
        m_MainForm.HlaNotInUseRadio.Checked = true;
        m_MainForm.HlaEnabledRadio.Checked = false;
        m_MainForm.HlaEmulatorRadio.Checked = false;
        m_MainForm.HlaPortGroup.Enabled = false;
      }
    }

    void TranslateTab() {
      m_MainForm.HlaTab.Text                       = LanguageManager.Instance.Translator( "Hla" );

      m_MainForm.HlaConnectionGroup.Text           = LanguageManager.Instance.Translator( "connection" );
      m_MainForm.HlaNotInUseRadio.Text             = LanguageManager.Instance.Translator( "notinuseradio" );
      m_MainForm.HlaEnabledRadio.Text              = LanguageManager.Instance.Translator( "enabled" );

      m_MainForm.HlaTabTitleLabel.Text             = LanguageManager.Instance.Translator( "hla" ) + "\n" + VendorSpecific.Instance.GetVendorText( "Hla" );

      m_MainForm.HlaPortGroup.Text                 = LanguageManager.Instance.Translator( "port" );
    }


    public void ConnectionChanged() {
      if (m_MainForm.HlaNotInUseRadio.Checked)
      {
        SetNotInUse();
        _isEnabled = false;
      }
      else if (m_MainForm.HlaEnabledRadio.Checked)
      {
        // Enabled is stored as the inherited wired mode.
        SetWiredServer();
        _isEnabled = true;
      }
      UpdateTab();
    }

    public override void SaveSettings()
    {
      // Path, port and backup port are written directly rather than through the base save.
      SetRegistryServerPath(m_sServerPath);
      SetRegistryServerPort(m_nServerPort);
      SetRegistryServerPortBackup(m_nServerPortBakup);
      SetActiveStatus(_isEnabled);

      // Emulator fields are written only when the stored mode is emulator.
      if (IsEmulator())
      {
        SetEmulatorPath(m_sEmulatorPath);
        SetEmulatorPort(m_sEmulatorPort);
        // A null or empty address is skipped, so any stored address stays.
        if (!String.IsNullOrEmpty(m_sEmulatorAddress)) SetEmulatorAddress(m_sEmulatorAddress);
      }
    }

    bool GetActiveStatus()
    {
      // Reads from the server's own key rather than the shared Interfaces key.
      RegistryKey key = m_rkHKLM.OpenSubKey(m_sRegistryServerPath);
      if (key == null) return false;

      // An absent value defaults to 0; any positive number counts as enabled.
      int activeInt = (int)key.GetValue("Enabled", 0);
      key.Close();

      return (activeInt > 0) ? true : false;
    }

    void SetActiveStatus( bool bActive)
    {
      // Creates the key when it is absent, so the flag can always be written.
      RegistryKey key = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
      if (key != null)
      {
        key.SetValue("Enabled", bActive ? 1 : 0);
        key.Close();
      }
    }

    public override bool IsAvailable()
    {
      // The server counts as available exactly when the wired check passes.
      return IsWiredAvailable();
    }

    protected override bool IsWiredAvailable()
    {
      // True only if the lower-cased generic server path names an existing file; when it does not,
      // the enable radio is disabled too.
      return File.Exists(GetGenericServerPath().ToLower());
    }

    protected override bool IsWiredServerPath()
    {
      // Reports the server path as wired unconditionally.
      return true;
    }

    public void PortChanged()
    {
      UpdateServerComPort( m_MainForm.HlaPortCombo.Text );
    }
  }  // end of class 'Hla'
}
