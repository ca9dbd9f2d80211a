/*
 * Configures how one data server runs (wired, wireless over Bluetooth, emulator, or not in use)
 * and stores that choice under HKLM. LoadSettings first moves an old port out of the ini file,
 * then reads the stored server path, comms library and port. It works out the mode from those
 * values and calls one Set* mode method, which rebuilds the paths from the files that actually
 * exist under DataServerRoot. The mode flags, server path, comms library, port and port backup are
 * shared state that the Set* methods rewrite together and SaveSettings writes back. The
 * constructor calls virtual and abstract members before any derived constructor body runs, so
 * overrides must not rely on fields the subclass sets itself.
 */
using System;
using System.IO;
using System.Management;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using Microsoft.Win32;

namespace ConfigurationUtility
{
  public abstract class DataServer
  {
    protected ConfigUtilityMainForm m_MainForm;
    /// <summary>
    /// Root for every registry read and write; each method closes the subkeys it opens from it.
    /// </summary>
    protected RegistryKey m_rkHKLM;
    protected const string RegistryRoot = "Software\\Elbenor";
    /// <summary>
    /// DataServers key, without a server name appended.
    /// </summary>
    protected string m_sRegistryDataserverKey;
    /// <summary>
    /// Platform subkey for this server; holds Port and PortBackup.
    /// </summary>
    protected string m_sRegistryPlatformPath;
    /// <summary>
    /// Per-server key; holds Path, PortPath, BaudRate and the emulator values, and holds the
    /// Bluetooth values when the generic server is in use.
    /// </summary>
    protected string m_sRegistryServerPath;
    /// <summary>
    /// Holds the Bluetooth values when a dedicated, non-generic server is in use.
    /// </summary>
    protected string m_sRegistryBluetoothPath;
    private string m_sRegistryBluetoothGlobalsPath;

    /// <summary>
    /// COM port number in wired mode, 0 in wireless and emulator mode, -1 when not in use;
    /// SaveSettings deletes the Port value when it is negative.
    /// </summary>
    protected int m_nServerPort;
    /// <summary>
    /// Last positive port, kept so that switching back to wired mode can restore it.
    /// </summary>
    protected int m_nServerPortBakup;
    protected string m_sServerPath;
    protected string m_sCommsLibraryPath;
    protected string m_sInstallFolder;
    protected string m_sBluetoothConnectionLostMessage;
    protected string m_sBluetoothService;
    public string _bluetoothAddress = string.Empty; // Mono's MaskedTextBox throws on a null Text
    /// <summary>
    /// Address as loaded or as last saved; PairDeviceIfNecessary compares it with the current
    /// address to decide whether to unpair the old device.
    /// </summary>
    public string _originalBluetoothAddress;

    /// <summary>
    /// The Set* mode methods leave at most one of these three flags true.
    /// </summary>
    protected bool m_bWired;
    protected bool m_bWireless;
    protected bool m_bEmulator;

    protected string m_sEmulatorPort;
    protected string m_sEmulatorAddress;
    protected string m_sEmulatorPath;

    /// <summary>
    /// Base folder for every server and comms library path; set once in the constructor from
    /// GetServerLocation.
    /// </summary>
    protected string DataServerRoot;
    protected string PlatformIniFile;

    private Language _language;

    public abstract string GetServerKeyName();
    public abstract string GetServerName();
    public abstract void InitialiseTab();

    /// <summary>
    /// Builds all registry paths and folders up front, so later loads and saves only use these
    /// fields.
    /// </summary>
    public DataServer(ConfigUtilityMainForm mainform)
    {
      m_rkHKLM = Registry.LocalMachine;

      m_MainForm = mainform;

      m_sRegistryDataserverKey = GetRegistryDataserverKey();
      // For a key name X this gives RegistryRoot\DataServers\X.
      m_sRegistryServerPath = GetRegistryDataserverKey() + "\\" + GetServerKeyName();

      m_sRegistryPlatformPath = GetRegistryPlatformKey() + "\\" + GetPlatformKeyName();
      m_sRegistryBluetoothPath = RegistryRoot + "\\Bluetooth\\" + GetBluetoothKeyName();
      m_sRegistryBluetoothGlobalsPath = RegistryRoot + "\\Bluetooth";

      m_sInstallFolder = GetInstallFolder();
      DataServerRoot = GetServerLocation();
      PlatformIniFile = m_sInstallFolder + "\\elbenor.ini";

      _language = new Language();
    }

    protected virtual string GetPlatformKeyName()
    {
      return GetServerKeyName();
    }

    protected virtual string GetBluetoothKeyName()
    {
      return GetServerKeyName();
    }

