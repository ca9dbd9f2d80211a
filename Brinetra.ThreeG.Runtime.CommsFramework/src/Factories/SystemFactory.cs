/*
 * Assembles a one-ECU system from its configuration and its class list: a device from the device
 * factory, opened if needed, a protocol, a channel from the channel factory, then a fault-code
 * decoder, a service and download stages made by reflection. CreateEcu checks there is exactly one
 * configuration, builds through CreateEcuSystem and optionally opens the result; build exceptions,
 * such as a missing class or an unsupported device type, come back as Error values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.FaultCodes;
using Brinetra.ThreeG.Runtime.CommsFramework.Hardware;
using Brinetra.ThreeG.Runtime.CommsFramework.Protocols;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Factories
{
    /// <summary>
    /// Builds ECU systems from their configuration and service classes: the device ("Device"
    /// setting, else the device factory's), the protocol ("Protocol": a Protocol class name, else
    /// the plain protocol), the physical layer's settings ("PhysicalLayer"), the channel, and the
    /// classes the database names (a Service, and optionally a FaultCodeDecoder and download
    /// stages in pre/download/post order).
    /// </summary>
    public sealed class SystemFactory
    {
        private static readonly SystemFactory _instance = new SystemFactory();

        private readonly IChannelFactory _channelFactory = new ChannelFactory();
        private AvailableDevices _deviceInUse = AvailableDevices.VCD;

        private SystemFactory()
        {
        }

        public static SystemFactory Instance
        {
            get { return _instance; }
        }

        public AvailableDevices DeviceInUse
        {
            get { return _deviceInUse; }
        }

        public Error CreateEcu(Dictionary<string, Configuration> configurations, Dictionary<string, List<AssemblyClassData>> services, bool connect, out IEcuSystem ecuSystem)
        {
            // With the single entry the check demands, the first key is that entry; an empty
            // dictionary gives null and the error.
            return CreateEcu(configurations, services, connect, configurations.Keys.FirstOrDefault(), out ecuSystem);
        }

        /// <summary>
        /// Builds the system of the default ECU instance (a system of several ECUs needs the
        /// composite service, which this factory does not build) and opens its channel when connect
        /// is set; the callers start communication themselves.
        /// </summary>
        public Error CreateEcu(Dictionary<string, Configuration> configurations, Dictionary<string, List<AssemblyClassData>> services, bool connect, string defaultEcuInstance, out IEcuSystem ecuSystem)
        {
            ecuSystem = null;
            // Rejects any count but one, and a default instance that is null or not a key.
            if (configurations.Count != 1 || defaultEcuInstance == null || !configurations.ContainsKey(defaultEcuInstance))
            {
                return new Error(new NotSupportedException("ECU systems of several ECUs"), ErrorLevel.Fatal, ErrorNumberType.InvalidSystemId, "Only a system of one ECU can be built (" + configurations.Count + " given)", string.Empty);
            }

            EcuSystem system;
            // ECUs with no class list get an empty one, which ends in the "No service class"
            // error.
            Error error = CreateEcuSystem(defaultEcuInstance, configurations[defaultEcuInstance], services.ContainsKey(defaultEcuInstance) ? services[defaultEcuInstance] : new List<AssemblyClassData>(), out system);
            if (error == null && connect)
            {
                error = system.Open(false);
            }

            // Set even when Open failed, so the caller gets the built system with the open error;
            // it is null only when building failed.
            ecuSystem = system;
            return error;
        }

        private Error CreateEcuSystem(string mnemonic, Configuration config, List<AssemblyClassData> classes, out EcuSystem system)
        {
            system = null;
            try
            {
                config.EcuMnemonic = config.EcuMnemonic ?? mnemonic;
                AvailableDevices kind;
                // A Device value is parsed ignoring case; an absent or unknown one falls back to
                // the device factory's DeviceInUse, the last kind requested or set there, VCD at
                // first.
                if (!config.KeyExists("Device") || !Enum.TryParse(config["Device"], true, out kind))
                {
                    kind = DeviceFactory.Instance.DeviceInUse;
                }

                Device device;
                Error error = DeviceFactory.Instance.GetDevice(kind, out device);
                _deviceInUse = kind;
                // Devices are cached, so one may already be open from an earlier system; only
                // closed ones are opened.
                if (error == null && !device.IsOpen)
                {
                    error = device.Open();
                }

                if (error != null)
                {
                    return error;
                }

                PhysicalLayerSettings settings = PhysicalLayerSettings.Create(config.KeyExists("PhysicalLayer") ? config["PhysicalLayer"] : null);
                Protocol protocol = CreateProtocol(config, settings);
                // Throws for non-J2534 devices; the catch below reports it.
                Channel channel = _channelFactory.GetChannel(kind, device, protocol, config);

                // Resolves every class here and keeps the first fault-code decoder, built with no
                // arguments, else the base decoder; a class that cannot be found throws and aborts
                // the build.
                FaultCodeDecoder decoder = classes.Select(c => Create(c, new object[0])).OfType<FaultCodeDecoder>().FirstOrDefault() ?? new FaultCodeDecoder();
                Service service = null;
                List<DownloadStage> stages = new List<DownloadStage>();
                foreach (AssemblyClassData data in classes)
                {
                    Type type = FindType(data);
                    // Only the first Service class in list order becomes the service; it needs a
                    // constructor taking the channel, decoder and configuration.
                    if (typeof(Service).IsAssignableFrom(type) && service == null)
                    {
                        service = (Service)Activator.CreateInstance(type, channel, decoder, config);
                    }
                    else if (typeof(DownloadStage).IsAssignableFrom(type))
                    {
                        // Stages need a parameterless constructor and keep their list order.
                        stages.Add((DownloadStage)Activator.CreateInstance(type));
                    }
                }

                if (service == null)
                {
                    return new Error(new InvalidOperationException("No service class"), ErrorLevel.Fatal, ErrorNumberType.ConfigurationError, "No service class is configured for " + mnemonic, string.Empty);
                }

                stages.ForEach(stage => stage.Services = service);
                // Slots by count: one stage is the download; two are download and post; three are
                // pre, download and post; with more, the first is pre and the last two download
                // and post, so with four stages stages[1] gets no slot.
                DownloaderContainer downloader = new DownloaderContainer
                {
                    PreDownload = stages.Count > 2 ? stages[0] : null,
                    Download = stages.Count == 1 ? stages[0] : stages.Count > 1 ? stages[stages.Count - 2] : null,
                    PostDownload = stages.Count > 1 ? stages[stages.Count - 1] : null
                };
                system = new EcuSystem(config, service, downloader);
                return null;
            }
            catch (Exception ex)
            {
                // Constructors run through Activator throw TargetInvocationException, so the inner
                // exception is reported to show the real cause.
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                return new Error(inner, ErrorLevel.Fatal, ErrorNumberType.RuntimeLayer_ECUSystem, "Unable to build the ECU system " + mnemonic + ": " + inner.Message, string.Empty);
            }
        }

        private static Protocol CreateProtocol(Configuration config, PhysicalLayerSettings settings)
        {
            Type type = null;
            if (config.KeyExists("Protocol"))
            {
                string name = config["Protocol"];
                // First tried as a class in Protocol's own namespace and assembly,
                // case-insensitively, then as a full type name; neither lookup throws on a miss.
                type = typeof(Protocol).Assembly.GetType(typeof(Protocol).Namespace + "." + name, false, true) ?? Type.GetType(name, false, true);
            }

            // A missing or non-Protocol type falls back to the base Protocol; a chosen subclass
            // needs a (Configuration, PhysicalLayerSettings) constructor.
            return type != null && typeof(Protocol).IsAssignableFrom(type)
                ? (Protocol)Activator.CreateInstance(type, config, settings)
                : new Protocol(config, settings);
        }

        private static object Create(AssemblyClassData data, object[] arguments)
        {
            Type type = FindType(data);
            return typeof(FaultCodeDecoder).IsAssignableFrom(type) ? Activator.CreateInstance(type, arguments) : null;
        }

        /// <summary>
        /// The named class, from this assembly, an assembly already loaded, or the DLL beside it.
        /// </summary>
        private static Type FindType(AssemblyClassData data)
        {
            string fullName = data.NameSpace + "." + data.ClassName;
            Type type = typeof(SystemFactory).Assembly.GetType(fullName, false);
            if (type == null)
            {
                // Only the file name without extension is used: a DLLName of "Ecu.Services.dll"
                // looks for the assembly named "Ecu.Services".
                string assemblyName = Path.GetFileNameWithoutExtension(data.DLLName ?? string.Empty);
                Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
                if (assembly == null)
                {
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName + ".dll");
                    // Prefers the DLL in the application's base directory; otherwise Assembly.Load
                    // resolves the name and throws when it cannot.
                    assembly = File.Exists(path) ? Assembly.LoadFrom(path) : Assembly.Load(assemblyName);
                }

                // throwOnError is true, so a class missing from the assembly throws here.
                type = assembly.GetType(fullName, true);
            }

            return type;
        }
    }
}
