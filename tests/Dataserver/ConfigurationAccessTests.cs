/*
 * Checks how the configuration base class reads a server's settings from its registry key under
 * HKLM. A nested subclass names the key and supplies a default port and baud rate. Each test
 * deletes the key before and after it runs, so values from other runs or tests don't leak in.
 */
using Elbenor.Dataservers.DataserverFramework;
using Elbenor.Dataservers.DataserverFramework.Configuration;
using Microsoft.Win32;
using Xunit;

namespace Tests.Dataserver
{
    public class ConfigurationAccessTests
    {
        /// <summary>
        /// The last part matches the subclass's ServerKeyName, which is what lets values written
        /// here be read back by it.
        /// </summary>
        const string Key = @"Software\Elbenor\DataServers\DataserverTests";

        class TestConfiguration : ConfigurationAccess
        {
            protected override string ServerKeyName => "DataserverTests";
            protected override string ServerBaudRate => "57600";
            protected override int ServerTCPPort => 1663;
        }

        [Fact]
        public void TcpPortComesFromTheRegistryWhenSetElseTheServersDefault()
        {
            // Passing false means no error is raised when the key is absent.
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            try
            {
                // With no key, the port falls back to the subclass default of 1663.
                Assert.Equal(1663, new TestConfiguration().TcpIpPort);
                using (var key = Registry.LocalMachine.CreateSubKey(Key))
                    key.SetValue("TCPPort", 1700, RegistryValueKind.DWord);
                Assert.Equal(1700, new TestConfiguration().TcpIpPort);
                // The port may also be stored as a string of digits; "1701" is read as the number
                // 1701.
                using (var key = Registry.LocalMachine.CreateSubKey(Key))
                    key.SetValue("TCPPort", "1701");
                Assert.Equal(1701, new TestConfiguration().TcpIpPort);
                // The baud rate comes from the string default "57600", converted to an int.
                Assert.Equal(57600, new TestConfiguration().BaudRate);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            }
        }
        [Fact]
        public void EmptyLogFileInTheRegistryLeavesLoggingOff()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(Key))
                {
                    key.SetValue("LogEnable", 1, RegistryValueKind.DWord);
                    key.SetValue("LogFile", "");
                }
                var config = new TestConfiguration();
                // An enabled flag together with an empty log file name is the case under test.
                Assert.True(config.LogEnable);
                // Logging is set up as Dataserver.Start does it.
                DataLogger.Instance.LogDuration = config.LogDuration;
                DataLogger.Instance.LogFile = config.LogFile;
                DataLogger.Instance.Log("", "Logging Started");
                // After a log call with an empty file name, the logger's file name is still empty.
                Assert.Equal("", DataLogger.Instance.LogFile);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            }
        }
    }
}
