/*
 * Answers the server version command with the file version of the running assembly, as DATA:
 * followed by that version text.
 */
namespace Elbenor.Dataservers.TorveDor.ConcreteCommands
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Text;

    class VersionCommand : IXLARENCommand
    {
        public override string CommandString
        {
            get
            {
                return "SERVERVERSION";
            }
        }

        public override string GetResponse()
        {
            StringBuilder versionResponse = new StringBuilder("DATA: ");

            try
            {
                FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                return versionResponse.Append(fileInfo.FileVersion).ToString();
            }
            catch
            {
                // Any failure while reading the version info still produces a reply: DATA: with
                // nothing after it.
                return versionResponse.ToString();
            }
        }
    }
}
