namespace BatteryMonitor.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BatteryMonitor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string baloonTextBad {
            get {
                return ResourceManager.GetString("baloonTextBad", resourceCulture);
            }
        }
        
        internal static string baloonTextCriticalBattery {
            get {
                return ResourceManager.GetString("baloonTextCriticalBattery", resourceCulture);
            }
        }
        
        internal static string baloonTextGood {
            get {
                return ResourceManager.GetString("baloonTextGood", resourceCulture);
            }
        }
        
        internal static string baloonTextReturn {
            get {
                return ResourceManager.GetString("baloonTextReturn", resourceCulture);
            }
        }
        
        internal static string baloonTextWarningBattery {
            get {
                return ResourceManager.GetString("baloonTextWarningBattery", resourceCulture);
            }
        }
        
        internal static string Busy {
            get {
                return ResourceManager.GetString("Busy", resourceCulture);
            }
        }
        
        internal static string FastCharge {
            get {
                return ResourceManager.GetString("FastCharge", resourceCulture);
            }
        }
        
        internal static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        internal static string NotConnected {
            get {
                return ResourceManager.GetString("NotConnected", resourceCulture);
            }
        }
        
        internal static string NotOk {
            get {
                return ResourceManager.GetString("NotOk", resourceCulture);
            }
        }
        
        internal static string NotRunning {
            get {
                return ResourceManager.GetString("NotRunning", resourceCulture);
            }
        }
        
        internal static string OffCharge {
            get {
                return ResourceManager.GetString("OffCharge", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        internal static string ProgTitle {
            get {
                return ResourceManager.GetString("ProgTitle", resourceCulture);
            }
        }
        
        internal static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        
        internal static string SlowCharge {
            get {
                return ResourceManager.GetString("SlowCharge", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon SmokeHead {
            get {
                object obj = ResourceManager.GetObject("SmokeHead", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadBad {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadBad", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadBadTray {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadBadTray", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string SmokeHeadbatterystate {
            get {
                return ResourceManager.GetString("SmokeHeadbatterystate", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadCharged {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadCharged", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadChargedTray {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadChargedTray", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadCharging1 {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadCharging1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadCharging2 {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadCharging2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadCharging3 {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadCharging3", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadChargingTray1 {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadChargingTray1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadChargingTray2 {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadChargingTray2", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadChargingTray3 {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadChargingTray3", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon SmokeHeadTray {
            get {
                object obj = ResourceManager.GetObject("SmokeHeadTray", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string StartingCharger {
            get {
                return ResourceManager.GetString("StartingCharger", resourceCulture);
            }
        }
        
        internal static string TerminatingFastCharge {
            get {
                return ResourceManager.GetString("TerminatingFastCharge", resourceCulture);
            }
        }
        
        internal static string TopUpCharge {
            get {
                return ResourceManager.GetString("TopUpCharge", resourceCulture);
            }
        }
        
        internal static string TrickleCharge {
            get {
                return ResourceManager.GetString("TrickleCharge", resourceCulture);
            }
        }
        
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
    }
}
