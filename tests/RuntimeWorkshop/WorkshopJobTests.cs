/*
 * Exercises the workshop models (job sheets, tech data, company settings, bug report mail and tech
 * info documents), each in a fresh program domain. Run copies the shipped database to a temporary
 * user database and writes a configuration that points the user data connection at that copy and
 * mail at an SMTP port. It deletes the copy afterwards. Program methods return plain strings, so
 * results come back across the domain boundary to be compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.DataTypes.JobSheet;
using Brinetra.ThreeG.Runtime.AppLayer.JobSheets;
using Brinetra.ThreeG.Runtime.AppLayer.SystemConfiguration;
using Brinetra.ThreeG.Runtime.AppLayer.TechDataLink;
using Brinetra.ThreeG.Runtime.AppLayer.TechInfo;
using Brinetra.ThreeG.Runtime.AppLayer.VehicleSelection;
using Xunit;

namespace Tests.RuntimeWorkshop
{
    public class WorkshopJobTests
    {
        /// <summary>
        /// The folder of the test assembly, from which the shipped ThreeGData.db is copied.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(WorkshopJobTests).Assembly.Location);

        /// <summary>The config of a program using the workshop models: the shipped database (a copy, as user data is written), a local SMTP server.</summary>
        static string Config(string userDb, int smtpPort)
        {
            // The main and H8 menu connections share the shipped database and tech data has its
            // own file; only the user data connection names an absolute path, the per-run copy.
            return "<configuration><appSettings>" +
                "<add key=\"SmtpServer\" value=\"127.0.0.1\"/><add key=\"SMTPUserName\" value=\"workshop\"/><add key=\"SMTPPassword\" value=\"\"/>" +
                "<add key=\"SupportEmailAddress\" value=\"support@workshop.test\"/></appSettings><connectionStrings>" +
                "<add name=\"DataAccessConnectionString\" connectionString=\"Data Source=|DataDirectory|ThreeGData.db;BinaryGUID=False;\"/>" +
                "<add name=\"H8MenuDataConnectionString\" connectionString=\"Data Source=|DataDirectory|ThreeGData.db;BinaryGUID=False;\"/>" +
                "<add name=\"TechDataLinkConnectionString\" connectionString=\"Data Source=|DataDirectory|TechData.db;BinaryGUID=False;\"/>" +
                "<add name=\"UserDataConnectionString\" connectionString=\"Data Source=" + userDb + ";\"/></connectionStrings>" +
                "<system.net><mailSettings><smtp><network host=\"127.0.0.1\" port=\"" + smtpPort + "\"/></smtp></mailSettings></system.net></configuration>";
        }

        /// <summary>Runs in a program whose configuration file is Config, with fresh singletons.</summary>
        public class Program : MarshalByRefObject
        {
            public string[] SaveSearchAndReopenAJob()
            {
                // JobSheetModel is a singleton, but it is new in each program domain, so no
                // earlier test's job is current.
                var model = JobSheetModel.Instance;
                model.CreateNewJob();
                var job = model.CurrentJob;
                job._Customer._Surname = "Okafor";
                job._Customer._Address._Postcode = "LS1 4AB";
                job._VehicleSession._Vehicle._Manufacturer = "Skoda";
                job._VehicleSession._Vehicle._RegistrationNumber = "YX11ABC";
                job._VehicleSession._Vehicle._VIN = "TMBJJ7NE5F0123456";
                job._VehicleSession._Mileage = 84000;
                model.RecordActivity(new List<Activity> { new Activity { _ActivityID = JobSheetActivity.READFAULTCODES, _ECUDescription = "Engine", _ActivityResult = "P0301", _ActivityDate = new DateTime(2024, 5, 1) } });
                // Activity is appended and the status set to Completed before saving; that is the
                // category LoadJobSheet reads from below.
                model.AppendUnsavedData();
                model.UpdateStatus(JobStatus.Completed);
                // A null result means the save succeeded; anything else is returned as text.
                var saved = model.SaveJobSheet(job);

                var found = model.GetJobSheetsBySearchCriteria("Okafor");
                var none = model.GetJobSheetsBySearchCriteria("Nobody");
                // A new job is started so that the reload below comes from saved data, not from
                // the job still held in memory.
                model.CreateNewJob();
                model.LoadJobSheet(JobSheetCategory.Completed, 0);
                var reopened = model.CurrentJob;
                // TableJobSheetsSearch reflects the last search, the one with no match, so its row
                // count is expected to be 0; column 3 of the activity table holds the activity
                // result.
                return new[] { saved == null ? "saved" : saved.ToString(), found.Count.ToString(), none == null ? "none" : "some",
                               model.TableJobSheetsSearch.Rows.Count.ToString(), reopened._Customer._Surname, reopened._Customer._Address._Postcode,
                               reopened._VehicleSession._Vehicle._RegistrationNumber, reopened._VehicleSession._Mileage.ToString(),
                               reopened._VehicleSession._SessionActivity.Single()._ActivityResult, model.TableSessionActivity.Rows[0][3].ToString(),
                               model.CreateReport(reopened) };
            }

            /// <summary>The tech data for the demo make, as a tech-data tab reads it for the chosen menu path.</summary>
            public string[] FindTechDataForTheDemoMake()
            {
                var vehicle = new VehicleSelectionModel();
                vehicle.Initialise();
                // Choosing the single demo make and then its first model leaves MenuSelections as
                // the path the tech data lookup uses.
                vehicle.MenuItemSelected(vehicle.MenuItems.Single());
                vehicle.MenuItemSelected(vehicle.MenuItems.First());
                var techData = TechDataLinkManager.Instance;
                techData.UpdateMetadata(vehicle.MenuSelections);
                // Each item is written as its ID followed by its first two values, read with
                // GetFirst and then GetNext.
                Func<TechDataItem, string> fields = item => item.TechDataID + ": " + item.GetFirst().Value + ", " + item.GetNext().Value;
                return techData.GetAutodataItems().Select(fields).Concat(techData.GetVividItems().Select(fields))
                               .Concat(new[] { techData.AutodataInstalled().ToString(), techData.VividInstalled().ToString() }).ToArray();
            }

            public string[] ChangeAndSaveACompanySetting(string settingsFile)
            {
                var model = new SystemConfigurationModel();
                // The settings file is a per-test temporary path, so the company details saved
                // here stay out of other runs.
                model.UserSettingsFilePath = settingsFile;
                model.CurrentCompanyName = "Leeds Motors";
                model.CurrentCompanyTelephone = "0113 496 0000";
                model.SetCompanyDetails();
                // A second, new model reads the details back, so the values must come from what
                // was saved, not from the first model's properties.
                var details = new SystemConfigurationModel().GetCompanyDetails();
                return new[] { details.Name, details.Telephone, details.Address };
            }

            public string[] SendABugReport()
            {
                var states = new List<string>();
                var model = new SystemConfigurationModel();
                // Each mail state the model reports is recorded in order.
                model._updateMailSending += (s, e) => states.Add(e.MailState.ToString());
                model.SendBugReport("Ann Tester", "ann@workshop.test", "Live data freezes", "Open live data");
                return states.ToArray();
            }

            public string[] ListTechInfoDocuments(string folder)
            {
                var model = new TechInfoModel(folder);
                // Sections sit under the root's Global folder; the root path ends with a
                // separator, so plain concatenation gives a valid path.
                var sections = model.GetSubSections(folder + "Global");
                var documents = model.GetFiles(sections.Single());
                // The search for "wiper" is expected to find nothing among the one brakes
                // document.
                return new[] { sections.Single().SectionTitle, documents.Single().DocumentTitle, model.DoFileSearch("", "wiper", "").Count.ToString() };
            }
        }

        /// <summary>
        /// Uses port 25 unless a test passes the port of its own local SMTP server.
        /// </summary>
        static T Run<T>(Func<Program, T> job, int smtpPort = 25)
        {
            var userDb = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            // A copy is used because job sheets and other user data are written to this database.
            File.Copy(Path.Combine(Bin, "ThreeGData.db"), userDb, true);
            try
            {
                return ProgramDomain.Run(Config(userDb, smtpPort), job);
            }
            finally
            {
                File.Delete(userDb);
            }
        }

        [Fact]
        public void AJobSheetIsSavedFoundAndReopened()
        {
            var job = Run(p => p.SaveSearchAndReopenAJob());
            // The first ten values are compared exactly, and the report text at index 10 is
            // checked in parts below.
            Assert.Equal(new[] { "saved", "1", "none", "0", "Okafor", "LS1 4AB", "YX11ABC", "84000", "P0301", "P0301" }, job.Take(10));
            // The text report carries the values the parts keep in XML attributes.
            Assert.Contains("vin: TMBJJ7NE5F0123456", job[10]);
            Assert.Contains("mileage: 84000", job[10]);
            Assert.Contains("result: P0301", job[10]);
        }

        [Fact]
        public void TechDataIsFoundForTheDemoMakesMenuPath()
        {
            Assert.Equal(new[] { "DEMO0001: Demo model EOBD , DM16", "1001_A: Demo model 1.6 DM16, DM16", "False", "False" },
                         Run(p => p.FindTechDataForTheDemoMake()));
        }

        [Fact]
        public void ACompanySettingIsSavedAndReadBack()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                // The address was never set, so it reads back empty.
                Assert.Equal(new[] { "Leeds Motors", "0113 496 0000", "" }, Run(p => p.ChangeAndSaveACompanySetting(file)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ABugReportReachesTheSmtpServer()
        {
            using (var smtp = new Controls.LocalSmtp())
            {
                // Expects initialised and then sendingComplete once the local server has accepted
                // the mail.
                Assert.Equal(new[] { "initialised", "sendingComplete" }, Run(p => p.SendABugReport(), smtp.Port));
                var mail = string.Join("\n", smtp.Mails);
                // The mails the server received are joined so the subject line and description can
                // be searched together.
                Assert.Contains("Subject: MTS Bug Report", mail);
                Assert.Contains("Live data freezes", mail);
            }
        }

        [Fact]
        public void TechInfoDocumentsAreListedBySection()
        {
            // The trailing separator is needed because ListTechInfoDocuments appends "Global"
            // directly to the folder.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(folder, "Global", "Brakes"));
            // Only the file's name and folder are used; its content is just a PDF header.
            File.WriteAllText(Path.Combine(folder, "Global", "Brakes", "ABS bleeding.pdf"), "%PDF-1.4");
            try
            {
                Assert.Equal(new[] { "Brakes", "ABS bleeding", "0" }, Run(p => p.ListTechInfoDocuments(folder)));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