    protected virtual string GetRegistryDataserverKey()
    {
      return RegistryRoot + "\\DataServers";
    }

    protected virtual string GetRegistryPlatformKey()
    {
      return RegistryRoot + "\\Platform";
    }

    protected virtual string GetServerLocation()
    {
      return GetInstallFolder() + "\\dataserv";
    }

    /// <summary>
    /// Uses the fixed folder on C: when it exists; otherwise uses the parent of the executable's
    /// folder, so an executable in D:\App\bin gives D:\App.
    /// </summary>
    protected string GetInstallFolder()
    {
      if(Directory.Exists("c:\\elbenor"))
        return "c:\\elbenor";

      return Directory.GetParent(Application.StartupPath).FullName;
    }

    /// <summary>
    /// Order matters: the ini migration runs before the port read so a port stored only in the ini
    /// file is picked up. The stored paths must be read before the Is*Path checks that depend on
    /// them.
    /// </summary>
    protected virtual void LoadSettings()
    {
      MigratePlatformIni();

      m_nServerPort = GetRegistryServerPort();
      m_nServerPortBakup = m_nServerPort;
      // If Port is 3, the backup becomes 3; if Port is missing (-1) or 0, the backup comes from
      // the PortBackup value instead.
      if(m_nServerPortBakup < 1)
        m_nServerPortBakup = GetRegistryServerPortBackup();

      m_sServerPath = CurrentConfiguredServer();
      m_sCommsLibraryPath = CurrentConfiguredCommsLibrary();

      _bluetoothAddress = GetBluetoothAddress();
      _originalBluetoothAddress = _bluetoothAddress;
      m_sBluetoothConnectionLostMessage = GetBluetoothConnectionLostMessage();
      m_sBluetoothService = GetWirelessServiceName();

      m_bWired = IsWiredServerPath();
      m_bWireless = IsWirelessServerPath();
      m_bEmulator = IsEmulatorPath();

      m_sEmulatorAddress = GetRegistryEmulatorAddress();
      m_sEmulatorPort = GetRegistryEmulatorPort();
      m_sEmulatorPath = GetEmulatorPath();

      // Wired takes precedence when more than one flag is set. Wired uses the root-level
      // executable only when that file exists. If no flag is set, no mode method runs and the
      // loaded values stay as read.
      if(IsWiredServer() && !IsWiredFromDataServerRootAvailable())
        SetWiredServer();
      else if (IsWiredServer() && IsWiredFromDataServerRootAvailable())
        SetWiredFromDataServerRoot();
      else if(IsWirelessServer())
        SetWirelessServer();
      else if(IsEmulator())
        SetEmulator();
    }

    /// <summary>
    /// Writes the current state. An empty path or comms library deletes its value, and a negative
    /// port deletes Port.
    /// </summary>
    public virtual void SaveSettings()
    {
      SetRegistryServerPath(m_sServerPath);
      SetRegistryServerPort(m_nServerPort);
      SetRegistryServerPortBackup(m_nServerPortBakup);

      SetCommsLibraryPath(m_sCommsLibraryPath);

      // Baud rate applies only to the generic server; -1 deletes any stored BaudRate.
      if(IsGenericServerPath())
        SetRegistryServerBaud(GetBaudRate());
      else
        SetRegistryServerBaud(-1);

      // Bluetooth values are written only in wireless mode. The original address is updated
      // afterwards, so it always matches the last saved address.
      if(IsWirelessServer())
      {
        SetBluetoothAddress(_bluetoothAddress);
        SetBluetoothService(m_sBluetoothService);
        SetBluetoothGlobals();
        SetBluetoothConnectionLostMessage(m_sBluetoothConnectionLostMessage);
        _originalBluetoothAddress = _bluetoothAddress;
      }

      if(IsEmulator())
      {
        SetEmulatorPath(m_sEmulatorPath);
        SetEmulatorPort(m_sEmulatorPort);
        // The address is written only when it is non-empty, so SaveSettings never takes the delete
        // branch of SetEmulatorAddress.
        if(!string.IsNullOrEmpty(m_sEmulatorAddress))
          SetEmulatorAddress(m_sEmulatorAddress);
      }
    }

    /// <summary>
    /// Acts only on OS version 6.2 or later. If a previously saved address differs from the current
    /// one, that device is removed first. The current address, when non-empty, is then sent a
    /// pairing request with a null PIN.
    /// </summary>
    protected virtual void PairDeviceIfNecessary()
    {
      if (Environment.OSVersion.Version >= new Version(6, 2))
      {
        if (!string.IsNullOrEmpty(_originalBluetoothAddress) &&
            _originalBluetoothAddress != _bluetoothAddress)
        {
          var address = BluetoothAddress.Parse(_originalBluetoothAddress);
          BluetoothSecurity.RemoveDevice(address);
        }
        if (!string.IsNullOrEmpty(_bluetoothAddress))
          BluetoothSecurity.PairRequest(BluetoothAddress.Parse(_bluetoothAddress), null);
      }
    }

