/*
 * Starts the portal host, or its production-line variant, in a separate program with a
 * configuration built from TabInfo entries, and checks what the host shows. The tab classes below
 * are loaded by the host from this assembly through each entry's "assembly,type" TypeName. Run
 * copies Splash.bmp next to the test runner, switches the current directory to bin/ and hands a
 * job to ProgramDomain.Run. The job then calls one method of the nested Program inside that
 * program. Each Program method starts the host, arms a timer that answers and records any dialog,
 * acts, and returns strings that the tests compare as plain arrays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brinetra.ThreeG.CommonControls;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.AppLayer.ErrorHandling;
using Brinetra.ThreeG.Runtime.AppLayer.SessionManagement;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Brinetra.ThreeG.Runtime.CommsFramework.Factories;
using Brinetra.ThreeG.Runtime.Portal;
using Brinetra.ThreeG.Runtime.Portal.Common;
using Brinetra.ThreeG.Runtime.Portal.Host;
using Brinetra.ThreeG.Runtime.Portal.PlugIns;
using Brinetra.ThreeG.Runtime.Portal.ProductionLineHost;
using Brinetra.ThreeG.Runtime.Portal.ProductionLinePlugIns;
using Brinetra.ThreeG.Utilities.Hub;
using Xunit;

namespace Tests.PortalHost
{
    /// <summary>A plug-in tab for the host to load from this assembly (Tests.dll).</summary>
    public class SampleTab : PlugInBase
    {
    }

    /// <summary>A plug-in tab that counts the print requests it gets.</summary>
    public class PrintTab : PlugInBase
    {
        /// <summary>
        /// Printed is static because the host creates the tab itself and the test never holds the
        /// instance. The tests expect exactly 1, so the count must start from zero in the program
        /// each Run starts.
        /// </summary>
        public static int Printed;

        /// <summary>
        /// The host's Print button reaches this override only when this tab is the plug-in that
        /// receives the print request.
        /// </summary>
        public override void OnPrintScreen() => Printed++;
    }

    /// <summary>A production-line plug-in tab that counts the print requests it gets.</summary>
    public class ProductionLinePrintTab : ProductionLinePlugInBase
    {
        /// <summary>
        /// This counter is kept apart from PrintTab.Printed so that the production-line tests count
        /// only this type.
        /// </summary>
        public static int Printed;

        public override void OnPrintScreen() => Printed++;
    }

    /// <summary>A production-line plug-in tab that reports an error while the host loads it.</summary>
    public class ProductionLineFailingTab : ProductionLinePlugInBase
    {
        /// <summary>
        /// The error is raised in the constructor, so it fires while the host builds its tabs,
        /// before the host form is shown. The test then expects the error form to be recorded in
        /// the dialog list.
        /// </summary>
        public ProductionLineFailingTab() =>
            ErrorHandlingModel.Instance.HandleError(new Error(null, ErrorLevel.Error, ErrorNumberType.AppLayerCommsFnc, "Lost the vehicle"));
    }

    /// <summary>A control that is not a plug-in.</summary>
    public class PlainTab : UserControl
    {
    }

    /// <summary>Runs alone: the host runs with bin/ as the current directory, where it finds its plug-ins.</summary>
    [CollectionDefinition(nameof(PortalHostTests), DisableParallelization = true)]
    public class PortalHostCollection
    {
    }

    /// <summary>
    /// DisableParallelization is needed because Run changes the process-wide current directory and
    /// creates a file beside the runner, and parallel tests would see both changes.
    /// </summary>
    [Collection(nameof(PortalHostTests))]
    public class PortalHostTests
    {
        /// <summary>
        /// Bin is the folder holding Tests.dll. It is both the current directory during a run and
        /// the source of the Splash.bmp copy.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(PortalHostTests).Assembly.Location);

        /// <summary>
        /// The tests expect this tab to show as "SAMPLE_TAB=Sample_Tab": the page text comes from
        /// TabPhrase, and the plug-in's ControlName is the Name with an underscore.
        /// </summary>
        const string Sample = "<TabInfo Name='Sample Tab' TypeName='Tests,Tests.PortalHost.SampleTab' TabPhrase='SAMPLE_TAB' Visible='true' Enable='true'/>";

        /// <summary>The host program's configuration, as host/App.config holds it, with the given tabs (for the host in namespace host).</summary>
        static string Config(string tabs, string host = "Host") =>
            "<configuration><configSections><section name='TechcenterConfigData' type='Brinetra.ThreeG.Runtime.Portal.Host.XmlSerializerSectionHandler, Brinetra.ThreeG.Runtime'/></configSections>" +
            "<TechcenterConfigData type='Brinetra.ThreeG.Runtime.Portal." + host + ".Configuration, Brinetra.ThreeG.Runtime'><Tabs>" + tabs + "</Tabs></TechcenterConfigData>" +
            ProgramDomain.ShippedDatabase + "</configuration>";

        /// <summary>Runs in a program whose configuration is Config, started the way host/src/Program.cs starts it.</summary>
        public class Program : MarshalByRefObject
        {
            /// <summary>
            /// _form, _manager and _context are set only by Start. The production-line job never
            /// calls Start and builds its own form instead.
            /// </summary>
            HostForm _form;
            HostManager _manager;
            ApplicationContext _context;
            /// <summary>
            /// Filled by the Answer timer with "TypeName: text" for each dialog it closes. Many
            /// tests append it to their result, so unexpected dialogs make their assertions fail.
            /// </summary>
            readonly List<string> _dialogs = new List<string>();

            /// <summary>
            /// Reads a private instance field by name. If the field does not exist, GetField gives
            /// null and the call throws.
            /// </summary>
            static object Field(object target, string name) =>
                target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

            /// <summary>Closes every other window that opens (message boxes, dialogs) and notes its type and text.</summary>
            void Answer(DialogResult answer)
            {
                // A WinForms timer ticks only while a message loop runs on this thread. A modal
                // dialog runs such a loop, so the timer can close that dialog. The timer is never
                // stopped and keeps polling for the rest of the program.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // The forms are copied into a list first, because setting DialogResult closes
                    // a form and changes OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // The host windows, the splash and hidden forms are skipped, so only
                        // dialogs are recorded and answered.
                        if (f == _form || f is ProductionLineHostForm || f is Brinetra.ThreeG.Runtime.Portal.SplashScreen || !f.Visible)
                            continue;
                        // Message-box forms keep their text in the private msgbox_text field.
                        // Other forms fall back to their window title.
                        var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        _dialogs.Add(f.GetType().Name + ": " + (text != null ? text.GetValue(f) : f.Text));
                        // Setting DialogResult on a modal form closes it and returns that value to
                        // the caller. For example, Retry is what makes ShowError return
                        // ErrorHandlingReturnStatus.Retry.
                        f.DialogResult = answer;
                    }
                };
                timer.Start();
            }

            void Start()
            {
                // The answering timer is armed before the host starts, because tab-loading
                // failures show their message boxes during StartHost.
                Answer(DialogResult.Retry);
                _form = new HostForm();
                _manager = new HostManager(_form) { FadeInHostForm = true };
                _manager.SetDefaultLanguage("English (United Kingdom)");
                // StartHost returns the context but does not run its message loop. Only
                // ShutdownClosesTheWindow calls Application.Run on it.
                _context = _manager.StartHost();
            }

            public string[] SplashShowsAndCloses()
            {
                Start();
                // The splash form and thread are private to HostManager. Join waits up to 10 s and
                // gives false if the thread is still running, so the tests see "True" only once
                // the splash has ended.
                var splash = (Form)Field(_manager, "newSplash");
                bool ended = ((Thread)Field(_manager, "splashThread")).Join(10000);
                _form.Close();
                return new[] { splash.GetType().Name, ended.ToString(), splash.IsDisposed.ToString(), _context.MainForm.Name };
            }

            public string[] OpenWithTabs()
            {
                Start();
                // The header is taken as the first control in pnlHeaderContainer. The tab strip is
                // found by the control name kNav, searched recursively. Each page's first control
                // is cast to PlugInBase, so a page without a plug-in would throw here.
                var header = (IHeaderControl)_form.pnlHeaderContainer.Controls[0];
                var tabs = _form.Controls.Find("kNav", true)[0].Controls.Cast<TabPage>()
                    .Select(p => p.Text + "=" + ((PlugInBase)p.Controls[0]).ControlName);
                // The result lists header type and caption, then one "phrase=ControlName" entry
                // per tab in order, then any dialogs noted during startup.
                var result = new[] { header.GetType().Name, header.HeaderCaption }
                    .Concat(tabs).Concat(_dialogs).ToArray();
                _form.Close();
                return result;
            }

            public ErrorHandlingReturnStatus ShowError()
            {
                Start();
                // HandleError blocks on the error dialog until the timer answers it with Retry.
                // That answer comes back as the status.
                var status = ErrorHandlingModel.Instance.HandleError(
                    new Error(null, ErrorLevel.Error, ErrorNumberType.AppLayerCommsFnc, "Lost the vehicle"));
                _form.Close();
                return status;
            }

            public string[] ShutdownClosesTheWindow()
            {
                Start();
                // The 200 ms delay lets Application.Run start its loop before the hub is told to
                // shut down. The timer stops itself on its first tick so the request is sent once.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    Hub.Instance.SetData(new Dictionary<HubAccessId, object> { { HubAccessId.Shutdown, false } });
                };
                timer.Start();
                // Application.Run returns only when the context's main form closes, so reaching
                // the next line means the shutdown request closed the window.
                Application.Run(_context);
                // The test expects the form to be disposed and the hub's ExecuteShutdown entry to
                // read "0" once the loop has ended.
                return new[] { _form.IsDisposed.ToString(), Convert.ToString(Hub.Instance.GetData(HubAccessId.ExecuteShutdown)) };
            }

            /// <summary>Picks the EOBD system in the vehicle selection (the J2534 stand-in as the VCI) and returns the header's caption.</summary>
            public string SelectTheEobdSystem()
            {
                Start();
                // The VCI must be chosen before the vehicle selection model initialises, because
                // the selections below open communications through it.
                RuntimeDiagnosis.VehicleSelectionTests.Program.UseVci(Comms.J2534StandIn.Name, Comms.J2534StandIn.RegistryName);
                var model = new VehicleSelectionModel();
                try
                {
                    model.Initialise();
                    // Each Single throws unless the menu holds exactly one match at that step. The
                    // three selections walk down to the EOBD demo entry, and the test expects the
                    // header caption "Techcentre > EOBD" afterwards.
                    model.MenuItemSelected(model.MenuItems.Single());
                    model.MenuItemSelected(model.MenuItems.Single(item => item.MenuItemName == "Demo model (EOBD)"));
                    model.MenuItemSelected(model.MenuItems.Single());
                    return ((IHeaderControl)_form.pnlHeaderContainer.Controls[0]).HeaderCaption;
                }
                finally
                {
                    // Communications and devices are closed even when a selection throws, so the
                    // opened device is not left behind for later runs.
                    SessionManager.Instance.CloseAllComms();
                    DeviceFactory.Instance.ClearDownDevices();
                    _form.Close();
                }
            }

            public string[] PrintFromTheHeader()
            {
                Start();
                // The Print button is found by its exact text "Print". PerformClick raises its
                // Click event without showing the form.
                var header = (Control)_form.pnlHeaderContainer.Controls[0];
                ((Button)header.Controls.Cast<Control>().Single(c => c.Text == "Print")).PerformClick();
                _form.Close();
                // The print count comes first, then any dialogs. A tab that is no plug-in adds its
                // message box here.
                return new[] { PrintTab.Printed.ToString() }.Concat(_dialogs).ToArray();
            }

            /// <summary>Opens the production-line host and presses Print in its header.</summary>
            public string[] PrintFromTheProductionLineHeader()
            {
                // This job builds ProductionLineHostForm directly, without HostManager. Dialogs
                // are therefore answered with OK, and the form is excluded from the dialog list by
                // type.
                Answer(DialogResult.OK);
                var form = new ProductionLineHostForm();
                form.Show();
                var header = (Control)form.pnlHeaderContainer.Controls[0];
                ((Button)header.Controls.Cast<Control>().Single(c => c.Text == "Print")).PerformClick();
                form.Close();
                return new[] { ProductionLinePrintTab.Printed.ToString() }.Concat(_dialogs).ToArray();
            }

            /// <summary>
            /// Returns a copy, so the caller in the test's program gets a plain array rather than
            /// the live list.
            /// </summary>
            public string[] Dialogs() => _dialogs.ToArray();
        }

        /// <summary>Runs a job in a fresh program (own configuration and singletons) started in bin/.</summary>
        static T Run<T>(string tabs, Func<Program, T> job, string host = "Host")
        {
            // Host wants Splash.bmp in the folder of the program that runs it, here the test runner's.
            var splash = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Splash.bmp");
            // copied records whether this call created the file, so the finally block deletes only
            // a copy it made and leaves an existing Splash.bmp alone.
            bool copied = !File.Exists(splash);
            if (copied)
                File.Copy(Path.Combine(Bin, "Splash.bmp"), splash);
            // The current directory is saved first and restored in finally even if the job throws,
            // because it is shared by the whole process.
            var directory = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = Bin;
                // The configuration is built here and passed with the job, so each Run gets its
                // own tabs and host namespace.
                return ProgramDomain.Run(Config(tabs, host), job);
            }
            finally
            {
                Environment.CurrentDirectory = directory;
                if (copied)
                    File.Delete(splash);
            }
        }

        [Fact]
        public void TheSplashShowsWhileTheHostStartsAndThenCloses()
        {
            // The expected values are the splash type, that its thread ended, that it was
            // disposed, and that the context's main form is HostForm.
            Assert.Equal(new[] { "SplashScreen", "True", "True", "HostForm" }, Run(Sample, p => p.SplashShowsAndCloses()));
        }

        [Fact]
        public void TheHostOpensWithItsHeaderAndTheConfiguredTabs()
        {
            // Only the sample tab is configured, so the host shows one page and no dialog.
            Assert.Equal(new[] { "StandardHeaderControl", "Techcentre", "SAMPLE_TAB=Sample_Tab" },
                         Run(Sample, p => p.OpenWithTabs()));
        }

        [Fact]
        public void AMissingPlugInIsReportedAndSkippedAndAnUnknownTypeStopsTheTabs()
        {
            // A TypeName whose assembly cannot be found is reported and skipped, and the tab after
            // it still loads. A type missing from an existing assembly shows a configuration
            // message instead, and no tab loads at all, not even the sample after it.
            const string missing = "<TabInfo Name='Missing' TypeName='NoSuchPlugIn,NoSuch.Tab' TabPhrase='MISSING_TAB' Visible='true' Enable='true'/>";
            const string unknownType = "<TabInfo Name='Unknown' TypeName='Tests,Tests.PortalHost.NoSuchTab' TabPhrase='UNKNOWN_TAB' Visible='true' Enable='true'/>";
            Assert.Equal(new[] { "StandardHeaderControl", "Techcentre", "SAMPLE_TAB=Sample_Tab", "MessageBoxForm: Tab Could not be loaded" },
                         Run(missing + Sample, p => p.OpenWithTabs()));
            Assert.Equal(new[] { "StandardHeaderControl", "Techcentre", "MessageBoxForm: Cannot Find Configuration Section" },
                         Run(unknownType + Sample, p => p.OpenWithTabs()));
        }

        [Fact]
        public void ATabThatIsNoPlugInIsReportedAndPrintGoesToThePlugInTab()
        {
            const string plain = "<TabInfo Name='Plain' TypeName='Tests,Tests.PortalHost.PlainTab' TabPhrase='PLAIN_TAB' Visible='true' Enable='true'/>";
            const string print = "<TabInfo Name='Print Tab' TypeName='Tests,Tests.PortalHost.PrintTab' TabPhrase='PRINT_TAB' Visible='true' Enable='true'/>";
            // PlainTab comes first, is reported with a message box and is left out. The Print
            // click then reaches PrintTab once.
            Assert.Equal(new[] { "1", "MessageBoxForm: Not an SELLATIX Plugin" }, Run(plain + print, p => p.PrintFromTheHeader()));
        }

        /// <summary>The production-line host skips a tab that is no plug-in as the host does, so Print reaches the plug-in tab.</summary>
        [Fact]
        public void TheProductionLineHostSkipsATabThatIsNoPlugIn()
        {
            const string plain = "<TabInfo Name='Plain' TypeName='Tests,Tests.PortalHost.PlainTab' TabPhrase='PLAIN_TAB' Visible='true' Enable='true'/>";
            const string print = "<TabInfo Name='Print Tab' TypeName='Tests,Tests.PortalHost.ProductionLinePrintTab' TabPhrase='PRINT_TAB' Visible='true' Enable='true'/>";
            Assert.Equal(new[] { "1", "MessageBoxForm: Not an SELLATIX Plugin" }, Run(plain + print, p => p.PrintFromTheProductionLineHeader(), "ProductionLineHost"));
        }

        /// <summary>An error raised while the production-line host loads its tabs, before it is shown, is shown in its error form.</summary>
        [Fact]
        public void TheProductionLineHostShowsAnErrorRaisedWhileItsTabsLoad()
        {
            const string failing = "<TabInfo Name='Failing' TypeName='Tests,Tests.PortalHost.ProductionLineFailingTab' TabPhrase='FAILING_TAB' Visible='true' Enable='true'/>";
            const string print = "<TabInfo Name='Print Tab' TypeName='Tests,Tests.PortalHost.ProductionLinePrintTab' TabPhrase='PRINT_TAB' Visible='true' Enable='true'/>";
            // The print tab comes first and still receives the click after the failing tab raises
            // its error. That error is recorded through its ExpandingForm title.
            Assert.Equal(new[] { "1", "ExpandingForm: Communication and Device Errors" }, Run(print + failing, p => p.PrintFromTheProductionLineHeader(), "ProductionLineHost"));
        }

        [Fact]
        public void AnErrorIsShownInTheErrorDialogAndItsAnswerReturned()
        {
            string[] dialogs = null;
            // The dialog list is copied out inside the job, because the Program instance exists
            // only within the run. Retry comes from the Answer call in Start.
            Assert.Equal(ErrorHandlingReturnStatus.Retry, Run(Sample, p => { var status = p.ShowError(); dialogs = p.Dialogs(); return status; }));
            // Exactly one dialog must have appeared. Split keeps the type name that Answer writes
            // before the colon.
            Assert.Equal(nameof(ErrorHandlerForm), dialogs.Single().Split(':')[0]);
        }

        [Fact]
        public void TheHeaderNamesTheSystemChosenInTheVehicleSelection()
        {
            // The device is registered in the test process before Run, so it exists when the job
            // selects it as the VCI.
            Comms.J2534StandIn.Register();
            Assert.Equal("Techcentre > EOBD", Run(Sample, p => p.SelectTheEobdSystem()));
        }

        [Fact]
        public void AShutdownRequestClosesTheWindowAndShutsTheHubDown()
        {
            // "0" is the expected text of the hub's ExecuteShutdown entry after the window has
            // closed.
            Assert.Equal(new[] { "True", "0" }, Run(Sample, p => p.ShutdownClosesTheWindow()));
        }
    }
}
