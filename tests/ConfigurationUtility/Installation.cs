/*
 * A fixture that sets up an installation the configuration utility will recognise. It places empty
 * server files under a dataserv folder next to the program's parent folder, adds a Bluetooth stack
 * key and one J2534 device key, and empties the Elbenor registry trees. Field initializers copy
 * both hives' Elbenor trees into Node snapshots before the constructor changes anything. Dispose
 * then removes what the constructor created and writes the snapshots back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Tests.ConfigurationUtility
{
    /// <summary>
    /// An installation as the utility looks for it (data servers under the parent of the running
    /// program's folder, a Bluetooth stack, one J2534 device), on a clean Elbenor registry tree that
    /// is put back afterwards.
    /// </summary>
    public sealed class Installation : IDisposable
    {
        public static readonly string Folder = Directory.GetParent(Application.StartupPath).FullName;
        public static readonly string Generic = Path.Combine(Folder, "dataserv", "generic");
        const string Elbenor = @"Software\Elbenor", J2534 = @"SOFTWARE\PassThruSupport.04.04\CU Test PassThru", Toshiba = @"SOFTWARE\Toshiba\BluetoothStack";
        /// <summary>
        /// Field initializers run before the constructor body, so these snapshots hold the trees
        /// from before the deletes below; a snapshot is null when its tree did not exist.
        /// </summary>
        readonly Node _machine = Node.Read(Registry.LocalMachine, Elbenor), _user = Node.Read(Registry.CurrentUser, Elbenor);
        /// <summary>
        /// Recorded so that Dispose deletes the Toshiba key only when this fixture created it.
        /// </summary>
        readonly bool _hadToshiba = Registry.LocalMachine.OpenSubKey(Toshiba) != null;

        public Installation()
        {
            // The false argument avoids an exception when the tree is absent.
            Registry.LocalMachine.DeleteSubKeyTree(Elbenor, false);
            Registry.CurrentUser.DeleteSubKeyTree(Elbenor, false);
            // Lower-case names: the utility tests its server files under lower-cased paths.
            foreach (var file in new[] { "serial.dll", "toshibabt.dll", "ToshibaBT.dll", "portsocket.dll", "d680server.exe", "dx260server.exe",
                                         "dx211_11server.exe", "dx211_14server.exe", "cdss4server.exe", "eobd/obdpassthruserver.exe", "ixlaren/torvedor.exe", "j2534/cutest.so" })
                Touch(Path.Combine(Generic, file));
            Touch(Path.Combine(Folder, "dataserv", "dx211_11emulator.exe"));
            // The DX211-14 emulator is looked up with its argument as part of the name.
            Touch(Path.Combine(Folder, "dataserv", "cdss4emulator.exe dx211_14"));
            Touch(Path.Combine(Folder, "remote control monitor", "generic", "remotecontrolmonitor.exe"));
            Touch(Path.Combine(Folder, "remote control monitor", "generic", "serial.dll"));
            // Creates the Bluetooth stack key and closes the handle at once.
            Registry.LocalMachine.CreateSubKey(Toshiba).Close();
            // The one device the EOBD tab is expected to list, with CU Test as its vendor.
            using (var key = Registry.LocalMachine.CreateSubKey(J2534))
            {
                key.SetValue("Name", "CU Test PassThru");
                key.SetValue("Vendor", "CU Test");
                key.SetValue("FunctionLibrary", Path.Combine(Generic, "j2534", "cutest.so"));
            }
        }

        /// <summary>
        /// Creates any missing folders, then an empty file, replacing any existing file.
        /// </summary>
        static void Touch(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, string.Empty);
        }

        /// <summary>
        /// Returns null when the key is missing; the caller owns the returned key.
        /// </summary>
        public static RegistryKey Machine(string path) => Registry.LocalMachine.OpenSubKey(Elbenor + "\\" + path);

        public void Dispose()
        {
            // The recursive delete removes every file touched in these folders.
            Directory.Delete(Path.Combine(Folder, "dataserv"), true);
            Directory.Delete(Path.Combine(Folder, "remote control monitor"), true);
            // File.Delete does not throw when no test wrote the ini.
            File.Delete(Path.Combine(Folder, "elbenor.ini"));
            Registry.LocalMachine.DeleteSubKeyTree(J2534, false);
            if (!_hadToshiba) Registry.LocalMachine.DeleteSubKeyTree(Toshiba, false);
            // The trees are emptied before the snapshots go back, so keys added by tests do not
            // remain beside the restored ones.
            Registry.LocalMachine.DeleteSubKeyTree(Elbenor, false);
            Registry.CurrentUser.DeleteSubKeyTree(Elbenor, false);
            _machine?.Write(Registry.LocalMachine, Elbenor);
            _user?.Write(Registry.CurrentUser, Elbenor);
        }

        /// <summary>
        /// In-memory copy of one registry key: its values with their kinds, and its subkeys by
        /// name.
        /// </summary>
        sealed class Node
        {
            readonly Dictionary<string, (object, RegistryValueKind)> _values = new Dictionary<string, (object, RegistryValueKind)>();
            readonly Dictionary<string, Node> _keys = new Dictionary<string, Node>();

            public static Node Read(RegistryKey root, string path)
            {
                using (var key = root.OpenSubKey(path))
                {
                    if (key == null) return null;
                    var node = new Node();
                    // Each value keeps its kind, so Write restores a DWORD as a DWORD rather than
                    // as a string.
                    foreach (var name in key.GetValueNames()) node._values[name] = (key.GetValue(name), key.GetValueKind(name));
                    foreach (var name in key.GetSubKeyNames()) node._keys[name] = Read(root, path + "\\" + name);
                    return node;
                }
            }

            public void Write(RegistryKey root, string path)
            {
                // The key is created even with no values, so empty keys come back too; each key's
                // values are written before its subkeys.
                using (var key = root.CreateSubKey(path))
                    foreach (var value in _values) key.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
                foreach (var sub in _keys) sub.Value.Write(root, path + "\\" + sub.Key);
            }
        }
    }
}