    /// <summary>
    /// Prefers the generic executable with the serial library. Otherwise it falls back to the
    /// dedicated executable in the wired folder, with no comms library.
    /// </summary>
    protected virtual void SetWiredServer()
    {
      m_bWired = true;
      m_bWireless = false;
      m_bEmulator = false;

      if(IsGenericWiredAvailable())
      {
        m_sServerPath = GetGenericServerPath();
        m_sCommsLibraryPath = GetCommsLibraryPath("serial");
      }
      else
      {
        m_sServerPath = GetWiredServerPath();
        m_sCommsLibraryPath = "";
      }

      // Restores the port kept by an earlier switch to wireless, emulator or not-in-use mode.
      if(m_nServerPort < 1)
        m_nServerPort = m_nServerPortBakup;
    }

    /// <summary>
    /// Same as SetWiredServer, except the fallback is the executable directly under DataServerRoot.
    /// </summary>
    protected virtual void SetWiredFromDataServerRoot()
    {
      m_bWired = true;
      m_bWireless = false;
      m_bEmulator = false;

      if(IsGenericWiredAvailable())
      {
        m_sServerPath = GetGenericServerPath();
        m_sCommsLibraryPath = GetCommsLibraryPath("serial");
      }
      else
      {
        m_sServerPath = GetDataServerRootPath();
        m_sCommsLibraryPath = "";
      }

      if(m_nServerPort < 1)
        m_nServerPort = m_nServerPortBakup;
    }

    /// <summary>
    /// Picks the generic executable when it and the preferred stack's library exist. The service
    /// name is refreshed from whichever stack is detected now.
    /// </summary>
    protected virtual void SetWirelessServer()
    {
      m_bWired = false;
      m_bWireless = true;
      m_bEmulator = false;

      if(IsGenericWirelessAvailable())
      {
        m_sServerPath = GetGenericServerPath();
        m_sCommsLibraryPath = GetCommsLibraryPath(GetPreferredStack());
      }
      else
      {
        m_sServerPath = GetWirelessServerPath();
        m_sCommsLibraryPath = "";
      }

      m_sBluetoothService = GetWirelessServiceName();

      // Port 4 becomes backup 4 and port 0; SaveSettings then stores Port=0, and a later
      // SetWiredServer brings back 4.
      if(m_nServerPort > 0)
        m_nServerPortBakup = m_nServerPort;
      m_nServerPort = 0;
    }

    /// <summary>
    /// The generic emulator needs a default emulator port as well as the files. The fallback clears
    /// the emulator port and path, so SaveSettings deletes those stored values.
    /// </summary>
    protected virtual void SetEmulator()
    {
      m_bWired = false;
      m_bWireless = false;
      m_bEmulator = true;

      if(IsGenericEmulatorAvailable())
      {
        m_sServerPath = GetGenericServerPath();
        m_sCommsLibraryPath = GetCommsLibraryPath("emulator");
        m_sEmulatorPort = GetEmulatorPort();
        m_sEmulatorPath = GetEmulatorPath();
      }
      else
      {
        m_sServerPath = GetEmulatorPath();
        m_sCommsLibraryPath = "";
        m_sEmulatorPort = "";
        m_sEmulatorPath = "";
      }

      if(m_nServerPort > 0)
        m_nServerPortBakup = m_nServerPort;
      m_nServerPort = 0;
    }

    /// <summary>
    /// Port -1 makes SaveSettings delete Port, while PortBackup still holds the last positive port.
    /// </summary>
    protected virtual void SetNotInUse()
    {
      m_bWired = false;
      m_bWireless = false;
      m_bEmulator = false;

      m_sServerPath = "";
      m_sCommsLibraryPath = "";

      if(m_nServerPort > 0)
        m_nServerPortBakup = m_nServerPort;
      m_nServerPort = -1;
    }

    /// <summary>
    /// Clears the mode and the paths but leaves both port fields as they are.
    /// </summary>
    protected void SetLegacy()
    {
      m_bWired = false;
      m_bWireless = false;
      m_bEmulator = false;
      m_sServerPath = "";
      m_sCommsLibraryPath = "";
    }

    protected bool IsWiredServer()
    {
      return m_bWired;
    }

    protected bool IsWirelessServer()
    {
      return m_bWireless;
    }

