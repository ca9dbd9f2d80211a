using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Brinetra.ThreeG.DataTypes.JobSheet;
using Brinetra.ThreeG.Runtime.AppLayer.TechInfo;
using Xunit;

namespace Tests.RuntimeWorkshop
{
    public class WorkshopJobTests
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(WorkshopJobTests).Assembly.Location);

        /// <summary>The config of a program using the workshop models: the shipped database (a copy, as user data is written), a local SMTP server.</summary>
        static string Config(string userDb, int smtpPort)
        {
            return "<configuration><appSettings>" +
                "<add key=\"SmtpServer\" value=\"127.0.0.1\"/><add key=\"SMTPUserName\" value=\"workshop\"/><add key=\"SMTPPassword\" value=\"\"/>" +
                "<add key=\"SupportEmailAddress\" value=\"support@workshop.test\"/></appSettings><connectionStrings>" +
                "<add name=\"DataAccessConnectionString\" connectionString=\"Data Source=|DataDirectory|ThreeGData.db;BinaryGUID=False;\"/>" +
                "<add name=\"UserDataConnectionString\" connectionString=\"Data Source=" + userDb + ";\"/></connectionStrings>" +
                "<system.net><mailSettings><smtp><network host=\"127.0.0.1\" port=\"" + smtpPort + "\"/></smtp></mailSettings></system.net></configuration>";
        }

        /// <summary>Runs in a program whose configuration file is Config, with fresh singletons.</summary>
        public class Program : MarshalByRefObject
        {
            public string[] ListTechInfoDocuments(string folder)
            {
                var model = new TechInfoModel(folder);
                var sections = model.GetSubSections(folder + "Global");
                var documents = model.GetFiles(sections.Single());
                return new[] { sections.Single().SectionTitle, documents.Single().DocumentTitle, model.DoFileSearch("", "wiper", "").Count.ToString() };
            }
        }

        static T Run<T>(Func<Program, T> job, int smtpPort = 25)
        {
            var userDb = Path.GetTempFileName();
            File.Copy(Path.Combine(Bin, "ThreeGData.db"), userDb, true);
            var config = Path.GetTempFileName();
            File.WriteAllText(config, Config(userDb, smtpPort));
            var domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = config });
            try
            {
                return job((Program)domain.CreateInstanceAndUnwrap(typeof(Program).Assembly.FullName, typeof(Program).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(config);
                File.Delete(userDb);
            }
        }

        [Fact]
        public void TechInfoDocumentsAreListedBySection()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Path.Combine(folder, "Global", "Brakes"));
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
