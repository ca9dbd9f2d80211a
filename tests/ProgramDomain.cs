using System;
using System.IO;

namespace Tests
{
    /// <summary>Runs a job in a fresh program started from bin/: its own configuration file and singletons.</summary>
    internal static class ProgramDomain
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(ProgramDomain).Assembly.Location);

        /// <summary>The database connection of a program using the runtime: the database built into bin/.</summary>
        public const string ShippedDatabase = "<connectionStrings><add name=\"DataAccessConnectionString\" " +
            "connectionString=\"Data Source=|DataDirectory|ThreeGData.db;BinaryGUID=False;\"/></connectionStrings>";

        /// <summary>Creates program (TProgram by default) in a program whose configuration is config, and runs job on it.</summary>
        public static T Run<TProgram, T>(string config, Func<TProgram, T> job, Type program = null) where TProgram : MarshalByRefObject
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, config);
            AppDomain domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = file });
            try
            {
                return job((TProgram)domain.CreateInstanceAndUnwrap(typeof(TProgram).Assembly.FullName, (program ?? typeof(TProgram)).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(file);
            }
        }
    }
}