    protected bool IsEmulator()
    {
      return m_bEmulator;
    }

    /// <summary>
    /// Comparisons ignore case. CurrentConfiguredServer already lowercases the stored path.
    /// </summary>
    protected virtual bool IsWiredServerPath()
    {
      // Wired matches the wired-folder executable, the root-level executable, or the generic
      // executable paired with the serial library.
      return (m_sServerPath.ToLower() == GetWiredServerPath().ToLower()) ||
        (m_sServerPath.ToLower() == GetDataServerRootPath().ToLower()) ||
        (IsGenericServerPath() && IsWiredCommsLibrary());
    }

    protected virtual bool IsWirelessServerPath()
    {
      // Wireless matches the wireless-folder executable, or the generic executable with any of the
      // three Bluetooth libraries.
      return (m_sServerPath.ToLower() == GetWirelessServerPath().ToLower()) ||
        (IsGenericServerPath() && IsWirelessCommsLibrary());
    }

    protected virtual bool IsGenericServerPath()
    {
      return (m_sServerPath.ToLower() == GetGenericServerPath().ToLower());
    }

    protected virtual bool IsEmulatorPath()
    {
      return (m_sServerPath.ToLower() == GetEmulatorPath().ToLower()) ||
        (IsGenericServerPath() && IsEmulatorCommsLibrary());
    }

    protected bool IsWiredCommsLibrary()
    {
      return (m_sCommsLibraryPath.ToLower() == GetCommsLibraryPath("serial").ToLower());
    }

    /// <summary>
    /// Matches any of the three Bluetooth stack libraries, whichever is installed.
    /// </summary>
    protected bool IsWirelessCommsLibrary()
    {
      return (m_sCommsLibraryPath.ToLower() == GetCommsLibraryPath("widcomm").ToLower()) ||
             (m_sCommsLibraryPath.ToLower() == GetCommsLibraryPath("toshiba").ToLower()) ||
             (m_sCommsLibraryPath.ToLower() == GetCommsLibraryPath("microsoft").ToLower());
    }

    protected bool IsEmulatorCommsLibrary()
    {
      return (m_sCommsLibraryPath.ToLower() == GetCommsLibraryPath("emulator").ToLower());
    }

    /// <summary>
    /// Returns -1 when the key or the value is missing. A DWORD value is returned as is. A string
    /// value such as "5" is parsed to 5, and an empty string stays -1.
    /// </summary>
    protected int GetRegistryServerPort()
    {
      RegistryKey rkServerKey = m_rkHKLM.OpenSubKey(m_sRegistryPlatformPath);
      if(rkServerKey == null)
        return -1;

      int nPort = -1;
      try
      {
        nPort = (int)rkServerKey.GetValue("Port", -1);
      }
      catch(System.InvalidCastException)
      {
        string sPort = (string)rkServerKey.GetValue("Port", "");
        if(sPort.Length > 0)
          nPort = int.Parse(sPort);
      }

      rkServerKey.Close();
      return nPort;
    }

    /// <summary>
    /// Reads PortBackup as an integer only; -1 when absent.
    /// </summary>
    protected int GetRegistryServerPortBackup()
    {
      RegistryKey rkServerKey = m_rkHKLM.OpenSubKey(m_sRegistryPlatformPath);
      if(rkServerKey == null)
        return -1;

      int nPort = (int)rkServerKey.GetValue("PortBackup", -1);

      rkServerKey.Close();
      return nPort;
    }

    /// <summary>
    /// Reads BaudRate from the platform key; -1 when absent.
    /// </summary>
    protected int GetRegistryServerBaud()
    {
      RegistryKey rkServerKey = m_rkHKLM.OpenSubKey(m_sRegistryPlatformPath);
      if(rkServerKey == null)
        return -1;

      int nBaud = (int)rkServerKey.GetValue("BaudRate", -1);

      rkServerKey.Close();
      return nBaud;
    }

    /// <summary>
    /// CreateSubKey creates the key if needed. A negative port deletes the value, and passing false
    /// means a missing value raises no error.
    /// </summary>
    protected void SetRegistryServerPort(int nPort)
    {
      RegistryKey rkServerKey = m_rkHKLM.CreateSubKey(m_sRegistryPlatformPath);
      if(rkServerKey != null)
      {
        if (nPort >= 0)
          rkServerKey.SetValue("Port", nPort);
        else
          rkServerKey.DeleteValue("Port", false);
        rkServerKey.Close();
      }
    }

