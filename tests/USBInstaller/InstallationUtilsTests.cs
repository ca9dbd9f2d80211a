/*
 * Installs a small INF into a driver store redirected to a fresh temp folder through the
 * DRIVERSTORE variable and checks that the stored oem0.inf matches it byte for byte. It then
 * checks that installing an INF that does not exist returns false and names the file in the error
 * text.
 */
using System;
using System.IO;
using DriverInstallation;
using Xunit;

namespace Tests.USBInstaller
{
    public class InstallationUtilsTests
    {
        [Fact]
        public void InstallsTheInfAndReportsAMissingOne()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("DRIVERSTORE", Path.Combine(dir, "store"));
            string inf = Path.Combine(dir, "ftdibus.inf");
            File.WriteAllText(inf, "[Version]\r\nSignature=\"$Windows NT$\"\r\n");
            string error = null;
            Assert.True(InstallationUtils.InstallDriver(inf, ref error));
            Assert.Equal(File.ReadAllText(inf), File.ReadAllText(Path.Combine(dir, "store", "oem0.inf")));
            // The same error variable is passed again, so the failure message is written into it
            // by this second call.
            Assert.False(InstallationUtils.InstallDriver(Path.Combine(dir, "missing.inf"), ref error));
            Assert.Contains("missing.inf", error);
            Directory.Delete(dir, true);
        }
    }
}
