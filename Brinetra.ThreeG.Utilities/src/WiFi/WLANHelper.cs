/*
 * Forwards the IWLANHelper calls to an implementation picked in the constructor: WLANHelperCE on
 * Windows CE, otherwise the Instance of a class found in Brinetra.ThreeG.Utilities.Extended.dll.
 * The constructor throws NotImplementedException when no implementation is found, so a constructed
 * object always has one to forward to.
 */
using System;
using System.IO;
using System.Reflection;

namespace Brinetra.ThreeG.Utilities.WiFi
{
    public class WLANHelper : IWLANHelper
    {
        IWLANHelper _wlanHelper;

        public WLANHelper()
        {
            _wlanHelper = null;

            if(Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                _wlanHelper = new WLANHelperCE();
            }
            else
            {
                var dllFileName = @"Brinetra.ThreeG.Utilities.Extended.dll";
                // The file name is relative, so it is looked up in the process's current
                // directory.
                if(File.Exists(dllFileName))
                {
                    var types = Assembly.LoadFrom(dllFileName).GetTypes();

                    foreach(var type in types)
                    {
                        if(type.IsClass && type.IsAbstract == false)
                        {
                            var interfaces = type.GetInterfaces();
                            foreach(var inter in interfaces)
                            {
                                // Matches the interface by its simple name only, so the cast below
                                // still needs the object to implement this assembly's IWLANHelper.
                                // If several classes match, the last non-null Instance wins.
                                if(inter.Name.Equals("IWLANHelper"))
                                {
                                    // Each matching class needs a public static Instance property;
                                    // otherwise GetProperty returns null and the next line throws
                                    // NullReferenceException.
                                    var prop = type.GetProperty("Instance");
                                    var value = prop.GetValue(null, null);
                                    if(value != null)
                                        _wlanHelper = (IWLANHelper)value;
                                }
                            }
                        }
                    }
                }
            }


            if(_wlanHelper == null)
                throw new NotImplementedException("Could not find class implementing IWLANHelper in Brinetra.ThreeG.Utilities.Extended");
        }

        #region IWLANHelper Members

        public bool ConnectToInterface(string VCI_SSID)
        {
            return _wlanHelper.ConnectToInterface(VCI_SSID);
        }

        public bool IsConnectToInterface(string VCI_SSID, string laptopDeviceDescription)
        {
            return _wlanHelper.IsConnectToInterface(VCI_SSID, laptopDeviceDescription);
        }

        public bool ReConnectToInterface(string VCI_SSID, string laptopDeviceDescription)
        {
            return _wlanHelper.ReConnectToInterface(VCI_SSID, laptopDeviceDescription);
        }

        #endregion
    }
}