    protected void SetRegistryServerPortBackup(int nPort)
    {
      RegistryKey rkServerKey = m_rkHKLM.CreateSubKey(m_sRegistryPlatformPath);
      if(rkServerKey != null)
      {
        if (nPort >= 0)
          rkServerKey.SetValue("PortBackup", nPort);
        else
          rkServerKey.DeleteValue("PortBackup", false);
        rkServerKey.Close();
      }
    }

    protected void SetRegistryServerBaud(int nBaud)
    {
      RegistryKey rkServerKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
      if(rkServerKey != null)
      {
        if (nBaud >= 0)
          rkServerKey.SetValue("BaudRate", nBaud);
        else
          rkServerKey.DeleteValue("BaudRate", false);
        rkServerKey.Close();
      }
    }

    protected void SetRegistryServerPath(string sPath)
    {
      RegistryKey rkDataServerKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
      if(rkDataServerKey != null)
      {
        if(String.IsNullOrEmpty(sPath))
          rkDataServerKey.DeleteValue("Path", false);
        else
          rkDataServerKey.SetValue("Path", sPath);
        rkDataServerKey.Close();
      }
    }

    protected void SetCommsLibraryPath(string sPath)
    {
      RegistryKey rkDataServerKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
      if(rkDataServerKey != null)
      {
        if(String.IsNullOrEmpty(sPath))
          rkDataServerKey.DeleteValue("PortPath", false);
        else
          rkDataServerKey.SetValue("PortPath", sPath);
        rkDataServerKey.Close();
      }
    }

    /// <summary>
    /// Maps a display name to a COM port by its index in two parallel lists from the main form.
    /// Trim then strips c, o and m from both ends, so "COM7" becomes 7. An unknown name leaves the
    /// port unchanged.
    /// </summary>
    protected void UpdateServerComPort(string sPortname)
    {
      int nIndex = m_MainForm.GetPortNames().IndexOf(sPortname);
      string sPort = "";
      if(nIndex >= 0)
        sPort = m_MainForm.GetCOMPorts()[nIndex];

      string sTrim = "com";
      if(sPort.Length > 0)
        m_nServerPort = int.Parse(sPort.ToLower().Trim().Trim(sTrim.ToCharArray()));
    }

    /// <summary>
    /// Either the dedicated wired executable exists, or both the generic executable and the serial
    /// library exist.
    /// </summary>
    protected virtual bool IsWiredAvailable()
    {
      return (File.Exists(GetWiredServerPath().ToLower()) ||
              (File.Exists(GetGenericServerPath().ToLower()) && File.Exists(GetCommsLibraryPath("serial").ToLower())));
    }

    /// <summary>
    /// Only the executable directly under DataServerRoot is checked.
    /// </summary>
    protected virtual bool IsWiredFromDataServerRootAvailable()
    {
      return (File.Exists(GetDataServerRootPath().ToLower()));
    }

    /// <summary>
    /// Like IsWiredAvailable, but uses the preferred stack's library. With no stack detected the
    /// library path is empty, and File.Exists returns false for it.
    /// </summary>
    protected virtual bool IsWirelessAvailable()
    {
      return (File.Exists(GetWirelessServerPath().ToLower()) ||
              (File.Exists(GetGenericServerPath().ToLower()) && File.Exists(GetCommsLibraryPath(GetPreferredStack()).ToLower())));
    }

    protected virtual bool IsEmulatorAvailable()
    {
      return (File.Exists(GetEmulatorPath().ToLower()));
    }

    protected virtual bool IsGenericWiredAvailable()
    {
      return (File.Exists(GetGenericServerPath().ToLower()) && File.Exists(GetCommsLibraryPath("serial").ToLower()));
    }

    protected virtual bool IsGenericWirelessAvailable()
    {
      return (File.Exists(GetGenericServerPath().ToLower()) && File.Exists(GetCommsLibraryPath(GetPreferredStack()).ToLower()));
    }

    protected virtual bool IsGenericEmulatorAvailable()
    {
      // The base GetEmulatorPort returns an empty string, so this stays false unless a subclass
      // supplies a default emulator port.
      return (GetEmulatorPort().Length > 0 && File.Exists(GetEmulatorPath().ToLower()) && File.Exists(GetGenericServerPath().ToLower()) && File.Exists(GetCommsLibraryPath("emulator").ToLower()));
    }

    /// <summary>
    /// True if any one mode can run; this includes the root-level wired layout.
    /// </summary>
    public virtual bool IsAvailable()
    {
      return (IsWiredAvailable() || IsWirelessAvailable() || IsEmulatorAvailable() || IsWiredFromDataServerRootAvailable());
    }

