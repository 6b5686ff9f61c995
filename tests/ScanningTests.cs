/*
 * Runs the Scanning component against the TWAIN stub, whose sources come from a temporary file
 * named in the TWAIN_SOURCES environment variable, and checks what reaches the host through return
 * values, the ImageAcquired event and the forms that open. Open writes that file and builds a
 * fresh Scanning for each test. Acquire picks a device, starts a scan and waits for the host
 * event. FormAnswerer closes or answers each form so that modal dialogs and message boxes do not
 * stall a test. The environment variable and the configuration singleton are shared across the
 * process, which is why test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Atalasoft.Twain;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Tiff;
using SixLabors.ImageSharp.Formats.Tiff.Constants;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.PixelFormats;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Lib.Scanning;
using Xunit;
using RectangleF = System.Drawing.RectangleF;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace r2Atalasoft.Tests
{
    public class ScanningTests
    {
        // name; DPIs; bed width; bed height (inches); ICAP_FRAMES; pages; opens; [device event]
        const string Flatbed = "Flatbed; 150,300,600; 4; 3; false; 1; true";
        /// <summary>
        /// Lists 200 before 100, so the stub's current resolution starts at 200; it reports
        /// ICAP_FRAMES and delivers two pages per acquisition.
        /// </summary>
        const string Feeder = "Feeder; 200,100; 2; 3; true; 2; true";
        /// <summary>
        /// Its TryOpen returns false, so probing leaves it out and SetSourceDevice on it throws.
        /// </summary>
        const string Offline = "Offline; 300; 4; 3; false; 1; false";
        /// <summary>
        /// Opens, but each acquisition raises PaperJam instead of delivering pages.
        /// </summary>
        const string Jammed = "Jammed; 300; 4; 3; false; 1; true; PaperJam";

        /// <summary>
        /// Points TWAIN_SOURCES at a file of these sources and constructs Scanning, which probes them.
        /// </summary>
        static Scanning Open(params string[] sources)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, sources);
            // The stub's Acquisition constructor reads this process-wide variable, so tests must
            // not overlap.
            Environment.SetEnvironmentVariable("TWAIN_SOURCES", path);
            return new Scanning();
        }

        /// <summary>
        /// Chooses the device (unless it is null), acquires, and returns what the host's
        /// ImageAcquired event delivers.
        /// </summary>
        static List<Bitmap> Acquire(Scanning scanning, string device, ScanDocType docType)
        {
            List<Bitmap> delivered = null;
            ManualResetEvent notified = new ManualResetEvent(false);
            // The host hands over the images gathered since its last notification, so this list
            // holds exactly one acquisition's pages.
            scanning.ImageAcquired += images => { delivered = images; notified.Set(); };
            if (device != null)
                scanning.SetSourceDevice(device);
            scanning.AcquireImage(docType);
            // A ten-second timeout fails the test instead of hanging it if the host event never
            // fires.
            Assert.True(notified.WaitOne(10000));
            return delivered;
        }

        [Fact]
        public void Probing_lists_the_sources_that_open()
        {
            Scanning scanning = Open(Flatbed, Feeder, Offline);
            List<ScanDevice> devices = scanning.GetDeviceNames_FAST();
            // Offline is absent because its TryOpen fails.
            Assert.Equal(new[] { "Flatbed", "Feeder" }, devices.Select(d => d.DeviceName));
            Assert.Equal(new[] { 150f, 300f, 600f }, devices[0].SupportedDPIs);
            Assert.Equal(150f, devices[0].DefaultDPI);
            // Flatbed's line answers false to ICAP_FRAMES and Feeder's answers true, and the two
            // are expected to come out as flatbed and not flatbed.
            Assert.True(devices[0].Flatbed);
            Assert.False(devices[1].Flatbed);
            Assert.Equal(new[] { "Flatbed", "Feeder" }, scanning.GetDeviceNames().Select(d => d.DeviceName));

            // With the variable removed, File.Exists(null) is false, so the stub reports no TWAIN
            // and both listings must come back empty rather than fail.
            Environment.SetEnvironmentVariable("TWAIN_SOURCES", null);
            Scanning none = new Scanning();
            Assert.Empty(none.GetDeviceNames_FAST());
            Assert.Empty(none.GetDeviceNames());
        }

        [Fact]
        public void SetSourceDevice_makes_the_device_active_and_throws_when_it_does_not_open()
        {
            Scanning scanning = Open(Flatbed, Offline);
            Assert.Equal("", scanning.GetDefaultDevice());
            scanning.SetSourceDevice("Flatbed");
            Assert.Equal("Flatbed", scanning.GetDefaultDevice());
            Exception ex = Assert.Throws<Exception>(() => scanning.SetSourceDevice("Offline"));
            Assert.Equal("Unable to open a connection to the scanning device.", ex.Message);
        }

        [Fact]
        public void The_nearest_supported_DPI_is_chosen()
        {
            Scanning scanning = Open(Flatbed);
            scanning.SetSourceDevice("Flatbed");
            // 250 is 100 from 150, 50 from 300 and 350 from 600, so 300 wins and also becomes the
            // current DPI.
            Assert.Equal(300f, scanning.SelectClosestDeviceResolution(250));
            Assert.Equal(300f, scanning.GetCurrentDeviceDPI());
        }

        [Fact]
        public void Acquiring_delivers_the_crop_on_a_flatbed_and_every_page_of_a_feeder()
        {
            Scanning scanning = Open(Flatbed, Feeder);
            using (FormAnswerer answerer = new FormAnswerer())
            {
                // No device chosen yet.
                scanning.AcquireImage(new ScanDocType { DPI = 300 });
                // The answerer closes the form with this caption, which lets the call return.
                Assert.Equal(new[] { "Scanner Connection Failed" }, answerer.Captions);
            }
            // The crop, in dots at the nearest DPI 300: 2 by 1 inches.
            Bitmap page = Acquire(scanning, "Flatbed", new ScanDocType { DPI = 250, CROP_AREA = new RectangleF(150, 300, 600, 300) }).Single();
            // DPI 250 rounds to 300, so the crop (150, 300, 600, 300) in dots is (0.5, 1, 2, 1)
            // inches and lies inside the 4 by 3 inch bed. Its 2 by 1 inches at 300 DPI give 600 by
            // 300. PALETTE 0 means colour, which reaches the stub as a BitDepth above 8.
            Assert.Equal((600, 300, 300f), (page.Width, page.Height, page.HorizontalResolution));
            Assert.Equal(PixelFormat.Format24bppRgb, page.PixelFormat);

            List<Bitmap> pages = Acquire(scanning, "Feeder", new ScanDocType { DPI = 100, CROP_AREA = new RectangleF(0, 0, 50, 50) });
            // Each Feeder page is the whole 2 by 3 inch bed at 100 DPI, 200 by 300, not the 50 by
            // 50 dot crop, and both configured pages arrive in one notification.
            Assert.Equal(new[] { (200, 300), (200, 300) }, pages.Select(p => (p.Width, p.Height)));
        }

        [Fact]
        public void SelectSource_returns_the_chosen_name_or_empty_on_cancel()
        {
            Scanning scanning = Open(Flatbed, Feeder);
            using (new FormAnswerer(form =>
            {
                form.Controls.OfType<ListBox>().Single().SelectedIndex = 1;
                ((Button)form.AcceptButton).PerformClick();
            }))
                Assert.Equal("Feeder", scanning.SelectSource());
            // The chosen source scans without SetSourceDevice.
            Assert.Equal(2, Acquire(scanning, null, new ScanDocType { DPI = 100 }).Count);
            // Closing the modal dialog without OK makes ShowDialog return Cancel, so the stub
            // returns null and SelectSource is expected to give an empty string.
            using (new FormAnswerer())
                Assert.Equal("", scanning.SelectSource());
        }

        [Fact]
        public void Per_device_lookups_answer_for_known_names_only()
        {
            Scanning scanning = Open(Flatbed);
            Assert.Equal(150f, scanning.GetDefaultResolution("Flatbed"));
            Assert.Equal(new[] { 150f, 300f, 600f }, scanning.GetDeviceDPIs("Flatbed"));
            // An unknown name gives 0 for the default resolution, but null rather than an empty
            // list for the DPIs.
            Assert.Equal(0f, scanning.GetDefaultResolution("Unknown"));
            Assert.Null(scanning.GetDeviceDPIs("Unknown"));
        }

        [Fact]
        public void ConvertJPEG_to_TIFF_keeps_the_size_and_the_Exif_tags()
        {
            MemoryStream jpeg = new MemoryStream();
            using (var image = new Image<Rgb24>(40, 30))
            {
                image.Metadata.ExifProfile = new ExifProfile();
                image.Metadata.ExifProfile.SetValue(ExifTag.Make, "Maker");
                image.Metadata.ExifProfile.SetValue(ExifTag.Model, "Model 1");
                image.Metadata.ExifProfile.SetValue(ExifTag.DateTime, "2026:12:13 10:00:00");
                image.SaveAsJpeg(jpeg);
            }
            jpeg.Position = 0;

            // A Scanning with no sources is enough here, since the conversion needs no device.
            MemoryStream tiff = Open().ConvertJPEG_to_TIFF(jpeg);
            tiff.Position = 0;
            using (var image = SixLabors.ImageSharp.Image.Load(tiff, out IImageFormat format))
            {
                Assert.Equal("TIFF", format.Name);
                Assert.Equal((1, 40, 30), (image.Frames.Count, image.Width, image.Height));
                Assert.Equal(TiffCompression.Lzw, image.Frames.RootFrame.Metadata.GetTiffMetadata().Compression);
                ExifProfile exif = image.Frames.RootFrame.Metadata.ExifProfile;
                Assert.Equal("Maker", exif.GetValue(ExifTag.Make).Value);
                Assert.Equal("Model 1", exif.GetValue(ExifTag.Model).Value);
                Assert.Equal("2026:12:13 10:00:00", exif.GetValue(ExifTag.DateTime).Value);
            }
        }

        [Fact]
        public void DetermineProperSize_clamps_the_crop_to_the_bed()
        {
            // Bed 8.5 by 11 inches, crop origin (1, 2) inches at 300 DPI.
            RectangleF toTheEdges = new RectangleF(1, 2, 7.5f, 9);
            // A zero size and a 6000 dot (20 inch) size both come back as the space from the
            // origin to the bed's edges: 8.5 - 1 = 7.5 wide and 11 - 2 = 9 high.
            Assert.Equal(toTheEdges, ScanningCommon.DetermineProperSize(11, 8.5f, 300, 600, 0, 0, 300, false));
            Assert.Equal(toTheEdges, ScanningCommon.DetermineProperSize(11, 8.5f, 300, 600, 6000, 6000, 300, false));
            // With applyDPI the bed is in dots too, and the result is scaled back to dots.
            Assert.Equal(new RectangleF(300, 600, 600, 300), ScanningCommon.DetermineProperSize(3300, 2550, 300, 600, 300, 600, 300, true));
        }

        [Fact]
        public void Close_releases_the_device_once()
        {
            Scanning scanning = Open(Flatbed);
            scanning.SetSourceDevice("Flatbed");
            // _device is private, so reflection reads it to check the device's state and that
            // close clears the reference.
            FieldInfo field = typeof(Scanning).GetField("_device", BindingFlags.NonPublic | BindingFlags.Instance);
            Device device = (Device)field.GetValue(scanning);
            // TryOpen moves the stub device to SourceOpen, so the next assert shows that close
            // took it back.
            device.TryOpen();
            scanning.close();
            Assert.Equal(TwainState.SourceManagerOpen, device.State);
            Assert.Null(field.GetValue(scanning));
            // A second close, with the reference already null, must not throw.
            scanning.close();
        }

        [Fact]
        public void Palette_and_orientation_set_the_page_format()
        {
            Scanning scanning = Open(Flatbed);
            // The configuration is a static singleton shared by every test, so the flag changed
            // below is set back to false.
            SystemConfiguration config = (SystemConfiguration)GUIConfiguration.getInstance();
            // PALETTE 1 is grey; the stub makes an 8-bit indexed page only for a BitDepth from 5
            // to 8.
            Assert.Equal(PixelFormat.Format8bppIndexed, Acquire(scanning, "Flatbed", new ScanDocType { DPI = 150, PALETTE = 1 }).Single().PixelFormat);
            config.AtalasoftUse1BitForBandW = true;
            // With the 1-bit flag on, black and white reaches the stub as BitDepth 1.
            Assert.Equal(PixelFormat.Format1bppIndexed, Acquire(scanning, "Flatbed", new ScanDocType { DPI = 150, PALETTE = 2 }).Single().PixelFormat);
            config.AtalasoftUse1BitForBandW = false;
            // With the flag off, the stub page is 4-bit indexed, so the BitDepth set lies from 2
            // to 4.
            Assert.Equal(PixelFormat.Format4bppIndexed, Acquire(scanning, "Flatbed", new ScanDocType { DPI = 150, PALETTE = 2 }).Single().PixelFormat);
            Bitmap turned = Acquire(scanning, "Flatbed", new ScanDocType { DPI = 150, ORIENTATION = 90 }).Single();
            // With no crop, the whole 4 by 3 inch bed at 150 DPI is 600 by 450, and an orientation
            // of 90 swaps the sides.
            Assert.Equal((450, 600), (turned.Width, turned.Height));
        }

        [Fact]
        public void A_crop_origin_past_the_bed_is_reported_and_nothing_arrives()
        {
            Scanning scanning = Open(Flatbed);
            using (FormAnswerer answerer = new FormAnswerer())
            {
                // 3000 dots at 300 DPI put the origin 10 inches across a 4-inch bed.
                Assert.Empty(Acquire(scanning, "Flatbed", new ScanDocType { DPI = 300, CROP_AREA = new RectangleF(3000, 0, 0, 0) }));
                // The second caption follows an exception during the acquisition, which the stub
                // passes to AsynchronousException; the host event still fires, with an empty list,
                // so Acquire's wait ends.
                Assert.Equal(new[] { "Invalid Configuration", "Asynchronous Exception" }, answerer.Captions);
            }
        }

        [Fact]
        public void A_paper_jam_is_reported_and_nothing_arrives()
        {
            Scanning scanning = Open(Jammed);
            using (FormAnswerer answerer = new FormAnswerer())
            {
                // The stub raises DeviceEvent and AcquireCanceled instead of pages, and the host
                // event still fires with nothing in it.
                Assert.Empty(Acquire(scanning, "Jammed", new ScanDocType { DPI = 300 }));
                // Messages holds the message box's text rather than its caption.
                Assert.Equal(new[] { "Paper jam!!!" }, answerer.Messages);
            }
        }
    }
}
