/*
 * Runs one scan from the command line. It asks the user to pick a TWAIN source, opens it, acquires
 * at that device's cached default resolution, and writes each returned page as a numbered PNG. The
 * main thread blocks on an event that the image callback sets once the pages are saved.
 */
using System;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.Scanning;

namespace r2Atalasoft
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string server = "";
            if (args.Length > 0)
                server = args[0];
            else
                server = null;

            // The host's part: probe, let the user choose a source, scan once and save the pages.
            Scanning scanning = new Scanning();
            string name = scanning.SelectSource();
            if (name != "")
            {
                try
                {
                    scanning.SetSourceDevice(name);
                    ManualResetEvent acquired = new ManualResetEvent(false);
                    // The handler is raised from a background task after acquisition finishes, so
                    // it signals the waiting main thread instead of returning a value. Pages go to
                    // scan1.png, scan2.png and so on in the current directory.
                    scanning.ImageAcquired += images =>
                    {
                        for (int i = 0; i < images.Count; i++)
                        {
                            string file = "scan" + (i + 1) + ".png";
                            images[i].Save(file, ImageFormat.Png);
                            Console.WriteLine(file + " " + images[i].Width + "x" + images[i].Height);
                        }
                        acquired.Set();
                    };
                    scanning.AcquireImage(new ScanDocType { DPI = scanning.GetDefaultResolution(name) });
                    acquired.WaitOne();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            scanning.close();
        }
    }
}