    /// <summary>
    /// With the base empty name, GetEmulatorPath ends in a backslash and names a folder.
    /// File.Exists returns false for a folder, so the base emulator is never available.
    /// </summary>
    protected virtual string GetEmulatorName()
    {
      return "";
    }

    protected virtual string GetDataServerRootPath()
    {
      return (DataServerRoot + "\\" + GetServerName());
    }

    protected virtual string GetWiredServerPath()
    {
      return (DataServerRoot + "\\wired\\" + GetServerName());
    }

    protected virtual string GetWirelessServerPath()
    {
      return (DataServerRoot + "\\wireless\\" + GetServerName());
    }

    protected virtual string GetGenericServerPath()
    {
      return (DataServerRoot + "\\generic\\" + GetServerName());
    }

    /// <summary>
    /// An unknown or empty stack name returns an empty path, which never exists as a file.
    /// </summary>
    protected string GetCommsLibraryPath(string sType)
    {
      if(sType.ToLower() == "serial")
        return (DataServerRoot + "\\generic\\Serial.dll");
      if(sType.ToLower() == "widcomm")
        return (DataServerRoot + "\\generic\\WidcommBT.dll");
      if(sType.ToLower() == "toshiba")
        return (DataServerRoot + "\\generic\\ToshibaBT.dll");
      if (sType.ToLower() == "microsoft")
        return (DataServerRoot + "\\generic\\MicrosoftBT.dll");
      if (sType.ToLower() == "emulator")
        return (DataServerRoot + "\\generic\\PortSocket.dll");

      return "";
    }

    /// <summary>
    /// Checks widcomm, then toshiba, then microsoft, and returns the first stack whose library file
    /// exists and whose stack is installed. Returns an empty string if none qualifies.
    /// </summary>
    protected string GetPreferredStack()
    {
      if(File.Exists(GetCommsLibraryPath("widcomm")) && IsStackInstalled("widcomm"))
        return "widcomm";
      if(File.Exists(GetCommsLibraryPath("toshiba")) && IsStackInstalled("toshiba"))
        return "toshiba";
      if (File.Exists(GetCommsLibraryPath("microsoft")) && IsStackInstalled("microsoft"))
        return "microsoft";
      return "";
    }

    /// <summary>
    /// The microsoft stack is detected by an inf file in the inf folder next to the system folder.
    /// Widcomm needs a non-empty BTWVERS value, and toshiba only needs its key to exist.
    /// </summary>
    protected bool IsStackInstalled(string sType)
    {
      if(sType.ToLower() == "microsoft")
      {
        if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\..\inf\bth.inf"))
          return true;
      }
      else if (sType.ToLower() == "widcomm")
      {
        RegistryKey rkStackKey = m_rkHKLM.OpenSubKey("SOFTWARE\\Widcomm\\Install");
        if(rkStackKey != null)
        {
          string sVal = (string)rkStackKey.GetValue("BTWVERS", "");
          rkStackKey.Close();
          if(sVal.Length > 0)
            return true;
        }
      }
      else if (sType.ToLower() == "toshiba")
      {
        RegistryKey rkStackKey = m_rkHKLM.OpenSubKey("SOFTWARE\\Toshiba\\BluetoothStack");
        if(rkStackKey != null)
        {
          rkStackKey.Close();
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Gives the service name for the detected stack, or an empty string if none. Each comparison
    /// repeats GetPreferredStack, including its file and registry checks.
    /// </summary>
    protected string GetWirelessServiceName()
    {
      if (GetPreferredStack().ToLower() == "widcomm")
        return "SerialPort";
      if (GetPreferredStack().ToLower() == "toshiba")
        return "1";
      if (GetPreferredStack().ToLower() == "microsoft")
        return "1";
      return "";
    }

    protected virtual string GetEmulatorPath()
    {
      string filepath = DataServerRoot + "\\" + GetEmulatorName();
      return filepath;
    }

    /// <summary>
    /// Lowercased so it matches the lowercased paths used in the Is*Path checks; an empty string
    /// means nothing is configured.
    /// </summary>
    protected string CurrentConfiguredServer()
    {
      RegistryKey rkDataServerKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath);
      if(rkDataServerKey == null)
        return "";

      string sServerPath = (string)rkDataServerKey.GetValue("Path", "");

      rkDataServerKey.Close();
      return sServerPath.ToLower();
    }

    protected string CurrentConfiguredCommsLibrary()
    {
      RegistryKey rkDataServerKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath);
      if(rkDataServerKey == null)
        return "";

      string sCommsPath = (string)rkDataServerKey.GetValue("PortPath", "");

      rkDataServerKey.Close();
      return sCommsPath.ToLower();
    }

    /// <summary>
    /// The per-server key takes precedence. The Bluetooth key is used only when the per-server key
    /// has no non-empty address.
    /// </summary>
    protected string GetBluetoothAddress()
    {
      string sAddress;

      //look at servers first
      RegistryKey rkDataServerKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath);
      if(rkDataServerKey != null)
      {
        sAddress = (string)rkDataServerKey.GetValue("Address", "");
        rkDataServerKey.Close();
        if(sAddress.Length > 0)
          return sAddress;
      }

      //then look in Bluetooth
      var rkBluetoothKey = m_rkHKLM.OpenSubKey(m_sRegistryBluetoothPath);
      if (rkBluetoothKey == null)
        return "";
      sAddress = (string)rkBluetoothKey.GetValue("Address", "");
      rkBluetoothKey.Close();
      return sAddress;
    }

