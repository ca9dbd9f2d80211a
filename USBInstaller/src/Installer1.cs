/*
 * Runs during setup as an installer component: after the base install, it builds the driver INF
 * path under Program Files and installs that driver, showing any error in a message box; Config
 * separately reads an InfFile app setting.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.ComponentModel;
using DriverInstallation;
using System.Windows.Forms;


namespace USBInstaller
{
	[RunInstaller(true)]
	public class Installer1 : System.Configuration.Install.Installer
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing) 
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent() 
		{
			components = new System.ComponentModel.Container();
		}

		public Installer1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The base install runs first; a driver failure here only shows a message and throws
		/// nothing, so it does not stop the install.
		/// </summary>
		public override void Install(IDictionary mySavedState)
		{
			base.Install(mySavedState);
			string strError = null;
			string strFile;
			strFile = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
			strFile = strFile + "\\Brinetra\\Drivers\\Generic USB\\ftdibus.inf";
			
			// A false result means failure, and the message shown is the text left in strError
			// through the ref parameter.
			if (!InstallationUtils.InstallDriver(strFile,ref strError))
				MessageBox.Show(strError);
		}

	}

	internal abstract class Config
	{
		static internal string InfFile 
		{ 
			get 
			{ 
				return System.Configuration.ConfigurationSettings.AppSettings["InfFile"];
			}
		}

		protected Config()
		{
		}
	}
}
