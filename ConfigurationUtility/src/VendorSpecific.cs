/*
 * Holds one shared object that reads the brand name from the registry and keeps fixed tables of
 * each brand's device display names, plus lists of brands for which a tab is hidden. Instance
 * builds it on first access: it reads the brand, creates the empty tables, then fills them before
 * returning it. GetVendorText looks a device code up under the stored brand. Each Hide method
 * instead checks whatever brand string the caller passes against one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace ConfigurationUtility
{
    public class VendorSpecific
    {
        /// <summary>
        /// Maps a lowercase brand name to its device-name table. "continental" and "quarirex" share
        /// one table object, so an entry added to it shows under both brands.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> vendordictionary = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Per-brand tables that map a lowercase device code to its display text. Instance must
        /// create them before loadVendorPartNumbers adds to them, or the first Add would throw
        /// NullReferenceException.
        /// </summary>
        private Dictionary<string, string> vendoralrilin;
            private Dictionary<string, string> vendorcontinental;
            private Dictionary<string, string> vendordefault;
            private Dictionary<string, string> vendorelbenor;
            private Dictionary<string, string> vendorSymeria;

        /// <summary>
        /// Stored trimmed and lowercase so it matches the dictionary keys, and GetVendorText may
        /// overwrite an empty value with "elbenor".
        /// </summary>
        private string vendor; // Gets filled in runtime based on registry key 'vendorname'

        /// <summary>
        /// Null until the first read of Instance, which then builds and fills it.
        /// </summary>
        private static VendorSpecific instance;

        /// <summary>
        /// Each hide list holds lowercase brand names, and List.Contains compares them
        /// case-sensitively.
        /// </summary>
        private List<string> hidedmmtabvendorlist = new List<string>();

        private List<string> hidecdss4tabvendorlist = new List<string>();

        private List<string> hidehlatabvendorlist = new List<string>();

        private List<string> hidecdss1tabvendorlist = new List<string>();

        private List<string> hidecdss10tabvendorlist = new List<string>();

        private List<string> hidedx21113tabvendorlist = new List<string>();

        private List<string> hidesmartcardtabvendorlist = new List<string>();
        private List<string> hidelegacy297tabvendorlist = new List<string>();

        /// <summary>
        /// Private, so every object comes from Instance, which does the loading the constructor
        /// skips.
        /// </summary>
        private VendorSpecific()
        {
        }

        public static VendorSpecific Instance
        {
            get
            {
                // The brand is read before the tables are built and filled, and vendordictionary
                // is created anew here, replacing the one from the field initializer.
                if (instance == null)
                {
                    instance = new VendorSpecific();
                    instance.vendor = instance.GetVendorName();
                    instance.vendorelbenor = new Dictionary<string, string>();
                    instance.vendorSymeria = new Dictionary<string, string>();
                    instance.vendordefault = new Dictionary<string, string>();
                    instance.vendorcontinental = new Dictionary<string, string>();
                    instance.vendoralrilin = new Dictionary<string, string>();
                    instance.vendordictionary = new Dictionary<string, Dictionary<string, string>>();
                    // Dictionary.Add throws on a duplicate key, so the loaders work only on fresh
                    // tables, as they are here.
                    instance.loadVendorPartNumbers();
                    instance.LoadHideCdss4TabList();
                    instance.LoadHideHlaTabList();
                    instance.LoadHideDmmTabList();
                    instance.LoadHidedx21113TabList();
                    instance.LoadHideCdss10TabList();
                    instance.LoadHideCdss1TabList();
                    instance.LoadHideSmartCardTabList();
                    instance.LoadHideLegacy297TabList();
                }

                return instance;
            }
        }

        /// <summary>
        /// Fills each brand's table, then registers the tables under lowercase brand names. A brand
        /// missing from vendordictionary gets no display text, so GetVendorText returns "" for it.
        /// </summary>
        private void loadVendorPartNumbers()
        {
            vendorcontinental.Add("cdss6", "CDSS6 / CDSS6BT");
                vendorcontinental.Add("cdss4", "CDSS4");
                vendorcontinental.Add("cdss1", "CDSS1");
                vendorcontinental.Add("dx211_11", "DX211-11 / DX211-11 BT");
                vendorcontinental.Add("dx260", "DX260 / DX260 BT");
                vendorcontinental.Add("d680", "680");

                vendorSymeria.Add("cdss6", "BDSS6 / BDSS6BT");
                vendorSymeria.Add("dx211_11", "BX211-11 / BX211-11 BT");
            vendorSymeria.Add("d680", "BRADGAS");
                vendorSymeria.Add("dx260", "BRADSMOKE / BRADSMOKEBT");

                vendoralrilin.Add("cdss6", "A1 N5101 N / A1 N5104 N");
                vendoralrilin.Add("d680", "A1 N1200 N");
                vendoralrilin.Add("dx211_11", "A1 N1210 N / A1 N1211 N");
                vendoralrilin.Add("dx260", "A1 N1204 N / A1 N1206 N");
                vendoralrilin.Add("eobd12", "A1 N1231 N / A1 N1230 N");

                vendorelbenor.Add("cdss6", "CDSS6 / CDSS6BT");
                vendorelbenor.Add("cdss4", "CDSS4");
                vendorelbenor.Add("cdss1", "CDSS1");
                vendorelbenor.Add("cdss10", "CDSS10");
                vendorelbenor.Add("dx211_11", "DX211-11 / DX211-11 BT");
                vendorelbenor.Add("dx260", "DX260 / DX260 BT");
                vendorelbenor.Add("dx211_13", "DX211-13");
            vendorelbenor.Add("gas297", "290AU / 290 / 295 / 297");
                vendorelbenor.Add("eobd12", "EOBD1 / EOBD2");
                vendorelbenor.Add("dmm12", "DMM1");
                vendorelbenor.Add("d680", "680");
                vendorelbenor.Add("smartcard", "Smartcard Interface");
                vendorelbenor.Add("cbt", "CBT");
                vendorelbenor.Add("puclink", "PUC Data Link");
                vendorelbenor.Add("cbtremote", "CBT100/01");

                // Continental and quarirex share one table, so both show the same text for every
                // device code.
                vendordictionary.Add("continental", vendorcontinental);
                vendordictionary.Add("quarirex", vendorcontinental);
                vendordictionary.Add("elbenor", vendorelbenor);
                vendordictionary.Add("alrilin", vendoralrilin);
            vendordictionary.Add("symeria", vendorSymeria);

        }

        /// <summary>
        /// With this list, HideCdds4Tab("elbenor") returns false and HideCdds4Tab("symeria")
        /// returns true.
        /// </summary>
        private void LoadHideCdss4TabList()
        {
            hidecdss4tabvendorlist.Add("continental");
            hidecdss4tabvendorlist.Add("quarirex");
            hidecdss4tabvendorlist.Add("alrilin");
            hidecdss4tabvendorlist.Add("symeria");
        }

        /// <summary>
        /// This list has quarirex but not continental, so the HLA tab can differ between these two
        /// brands even though they share one device table.
        /// </summary>
        private void LoadHideHlaTabList()
        {
            hidehlatabvendorlist.Add("quarirex");
            hidehlatabvendorlist.Add("alrilin");
        }

        private void LoadHideDmmTabList()
        {
            hidedmmtabvendorlist.Add("continental");
            hidedmmtabvendorlist.Add("quarirex");
            hidedmmtabvendorlist.Add("alrilin");
            hidedmmtabvendorlist.Add("symeria");
        }

        /// <summary>
        /// This loader and the next four each hide their tab only for symeria.
        /// </summary>
        private void LoadHideCdss10TabList()
        {
            hidecdss10tabvendorlist.Add("symeria");
        }

        private void LoadHideCdss1TabList()
        {
            hidecdss1tabvendorlist.Add("symeria");
        }

        private void LoadHidedx21113TabList()
        {
            hidedx21113tabvendorlist.Add("symeria");
        }

        private void LoadHideSmartCardTabList()
        {
            hidesmartcardtabvendorlist.Add("symeria");
        }

        private void LoadHideLegacy297TabList()
        {
            hidelegacy297tabvendorlist.Add("symeria");
        }

        private string GetVendorName()
        {
            // A missing key yields an empty brand, which GetVendorText treats as "elbenor".
            RegistryKey vendorkey = Registry.LocalMachine.OpenSubKey("Software\\Elbenor\\Platform");

            // With no key there is nothing to close, so the method returns at once.
            if (vendorkey == null)
            {
                return "";
            }
            else
            {
                // GetValue returns the "" default when the key exists but has no VendorName value.
                string retval = (string)vendorkey.GetValue("VendorName", "");
                vendorkey.Close();

                // For example, " Symeria " becomes "symeria", which matches the brand keys used in
                // the tables and hide lists.
                return retval.Trim().ToLower();
            }
        }

        public string GetVendorText(string key)
        {
            // The code is normalised the same way as the brand, so " CDSS6" finds the "cdss6"
            // entry.
            key = key.ToLower().Trim();

            // An empty brand falls back to "elbenor", and the field keeps that value for later
            // calls.
            if (vendor.Trim() == "")
            {
                vendor = "elbenor";
            }

            // Returns an empty string when the brand or device has no entry, for example "cdss4"
            // under "alrilin".
            if (vendordictionary.ContainsKey(vendor) && vendordictionary[vendor].ContainsKey(key))
            {
                // For example, with brand "symeria" and key "D680", the lookup returns "BRADGAS".
                return vendordictionary[vendor][key];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The parameter hides the vendor field, so these checks ignore the registry brand and
        /// compare the caller's string exactly. "Symeria" gives false, but "symeria" gives true.
        /// </summary>
        public bool HideCdds4Tab(string vendor)
        {
            return (hidecdss4tabvendorlist.Contains(vendor));
        }

        public bool HideHlaTab(string vendor)
        {
            // True only for "quarirex" and "alrilin".
            return (hidehlatabvendorlist.Contains(vendor));     
        }

        public bool HideCdds10Tab(string vendor)
        {
            return (hidecdss10tabvendorlist.Contains(vendor));
        }

        public bool HideCdds1Tab(string vendor)
        {
            return (hidecdss1tabvendorlist.Contains(vendor));
        }
        /// <summary>
        /// Reads the same list as HideDx211_13Tab, so the two always agree.
        /// </summary>
        public bool Hidedx21113Tab(string vendor)
        {
            return (hidedx21113tabvendorlist.Contains(vendor));
        }

        public bool HideDmmTab(string vendor)
        {
            return(hidedmmtabvendorlist.Contains(vendor));
        }

        /// <summary>
        /// Same result as Hidedx21113Tab for any input.
        /// </summary>
        public bool HideDx211_13Tab(string vendor)
        {
            return (hidedx21113tabvendorlist.Contains(vendor));
        }

        public bool HideSmartCardTab(string vendor)
        {
            return (hidesmartcardtabvendorlist.Contains(vendor));
        }

        public bool HideLegacy297Tab(string vendor)
        {
            return (hidelegacy297tabvendorlist.Contains(vendor));
        }

        /// <summary>
        /// Same list as HideCdds1Tab, so both return the same answer.
        /// </summary>
        public bool HideCDSS1Tab(string vendor)
        {
            return (hidecdss1tabvendorlist.Contains(vendor));
        }

        /// <summary>
        /// Same list as HideCdds10Tab, so both return the same answer.
        /// </summary>
        public bool HideCDSS10Tab(string vendor)
        {
            return (hidecdss10tabvendorlist.Contains(vendor));
        }

    } //End of Vendor Specific Class

} //End of Configuration Utility namespace
