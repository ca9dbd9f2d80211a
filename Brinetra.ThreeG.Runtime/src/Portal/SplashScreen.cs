using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Brinetra.ThreeG.Runtime.Portal
{
    /// <summary>
    /// Built-in start-up splash: Splash.bmp from the program folder on a borderless window in the
    /// middle of the screen. The hosts show it while the host form loads and close it afterwards.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen _instance;

        /// <summary>
        /// The shared splash; a new one is made once the last one has been closed and disposed.
        /// </summary>
        public static SplashScreen Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new SplashScreen();
                }
                return _instance;
            }
        }

        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            Size = new Size(400, 300);

            string splashPath = Path.Combine(Application.StartupPath, "Splash.bmp");
            if (File.Exists(splashPath))
            {
                using (Image image = Image.FromFile(splashPath))
                {
                    BackgroundImage = new Bitmap(image);
                }
                BackgroundImageLayout = ImageLayout.Stretch;
                ClientSize = BackgroundImage.Size;
            }
        }
    }
}
