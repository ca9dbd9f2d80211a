using System;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class VehicleSelectionTests
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(VehicleSelectionTests).Assembly.Location);

        const string Config = "<configuration><connectionStrings><add name=\"DataAccessConnectionString\" " +
            "connectionString=\"Data Source=|DataDirectory|ThreeGData.db;BinaryGUID=False;\"/></connectionStrings></configuration>";

        /// <summary>Runs in a program whose configuration file is Config, with fresh singletons.</summary>
        public class Program : MarshalByRefObject
        {
            public string[] ChooseMakeAndModel()
            {
                DBLanguageManager.Instance.GetType();
                VehicleSelectionModel model = new VehicleSelectionModel();
                Assert.Null(model.Initialise());
                string make = string.Join(",", model.MenuItems.Select(item => item.MenuItemName));
                Assert.Null(model.MenuItemSelected(model.MenuItems.Single()));
                string models = string.Join(",", model.MenuItems.Select(item => item.MenuItemName));
                Assert.Null(model.MenuItemSelected(model.MenuItems.Single()));
                MenuItem3G ecu = model.MenuItems.Single();
                return new[] { make, models, ecu.ECUMnemonic, ecu.IsEndPoint.ToString(), model.CanGoUp.ToString() };
            }
        }

        static T Run<T>(Func<Program, T> job)
        {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, Config);
            AppDomain domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = config });
            try
            {
                return job((Program)domain.CreateInstanceAndUnwrap(typeof(Program).Assembly.FullName, typeof(Program).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        [Fact]
        public void MakeModelAndEcuComeFromTheMenus()
        {
            Assert.Equal(new[] { "Demo make", "Demo model (EOBD)", "SYSTEM_EOBD", "True", "True" }, Run(p => p.ChooseMakeAndModel()));
        }
    }
}
