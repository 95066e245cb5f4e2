// Stand-in for the analyzer platform: the save/recall service's screen image (what HCOPy saves).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Agilent.SA.Application.Controls;

namespace Agilent.SA.InstInterfaces
{
    // Saves the instrument's screen (the window the host shows) as a PNG file. The screen is read back
    // from the display (Graphics.CopyFromScreen), since Control.DrawToBitmap paints nothing under Mono.
    public class ScreenImageService : ISaveRecallService
    {
        public ScreenImageService(string folder) { ScreenDefaultDirectory = folder; }

        // The window that is the instrument's screen; null while none is shown.
        public Control Screen { get; set; }
        public string ScreenDefaultDirectory { get; set; }

        public void DoSaveScreenImageToFile(ref string fileName)
        {
            Control screen = Screen;
            if (screen == null || screen.IsDisposed || !screen.Visible)
                throw new InvalidOperationException("No screen is shown to save.");
            string file = fileName;
            if (screen.InvokeRequired) screen.Invoke((MethodInvoker)(() => Save(screen, file)));
            else Save(screen, file);
        }

        private static void Save(Control screen, string file)
        {
            // The screen shows the latest results before it is read back.
            RedrawResults(screen);
            screen.Refresh();
            System.Windows.Forms.Application.DoEvents();
            Rectangle r = screen.RectangleToScreen(screen.ClientRectangle);
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            using (var image = new Bitmap(Math.Max(1, r.Width), Math.Max(1, r.Height)))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                image.Save(file, ImageFormat.Png);
            }
        }

        private static void RedrawResults(Control c)
        {
            if (c is GpsaMeasViewContainer view) view.RedrawResults();
            foreach (Control child in c.Controls) RedrawResults(child);
        }
    }
}