    /// <summary>
    /// Same lookup order as GetBluetoothAddress: the per-server key first, then the Bluetooth key.
    /// </summary>
    protected string GetBluetoothConnectionLostMessage()
    {
      string sMessage;

      RegistryKey rkDataServerKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath);
      if (rkDataServerKey != null)
      {
        sMessage = (string)rkDataServerKey.GetValue("ConnectionLostMessage", "");
        rkDataServerKey.Close();
        if (sMessage.Length > 0)
          return sMessage;
      }

      RegistryKey rkBluetoothKey = m_rkHKLM.OpenSubKey(m_sRegistryBluetoothPath);
      if(rkBluetoothKey == null)
        return "";
      sMessage = (string)rkBluetoothKey.GetValue("ConnectionLostMessage", "");
      rkBluetoothKey.Close();
      return sMessage;
    }

    /// <summary>
    /// Writes the value to one key and deletes it from the other, so GetBluetoothAddress never
    /// finds a stale copy that would win. The generic server uses the per-server key; other servers
    /// use the Bluetooth key.
    /// </summary>
    protected void SetBluetoothAddress(string sAddress)
    {
      RegistryKey targetKey;
      RegistryKey deleteFromKey;

      if(IsGenericServerPath())
      {
        targetKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
        deleteFromKey = m_rkHKLM.OpenSubKey(m_sRegistryBluetoothPath, true);
      }
      else
      {
        targetKey = m_rkHKLM.CreateSubKey(m_sRegistryBluetoothPath);
        deleteFromKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath, true);
      }

      if(targetKey != null)
      {
        targetKey.SetValue("Address", sAddress);
        targetKey.Close();
      }

