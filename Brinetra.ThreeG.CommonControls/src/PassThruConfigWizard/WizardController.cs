/*
 * Drives the pass-through configuration wizard as a graph of page transitions. The constructor
 * builds one view per page name, registers each with the wizard, and then wires ChangePage
 * delegates that say, for each page, where Next and Back lead and what runs when the page reports
 * its details entered. The main menu is the entry point. It branches into a peer-to-peer flow, an
 * advanced VCI flow or an IP-change flow, and the last two share the getting and setting pages.
 * VCI settings are read lazily from the device into Data, and SaveData writes them back under the
 * same lock.
 */
using Krypton.Toolkit;
using Brinetra.ThreeG.CommonControls.PassThruConfigWizard.Views;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.DataTypes.WiPort;
using Brinetra.ThreeG.Runtime.CommsFramework.Extended.Hardware.J2534.Brinetra.PassThru;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace Brinetra.ThreeG.CommonControls.PassThruConfigWizard
{
    /// <summary>
    /// The controller holds no page navigation state of its own; the current page, the Next, Back
    /// and details-entered handlers and the move flags all live in the wizard it wraps.
    /// </summary>
    internal class WizardController
    {
        #region Private class members
        /// <summary>
        /// Built once in the constructor; the navigation delegates look pages up here each time
        /// they run, so every PageNames value they use must be present.
        /// </summary>
        private Dictionary<PageNames, PageView> _pages;
        private Wizard _wizard;

        // This controller needs to use the WiPort api to get the data for the wiport
        private IWiPortConfig _data;
        /// <summary>
        /// Serialises reading and writing of the VCI configuration through DeviceHandler.
        /// </summary>
        private object __lock_data__ = new object();
        private string _nic;

        private ChangePage _startWizard;

        private string _dataFilePath;


        #endregion

        #region Constructor

        /// <summary>
        /// _pages must be filled before SetupWizard, because the pages are constructed with this
        /// controller and registered with the wizard before any navigation is wired.
        /// </summary>
        internal WizardController(Wizard wizard)
        {
            _wizard = wizard;
            _pages = SetUpPagesDictionary();
            SetupWizard();
        }

        #endregion

        #region Public properties

        public ChangePage StartWizard
        {
            get { return _startWizard; }
            private set { _startWizard = value; }
        }

        /// <summary>
        /// The path of the file to store the updated SSID of the wiport.
        /// (So our FDR application can pick it up)
        /// </summary>
        public string DataFilePath
        {
            get { return _dataFilePath; }
            set { _dataFilePath = value; }
        }

        #endregion

        #region Private accessors

        // The data that we are updating
        internal IWiPortConfig Data
        {
            get
            {
                // The getter loads on first use and ignores the returned Error, so _data can
                // remain null after a failed load, and the next read tries again.
                if (_data == null)
                {
                    LoadData();
                }

                return _data;
            }
            set 
            {
                _data = value;

            }
        }

        // The computers network interface that we are modifying
        internal string NetworkInterfaceName
        {
            get
            {
                return _nic;
            }
            set
            {
                _nic = value;
            }
        }

        internal bool CanMoveNext
        {
            get { return _wizard.CanMoveNext; }
            set { _wizard.CanMoveNext = value; }
        }

        internal bool CanMoveBack
        {
            get { return _wizard.CanMoveBack; }
            set { _wizard.CanMoveBack = value; }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Reads the configuration straight into _data and returns the device error to the caller;
        /// the wait cursor is shown for the duration.
        /// </summary>
        internal Error LoadData()
        {
            Error error = null;

            _wizard.ShowWaitCursor(true);

            lock (__lock_data__)
            {
                using (DeviceHandler dh = new DeviceHandler())
                {
                    error = dh.GetWiPortConfig(out _data); 
                }
            }

            _wizard.ShowWaitCursor(false);
            return error;
        }

        /// <summary>
        /// Data is read inside the lock, which may trigger LoadData and take the same lock again;
        /// C# locks are re-entrant on one thread, so this does not deadlock.
        /// </summary>
        internal void SaveData()
        {
            _wizard.ShowWaitCursor(true);
            lock (__lock_data__)
            {
                if(Data != null)
                {
                    using (DeviceHandler dh = new DeviceHandler())
                    {
                        dh.SetWiPortConfig(Data);                    
                    }
                }
            }

            // Save the SSID to a file so our FDR application can pick it up.
            if (!string.IsNullOrEmpty(_dataFilePath))
            {
                // The SSID is written only after the device write, and only when a path has been
                // set.
                System.IO.File.WriteAllText(_dataFilePath, Data.SSID);
            }

            _wizard.ShowWaitCursor(false);
        }

        internal void ShowWaitCursor(bool wait)
        {
            _wizard.ShowWaitCursor(wait);
        }

        internal void CloseWizard()
        {
            _wizard.Close();
        }

        #endregion

        #region Private Methods
        private void SetupWizard()
        {
            // All delegates start as null locals so the lambdas below can refer to one another;
            // each lambda captures the variable, so it sees the value assigned later by the time
            // it runs.
            ChangePage ShowMainMenu = null;
            ChangePage SenarioChosen = null;
            ChangePage GetVciDetails = null;
            ChangePage SetVciDetails = null;

            ChangePage StartPeerToPeerConfiguration = null;
            ChangePage ShowSelectNetworkInterface = null;
            ChangePage ShowNetworkInterfaceDetails = null;
            ChangePage ShowNewNetworkInterfaceDetails = null;
            ChangePage ShowFinishedPeerToPeer = null;

            ChangePage StartAdvancedVciConfiguration = null;
            ChangePage ShowVciNetworkSettings = null;
            ChangePage ShowVciSecuritySettings = null;
            ChangePage ShowVciWirelessSettings = null;
            ChangePage ShowFinishedAdvancedVciConfig = null;

            ChangePage StartChangeIPAddress = null;
            ChangePage ShowVciIPAddress = null;
            ChangePage ShowFinishedChangeIPAddress = null;

            ShowMainMenu = () =>
            {
                // The main menu is the only first page, and Back closes the wizard. Next defaults
                // to the peer-to-peer flow until SenarioChosen redirects it.
                ShowPage(PageNames.MainMenu, StartPeerToPeerConfiguration, CloseWizard, SenarioChosen, true, false);
            };

            // Runs when the main menu reports a choice, and only redirects Next. The LocalNetwork
            // option goes to the advanced flow, and the ChangeIP option goes to the IP change
            // flow.
            SenarioChosen = () =>
            {
                MainMenu mainMenu = (MainMenu)_pages[PageNames.MainMenu];

                // There is no default case, so an option other than these three leaves Next at the
                // peer-to-peer start set by ShowMainMenu.
                switch (mainMenu.SelectetedOption)
                {
                    case MainMenu.Senarios.PeerToPeer:
                        _wizard.SetMoveNext(StartPeerToPeerConfiguration);
                        break;

                    case MainMenu.Senarios.LocalNetwork:
                        _wizard.SetMoveNext(StartAdvancedVciConfiguration);
                        break;

                    case MainMenu.Senarios.ChangeIP:
                        _wizard.SetMoveNext(StartChangeIPAddress); 
                        break;
                }
            };


            //Peer to peer setting (configurer a acl as the client
            StartPeerToPeerConfiguration = () =>
                {
                    ShowPage(PageNames.PeerToPeerWelcome, ShowSelectNetworkInterface, ShowMainMenu, null, false, false);
                };

            ShowSelectNetworkInterface = () =>
                {
                    // The four-argument overload leaves the first and last flags as the previous
                    // page set them. Next stays unset until the page reports its details.
                    ShowPage(PageNames.SelectNetworkInterface, null, StartPeerToPeerConfiguration, () =>
                    {
                        _wizard.SetMoveNext(ShowNetworkInterfaceDetails);
                    });
                };

            ShowNetworkInterfaceDetails = () =>
                {
                    // Both Next and Back are null here, so the user cannot leave this page until
                    // its details-entered handler supplies them.
                    ShowPage(PageNames.NetworkInterfaceDetails, null, null, () =>
            {
                _wizard.SetMoveNext(ShowNewNetworkInterfaceDetails);
                _wizard.SetMoveBack(ShowSelectNetworkInterface);
            });
                };

            ShowNewNetworkInterfaceDetails = () =>
                {
                    ShowPage(PageNames.NewNetworkInterfaceDetails, ShowFinishedPeerToPeer, ShowNetworkInterfaceDetails,
                        () => { _wizard.SetMoveNext(ShowFinishedPeerToPeer); }, false, false);
                };

            ShowFinishedPeerToPeer = () =>
                {
                    ShowPage(PageNames.PeerToPeerFinished, CloseWizard, ShowNewNetworkInterfaceDetails, null, false, true);
                };


            // Change IP Address of the VCI
            StartChangeIPAddress = () =>
                {
                    // GetVciDetails and SetVciDetails are reassigned each time a flow starts, so
                    // the shared getting and setting pages continue into the flow that began most
                    // recently. Here that is the IP page and then the IP finish page. Their
                    // handlers call the next page directly rather than waiting for Next.
                    GetVciDetails = () => { ShowPage(PageNames.GettingVciDetails, null, null, () => { ShowVciIPAddress(); }); };
                    SetVciDetails = () => { ShowPage(PageNames.SettingVciDetails, null, null, () => { ShowFinishedChangeIPAddress(); }); };
                    ShowPage(PageNames.ChangeIPAddressWelcome, GetVciDetails, ShowMainMenu, null, false, false);
                };

            ShowVciIPAddress = () =>
                {
                    // This reuses the VciNetworkSettings page also used by the advanced flow; only
                    // the delegates differ.
                    ShowPage(PageNames.VciNetworkSettings, SetVciDetails, StartChangeIPAddress, 
                        () => { _wizard.SetMoveNext(SetVciDetails); }, false, false);
                };

            ShowFinishedChangeIPAddress = () =>
            {
                ShowPage(PageNames.ChangeIPAddressFinished, CloseWizard, ShowVciIPAddress, null, false, true);
            };

            // Setup a J2534 PassThru Interface
            StartAdvancedVciConfiguration = () =>
                {
                    // Same shared pages as the IP flow, but now the getting page leads into
                    // network settings and the setting page leads into the advanced finish page.
                    GetVciDetails = () => { ShowPage(PageNames.GettingVciDetails, null, null, () => { ShowVciNetworkSettings(); }); };
                    SetVciDetails = () => { ShowPage(PageNames.SettingVciDetails, null, null, () => { ShowFinishedAdvancedVciConfig(); }); };
                    ShowPage(PageNames.AdvancedVciConfigWelcome, GetVciDetails, ShowMainMenu, null, false, false);
                };

            ShowVciNetworkSettings = () =>
                {
                    ShowPage(PageNames.VciNetworkSettings, ShowVciWirelessSettings, StartAdvancedVciConfiguration,
                        () => { _wizard.SetMoveNext(ShowVciWirelessSettings); });
                };

            ShowVciWirelessSettings = () =>
                {
                    ShowPage(PageNames.VciWirelessSettings, null, ShowVciNetworkSettings, () =>
                        {
                            // Security settings are shown only when a security type is chosen. For
                            // example, with None the wireless page goes straight to SetVciDetails
                            // and the device write.
                            if (Data.SecurityType != NetworkSecurtyTypes.None)
                            {
                                _wizard.SetMoveNext(ShowVciSecuritySettings);
                            }
                            else
                            {
                                _wizard.SetMoveNext(SetVciDetails);
                            }
                        }, false, false);
                };

            ShowVciSecuritySettings = () =>
                {
                    ShowPage(PageNames.VciSecuritySettings, SetVciDetails, ShowVciWirelessSettings, 
                        () => { _wizard.SetMoveNext(SetVciDetails); }, false, false);
                };

            ShowFinishedAdvancedVciConfig = () =>
            {
                ShowPage(PageNames.AdvancedVciConfigFinish, CloseWizard, 
                    () => { 
                        // Back from the finish page repeats the choice made on the wireless page,
                        // so it returns to whichever page came before SetVciDetails.
                        if (Data.SecurityType != NetworkSecurtyTypes.None) 
                        {
                            ShowVciSecuritySettings(); 
                        }
                        else
                        {
                            ShowVciWirelessSettings();
                        }
                    }, null, false, true);
            };

            // StartWizard is how the owner begins navigation; nothing is shown until it is
            // invoked.
            StartWizard = ShowMainMenu;
            
        }


        /// <summary>
        /// Show the requested page with first/last flags and set the next, back and detailsEntered
        /// WindowsEvent Handlers for the event raised by the view
        /// </summary>
        /// <param name="pageName"></param>
        private void ShowPage(PageNames pageName, ChangePage next, ChangePage back, ChangePage decider, bool firstPage, bool lastPage)
        {
            // The flags are set before the page change, so the page is shown with its own first
            // and last state.
            _wizard.FirstPage(firstPage);
            _wizard.LastPage(lastPage);

            ShowPage(pageName, next, back, decider);
        }

        /// <summary>
        /// The Next, Back and details-entered handlers are all replaced before the view changes. A
        /// null clears a handler left over from the previous page.
        /// </summary>
        private void ShowPage(PageNames pageName, ChangePage next, ChangePage back, ChangePage decider)
        {
            PageView pageView = _pages[pageName];

            _wizard.SetMoveBack(back);
            _wizard.SetMoveNext(next);
            _wizard.SetDetailsEntered(decider);

            _wizard.ChangePageView(pageView);

            
        }

        private Dictionary<PageNames, PageView> SetUpPagesDictionary()
        {

            // Dictionary.Add throws on a repeated key, so each page name can appear only once.
            // Every entry gets its own view instance.
            Dictionary<PageNames, PageView> list = new Dictionary<PageNames, PageView>();

            // The main menu
            list.Add(PageNames.MainMenu, new MainMenu(this));

            // getting current vci settings
            list.Add(PageNames.GettingVciDetails, new GettingVciDetails(this));

            // setting vci settings
            list.Add(PageNames.SettingVciDetails, new SettingVciDetails(this));

            // Peer To Peer
            list.Add(PageNames.PeerToPeerWelcome, new PeerToPeerWelcome(this));
            list.Add(PageNames.NetworkInterfaceDetails, new NetworkInterfaceDetails(this));
            list.Add(PageNames.SelectNetworkInterface, new SelectNetworkInterface(this));
            list.Add(PageNames.NewNetworkInterfaceDetails, new NewNetworkInterfaceDetails(this));
            list.Add(PageNames.PeerToPeerFinished, new PeerToPeerFinished(this));

            // Change IP Configuration
            list.Add(PageNames.ChangeIPAddressWelcome, new ChangeIPAddressWelcome(this));
            list.Add(PageNames.ChangeIPAddressFinished, new ChangeIPAddressFinished(this));

            // Advanced Configuration 
            list.Add(PageNames.AdvancedVciConfigWelcome, new AdvancedVciConfigWelcome(this));
            list.Add(PageNames.VciNetworkSettings, new VciNetworkSettings(this));
            list.Add(PageNames.VciWirelessSettings, new VciWirelessSettings(this));
            list.Add(PageNames.VciSecuritySettings, new VciSecuritySettings(this));
            list.Add(PageNames.AdvancedVciConfigFinish, new AdvancedVciConfigFinished(this));

            // register the text controls with the controller
            // That's it for the text box controls. they will be sorted out in the wizard's textbox changed event
            foreach (PageView page in list.Values)
            {
                // Every page, not only those with text boxes, is registered with the wizard's
                // text-required handling.
                _wizard.RegisterTextRequired(page);
            }

            return list;
        }

        /// <summary>
        /// Marks the wizard as completed or cancelled before closing it, so the wizard records the
        /// outcome before it goes away.
        /// </summary>
        private void WizardComplete()
        {
            _wizard.Complete();
            CloseWizard();
        }

        private void CancelWizard()
        {
            _wizard.Cancel();
            CloseWizard();
        }

        #endregion
    }
}
