// The start of the portal host: the shortest program that runs the host form (009 Portal/Host)
// through HostManager, which shows the splash, opens the form and returns the context to run.
using System;
using System.Configuration;
using System.Windows.Forms;
using Brinetra.ThreeG.Runtime.Portal.Host;

namespace PortalHost
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // HostForm starts fully transparent, so the manager fades it in.
            HostManager manager = new HostManager(new HostForm());
            manager.FadeInHostForm = true;
            manager.SetDefaultLanguage(ConfigurationManager.AppSettings["DefaultLanguage"]);
            Application.Run(manager.StartHost());
        }
    }
}