      if(deleteFromKey != null)
      {
        deleteFromKey.DeleteValue("Address", false);
        deleteFromKey.Close();
      }
    }

    /// <summary>
    /// An empty port deletes the stored value; any other port is written to the per-server key.
    /// </summary>
    protected void SetEmulatorPort(string sPort)
    {
      RegistryKey rkEmulatorKey;

      if(sPort.Length == 0)
      {
        //delete key that is redundant
        rkEmulatorKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath, true);
        rkEmulatorKey.DeleteValue("EmulatorPort", false);
      }
      else
      {
        rkEmulatorKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
        rkEmulatorKey.SetValue("EmulatorPort", sPort);
      }
      rkEmulatorKey.Close();
    }

    protected string GetRegistryEmulatorPort()
    {
      RegistryKey rkDataServerKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath);
      if (rkDataServerKey == null)
        return "";

      //just give it the default so as not to fail
      string sPort = (string)rkDataServerKey.GetValue("EmulatorPort", GetEmulatorPort());

      rkDataServerKey.Close();
      return sPort;
    }

    /// <summary>
    /// Same delete-or-write rule as SetEmulatorPort, for EmulatorAddress.
    /// </summary>
    protected void SetEmulatorAddress(string sAddress)
    {
      RegistryKey rkEmulatorKey;

      if(sAddress.Length == 0)
      {
        //delete key that is redundant
        rkEmulatorKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath, true);
        rkEmulatorKey.DeleteValue("EmulatorAddress", false);
      }
      else
      {
        rkEmulatorKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
        rkEmulatorKey.SetValue("EmulatorAddress", sAddress);
      }
      rkEmulatorKey.Close();
    }

    protected string GetRegistryEmulatorAddress()
    {
      RegistryKey rkDataServerKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath);
      if (rkDataServerKey == null)
        return "";

      //just give it the default (127.0.0.1) so as not to fail
      string sAddress = (string)rkDataServerKey.GetValue("EmulatorAddress", GetEmulatorAddress());

      rkDataServerKey.Close();
      return sAddress;
    }

    /// <summary>
    /// Same delete-or-write rule, for EmulatorPath.
    /// </summary>
    protected void SetEmulatorPath(string sPath)
    {
      RegistryKey rkEmulatorKey;

      if(sPath.Length == 0)
      {
        rkEmulatorKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath, true);
        rkEmulatorKey.DeleteValue("EmulatorPath", false);
      }
      else
      {
        rkEmulatorKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
        rkEmulatorKey.SetValue("EmulatorPath", sPath);
      }
      rkEmulatorKey.Close();
    }

    /// <summary>
    /// Baud rate stored for generic servers; subclasses can override it.
    /// </summary>
    protected virtual int GetBaudRate()
    {
      return 9600;
    }

    protected virtual string GetEmulatorPort()
    {
      return "";
    }

    protected virtual string GetEmulatorAddress()
    {
      return "127.0.0.1";
    }

    /// <summary>
    /// Win32 ini-file functions, used only for the platform ini migration and mirroring.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    protected static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, 
          string lpDefault, string lpReturnedString, int nSize, string lpFilename);

    [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    protected static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFilename);

    [System.Runtime.InteropServices.DllImport("KERNEL32.DLL", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    protected static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, 
          string lpString, string lpFilename);

    /// <summary>
    /// Moves the ini port into the registry only when the registry has no Port and the ini value is
    /// 0 or more. Writing null then deletes the key from the ini section, so the migration runs
    /// only once.
    /// </summary>
    protected virtual void MigratePlatformIni()
    {
      int nPortOld = GetPrivateProfileInt(GetPlatformKeyName(), "Port", -1, PlatformIniFile);
      if((GetRegistryServerPort() == -1) && (nPortOld > -1))
      {
        SetRegistryServerPort(nPortOld);
        WritePrivateProfileString(GetPlatformKeyName(), "Port", null, PlatformIniFile);
      }
    }

    /// <summary>
    /// Writes the port in decimal, and only when the ini file already exists and the port is not
    /// negative.
    /// </summary>
    protected virtual void MirrorToPlatformIni()
    {
      if(File.Exists(PlatformIniFile) && (m_nServerPort >-1))
        WritePrivateProfileString(GetPlatformKeyName(), "Port", String.Format("{0:D}", m_nServerPort), PlatformIniFile);
    }

    /// <summary>
    /// Same split as SetBluetoothAddress: the value is written to one key and deleted from the
    /// other.
    /// </summary>
    protected void SetBluetoothConnectionLostMessage(string sMessage)
    {
      RegistryKey targetKey;
      RegistryKey deleteFromKey;

      if (IsGenericServerPath())
      {
        targetKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
        deleteFromKey = m_rkHKLM.OpenSubKey(m_sRegistryBluetoothPath, true);
      }
      else
      {
        targetKey = m_rkHKLM.CreateSubKey(m_sRegistryBluetoothPath);
        deleteFromKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath, true);
      }

      if (targetKey != null)
      {
        targetKey.SetValue("ConnectionLostMessage", sMessage);
        targetKey.Close();
      }

      if (deleteFromKey != null)
      {
        deleteFromKey.DeleteValue("ConnectionLostMessage", false);
        deleteFromKey.Close();
      }
    }

    /// <summary>
    /// Same split as SetBluetoothAddress, applied to the service name.
    /// </summary>
    protected void SetBluetoothService(string sService)
    {
      RegistryKey targetKey;
      RegistryKey deleteFromKey;

      if (IsGenericServerPath())
      {
        targetKey = m_rkHKLM.CreateSubKey(m_sRegistryServerPath);
        deleteFromKey = m_rkHKLM.OpenSubKey(m_sRegistryBluetoothPath, true);
      }
      else
      {
        targetKey = m_rkHKLM.CreateSubKey(m_sRegistryBluetoothPath);
        deleteFromKey = m_rkHKLM.OpenSubKey(m_sRegistryServerPath, true);
      }

      if (targetKey != null)
      {
        targetKey.SetValue("Service", sService);
        targetKey.Close();
      }

      if (deleteFromKey != null)
      {
        deleteFromKey.DeleteValue("Service", false);
        deleteFromKey.Close();
      }
    }

    /// <summary>
    /// Overwrites the shared Bluetooth settings with fixed string values on every wireless save.
    /// </summary>
    private void SetBluetoothGlobals()
    {
      var targetKey = m_rkHKLM.CreateSubKey(m_sRegistryBluetoothGlobalsPath);
      if (targetKey != null)
      {
        targetKey.SetValue("AlarmCount", "2");
        targetKey.SetValue("BluetoothTimeout", "10");
        targetKey.SetValue("AlarmSound", "");
        targetKey.Close();
      }
    }

  }
}
