using System;
using System.Drawing;
using System.Windows.Forms;

using Exodus.Core;
using Zalvetor.Exodus.Utilities;
using static Exodus.Core.Configuration.SharedAppData;

namespace Exodus.UMETouch {
    public partial class SplashScreen : Form {

        public static bool ShowSplash { get; set; }

        public SplashScreen()
        {
            InitializeComponent();
            ShowSplash = true;
            Image splashImage = GetSplashImage();        
            this.BackgroundImage = splashImage;
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Width / 2 - splashImage.Width / 2,
                Screen.PrimaryScreen.WorkingArea.Height / 2 - splashImage.Height / 2);
            Size = splashImage.Size;
            ShowInTaskbar = false;

            timer1 = new System.Timers.Timer();
            timer1.Elapsed+=new System.Timers.ElapsedEventHandler(timer1_Elapsed);
            timer1.Interval = 500;
            timer1.Enabled = true;
            if (splashImage.Size.Height <= 1 && splashImage.Size.Width <= 1) {
                this.WindowState = FormWindowState.Minimized;
            }
        }

        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            if (!SplashScreen.ShowSplash) {
                timer1.Dispose();
                this.Invoke((Action)delegate() {
                    Close();
                });
            }
        }

        private static Image GetSplashImage()
        {
            if (!System.IO.File.Exists("Images\\splash.png"))
            {
                return OnSplashImageNotFound();
            }
            try
            {
                Image splashImage = null;
                string imagePath = FileUtilities.CombinePath(ProgramPaths.BrandingPath, "splash.png");
                if (System.IO.File.Exists(imagePath))
                {
                    splashImage = Image.FromFile(imagePath);
                }
                else
                {
                    splashImage = Image.FromFile("Images\\splash.png");
                }
                return splashImage;
            }
            catch (System.IO.FileNotFoundException)
            {
                return OnSplashImageNotFound();
            }
        }

        private static Image OnSplashImageNotFound()
        {
            Image image = new Bitmap(320, 200);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.DrawString("Splash image not found", new Font("Arial", 14), Brushes.Black, new PointF(0, 0));
            }
            return image;
        }
    }
}
