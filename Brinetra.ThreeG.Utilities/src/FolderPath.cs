using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Brinetra.ThreeG.Utilities
{
    /// <summary>
    /// Resolves special folders, with a fixed location on Windows CE.
    /// </summary>
    public class FolderPath
    {
        /// <summary>
        /// Specifies all possible special folders
        /// </summary>
        public enum SpecialFolder
        {
            /// <summary>
            /// The logical Desktop rather than the physical file system location.
            /// </summary>
            Desktop = 0,

            /// <summary>
            /// The directory to use to store programs, files, etc.
            /// </summary>
            Programs = 2,

            /// <summary>
            /// The file system directory that serves as a common repository for document templates.
            /// </summary>
            Templates = 21,

            /// <summary>
            /// The "My Documents" folder
            /// </summary>
            MyDocuments = 0x0005,

            /// <summary>
            /// The file system directory that serves as a data repository for personal information 
            /// that only applies to the current user.
            /// </summary>
            Personal = 5,

            /// <summary>
            /// The Startup folder
            /// </summary>
            Startup = 7,

            /// <summary>
            /// The directory that contains shortcuts to the user's most recently used documents.
            /// </summary>
            Recent = 8,

            /// <summary>
            /// The directory that contains the Send To menu items.
            /// </summary>
            SendTo = 9,

            /// <summary>
            ///  The file system directory containing Start menu items.
            /// </summary>
            StartMenu = 0x0b,

            /// <summary>
            /// The file system directory that serves as a repository for Internet-related user personalization information.
            /// </summary>
            Favorites = 6,

            /// <summary>
            /// The file system directory that serves as a common repository for Internet cookies. 
            /// </summary>
            Cookies = 33,

            /// <summary>
            /// The file system directory that serves as a repository for Internet history items.
            /// </summary>
            History = 34,

            /// <summary>
            /// The user's "My Pictures" folder
            /// </summary>
            MyPictures = 0x0027,

            /// <summary>
            /// The file system directory that serves as a common repository for Internet temporary files.
            /// </summary>
            InternetCache = 32,

            /// <summary>
            /// The file system directory that serves as a data repository for local (nonroaming) applications
            /// Windows Mobile: This flag is not supported. 
            /// </summary>
            LocalApplicationData = 28,

            /// <summary>
            /// This value is recognized in Windows Vista for backward compatibility, 
            /// but the special folder itself is no longer used.
            ///  Windows XP: My Computer, a virtual folder that contains everything on the local computer: storage drives, 
            /// printers, and Control Panel. The folder can also contain mapped network drives.
            /// Windows Mobile: This flag is not supported.  
            /// </summary>
            MyComputer = 17,

            /// <summary>
            /// The file system directory used to physically store file objects on a user's desktop. 
            /// Note that this is not the desktop itself.
            ///  Windows XP: In earlier versions of Windows, if this value is used to get the special folder location, 
            /// the function fails with E_FAIL. This value is available beginning with Windows 2000. 
            /// Windows Mobile: This flag is not supported.
            /// </summary>
            DesktopDirectory = 0x0010,

            /// <summary>
            /// The file system directory that serves as a common repository for music files.
            /// </summary>
            MyMusic = 13,

            /// <summary>
            /// The Program Files folder.
            /// </summary>
            ProgramFiles = 38,

            /// <summary>
            /// A folder for components that are shared across applications.
            ///  Windows XP: This value is not supported until Windows 2000.
            /// Windows Mobile: This flag is not supported.  
            /// </summary>
            CommonProgramFiles = 43,

            /// <summary>
            /// The file system directory that serves as a common repository for application-specific data 
            /// </summary>
            ApplicationData = 0x001a,

            /// <summary>
            /// Windows system directory.
            /// </summary>
            System = 37,

            /// <summary>
            /// Files and folders that are common to all users on the computer.
            /// </summary>
            CommonApplicationData = 35
        };

        #region Getting Special Folders

        /// <summary>
        /// Desktop shell only. CE returns before this is called.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = false)]
        private static extern int SHGetFolderPath(IntPtr hwndOwner,
           int nFolder, IntPtr hToken, UInt32 dwFlags,
           [Out]StringBuilder pszPath);

        /// <summary>
        /// The file system directory that serves as a common repository for application-specific data 
        /// </summary>
        public static string CommonApplicationData
        {
            get
            {
                // On CE, common data lives on the storage card root.
                if (Environment.OSVersion.Platform == System.PlatformID.WinCE)
                {
                    return @"\SDMemory";
                }

                // 260 matches MAX_PATH, the buffer size SHGetFolderPath expects.
                StringBuilder sb = new StringBuilder(260);
                // The HRESULT is ignored. On failure the result may be an empty string.
                SHGetFolderPath(IntPtr.Zero, (int)SpecialFolder.CommonApplicationData, IntPtr.Zero, 0, sb);
                return sb.ToString();
            }
        }

        #endregion
        #region GetCurrentDirectory
        public static string GetCurrentDirectory()
        {
            // Uri.LocalPath turns the CodeBase URI into a local path and decodes escaped
            // characters.
            var path = System.IO.Path.GetDirectoryName(
                new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            return path;
        }
        #endregion
    }
}
