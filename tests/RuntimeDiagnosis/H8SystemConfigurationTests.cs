using System;
using System.Collections.Generic;
using Brinetra.ThreeG.OmiScanRuntime.CommunicationLayer.Payload_Types;
using Brinetra.ThreeG.OmiScanRuntime.H8Handler.H8Model;
using Brinetra.ThreeG.Runtime.AppLayer;
using Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Utilities.Hub;
using Brinetra.ThreeG.Utilities.Localisation;
using Brinetra.ThreeG.ZaldaRiaRuntime.CommunicationLayer.Payload_Types;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class H8SystemConfigurationTests
    {
        public class Program : VehicleSelectionTests.Program
        {
            public string SelectFrench()
            {
                LanguageManager.Instance.GetType();
                new SystemConfigurationModel().SelectLanguage(2);
                return LanguageManager.Instance.CurrentCulture.Name;
            }
        }

        /// <summary>The language picked in the system configuration becomes the program's culture.</summary>
        [Fact]
        public void TheChosenLanguageBecomesTheProgramsCulture()
        {
            Assert.Equal("fr-FR", VehicleSelectionTests.Run(p => ((Program)p).SelectFrench(), typeof(Program)));
        }

        /// <summary>
        /// In H8 mode the composite passes on the language the tool reports, and refuses a
        /// language the tool does not list.
        /// </summary>
        [Fact]
        public void CompositeModelForwardsTheToolLanguageInH8Mode()
        {
            // The shared tool model is used as it is (the H8 model makes one if none exists), so
            // tests running beside this one keep theirs.
            CompositeSystemConfigurationModel model = new CompositeSystemConfigurationModel();
            H8Model h8 = H8Model.Instance;
            object sender = null;
            string language = null;
            model.LanguageConfiguration += (s, e) => { sender = s; language = e.Language; };

            Hub.Instance.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.AppModelLayer, AppModelLayer.H8 } });
            Assert.Equal(CurrentModelType.H8, model.ModelInUse);

            // The tool's language support reply: French active, English and French supported.
            h8.SignalLanguageSupportReceived(new LanguageSupport(new List<byte> { 0x10, 0x00, (byte)ScanToolLanguage.French, 1, 2, 0xFF, 0xFF, 0xFF, 0xFF }));
            Assert.Same(model, sender);
            Assert.Equal("fr-FR", language);
            Assert.False(model.RequestLanguageChange("Klingon"));
        }
    }
}
