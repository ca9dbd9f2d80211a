/*
 * Round-trips an XML element through the encryption implementation created by type name, and
 * drives Wi-Fi connect, disconnect, network listing and static address setting against an adapter
 * the test registers through Tests.NetworkConfig. The collection attribute keeps xUnit from
 * running this class in parallel with other classes in the same named collection.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using Brinetra.ThreeG.Utilities.Encryption;
using Brinetra.ThreeG.Utilities.WiFi;
using Brinetra.ThreeG.Utilities.WLanConnDisCon;
using Tests.NetworkConfig;
using Xunit;

namespace Tests.UtilitiesExtended
{
    [Collection("StandInNetwork")]
    public class UtilitiesExtendedTests
    {
        [Fact]
        public void EncryptsXmlElementAndDecryptsItBack()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Report><Error>Comms timeout</Error></Report>");
            // 016's adapter, which loads 012's implementation by name (both share the class name).
            var utils = (IEncryptionUtils)Activator.CreateInstance(typeof(IEncryptionUtils).Assembly.GetType("Brinetra.ThreeG.Utilities.Encryption.EncryptionUtils"));

            // Encryption replaces the named element with a single EncryptedData element, so the
            // plain text is gone from the document.
            Assert.True(utils.EncryptXMLElement(ref doc, "Error"));
            Assert.DoesNotContain("Comms timeout", doc.OuterXml);
            Assert.Single(doc.GetElementsByTagName("EncryptedData"));

            Assert.True(utils.DecryptXMLElement(ref doc));
            Assert.Equal("Comms timeout", doc.SelectSingleNode("/Report/Error").InnerText);

            // False for an element name that is not in the document; after the earlier decryption
            // no EncryptedData is left, so decrypting also returns false.
            Assert.False(utils.EncryptXMLElement(ref doc, "Missing"));
            Assert.False(utils.DecryptXMLElement(ref doc));
        }

        [Fact]
        public void ConnectsAndDisconnectsVciSsidAndSetsWifiAddress()
        {
            StandInNetwork.AddAdapter(new Guid("6a1f0c2e-0000-4000-8000-000000000071"), "Wireless Network Connection", 71, "Intel(R) Centrino(R) Advanced-N 6205", "10.0.0.71");
            // The networks file lists the visible SSIDs, one per line; "Garage" is not among them,
            // which is why connecting to it fails.
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("THREEG_NET_DIR"), "networks"), "Workshop\nLTI VCI 33\n");
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(WLANHelperNative).Assembly.Location));
            var wlan = new WLANHelper();
            var events = 0;
            WLANHelperNative.Instance.WlanConnectionEvent += (s, e) => events++;

            Assert.False(wlan.ConnectToInterface("Garage"));
            Assert.True(wlan.ConnectToInterface("LTI VCI 33"));
            Assert.True(wlan.IsConnectToInterface("LTI VCI 33", "Intel(R) Centrino(R) Advanced-N 6205"));
            Assert.Equal(new[] { "Workshop", "LTI VCI 33" }, WLANHelperNative.Instance.GetListOfAvailableNetworks());
            WLANHelperNative.Instance.ForceDisconnect("LTI VCI 33", "Intel(R) Centrino(R) Advanced-N 6205");
            Assert.False(wlan.IsConnectToInterface("LTI VCI 33", "Intel(R) Centrino(R) Advanced-N 6205"));
            // The count of two covers the successful connect and the forced disconnect, leaving
            // none for the failed attempt.
            Assert.Equal(2, events);

            Assert.True(WLANHelperNative.Instance.SetStaticIP());
            Assert.Equal(IPAddress.Parse("192.168.0.100"), WLANHelperNative.Instance.GetCurrentConfig().IPAddress);
        }
    }
}
