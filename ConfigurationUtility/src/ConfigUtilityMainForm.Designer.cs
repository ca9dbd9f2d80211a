using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace ConfigurationUtility
{
    partial class ConfigUtilityMainForm
    {
        private void CDSS6ScanWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
            MainformSave.Enabled = true;
            MainformExit.Enabled = true;
            lblCDSS6BTScanStatus.Text = "";
            List<KeyValuePair<string, string>> cdss6Devices = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> endpointDevices = new List<KeyValuePair<string, string>>();

            if (e.Result is List<KeyValuePair<string, string>> list)
            {
                if (list.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in list)
                    {
                        if (item.Value.ToLower().Contains("cdss6"))
                        {
                            cdss6Devices.Add(item);
                        }

                        if (item.Value.ToLower().Contains("endpoint"))
                        {
                            endpointDevices.Add(item);
                        }
                    }

                    if (cdss6Devices.Count > 0)
                    {
                        if (cdss6Devices.Count == 1)
                        {
                            Cdss6BluetoothAddress.Text = cdss6Devices[0].Key;
                            _cdss6.BluetoothChanged();
                            lblCDSS6BTScanStatus.Text = LanguageManager.Instance.Translator("found") + ": " + cdss6Devices[0].Key;
                        }
                        else
                        {
                            //populate selection list -> one must be chosen by user
                            foreach (KeyValuePair<string, string> item in cdss6Devices)
                            {
                                listViewCDSS6.Items.Add(item.Key + @": " + item.Value);
                            }
                            lblCDSS6BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired");
                            listViewCDSS6.Visible = true;
                        }
                    }
                    else if (endpointDevices.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in endpointDevices)
                        {
                            listViewCDSS6.Items.Add(item.Key + @": " + item.Value);
                        }
                        lblCDSS6BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired") + Environment.NewLine + LanguageManager.Instance.Translator("pleaseconfirmthecodeiscorrect");
                        listViewCDSS6.Visible = true;
                    }
                    else
                    {
                        lblCDSS6BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                    }
                }
                else
                {
                    lblCDSS6BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                }
            }
            else
            {
                lblCDSS6BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
            }
        }

        private void listViewCDSS6_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Cdss6BluetoothAddress.Text = e.Item.Text.Trim().Substring(0, 12);
            _cdss6.BluetoothChanged();
            listViewCDSS6.Visible = false;
            lblCDSS6BTScanStatus.Text = "";
        }

        private void btnCDSS4BTDeviceScan_MouseUp(object sender, MouseEventArgs e)
        {
            listViewCDSS4.Items.Clear();
            listViewCDSS4.Visible = false;

            BackgroundWorker btDeviceScanWorker = new BackgroundWorker();
            btDeviceScanWorker.DoWork += BluetoothScanWorker_DoWork;
            btDeviceScanWorker.RunWorkerCompleted += CDSS4ScanWorker_RunWorkerCompleted;
            lblCDSS4BTScanStatus.Text = LanguageManager.Instance.Translator("detectingbluetoothunits");
            MainformSave.Enabled = false;
            MainformExit.Enabled = false;
            Cursor = Cursors.WaitCursor;
            btDeviceScanWorker.RunWorkerAsync(argument: new List<string>() {"cdss4", "endpoint"});
        }

        private void CDSS4ScanWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
            MainformSave.Enabled = true;
            MainformExit.Enabled = true;
            lblCDSS4BTScanStatus.Text = "";
            List<KeyValuePair<string, string>> cdss4Devices = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> endpointDevices = new List<KeyValuePair<string, string>>();

            if (e.Result is List<KeyValuePair<string, string>> list)
            {
                if (list.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in list)
                    {
                        if (item.Value.ToLower().Contains("cdss4"))
                        {
                            cdss4Devices.Add(item);
                        }

                        if (item.Value.ToLower().Contains("endpoint"))
                        {
                            endpointDevices.Add(item);
                        }
                    }

                    if (cdss4Devices.Count > 0)
                    {
                        if (cdss4Devices.Count == 1)
                        {
                            Cdss4BluetoothAddress.Text = cdss4Devices[0].Key;
                            _cdss4.BluetoothChanged();
                            lblCDSS4BTScanStatus.Text = LanguageManager.Instance.Translator("found") + ": " + cdss4Devices[0].Key;
                        }
                        else
                        {
                            //populate selection list -> one must be chosen by user
                            foreach (KeyValuePair<string, string> item in cdss4Devices)
                            {
                                listViewCDSS4.Items.Add(item.Key + @": " + item.Value);
                            }
                            lblCDSS4BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired");
                            listViewCDSS4.Visible = true;
                        }
                    }
                    else if (endpointDevices.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in endpointDevices)
                        {
                            listViewCDSS4.Items.Add(item.Key + @": " + item.Value);
                        }
                        lblCDSS4BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired") + Environment.NewLine + LanguageManager.Instance.Translator("pleaseconfirmthecodeiscorrect");
                        listViewCDSS4.Visible = true;
                    }
                    else
                    {
                        lblCDSS4BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                    }
                }
                else
                {
                    lblCDSS4BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                }
            }
            else
            {
                lblCDSS4BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
            }
        }

        private void listViewCDSS4_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Cdss4BluetoothAddress.Text = e.Item.Text.Trim().Substring(0, 12);
            _cdss4.BluetoothChanged();
            listViewCDSS4.Visible = false;
            lblCDSS4BTScanStatus.Text = "";
        }

        private void btnCDSS10BTDeviceScan_MouseUp(object sender, MouseEventArgs e)
        {
            listViewCDSS10.Items.Clear();
            listViewCDSS10.Visible = false;

            BackgroundWorker btDeviceScanWorker = new BackgroundWorker();
            btDeviceScanWorker.DoWork += BluetoothScanWorker_DoWork;
            btDeviceScanWorker.RunWorkerCompleted += CDSS10ScanWorker_RunWorkerCompleted;
            lblCDSS10BTScanStatus.Text = LanguageManager.Instance.Translator("detectingbluetoothunits");
            MainformSave.Enabled = false;
            MainformExit.Enabled = false;
            Cursor = Cursors.WaitCursor;
            btDeviceScanWorker.RunWorkerAsync(argument: new List<string>() {"cdss10", "endpoint"});
        }

        private void CDSS10ScanWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            MainformSave.Enabled = true;
            MainformExit.Enabled = true;
            lblCDSS10BTScanStatus.Text = "";
            List<KeyValuePair<string, string>> cdss10Devices = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> endpointDevices = new List<KeyValuePair<string, string>>();

            if (e.Result is List<KeyValuePair<string, string>> list)
            {
                if (list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        if (item.Value.ToLower().Contains("cdss10"))
                        {
                            cdss10Devices.Add(item);
                        }

                        if (item.Value.ToLower().Contains("endpoint"))
                        {
                            endpointDevices.Add(item);

                        }
                    }

                    if (cdss10Devices.Count > 0)
                    {
                        if (cdss10Devices.Count == 1)
                        {
                            Cdss10BluetoothAddress.Text = cdss10Devices[0].Key;
                            _cdss10.BluetoothChanged();
                            lblCDSS10BTScanStatus.Text = LanguageManager.Instance.Translator("found") + ": " + cdss10Devices[0].Key;
                        }
                        else
                        {
                            foreach (KeyValuePair<string, string> item in cdss10Devices)
                            {
                                listViewCDSS10.Items.Add(item.Key + @": " + item.Value);
                            }

                            lblCDSS10BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired");
                            listViewCDSS10.Visible = true;
                        }
                    }
                    else if (endpointDevices.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in endpointDevices)
                        {
                            listViewCDSS10.Items.Add(item.Key + @": " + item.Value);
                        }

                        lblCDSS10BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired") + Environment.NewLine + LanguageManager.Instance.Translator("pleaseconfirmthecodeiscorrect");
                        listViewCDSS10.Visible = true;
                    }
                    else
                    {
                        lblCDSS10BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                    }
                }
                else
                {
                    lblCDSS10BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                }
            }
            else
            {
                lblCDSS10BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
            }
        }

        private void listViewCDSS10_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Cdss10BluetoothAddress.Text = e.Item.Text.Trim().Substring(0, 12);
            _cdss10.BluetoothChanged();
            listViewCDSS10.Visible = false;
            lblCDSS10BTScanStatus.Text = "";
        }

        private void btnDX21111BTDeviceScan_MouseUp(object sender, MouseEventArgs e)
        {
            listViewDX21111.Items.Clear();
            listViewDX21111.Visible = false;

            BackgroundWorker btDeviceScanWorker = new BackgroundWorker();
            btDeviceScanWorker.DoWork += BluetoothScanWorker_DoWork;
            btDeviceScanWorker.RunWorkerCompleted += DX21111ScanWorker_RunWorkerCompleted;
            lblDX21111BTScanStatus.Text = LanguageManager.Instance.Translator("detectingbluetoothunits");
            MainformSave.Enabled = false;
            MainformExit.Enabled = false;
            Cursor = Cursors.WaitCursor;
            btDeviceScanWorker.RunWorkerAsync(argument: new List<string>() {"dx211-11", "dx.211-11", "endpoint"});
        }

        private void DX21111ScanWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            MainformSave.Enabled = true;
            MainformExit.Enabled = true;
            lblDX21111BTScanStatus.Text = "";
            List<KeyValuePair<string, string>> dx21111Devices = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> endpointDevices = new List<KeyValuePair<string, string>>();

            if (e.Result is List<KeyValuePair<string, string>> list)
            {
                if (list.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in list)
                    {
                        if (item.Value.ToLower().Contains("dx211-11") || item.Value.ToLower().Contains("dx.211-11"))
                        {
                            dx21111Devices.Add(item);
                        }

                        if (item.Value.ToLower().Contains("endpoint"))
                        {
                            endpointDevices.Add(item);

                        }
                    }

                    if (dx21111Devices.Count > 0)
                    {
                        if (dx21111Devices.Count == 1)
                        {
                            Dx211_11BluetoothAddress.Text = dx21111Devices[0].Key;
                            _dx211_11.BluetoothChanged();
                            lblDX21111BTScanStatus.Text = LanguageManager.Instance.Translator("found") + ": " + dx21111Devices[0].Key;
                        }
                        else
                        {
                            foreach (KeyValuePair<string, string> item in dx21111Devices)
                            {
                                listViewDX21111.Items.Add(item.Key + @": " + item.Value);
                            }

                            lblDX21111BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired");
                            listViewDX21111.Visible = true;
                        }
                    }
                    else if (endpointDevices.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in endpointDevices)
                        {
                            listViewDX21111.Items.Add(item.Key + @": " + item.Value);
                        }
                        lblDX21111BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired") + Environment.NewLine + LanguageManager.Instance.Translator("pleaseconfirmthecodeiscorrect");
                        listViewDX21111.Visible = true;
                    }
                    else
                    {
                        lblDX21111BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                    }
                }
                else
                {
                    lblDX21111BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                }
            }
            else
            {
                lblDX21111BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
            }
        }

        private void listViewDX21111_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Dx211_11BluetoothAddress.Text = e.Item.Text.Trim().Substring(0, 12);
            _dx211_11.BluetoothChanged();
            listViewDX21111.Visible = false;
            lblDX21111BTScanStatus.Text = "";
        }

        private void btnDX21113BTDeviceScan_MouseUp(object sender, MouseEventArgs e)
        {
            listViewDX21113.Items.Clear();
            listViewDX21113.Visible = false;
            listViewDX21113.Visible = false;

            BackgroundWorker btDeviceScanWorker = new BackgroundWorker();
            btDeviceScanWorker.DoWork += BluetoothScanWorker_DoWork;
            btDeviceScanWorker.RunWorkerCompleted += DX21113ScanWorker_RunWorkerCompleted;
            lblDX21113BTScanStatus.Text = LanguageManager.Instance.Translator("detectingbluetoothunits");
            MainformSave.Enabled = false;
            MainformExit.Enabled = false;
            Cursor = Cursors.WaitCursor;
            btDeviceScanWorker.RunWorkerAsync(argument: new List<string>() {"dx211-13","dx.211-13", "endpoint"});
        }

        private void DX21113ScanWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            MainformSave.Enabled = true;
            MainformExit.Enabled = true;
            lblDX21113BTScanStatus.Text = "";
            listViewDX21113.Items.Clear();
            List<KeyValuePair<string, string>> dx21113Devices = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> endpointDevices = new List<KeyValuePair<string, string>>();

            if (e.Result is List<KeyValuePair<string, string>> list)
            {
                if (list.Count > 0)
                {
                    foreach (var item in list)
                    {
                        if (item.Value.ToLower().Contains("dx211-13") || item.Value.ToLower().Contains("dx.211-13"))
                        {
                            dx21113Devices.Add(item);
                        }

                        if (item.Value.ToLower().Contains("endpoint"))
                        {
                            endpointDevices.Add(item);

                        }
                    }

                    if (dx21113Devices.Count > 0)
                    {
                        if (dx21113Devices.Count == 1)
                        {
                            Dx211_13BluetoothAddress.Text = dx21113Devices[0].Key;
                            _dx211_13.BluetoothChanged();
                            lblDX21113BTScanStatus.Text = LanguageManager.Instance.Translator("found") + ": " + dx21113Devices[0].Key;
                        }
                        else
                        {
                            foreach (KeyValuePair<string, string> item in dx21113Devices)
                            {
                                listViewDX21113.Items.Add(item.Key + @": " + item.Value);
                            }

                            lblDX21113BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired");
                            listViewDX21113.Visible = true;
                        }
                    }
                    else if (endpointDevices.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in endpointDevices)
                        {
                            listViewDX21113.Items.Add(item.Key + @": " + item.Value);
                        }

                        lblDX21113BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired") + Environment.NewLine + LanguageManager.Instance.Translator("pleaseconfirmthecodeiscorrect");
                        listViewDX21113.Visible = true;
                    }
                    else
                    {
                        lblDX21113BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                    }
                }
                else
                {
                    lblDX21113BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                }
            }
            else
            {
                lblDX21113BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
            }
        }

        private void listViewDX21113_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Dx211_13BluetoothAddress.Text = e.Item.Text.Trim().Substring(0, 12);
            _dx211_13.BluetoothChanged();
            listViewDX21113.Visible = false;
            lblDX21113BTScanStatus.Text = "";
        }

        private void btnDX260BTDeviceScan_MouseUp(object sender, MouseEventArgs e)
        {
            listViewDX260.Items.Clear();
            listViewDX260.Visible = false;

            BackgroundWorker btDeviceScanWorker = new BackgroundWorker();
            btDeviceScanWorker.DoWork += BluetoothScanWorker_DoWork;
            btDeviceScanWorker.RunWorkerCompleted += Dx260ScanWorker_RunWorkerCompleted;
            lblDX260BTScanStatus.Text = LanguageManager.Instance.Translator("detectingbluetoothunits");
            MainformSave.Enabled = false;
            MainformExit.Enabled = false;
            Cursor = Cursors.WaitCursor;
            btDeviceScanWorker.RunWorkerAsync(argument: new List<string>() {"dx260", "endpoint"});
        }

        private void Dx260ScanWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            MainformSave.Enabled = true;
            MainformExit.Enabled = true;
            lblDX260BTScanStatus.Text = "";
            List<KeyValuePair<string, string>> dx260Devices = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> endpointDevices = new List<KeyValuePair<string, string>>();

            if (e.Result is List<KeyValuePair<string, string>> list)
            {
                if (list.Count > 0)
                {
                    foreach (KeyValuePair<string, string> item in list)
                    {
                        if (item.Value.ToLower().Contains("dx260"))
                        {
                            dx260Devices.Add(item);
                        }

                        if (item.Value.ToLower().Contains("endpoint"))
                        {
                            endpointDevices.Add(item);

                        }
                    }


                    if (dx260Devices.Count > 0)
                    {
                        if (dx260Devices.Count == 1)
                        {
                            Dx260BluetoothAddress.Text = dx260Devices[0].Key;
                            _dx260.BluetoothChanged();
                            lblDX260BTScanStatus.Text = LanguageManager.Instance.Translator("found") + ": " + dx260Devices[0].Key;
                        }
                        else
                        {
                            foreach (KeyValuePair<string, string> item in dx260Devices)
                            {
                                listViewDX260.Items.Add(item.Key + @": " + item.Value);
                            }

                            lblDX260BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired");
                            listViewDX260.Visible = true;
                        }
                    }
                    else if (endpointDevices.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> item in endpointDevices)
                        {
                            listViewDX260.Items.Add(item.Key + @": " + item.Value);
                        }

                        lblDX260BTScanStatus.Text = LanguageManager.Instance.Translator("selectionrequired") + Environment.NewLine + LanguageManager.Instance.Translator("pleaseconfirmthecodeiscorrect");
                        listViewDX260.Visible = true;
                    }
                    else
                    {
                        lblDX260BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                    }
                }
                else
                {
                    lblDX260BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
                }
            }
            else
            {
                lblDX260BTScanStatus.Text = LanguageManager.Instance.Translator("notfound");
            }
        }

        private void listViewDX260_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            Dx260BluetoothAddress.Text = e.Item.Text.Trim().Substring(0, 12);
            _dx260.BluetoothChanged();
            listViewDX260.Visible = false;
            lblDX260BTScanStatus.Text = "";
        }

        private void BluetoothScanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BluetoothRadio local = BluetoothRadio.Default;

                if (local != null)
                {
                    RadioMode oldMode = local.Mode;
                    local.Mode = RadioMode.Connectable;
                    List<string> deviceFilter = e.Argument as List<string>;
                    IReadOnlyCollection<BluetoothDeviceInfo> devicesFound = new BluetoothClient().DiscoverDevices();

                    List<KeyValuePair<string, string>> allDevices = new List<KeyValuePair<string, string>>();
                    foreach (BluetoothDeviceInfo device in devicesFound)
                    {
                        for (int attempts = 0; attempts <= 10; attempts++)
                        {
                            if (String.IsNullOrEmpty(device.DeviceName) || string.CompareOrdinal(device.DeviceAddress.ToString(), device.DeviceName.Replace(@":", "")) == 0)
                            {
                                Thread.Sleep(500);
                                device.Refresh();
                                continue;
                            }
                            break;
                        }

                        if (deviceFilter == null || deviceFilter.Exists(x => device.DeviceName.ToLowerInvariant().Contains(x)))
                        {
                            allDevices.Add(new KeyValuePair<string, string>(device.DeviceAddress.ToString(), device.DeviceName));
                        }
                    }

                    local.Mode = oldMode;
                    e.Result = allDevices;
                }
            }
            catch (Exception)
            { 
                // ignored
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
