/*
 * Tests the vehicle selection menu in a fresh program domain that reads the shipped database. Each
 * Program method builds a new VehicleSelectionModel and calls Initialise to load the makes. It
 * then selects items to walk from make to model to ECU and returns what it saw as strings. UseVci
 * writes the VCI settings and picks J2534 before any comms are opened. Autodetect collects the
 * feedback messages raised while the vehicle is woken and closes comms afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.DataTypes.Feedback;
using Brinetra.ThreeG.Runtime.AppLayer.DataAccess;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.CommsFramework.Enumerations;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Utilities.Configuration;
using Xunit;

namespace Tests.RuntimeDiagnosis
{
    public class VehicleSelectionTests
    {
        /// <summary>Runs in a program using the shipped database, with fresh singletons.</summary>
        public class Program : MarshalByRefObject
        {
            public string[] ChooseMakeAndModel()
            {
                // Evaluates the language manager singleton only for its side effect of creating it
                // in this domain; the returned type is discarded.
                DBLanguageManager.Instance.GetType();
                VehicleSelectionModel model = new VehicleSelectionModel();
                Assert.Null(model.Initialise());
                string make = string.Join(",", model.MenuItems.Select(item => item.MenuItemName));
                // The demo database has one make, so Single picks it and the menu moves on to that
                // make's models.
                Assert.Null(model.MenuItemSelected(model.MenuItems.Single()));
                string models = string.Join(",", model.MenuItems.Select(item => item.MenuItemName));
                // First is the EOBD model; its only entry is an end point that carries the ECU
                // mnemonic.
                Assert.Null(model.MenuItemSelected(model.MenuItems.First()));
                MenuItem3G ecu = model.MenuItems.Single();
                bool couldGoUp = model.CanGoUp;
                // An empty selection takes the menu back to the makes.
                Assert.Null(model.MenuItemSelected(new Stack<MenuItem3G>()));
                return new[] { make, models, ecu.ECUMnemonic, ecu.IsEndPoint.ToString(), couldGoUp.ToString(),
                    model.MenuItems.Single().MenuItemName, model.CanGoUp.ToString() };
            }

            public string AutoSelectAPathThatDoesNotResolve()
            {
                DBLanguageManager.Instance.GetType();
                VehicleSelectionModel model = new VehicleSelectionModel();
                Assert.Null(model.Initialise());
                // The second element names no model in the database, yet AutoSelectMenu still
                // returns null and the menu is left at the makes.
                Assert.Null(model.AutoSelectMenu(new List<string> { "MAKE_DEMO", "MODEL_NONE" }));
                return string.Join(",", model.MenuItems.Select(item => item.MenuItemName));
            }

            /// <summary>Sets the program's VCI settings as the configuration utility writes them.</summary>
            internal static void UseVci(string passThruName, string passThruRegistry)
            {
                DBLanguageManager.Instance.GetType();
                // These settings live in this program domain's statics only, so tests in other
                // domains keep their own values.
                ConfigurationSettings.AppSettings["PassThruName"] = passThruName;
                ConfigurationSettings.AppSettings["PassThruVersion"] = "DashOne";
                ConfigurationSettings.AppSettings["PassThruRegistry"] = passThruRegistry;
                DeviceFactory.Instance.DeviceInUse = AvailableDevices.J2534;
            }

            /// <summary>Picks the autodetect model's ECU with the J2534 stand-in as the VCI.</summary>
            public string[] Autodetect(string passThruName, string passThruRegistry)
            {
                UseVci(passThruName, passThruRegistry);
                VehicleSelectionModel model = new VehicleSelectionModel();
                List<string> feedback = new List<string>();
                // Takes the message from progress or flexi-message feedback; any other feedback
                // kind adds null.
                model.AppLayerFeedbackEvent += (sender, e) => feedback.Add((e.FeedbackEventData as FeedbackEventDataProgress)?.Message
                    ?? (e.FeedbackEventData as FeedbackEventDataFlexiMsg)?.Message);
                try
                {
                    model.Initialise();
                    model.MenuItemSelected(model.MenuItems.Single());
                    // Selecting the autodetect model and then its single entry starts the wake-up
                    // through the configured VCI.
                    model.MenuItemSelected(model.MenuItems.Single(item => item.MenuItemName == "Demo model (autodetect)"));
                    model.MenuItemSelected(model.MenuItems.Single());
                }
                finally
                {
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                }
                // This is read after comms are closed; when nothing was detected the ECU lookup
                // gives null and "no system" is recorded.
                feedback.Add(DBData.Instance.GetECU(model.ECUID)?.Mnemonic ?? "no system");
                // Distinct drops repeated messages and keeps them in first-seen order.
                return feedback.Distinct().ToArray();
            }
        }

        /// <summary>
        /// The domain configuration holds only the shipped database connection string.
        /// </summary>
        internal static T Run<T>(Func<Program, T> job, Type program = null) =>
            ProgramDomain.Run("<configuration>" + ProgramDomain.ShippedDatabase + "</configuration>", job, program);

        [Fact]
        public void MakeModelAndEcuComeFromTheMenus()
        {
            Assert.Equal(new[] { "Demo make", "Demo model (EOBD),Demo model (autodetect)", "SYSTEM_EOBD", "True", "True", "Demo make", "False" }, Run(p => p.ChooseMakeAndModel()));
        }

        /// <summary>A path whose model is not in the database takes the menu back to the makes.</summary>
        [Fact]
        public void AutoSelectionThatDoesNotResolveGoesBackToTheMakes()
        {
            Assert.Equal("Demo make", Run(p => p.AutoSelectAPathThatDoesNotResolve()));
        }
    }

    /// <summary>Holds the J2534 stand-in, as the other tests that open it do.</summary>
    [Collection("J2534")]
    public class AutodetectTests
    {
        /// <summary>
        /// The wake-up step finds the engine ECU on the stand-in and its EOBD system is opened; with
        /// a VCI name that is not installed nothing is detected and no system stays selected.
        /// </summary>
        [Fact]
        public void AutodetectFindsTheEcuThroughTheStandIn()
        {
            Comms.J2534StandIn.Register();
            // Messages ending in "..." are filtered out, which leaves the wake-up line, the
            // detection result and the ECU mnemonic.
            Assert.Equal(new[] { "Waking the vehicle: CAN 11-bit", "ECU detected : EOBD", "SYSTEM_EOBD" },
                VehicleSelectionTests.Run(p => p.Autodetect(Comms.J2534StandIn.Name, Comms.J2534StandIn.RegistryName)).Where(text => !text.EndsWith("...")));
            // An unknown pass-thru name still reaches the wake-up step but detects nothing, so no
            // ECU ID is set.
            Assert.Equal(new[] { "Waking the vehicle: CAN 11-bit", "No ECU detected.", "no system" },
                VehicleSelectionTests.Run(p => p.Autodetect("NoSuchPassThru", "No such VCI")));
        }
    }
}
