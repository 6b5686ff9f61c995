// Stands in for the Atalasoft TWAIN library and the scanners behind it. The sources are read from
// the text file named by TWAIN_SOURCES, one a line, fields separated by ';':
// name; DPIs separated by ',' (the first is current); bed width; bed height (inches);
// reports ICAP_FRAMES (true/false); pages per acquisition; opens (true/false); [device event]
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Atalasoft.Twain
{
    /// <summary>
    /// Acquisition turns each non-blank line of the sources file into a Device when the file
    /// exists; otherwise it reports no TWAIN and lists no devices. A Device moves between
    /// TwainState values through TryOpen, Enable, Disable and Close. Enable hands the device to
    /// Acquisition.Run, which raises every event on the calling thread before returning. Run raises
    /// one ImageAcquired per configured page, or else the configured device event; after the device
    /// event, or when no page is configured, it raises AcquireCanceled and sets the condition code
    /// to Failure. An exception goes to AsynchronousException, and AcquireFinished follows in every
    /// case. Pages are blank bitmaps sized from ImageLayout and Resolution, with the sides swapped
    /// for a rotation of 90 or 270.
    /// </summary>
    public enum UnitType { Inches }
    public enum TwainState { SourceManagerOpen, SourceOpen, SourceEnabled }
    public enum DeviceCapability { ICAP_FRAMES }
    public enum ConditionCode { Success, Failure }
    public enum ImagePixelType { BlackAndWhite, Gray, Color }
    public enum TwainTransferMethod { Native }
    public enum DeviceEventFlags { PaperJam, CheckDeviceOnline, LampFailure }
    public enum SourceImageFormat { Tiff, Jpeg, Png, Exif, FlashPix, MultiPageTiff, Xbm, Bmp }

    public delegate void ImageAcquiredEventHandler(object sender, AcquireEventArgs e);
    public delegate void AsynchronousExceptionEventHandler(object sender, AsynchronousExceptionEventArgs e);
    public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);
    public delegate void FileTransferEventHandler(object sender, FileTransferEventArgs e);

    public class AcquireEventArgs : EventArgs
    {
        public AcquireEventArgs(Bitmap image) { Image = image; }
        public Bitmap Image { get; }
    }

    public class AsynchronousExceptionEventArgs : EventArgs
    {
        public AsynchronousExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs(DeviceEventFlags deviceEvent) { Event = deviceEvent; }
        public DeviceEventFlags Event { get; }
    }

    public class FileTransferEventArgs : EventArgs
    {
        public string FileName { get; set; }
        public SourceImageFormat FileFormat { get; set; }
        public bool CancelPending { get; set; }
    }

    public static class TwainManager
    {
        public static bool ForceTwain1xBehavior { get; set; }
    }

    public class TwainResolution
    {
        public TwainResolution(float x, float y) : this(x, y, UnitType.Inches) { }
        public TwainResolution(float x, float y, UnitType units) { X = x; Y = y; Units = units; }
        public float X { get; }
        public float Y { get; }
        public UnitType Units { get; }
    }

    public class TwainImageLayout
    {
        public TwainImageLayout(RectangleF frame) { Frame = frame; }
        public RectangleF Frame { get; }
    }

    public class TwainIdentity
    {
        public string ProductName { get; internal set; }
    }

    public class DeviceController
    {
        internal ConditionCode ConditionCode;
        public ConditionCode GetConditionCode() { return ConditionCode; }
    }

    public class Acquisition : Component
    {
        private readonly List<Device> _devices = new List<Device>();

        public Acquisition()
        {
            string path = Environment.GetEnvironmentVariable("TWAIN_SOURCES");
            SystemHasTwain = File.Exists(path);
            if (SystemHasTwain)
                foreach (string line in File.ReadAllLines(path).Where(l => l.Trim() != ""))
                    _devices.Add(new Device(this, line.Split(';').Select(f => f.Trim()).ToArray()));
            Devices = new DeviceCollection(_devices);
        }

        public event EventHandler AcquireCanceled;
        public event ImageAcquiredEventHandler ImageAcquired;
        public event EventHandler AcquireFinished;
        public event AsynchronousExceptionEventHandler AsynchronousException;
        public event DeviceEventHandler DeviceEvent;
        public event FileTransferEventHandler FileTransfer;

        public bool SystemHasTwain { get; }
        public DeviceCollection Devices { get; }

        /// <summary>
        /// A modal list of the sources; the chosen one, or null on Cancel.
        /// </summary>
        public Device ShowSelectSource()
        {
            using (Form form = new Form { Text = "Select Source", ClientSize = new Size(300, 200), StartPosition = FormStartPosition.CenterScreen })
            {
                ListBox list = new ListBox { Dock = DockStyle.Fill };
                list.Items.AddRange(_devices.Select(d => d.Identity.ProductName).ToArray());
                if (list.Items.Count > 0)
                    list.SelectedIndex = 0;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || list.SelectedIndex < 0)
                    return null;
                return _devices[list.SelectedIndex];
            }
        }

        /// <summary>
        /// One acquisition from the device: its pages, or its device event and a cancel, then
        /// AcquireFinished whatever happened.
        /// </summary>
        internal void Run(Device device)
        {
            device.Controller.ConditionCode = ConditionCode.Success;
            try
            {
                if (device.RaisedEvent != null)
                    DeviceEvent?.Invoke(this, new DeviceEventArgs(device.RaisedEvent.Value));
                else
                    for (int page = 0; page < device.Pages; page++)
                        ImageAcquired?.Invoke(this, new AcquireEventArgs(device.MakePage()));
                if (device.RaisedEvent != null || device.Pages == 0)
                {
                    device.Controller.ConditionCode = ConditionCode.Failure;
                    AcquireCanceled?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                AsynchronousException?.Invoke(this, new AsynchronousExceptionEventArgs(ex));
            }
            AcquireFinished?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DeviceCollection : IEnumerable<Device>
    {
        private readonly List<Device> _devices;

        internal DeviceCollection(List<Device> devices) { _devices = devices; }

        public int Count { get { return _devices.Count; } }

        public Device GetDevice(string name)
        {
            return _devices.FirstOrDefault(d => d.Identity.ProductName == name);
        }

        public IEnumerator<Device> GetEnumerator() { return _devices.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Device : IDisposable
    {
        private readonly Acquisition _acquisition;
        private readonly TwainResolution[] _resolutions;
        private readonly bool _reportsFrames;
        private readonly bool _opens;

        internal Device(Acquisition acquisition, string[] fields)
        {
            _acquisition = acquisition;
            Identity.ProductName = fields[0];
            _resolutions = fields[1].Split(',').Select(dpi => float.Parse(dpi, CultureInfo.InvariantCulture)).Select(dpi => new TwainResolution(dpi, dpi)).ToArray();
            Resolution = _resolutions[0];
            PhysicalWidth = float.Parse(fields[2], CultureInfo.InvariantCulture);
            PhysicalHeight = float.Parse(fields[3], CultureInfo.InvariantCulture);
            _reportsFrames = bool.Parse(fields[4]);
            Pages = int.Parse(fields[5]);
            _opens = bool.Parse(fields[6]);
            if (fields.Length > 7)
                RaisedEvent = (DeviceEventFlags)Enum.Parse(typeof(DeviceEventFlags), fields[7]);
        }

        internal int Pages { get; }
        internal DeviceEventFlags? RaisedEvent { get; }

        public TwainIdentity Identity { get; } = new TwainIdentity();
        public DeviceController Controller { get; } = new DeviceController();
        public TwainState State { get; private set; } = TwainState.SourceManagerOpen;
        public float PhysicalWidth { get; }
        public float PhysicalHeight { get; }
        public RectangleF Frame { get { return new RectangleF(0, 0, PhysicalWidth, PhysicalHeight); } }
        public TwainResolution Resolution { get; set; }
        public TwainImageLayout ImageLayout { get; set; }
        public float Rotation { get; set; }
        public ImagePixelType PixelType { get; set; }
        public int BitDepth { get; set; }
        public int JpegQuality { get; set; }
        public bool HideInterface { get; set; }
        public bool ThreadingEnabled { get; set; }
        public TwainTransferMethod TransferMethod { get; set; }

        public bool TryOpen()
        {
            if (_opens && State < TwainState.SourceOpen)
                State = TwainState.SourceOpen;
            return _opens;
        }

        public void Close() { State = TwainState.SourceManagerOpen; }
        public void Dispose() { Close(); }

        public TwainResolution[] GetSupportedResolutions() { return _resolutions; }

        public bool QueryCapability(DeviceCapability capability, bool canGet)
        {
            return capability == DeviceCapability.ICAP_FRAMES && _reportsFrames;
        }

        public SourceImageFormat[] GetSupportedImageFormats()
        {
            return (SourceImageFormat[])Enum.GetValues(typeof(SourceImageFormat));
        }

        public void Acquire()
        {
            Enable();
            Disable();
        }

        /// <summary>
        /// Acquires and leaves the source enabled until Disable.
        /// </summary>
        public void Enable()
        {
            State = TwainState.SourceEnabled;
            _acquisition.Run(this);
        }

        public void Disable()
        {
            if (State == TwainState.SourceEnabled)
                State = TwainState.SourceOpen;
        }

        /// <summary>
        /// A blank page of ImageLayout (inches) at Resolution (dots per inch), turned by Rotation,
        /// in the pixel format that BitDepth gives.
        /// </summary>
        internal Bitmap MakePage()
        {
            int width = (int)Math.Round(ImageLayout.Frame.Width * Resolution.X);
            int height = (int)Math.Round(ImageLayout.Frame.Height * Resolution.Y);
            if (Rotation == 90 || Rotation == 270)
                (width, height) = (height, width);
            PixelFormat format = BitDepth == 1 ? PixelFormat.Format1bppIndexed
                : BitDepth <= 4 ? PixelFormat.Format4bppIndexed
                : BitDepth <= 8 ? PixelFormat.Format8bppIndexed
                : PixelFormat.Format24bppRgb;
            Bitmap page = new Bitmap(width, height, format);
            page.SetResolution(Resolution.X, Resolution.Y);
            return page;
        }
    }
}
