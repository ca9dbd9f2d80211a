/*
 * Runs the main form's pass-thru settings tab, where the user picks a vehicle interface from those
 * registered under HKLM\SOFTWARE\PassThruSupport.04.04 and sets its connection mode. UpdateTab
 * works only for an administrator. It enumerates those subkeys into _deviceInfo and the combo box.
 * It then matches the stored PassThruRegistry value to choose _selectedPassThruType and reads that
 * interface's mode from either a per-user registry key or a PassThru.ini file next to its function
 * library. UI handlers change the shared fields _selectedPassThruType, _mode and _selectedDevice,
 * and SaveSettings writes the choice to the platform registry path and the mode back to the key or
 * INI file. Most failures are caught and shown as text in the information box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Principal;
using System.Windows.Forms;
using IniParser;
using Microsoft.Win32;
using System.Diagnostics;

namespace ConfigurationUtility
{
	/// <summary>
	/// Keeps the tab's state between UI events, and every method writes straight to controls on
	/// m_MainForm.
	/// </summary>
	class EOBD : DataServer
	{
		/// <summary>
		/// The file is looked up in the directory of the selected device's FunctionLib path, never
		/// in a fixed location.
		/// </summary>
		private readonly string SindriIniFileName = "PassThru.ini";

		/// <summary>
		/// Assigned by ReadInPassThroughDevices and read by GetDeviceInformation while subkeys are
		/// enumerated; the using block disposes it afterwards.
		/// </summary>
		private RegistryKey _passthrough0404Key;

		/// <summary>
		/// Filled by ReadInPassThroughDevices in registry subkey order, the same order as the combo
		/// items it produces.
		/// </summary>
		private List<J2534DeviceInformation> _deviceInfo;
		/// <summary>
		/// Null means no interface is chosen; SaveSelectedPassThru then stores an empty name and
		/// SaveMode writes nothing.
		/// </summary>
		private J2534DeviceInformation _selectedPassThruType;
		/// <summary>
		/// SaveMode stores (int)_mode, while SetConnectionMode maps the stored numbers 1, 2, 16 and
		/// 32 back to members, so a save and reload round trip depends on the enum's numeric
		/// values.
		/// </summary>
		private ConnectionModes _mode;
		/// <summary>
		/// Set by BluetoothChanged or rebuilt from the INI file; while it is null, SaveMode skips
		/// the INI branch entirely.
		/// </summary>
		private VCIDeviceDetail _selectedDevice;

		/// <summary>
		/// Raised only at the end of a SaveSettings call that threw nothing.
		/// </summary>
		public event EventHandler<EventArgs> PassthruSavedEvent;


		private string SelectedDevicename { get; set; }


		/// <summary>
		/// Checks if current user is admin.
		/// </summary>
		/// <remarks>Required for writing to HKLM</remarks>
		public static bool IsAdministrator()
		{
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(identity);
			// Checks the current token, so under UAC an unelevated session of an admin account
			// returns false.
			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		public override bool IsAvailable()
		{
			// Both the server executable and the PassThruSupport.04.04 key must be present for the
			// tab to count as available.
			return System.IO.File.Exists(GetGenericServerPath().ToLower()) && CreatePassThruSupportRegistryKey() != null;
		}

		public override string GetServerKeyName()
		{
			return "EOBD";
		}

        protected override string GetPlatformKeyName()
        {
            return "EOBD";
        }

        public override string GetServerName()
		{
			return @"EOBD\OBDPassThruServer.exe";
		}

		/// <summary>
		/// Subscribes TranslateTab so captions follow language changes; the mode stays NotInUse
		/// until SetConnectionMode reads a stored one.
		/// </summary>
		public EOBD(ConfigUtilityMainForm mainform)
			: base(mainform)
		{
			m_MainForm.LanguageChangedEvent += TranslateTab;
			_deviceInfo = new List<J2534DeviceInformation>();
			_mode = ConnectionModes.NotInUse;
		}

		/// <summary>
		/// Loads devices and the stored selection first, then sets the captions.
		/// </summary>
		public override void InitialiseTab()
		{
			UpdateTab();
			TranslateTab();
		}

		/// <summary>
		/// Sets only the static captions, so text already placed in the information box keeps the
		/// language it was written in.
		/// </summary>
		private void TranslateTab()
		{
			m_MainForm.EOBDTab.Text = LanguageManager.Instance.Translator("eobdpassthru");
			m_MainForm.EOBDConnectionGroup.Text = LanguageManager.Instance.Translator("configuration");
			m_MainForm.EOBDNotInUseRadio.Text = LanguageManager.Instance.Translator("notinuseradio");
			m_MainForm.EOBDWirelessRadio.Text = LanguageManager.Instance.Translator("wirelessradio");
			m_MainForm.EOBDTabTitleLabel.Text = LanguageManager.Instance.Translator("eobdpassthru");
			m_MainForm.EOBDPassThruGroup.Text = LanguageManager.Instance.Translator("device");
			m_MainForm.EOBDPassthruInformationGroup.Text = LanguageManager.Instance.Translator("information");
            m_MainForm.btnEOBPassThruConfigure.Text = LanguageManager.Instance.Translator("configure");
            m_MainForm.chkEOBDPassThruNotInUse.Text = LanguageManager.Instance.Translator("notinuseradio");
            m_MainForm.btnEOBDBluetoothScan.Text = LanguageManager.Instance.Translator("search");
            m_MainForm.btnEOBDBluetoothScan.Text = LanguageManager.Instance.Translator("search");
            m_MainForm.EOBDBluetoothGroup.Text = LanguageManager.Instance.Translator("devicedetails");


        }


        /// <summary>
        /// Creates the passthru support registry key.
        /// </summary>
        /// <returns>null if Passthru support is not installed on this machine</returns>
        private RegistryKey CreatePassThruSupportRegistryKey()
		{
			// Opened read-only; the caller owns the returned key and must close it.
			return Registry.LocalMachine.OpenSubKey("SOFTWARE\\PassThruSupport.04.04");
		}


		/// <summary>
		/// Creates the brinetra device key (sub key of HKCU).
		/// </summary>
		/// <returns>The brinetra device key, or null if it does not exist.</returns>
		/// <param name="requiresWritePermissions">If set to <c>true</c> requires write permissions.</param>
		private RegistryKey CreateBrinetraDeviceKey(bool requiresWritePermissions)
		{
			// Only opens the key and never creates it, so on a machine without it SaveMode cannot
			// store the mode.
			return Registry.CurrentUser.OpenSubKey("SOFTWARE\\Brinetra\\OmiPassThruDevice\\2.0\\Device1", requiresWritePermissions);
		}

		/// <summary>
		/// Sets the active passthru from registry data.
		/// </summary>
		private void SetActivePassThruFromRegistryData()
		{
			// Reads the interface name that SaveSelectedPassThru stored under the base class
			// platform path.
			RegistryKey passthruRegistry = m_rkHKLM.OpenSubKey(m_sRegistryPlatformPath);
			if (passthruRegistry == null)
			{
				return;
			}
			string activePassThru = passthruRegistry.GetValue("PassThruRegistry", string.Empty).ToString();
			passthruRegistry.Close();
			if (!string.IsNullOrEmpty(activePassThru) && _deviceInfo != null && _deviceInfo.Count > 0)
			{
				foreach (J2534DeviceInformation deviceInformation in _deviceInfo)
				{
					// The match is a case-insensitive substring, so a stored "ABC" matches hives
					// "ABC" and "ABC2". The loop does not break, so every match runs
					// SetConnectionMode and the last match wins.
					if (deviceInformation.RegistryHive.ToLower().Contains(activePassThru.ToLower()))
					{
						_selectedPassThruType = deviceInformation;
						SetConnectionMode();
					}
				}
			}
       			// Runs even when nothing matched, so the view is set to its unselected state.
       			SetPassThruConfigurationViewState();
		}


        
		private void SaveSelectedPassThru()
		{
			SetRegistryServerPort(_mode == ConnectionModes.NotInUse ? -1 : 0);
			string passthruName = string.Empty;
			if (_selectedPassThruType != null)
			{
				passthruName = _selectedPassThruType.RegistryKeyName;
			}

			// CreateSubKey opens or creates the key writable under HKLM, which is why UpdateTab
			// requires an administrator.
			RegistryKey passthruRegistry = m_rkHKLM.CreateSubKey(m_sRegistryPlatformPath);
			if (passthruRegistry != null)
			{
				// An empty name is written when no interface is selected, and
				// SetActivePassThruFromRegistryData then selects nothing on the next load.
				passthruRegistry.SetValue("PassThruRegistry", passthruName);
				passthruRegistry.Close();
				// The server path is only written when the platform key could be opened.
				SetRegistryServerPath(GetGenericServerPath());
			}

			
		}

		private void SaveMode()
		{
            // Brinetra mode goes to the per-user registry key. If that key does not exist, nothing
            // is written.
            if (_selectedPassThruType != null && _selectedPassThruType.IsBrinetraVci)
            {
                int mode = (int)_mode;
                RegistryKey brinetraRegistry = CreateBrinetraDeviceKey(true);
                if (brinetraRegistry != null)
                {
                    brinetraRegistry.SetValue("SelectedMode", mode, RegistryValueKind.DWord);
                    brinetraRegistry.Close();
                }
            }


            // This check is separate from the one above, so an interface flagged both ways would
            // get both the registry and INI updates.
            if (_selectedPassThruType != null && _selectedPassThruType.IsSindriVci && _selectedDevice != null )
            {

            	// The FileNotFoundException is caught by SaveSettings and shown in the information
            	// box, after SaveSelectedPassThru has already written the registry.
            	if (!File.Exists(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName)))
            	{
                    throw new FileNotFoundException(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName) + " : " + LanguageManager.Instance.Translator("configurationfilenotfound"));
            	}

                //read the contents of the file into a class
                FileIniDataParser parser = new FileIniDataParser();
                var data = parser.ReadFile(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName));

                int mode = (int)_mode;
                // The mode is stored as decimal text, which SetConnectionMode parses back with
                // int.TryParse.
                data["Application"]["SelectedMode"] = mode.ToString();

                // The device name and address are only written in Bluetooth classic mode; other
                // modes leave the existing entries in the file unchanged.
                if (_mode == ConnectionModes.SindriBluetoothClassic)
                {
                    data["BTSocketDevice1"]["DeviceDescription"] = _selectedDevice.DeviceFriendlyName;
                    data["BTSocketDevice1"]["BTAddress"] = _selectedDevice.BTAddress;
                }

                //write the file to disk
                parser.WriteFile(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName), data);
                // The label only changes after the file has been written without error.
                m_MainForm.labelEOBDConfiguredDevice.Text = _selectedDevice.DisplayName;
            }


		}

		private void PopulatePassThruDevices()
		{
			// Only the combo is cleared here, and ReadInPassThroughDevices then appends to
			// _deviceInfo.
			m_MainForm.cmbEOBDPassThroughCombo.Items.Clear();
			ReadInPassThroughDevices();
			if (_deviceInfo != null && _deviceInfo.Count > 0)
			{
				foreach (J2534DeviceInformation detail in _deviceInfo)
				{
					// Combo items are the RegistryHive strings, and later lookups match the
					// selected text against these.
					m_MainForm.cmbEOBDPassThroughCombo.Items.Add(detail.RegistryHive);
				}
			}
			// Restoring the stored selection is only attempted when at least one device was
			// listed.
			if (m_MainForm.cmbEOBDPassThroughCombo.Items.Count > 0)
			{
				SetActivePassThruFromRegistryData();
			}
		}

		/// <summary>
		/// Brinetra needs its per-user key and Sindri needs its INI file. Any other interface is
		/// always listed.
		/// </summary>
		private bool PassthruCanBeConfigured(J2534DeviceInformation device)
		{
			if (device.IsBrinetraVci)
			{
				return CreateBrinetraDeviceKey(false) != null;
			}
			if (device.IsSindriVci)
			{
				// GetDeviceInformation already required FunctionLib to be a non-empty existing
				// path, so GetDirectoryName has a real directory to work with.
				return (File.Exists(Path.Combine(Path.GetDirectoryName(device.FunctionLib), SindriIniFileName)));
			}
			return true;
		}

		private void ReadInPassThroughDevices()
		{
			_passthrough0404Key = CreatePassThruSupportRegistryKey();
			if (_passthrough0404Key != null)
			{

				if (_passthrough0404Key != null)
				{
					using (_passthrough0404Key)
					{
						// Each subkey is one registered interface. It is kept only if its function
						// library exists and PassthruCanBeConfigured accepts it.
						string[] passThruNames = _passthrough0404Key.GetSubKeyNames();
						foreach (string deviceName in passThruNames)
						{
							J2534DeviceInformation device = GetDeviceInformation(deviceName);
							if (device != null && PassthruCanBeConfigured(device))
							{
								_deviceInfo.Add(device);
							}
						}
					}
					_passthrough0404Key.Close();
				}
			}
			else
			{
				// Without the PassThruSupport key the list stays empty, and
				// SetPassThruConfigurationViewState later shows the same message.
				m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("notfound");
			}
		}

		/// <summary>
		/// Depends on _passthrough0404Key being open, so it can only be called during the
		/// enumeration in ReadInPassThroughDevices.
		/// </summary>
		private J2534DeviceInformation GetDeviceInformation(string passthroughName)
		{
			RegistryKey deviceRegistryKey = _passthrough0404Key.OpenSubKey(passthroughName);
			J2534DeviceInformation detail = null;
			if (deviceRegistryKey != null)
			{
				// Takes the last path segment of the full key name, for example
				// "HKEY_LOCAL_MACHINE\SOFTWARE\PassThruSupport.04.04\Foo" gives "Foo".
				string hive = deviceRegistryKey.Name.Substring(deviceRegistryKey.Name.LastIndexOf("\\") + 1);
				string name = deviceRegistryKey.GetValue("Name", string.Empty).ToString();
				string vendor = deviceRegistryKey.GetValue("Vendor", string.Empty).ToString();
				string configApp = deviceRegistryKey.GetValue("ConfigApplication", string.Empty).ToString();
				string functionLib = deviceRegistryKey.GetValue("FunctionLibrary", string.Empty).ToString();

				// Returns null when FunctionLibrary is missing or points to no file, and the
				// caller then skips that subkey.
				if (functionLib != string.Empty && File.Exists(functionLib))
				{
					detail = new J2534DeviceInformation(hive, name, vendor, configApp, functionLib);
				}

			}
			return detail;
		}

		/// <summary>
		/// Disabling also disables the Bluetooth group, but enabling leaves that group alone; the
		/// mode switches in SetPassThruConfigurationViewState turn it on.
		/// </summary>
		private void ShowManualModeControls(bool enabled)
		{
			m_MainForm.pnlPassThruWithManualModeControls.BringToFront();
			m_MainForm.pnlPassThruWithManualModeControls.Enabled = enabled;
			m_MainForm.pnlPassThruWithConfigApp.Enabled = false;
		    if (!enabled)
		    {
		        m_MainForm.EOBDBluetoothGroup.Enabled = false;
            }
		}

		/// <summary>
		/// Shows the panel used with a vendor configuration application and disables the
		/// manual-mode panel.
		/// </summary>
		private void ShowPassThruConfigurationControls(bool enabled)
		{
			m_MainForm.pnlPassThruWithConfigApp.BringToFront();
			m_MainForm.pnlPassThruWithConfigApp.Enabled = enabled;
			m_MainForm.pnlPassThruWithManualModeControls.Enabled = false;
		}


		private void SetPassThruConfigurationViewState()
		{

			// With no usable interface, both panels and the combo are disabled and "notfound" is
			// shown.
			if (_deviceInfo == null || _deviceInfo.Count == 0)
			{
                m_MainForm.pnlPassThruWithManualModeControls.Enabled = false;
                m_MainForm.pnlPassThruWithConfigApp.Enabled = false;
                m_MainForm.cmbEOBDPassThroughCombo.Enabled = false;
                m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("notfound");
			}
			else
			{
				if (_selectedPassThruType != null)
			            {
				    try
				    {
					    this.m_MainForm.textBoxEOBDPassthruInformation.Text = _selectedPassThruType.ToString();

					    // Manual mode controls apply only to Brinetra and Sindri interfaces that
					    // have no configuration application. Otherwise the vendor tool is used
					    // instead.
					    if( _selectedPassThruType.IsBrinetraVci && string.IsNullOrEmpty(_selectedPassThruType.ConfigAppPath)) 
					    {
                            ShowManualModeControls(true);

						    // Modes without a case here, such as BrinetraWired, leave both radio
						    // buttons as they were.
						    switch (this._mode)
						    {
							    case ConnectionModes.NotInUse:
								    this.m_MainForm.EOBDNotInUseRadio.Checked = true;
								    break;
							    case ConnectionModes.BrinetraBluetoothRadio:
								    this.m_MainForm.EOBDWirelessRadio.Checked = true;
								    break;
						    }
					    }

					    if (_selectedPassThruType != null && _selectedPassThruType.IsSindriVci && string.IsNullOrEmpty(_selectedPassThruType.ConfigAppPath))
					    {

                            ShowManualModeControls(true);
                            //lets see if we can get the current Bluetooth address from the ini file
					        string knownAddress = GetCurrentBluetoothAddressFromIniFile();
                            string knownDescription = GetCurrentDeviceDescriptionFromIniFile();

					        if (!string.IsNullOrEmpty(knownAddress) && !string.IsNullOrEmpty(knownDescription))
					        {
					            // The pair's key is the Bluetooth address and its value is the
					            // description.
					            _selectedDevice = new VCIDeviceDetail(new KeyValuePair<string, string>(knownAddress, knownDescription));
					            _bluetoothAddress = _selectedDevice.BTAddress;
					            // Both base-class address fields are given the stored address, so
					            // they start out equal.
					            _originalBluetoothAddress = _bluetoothAddress;
					            m_MainForm.labelEOBDConfiguredDevice.Text = _selectedDevice.DisplayName;
					        }

                            switch (this._mode)
                            {
                                case ConnectionModes.NotInUse:
                                    m_MainForm.EOBDNotInUseRadio.Checked = true;
                                    break;
                                case ConnectionModes.SindriBluetoothClassic:
                                    this.m_MainForm.EOBDWirelessRadio.Checked = true;
                                    m_MainForm.EOBDBluetoothGroup.Enabled = true;
                                    break;
                            }
                        }

                     

				        if (_selectedPassThruType != null)
				        {
				            // Any interface except IsBrinetraVci ones gets the configuration panel
				            // when it has a config application, whether or not it is IsSindriVci.
				            if (!_selectedPassThruType.IsBrinetraVci && !string.IsNullOrEmpty(_selectedPassThruType.ConfigAppPath))
				            {
				                ShowPassThruConfigurationControls(true);
				            }
				            // IndexOf gives -1 when RegistryKeyName is not among the combo's hive
				            // strings, and SelectedIndex -1 clears the combo selection.
				            m_MainForm.cmbEOBDPassThroughCombo.SelectedIndex =
				                m_MainForm.cmbEOBDPassThroughCombo.Items.IndexOf(_selectedPassThruType.RegistryKeyName);
				        }
				    }
				    catch (Exception ex)
				    {
				        m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("aproblemhasoccured") + "\r\n" +
				                                                   ex.Message;
				    }
                }
                else
                {
                    // Having devices but no selection leaves the manual panel visible but
                    // disabled.
                    ShowManualModeControls(false);
                }
			}
		}

		public override void SaveSettings()
		{
			try
			{
				if (_selectedPassThruType != null)
				{

					if (_selectedPassThruType.IsBrinetraVci || _selectedPassThruType.IsSindriVci)
					{
						if (m_MainForm.EOBDNotInUseRadio.Checked) // radio button state determines whether the VCI is in use, NOT the checkbox.
						{
							// Clearing the selection makes SaveSelectedPassThru store an empty
							// name and SaveMode write nothing, although _mode itself is not reset.
							_selectedPassThruType = null;
						}
						else
						{
                            // Runs only for an interface marked as in use; afterwards the original
                            // address is set to the current one.
                            PairDeviceIfNecessary();
						    _originalBluetoothAddress = _bluetoothAddress;
						}
					}
					else
					{
						// Interfaces other than Brinetra and Sindri have no radio buttons, so only
						// the checkbox can mark them unused.
						if (m_MainForm.chkEOBDPassThruNotInUse.CheckState == CheckState.Checked)
						{
							// If it wasn't an Brinetra or Sindri device, and it has been checked not in use them set the whole to null
							_selectedPassThruType = null;
						}
					}
				}

				// The registry selection is written before the mode. If SaveMode throws, the
				// selection stays saved and PassthruSavedEvent is not raised.
				SaveSelectedPassThru();
				SaveMode();
				if (PassthruSavedEvent != null)
				{
					PassthruSavedEvent(this, new EventArgs());
				}
			}
			catch (Exception ex)
			{
				m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("aproblemhasoccured") + "\r\n" +
				                                               ex.Message;
			}
		}

		/// <summary>
		/// Handles the radio buttons. Choosing "not in use" clears both the mode and the selection,
		/// and either wireless mode turns on the Bluetooth group.
		/// </summary>
		public void SindriPassthruConnectionChanged()
		{
			try
			{
				if (m_MainForm.EOBDNotInUseRadio.Checked)
				{
					_mode = ConnectionModes.NotInUse;
                    m_MainForm.EOBDBluetoothGroup.Enabled = false;
                    _selectedPassThruType = null;
				}
				else
				{
					if (_selectedPassThruType == null)
					{
						// Restores the selection from the combo: the first device whose hive
						// contains the selected text.
						foreach (J2534DeviceInformation detail in _deviceInfo)
						{
							if (m_MainForm.cmbEOBDPassThroughCombo.SelectedItem != null)
							{
								if (detail.RegistryHive.Contains(m_MainForm.cmbEOBDPassThroughCombo.SelectedItem.ToString()))
								{
									_selectedPassThruType = detail;
									break;
								}
							}
						}
					}

					// For an IsBrinetraVci interface with the wireless radio unchecked, _mode
					// keeps its previous value and only the group is disabled.
					if (_selectedPassThruType.IsBrinetraVci)
					{
                        m_MainForm.EOBDBluetoothGroup.Enabled = false;
						if (m_MainForm.EOBDWirelessRadio.Checked)
						{
							_mode = ConnectionModes.BrinetraBluetoothRadio;
                            m_MainForm.EOBDBluetoothGroup.Enabled = true;
                        }

                    }

                    if (_selectedPassThruType.IsSindriVci)
					{
                        m_MainForm.EOBDBluetoothGroup.Enabled = false;
						if (m_MainForm.EOBDWirelessRadio.Checked)
						{
							_mode = ConnectionModes.SindriBluetoothClassic;
                            m_MainForm.EOBDBluetoothGroup.Enabled = true;
                        }
                        
                    }

				}

			}
			catch (Exception ex)
			{
				m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("aproblemhasoccured") + "\r\n" +
				                                               ex.Message;
			}
		}

		/// <summary>
		/// Handles the checkbox for interfaces that have no mode radios. Checking it clears the
		/// selection, and unchecking selects again from the combo.
		/// </summary>
		public void PassthruNotInUseStateChanged()
		{
			if (m_MainForm.chkEOBDPassThruNotInUse.Checked)
			{
				_mode = ConnectionModes.NotInUse;
				_selectedPassThruType = null;
			}
			else
			{
				// Unchecking always sets the Brinetra Bluetooth mode, whatever the interface type.
				// For generic interfaces this only means "in use".
				_mode = ConnectionModes.BrinetraBluetoothRadio;
				if (_selectedPassThruType == null )
				{
					foreach (J2534DeviceInformation detail in _deviceInfo)
					{
						if (m_MainForm.cmbEOBDPassThroughCombo.SelectedItem != null)
						{
							if (detail.RegistryHive.Contains(m_MainForm.cmbEOBDPassThroughCombo.SelectedItem.ToString())
								)
							{
								_selectedPassThruType = detail;
								break;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// A null detail clears _selectedDevice but keeps the last _bluetoothAddress.
		/// </summary>
		public void BluetoothChanged(VCIDeviceDetail deviceDetail)
		{
            _selectedDevice = deviceDetail;

            if (deviceDetail != null) { _bluetoothAddress = deviceDetail.BTAddress; }
		}


		/// <summary>
		/// Maps the combo selection to _selectedPassThruType, sets _mode for it, and then refreshes
		/// the panels.
		/// </summary>
		public void SetSelectedPassThru()
		{

			if (_deviceInfo != null && _deviceInfo.Count > 0)
			{
				try
				{
					foreach (J2534DeviceInformation detail in _deviceInfo)
					{
						if (m_MainForm.cmbEOBDPassThroughCombo.SelectedItem != null)
						{
							// The first device whose hive contains the selected text wins because
							// of the break; with no selected item nothing changes.
							if (detail.RegistryHive.Contains(m_MainForm.cmbEOBDPassThroughCombo.SelectedItem.ToString()))
							{
								_selectedPassThruType = detail;
								if (detail.IsBrinetraVci || detail.IsSindriVci)
								{
									SetConnectionMode();
								}
								else
								{
									// A generic interface's mode only records in use or not in
									// use, taken from the checkbox.
									_mode = m_MainForm.chkEOBDPassThruNotInUse.Checked ? ConnectionModes.NotInUse : ConnectionModes.BrinetraBluetoothRadio;
                                    m_MainForm.EOBDBluetoothGroup.Enabled = false;
                                }

								break;
							}
						}
					}
					SetPassThruConfigurationViewState();

				}
				catch (Exception ex)
				{
					m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("aproblemhasoccured") + "\r\n" +
					                                               ex.Message;
				}
			}
		}

		/// <summary>
		/// Used when the user is not an administrator, since saving writes under HKLM.
		/// </summary>
		private void SetTabInactive()
		{
			m_MainForm.EOBDConnectionGroup.Enabled = false;
			m_MainForm.EOBDPassThruGroup.Enabled = false;
			m_MainForm.EOBDBluetoothGroup.Enabled = false;

		}

        private void UpdateTab()
        {
            if (!IsAdministrator())
            {
                m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("requiresadministrator");
                SetTabInactive();
                return;
            }
            try
            {
                // create drop down button collection
                PopulatePassThruDevices();

                // Runs after PopulatePassThruDevices has set the combo to the stored interface, so
                // it reads back that same choice and refreshes the view.
                SetSelectedPassThru();
            }
            catch (Exception ex)
            {
                m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("aproblemhasoccured") + "\r\n" +
                ex.Message;
            }
        }
        
		/// <summary>
		/// Starts the configuration application only when no process with its name is running. Any
		/// failure shows a generic message without details.
		/// </summary>
		public void LaunchConfigurationTool()
		{

			string procname = _selectedPassThruType != null ? _selectedPassThruType.ConfigAppProcessName : null;
			if (!string.IsNullOrEmpty(procname))
			{

				try
				{
					if (Process.GetProcessesByName(procname).Length == 0)
					{
						Process.Start(_selectedPassThruType.ConfigAppPath);
					}

				}
				catch (Exception)
				{
					m_MainForm.textBoxEOBDPassthruInformation.Text = LanguageManager.Instance.Translator("aproblemhasoccured");
				}
			}
		}

        private void SetConnectionMode()
        {
            // When the Brinetra key is missing, 0 falls through to NotInUse.
            int selectedMode = 0;

            if (_selectedPassThruType.IsBrinetraVci)
            {
                RegistryKey brinetraRegistry = CreateBrinetraDeviceKey(false);
                if (brinetraRegistry != null)
                {
                    // A REG_DWORD value comes back as an int; any other value kind would make this
                    // unboxing cast throw.
                    selectedMode = (int)brinetraRegistry.GetValue("SelectedMode", 0);
                    brinetraRegistry.Close();
                }
                switch (selectedMode)
                {
                    case 1:
                        _mode = ConnectionModes.BrinetraBluetoothRadio;
                        break;
                    case 2:
                        _mode = ConnectionModes.BrinetraWired;
                        break;
                    default:
                        _mode = ConnectionModes.NotInUse;
                        break;
                }
            }

            if(_selectedPassThruType.IsSindriVci)
            {
                if (!File.Exists(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName)))
                {
                    throw new FileNotFoundException(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName) + " : " + LanguageManager.Instance.Translator("configurationfilenotfound"));
                }

                //read the contents of the file into a class
                FileIniDataParser parser = new FileIniDataParser();
                var data = parser.ReadFile(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName));

                int parseResult;
                // When SelectedMode is missing or not numeric, _mode keeps its previous value. For
                // example "16" gives SindriBluetoothClassic and "5" gives NotInUse.
                if (int.TryParse(data["Application"]["SelectedMode"], out parseResult))
                {
                    selectedMode = parseResult;
                    switch (selectedMode)
                    {
                        case 16:
                            _mode = ConnectionModes.SindriBluetoothClassic;
                            break;
                        case 32:
                            _mode = ConnectionModes.SindriCypressUSB;
                            break;
                        default:
                            _mode = ConnectionModes.NotInUse;
                            break;
                    }
                }
            }
        }

		/// <summary>
		/// The throw below is caught by this method's own catch, so a missing file, like any other
		/// error, yields an empty string.
		/// </summary>
		private string GetCurrentBluetoothAddressFromIniFile()
		{
			try
			{
				if (!File.Exists(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName)))
				{
                    throw new FileNotFoundException(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName) + " : " + LanguageManager.Instance.Translator("configurationfilenotfound"));
                }

				//read the contents of the file into a class
				FileIniDataParser parser = new FileIniDataParser();
				var data = parser.ReadFile(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName));

				InTheHand.Net.BluetoothAddress addr;
                // Parsing normalises the address to the library's string format; text that does
                // not parse gives an empty string.
                if (InTheHand.Net.BluetoothAddress.TryParse(data["BTSocketDevice1"]["BTAddress"], out addr))
                {
                    return addr.ToString();
                }
				
                return string.Empty;
                
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

        private string GetCurrentDeviceDescriptionFromIniFile()
        {
            string deviceDescription = string.Empty;
            try
            {
                if (!File.Exists(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName)))
                {
                    throw new FileNotFoundException(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName) + " : " + LanguageManager.Instance.Translator("configurationfilenotfound"));
                }

                //read the contents of the file into a class
                FileIniDataParser parser = new FileIniDataParser();
                var data = parser.ReadFile(Path.Combine(Path.GetDirectoryName(_selectedPassThruType.FunctionLib), SindriIniFileName));
     
                // Returns the raw entry, and the caller treats null or empty as "no stored
                // device".
                return data["BTSocketDevice1"]["DeviceDescription"];

            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
