using System;
using System.IO;
using Microsoft.Win32;

namespace Tests.NetworkConfig
{
    /// <summary>
    /// The machine the network jobs run on: one adapter in the iphlpapi/netsh stand-ins' table
    /// and its connection name in the registry, where Windows keeps it.
    /// </summary>
    public static class StandInNetwork
    {
        public static void AddAdapter(Guid id, string name, int type, string description, string ip)
        {
            var dir = Environment.GetEnvironmentVariable("THREEG_NET_DIR");
            // The variable is set for this process when missing, so later calls and any child
            // processes use the same folder.
            if (string.IsNullOrEmpty(dir)) Environment.SetEnvironmentVariable("THREEG_NET_DIR", dir = Path.Combine(Path.GetTempPath(), "threeg-net-tests"));
            Directory.CreateDirectory(dir);
            var bin = Path.GetDirectoryName(typeof(StandInNetwork).Assembly.Location);
            // Entries are joined with ':' as on Unix; the prefix check stops the folder being
            // prepended again on each call.
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(bin)) Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
            var table = Path.Combine(dir, "adapters");
            var lines = File.Exists(table) ? File.ReadAllLines(table) : new string[0];
            // The id is written in braces and upper case, and that same form is what older rows
            // are matched on.
            var line = string.Join("\t", id.ToString("B").ToUpper(), name, type, description, 0, ip, "255.255.255.0", "0.0.0.0");
            // Rows for the same adapter id are dropped first, so adding an id again replaces its
            // row instead of duplicating it.
            File.WriteAllLines(table, Array.FindAll(lines, l => !l.StartsWith(id.ToString("B").ToUpper())));
            File.AppendAllText(table, line + "\n");
            using (var key = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\control\Network\{4D36E972-E325-11CE-BFC1-08002BE10318}\" + id.ToString("B") + @"\Connection"))
                key.SetValue("Name", name);
        }
    }
}
