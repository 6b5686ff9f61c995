/*
 * Implements the shared scanning interface on top of the Atalasoft TWAIN acquisition object.
 * Construction wires the acquisition events and fills a cache that pairs each openable TWAIN
 * source with a ScanDevice description holding its name, supported DPIs, frame, physical size and
 * a flatbed flag. SelectSource and SetSourceDevice mark the entries with the chosen name active
 * and clear the rest, and resolution matching reads the DPIs of the active entry. AcquireImage
 * configures the chosen source and starts a scan. Pages arrive through ImageAcquired into
 * _acquiredImages, and AcquireFinished then raises the image notification on a background task.
 * close releases everything and must be called last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Atalasoft.Twain;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Tiff;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using Velneto.RISr2.Lib.Scanning;
using Velneto.RISr2.Configuration;

namespace r2Atalasoft
{
    public class Scanning : Velneto.RISr2.r2Common.Scanning.IScanningSystem
    {
        /// <summary>
        /// Runs once before the type is first used, choosing TWAIN 1.x behaviour from system
        /// configuration before any acquisition object is created here.
        /// </summary>
        static Scanning()
        {
            //Use TWAIN 1 as our Primary scanning protocol, we only wanted TWAIN 2 for Image size calculations, back to TWAIN1 now
            TwainManager.ForceTwain1xBehavior = ((SystemConfiguration)GUIConfiguration.getInstance()).UseTwain1ForScanning;

            //Got this from Atalasoft
            Atalasoft.Imaging.AtalaImage i = new Atalasoft.Imaging.AtalaImage();
            i.Dispose();
        }


        #region Globals
        /// <summary>
        /// When true, AcquireImage enables the source instead of acquiring once, and the finish
        /// handler leaves the source open so the next AcquireImage reuses it.
        /// </summary>
        private bool _keepUIOpen = false;
        /// <summary>
        /// Filter for the file-transfer save dialog; its display labels must match the strings the
        /// FileTransfer handler switches on, which are the labels GenerateFileFilter produces.
        /// </summary>
        private String _fileDialogFilter = "";
        /// <summary>
        /// Set by SetSourceDevice from the opened source's own resolution or from the nearest
        /// supported DPI.
        /// </summary>
        MyResolution _scanResolution = null;
        /// <summary>
        /// Set by SetSourceDevice from the opened source's frame.
        /// </summary>
        MyRectangleF _scanRect = null;
        /// <summary>
        /// Source used by SetSourceDevice and AcquireImage; it may come from the device list, the
        /// cache or the selection dialog, and is null after close or after a cancelled dialog.
        /// </summary>
        private Device _device;
        private Acquisition _acquisition;
        /// <summary>
        /// The last DPI picked by SelectDeviceResolution, or the device's own resolution when
        /// SetSourceDevice has no document type DPI to apply; zero until then.
        /// </summary>
        float _currentDeviceDPI;
        /// <summary>
        /// Last document type passed to AcquireImage; once it has a nonzero DPI, later
        /// SetSourceDevice calls match that DPI rather than keep the device's own resolution.
        /// </summary>
        ScanDocType _scanDocType = null;

        /// <summary>
        /// Cache built by GetDeviceNames pairing each TWAIN Device with its ScanDevice description;
        /// every lookup by name and every active-flag check goes through it.
        /// </summary>
        private List<InternalScanningDevices> _ScanningDevices = new List<InternalScanningDevices>();
        #endregion

        public Scanning()
        {
            _acquisition = new Acquisition();
            _acquiredImages = new List<Bitmap>();

            // Wire up the Aquisition's events.
            _acquisition.AcquireCanceled += new System.EventHandler(_acquisition_AcquireCanceled);
            _acquisition.ImageAcquired += new ImageAcquiredEventHandler(_acquisition_ImageAcquired);
            _acquisition.AcquireFinished += new System.EventHandler(_acquisition_AcquireFinished);
            _acquisition.AsynchronousException += new Atalasoft.Twain.AsynchronousExceptionEventHandler(_acquisition_AsynchronousException);
            _acquisition.DeviceEvent += new DeviceEventHandler(_acquisition_DeviceEvent);
            _acquisition.FileTransfer += new FileTransferEventHandler(_acquisition_FileTransfer);
            _acquisition.Disposed += new System.EventHandler(_acquisition_Disposed);

            // Filled here because lookups by name and resolution matching read only the cache.
            GetDeviceNames();
        }
        #region Properties
        private float mDefaultResolution;
        public float DefaultResolution
        {
            get
            {
                return mDefaultResolution;
            }
            set
            {
                mDefaultResolution = value;
            }
        }
        #endregion
        #region r2 Shared Methods
       
        private void _acquisition_Disposed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads only the cache filled by the last GetDeviceNames, at construction or since, so
        /// devices attached after it are not listed.
        /// </summary>
        public override List<ScanDevice> GetDeviceNames_FAST()
        {
          List<ScanDevice> deviceNames = new List<ScanDevice>();
          foreach(InternalScanningDevices isd in _ScanningDevices)
          {
            deviceNames.Add(isd.SoftScanDevice);
          }
          return deviceNames;                 
        }
        /// <summary>
        /// Enumerates the TWAIN devices that can be opened and returns their descriptions.
        /// </summary>
        public override List<ScanDevice> GetDeviceNames()
        {
            List<ScanDevice> deviceNames = new List<ScanDevice>();

            // With no TWAIN or no devices, the old cache is left untouched and an empty list is
            // returned.
            if (_acquisition.SystemHasTwain == false || _acquisition.Devices.Count == 0)
                return deviceNames;

            // The cache is rebuilt, and the active device stays marked.
            string activeDevice = GetDefaultDevice();
            // The active name has to be read before Clear, because GetDefaultDevice reads the
            // cache.
            _ScanningDevices.Clear();

            foreach (Device source in _acquisition.Devices)
            {
                try
                {
                    // Sources that cannot be opened are left out of both the result and the cache.
                    if (source.TryOpen())
                    {
                        List<float> supportedResolutions = new List<float>();

                        foreach (TwainResolution tr in source.GetSupportedResolutions())
                        {
                            // Only the horizontal value of each supported resolution is kept, so
                            // the list describes square DPIs.
                            supportedResolutions.Add(tr.X);
                        }

                        // A source counts as flatbed when the frames capability query returns
                        // false; AcquireImage uses the same query to choose between a cropped
                        // layout and the device frame.
                        bool flatbed = !source.QueryCapability(DeviceCapability.ICAP_FRAMES, true);
                        ScanDevice newDevice = new ScanDevice(source.Identity.ProductName, supportedResolutions, source.Resolution.X, true, source.Frame, source.PhysicalHeight, source.PhysicalWidth,flatbed);
                        newDevice.IsActive = newDevice.DeviceName == activeDevice;
                        
                        deviceNames.Add(newDevice);                      
                        _ScanningDevices.Add(new InternalScanningDevices(source, newDevice));

                        // Each source is closed after probing so none stays open between calls.
                        source.Close();
                    }
                }
                catch
                {
                    // Closed, in case it threw after opening. Then try the next device.
                    source.Close();
                }
            }
            return deviceNames;
        }
        /// <summary>
        /// Returns the name of the active device.
        /// </summary>
        public override string GetDefaultDevice()
        {
            // The first active entry wins; an empty string means no entry is marked active.
            foreach (InternalScanningDevices i in _ScanningDevices)
            {
                if (i.SoftScanDevice.IsActive)
                {
                    return i.SoftScanDevice.DeviceName;
                }
            }
            return "";
        }
        /// <summary>
        /// Set the device to be used based on product name.
        /// </summary>
        public override float SetSourceDevice(string aDevice)
        {
          // The list lookup is a fallback; a matching cache entry replaces it, so _device is the
          // same object the cache holds.
          _device = _acquisition.Devices.GetDevice(aDevice);
          // Every non-matching entry is cleared, so the active mark follows the latest call.
          foreach (InternalScanningDevices i in _ScanningDevices)
          {
            if (i.SoftScanDevice.DeviceName == aDevice)
            {
              _device = i.HardScanDevice;
              i.SoftScanDevice.IsActive = true;
            }
            else
            {
              i.SoftScanDevice.IsActive = false;
            }
          }

          _device.HideInterface = true;
          // Opened only long enough to read the frame and resolution, then closed again; a failed
          // open throws rather than returning.
          if (_device.TryOpen())
          { 
            _scanRect = new MyRectangleF( _device.Frame);
            
            // Example: after AcquireImage with a DPI of 250 on a device supporting 150, 300 and
            // 600, this selects 300 and returns it.
            if(_scanDocType != null && _scanDocType.DPI != 0)
            {             
              TwainResolution tmp = SelectDeviceResolution(_scanDocType.DPI);
              _scanResolution = new MyResolution(tmp.X, tmp.Y, tmp.Units);
            }
            else
            {
              TwainResolution tmp = _device.Resolution;
              _scanResolution = new MyResolution(tmp.X,  tmp.Y,  tmp.Units);
              // Only this branch records the device's own DPI directly; the other branch sets
              // _currentDeviceDPI inside SelectDeviceResolution.
              _currentDeviceDPI = tmp.X;
            }

            _device.Close();
            return _currentDeviceDPI;
          }
          throw new Exception("Unable to open a connection to the scanning device.");
        }

        private TwainResolution SelectDeviceResolution(float aDPI)
        {
          // Pairs each DPI of the active entry with its distance from the request and sorts by
          // distance, so the first item is the nearest. Example: supported 150, 300 and 600 with a
          // request of 250 give distances 100, 50 and 350, choosing 300. Ties, such as 225 between
          // 150 and 300, sort in no guaranteed order. Needs an active entry with at least one DPI,
          // since the first item is read unconditionally.
          List<float_dist> dpis = new List<float_dist>();
          foreach (InternalScanningDevices isd in _ScanningDevices)
          {
            if (isd.SoftScanDevice.IsActive)
            {
              foreach (float dpi in isd.SoftScanDevice.SupportedDPIs)
              {
                dpis.Add(new float_dist(dpi, Math.Abs(dpi - aDPI)));
              }
              dpis.Sort();
              break;
            }
          }

          // Side effect: records the chosen DPI, which GetCurrentDeviceDPI then reports.
          _currentDeviceDPI = dpis[0].DPI;
          // The result is square and always in inches, whatever unit the device reports.
          return new TwainResolution(dpis[0].DPI, dpis[0].DPI, UnitType.Inches);
        }

        /// <summary>
        /// Returns zero until SetSourceDevice or a resolution match has run.
        /// </summary>
        public override float GetCurrentDeviceDPI()
        {
          return _currentDeviceDPI;
        }

        /// <summary>
        /// Returns the closest Device DPI to the DPI that's passed in
        /// </summary>
        public override float SelectClosestDeviceResolution(float aDPI)
        {
          // Also updates the current device DPI as a side effect of the match.
          return SelectDeviceResolution(aDPI).X;
        }

        /// <summary>
        /// Opens the UI for selecting the scan devices
        /// </summary>
        public override string SelectSource()
        {
            // Returns an empty string on cancel. The chosen device is marked active in the cache,
            // as SetSourceDevice does, so its DPIs are used when it scans.
            _device = _acquisition.ShowSelectSource();
            // A cancelled dialog leaves _device null and the active marks unchanged, so a later
            // AcquireImage falls back to the active cache entry.
            if (_device == null)
                return "";
            foreach (InternalScanningDevices i in _ScanningDevices)
                i.SoftScanDevice.IsActive = i.SoftScanDevice.DeviceName == _device.Identity.ProductName;
            return _device.Identity.ProductName;
        }

        /// <summary>
        /// Acquire the Image from the device.
        /// </summary>
        public override void AcquireImage(ScanDocType aScanDocType)
        {
          // Uses the document type's own palette code; the two-argument overload maps the codes to
          // pixel types.
          AcquireImage(aScanDocType, aScanDocType.PALETTE);
        }
      /// <summary>
      /// Acquire the Image from the device.
      /// </summary>
      public override void AcquireImage(ScanDocType aScanDocType, decimal palette)
        {
            // Stored first so the resolution and crop settings below, and later SetSourceDevice
            // calls, use it.
            _scanDocType = aScanDocType;

            if (_device == null)
            {
                // Falls back to the active cache entry; if none is marked or found, _device stays
                // null and the open check below reports the failure.
                string deviceName = GetDefaultDevice();
              foreach (InternalScanningDevices isd in _ScanningDevices)
              {
                if (isd.SoftScanDevice.DeviceName == deviceName)
                {
                  _device = isd.HardScanDevice;
                  break;
                }
              }
            }
            // A source still open from a kept-open session is reused rather than opened again.
            // With no device at all, the connection failure is shown.
            if (_device == null || _device.State != TwainState.SourceOpen)
            {
                if (_device == null || _device.TryOpen() == false)
                {
                    MessageBox.Show("Unable to open a connection to the device.", "Scanner Connection Failed",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (SetTransferMethod() == false)
            {
                _device.Close();
                return;
            }

            //Basic Settings
            _device.HideInterface = true;

            // Defaults to N, and a failed configuration read keeps that value; only the exact
            // value Y turns threading on.
            string useOldAtalasoftSettings = "N";
            try
            {
              useOldAtalasoftSettings = ((SystemConfiguration)GUIConfiguration.getInstance()).UseOldAtalasoftSettings;
            }
            catch { }
            if (useOldAtalasoftSettings == "Y")
                _device.ThreadingEnabled = true;

            // Requires an active cache entry; the nearest supported DPI is used both for the crop
            // layout and for the resolution set below.
            float dpi = SelectDeviceResolution(_scanDocType.DPI).X;
            if (!_device.QueryCapability(DeviceCapability.ICAP_FRAMES, true))
            {
              // applyDPI is false, so the crop values are divided by the DPI while the physical
              // size is passed as reported. An empty rectangle comes back when the crop origin
              // lies outside the bed.
              System.Drawing.RectangleF size = ScanningCommon.DetermineProperSize(_device.PhysicalHeight, _device.PhysicalWidth, _scanDocType.CROP_AREA.X,  _scanDocType.CROP_AREA.Y, _scanDocType.CROP_AREA.Height, _scanDocType.CROP_AREA.Width,dpi, false);
              _device.ImageLayout = new TwainImageLayout(size);
            }
            else
            {
                // Sources that support frames scan their full current frame, and the document
                // type's crop area is not applied.
                _device.ImageLayout = new TwainImageLayout(_device.Frame);              
            }
            
            _device.Resolution = new TwainResolution(dpi, dpi);

            
            _device.Rotation = (float)_scanDocType.ORIENTATION;
            _device.JpegQuality = (Int32)_scanDocType.COLOR_DEPTH;

            //Palette options
            if (palette == 2)
            {
                // Palette code 2 is black and white, with bit depth 1 or 2 taken from
                // configuration; code 1 is 8-bit gray; any other code, including 0, is 24-bit
                // color.
                _device.PixelType = ImagePixelType.BlackAndWhite;
                if (((SystemConfiguration)GUIConfiguration.getInstance()).AtalasoftUse1BitForBandW)
                {
                    _device.BitDepth = 1;
                }
                else
                {
                    _device.BitDepth = 2;
                }
            }
            else if (palette == 1)
            {
                _device.PixelType = ImagePixelType.Gray;
                _device.BitDepth = 8;
            }
            else
            {
                _device.PixelType = ImagePixelType.Color;                
                _device.BitDepth = 24;                
            }

            // With _keepUIOpen the source is enabled and stays open after finishing; otherwise
            // Acquire is used and the finish handler closes the source.
            if (_keepUIOpen)
                _device.Enable();
            else
                _device.Acquire();     
        }

        #endregion

        #region device methods
        #region Events
        /// <summary>
        /// Acquisition thrown exception.
        /// </summary>
        void _acquisition_AsynchronousException(object sender, AsynchronousExceptionEventArgs e)
        {
            // Closes the source before reporting, so a later AcquireImage opens it again.
            _device.Close();

            MessageBox.Show(e.Exception.Message, "Asynchronous Exception", MessageBoxButtons.OK, 
                MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
        /// <summary>
        /// Aquition was cancelled
        /// </summary>
        void _acquisition_AcquireCanceled(object sender, EventArgs e)
        {
            // The source is disabled only in kept-open mode and only when the controller reports a
            // condition other than Success; otherwise a cancel leaves it as it is.
            if (_device.Controller.GetConditionCode() != ConditionCode.Success)
            {
                if (_keepUIOpen)
                    _device.Disable();
            }
        }
        /// <summary>
        /// Acquisition finished; raises the image acquired notification in the background.
        /// </summary>
        void _acquisition_AcquireFinished(object sender, EventArgs e)
        {
            // In single-scan mode the source is closed here; in kept-open mode it stays open for
            // reuse by AcquireImage.
            if (_keepUIOpen == false)
                _device.Close();

            // The notification runs on a thread-pool task, so subscribers run off this event's
            // thread and must synchronize, as Program does with a wait handle.
            Task.Factory.StartNew(() =>
            {
                RaiseImageAcquired();
            }
            );
        }
        /// <summary>
        /// Subscribe to execute when scanned image is received
        /// </summary>
        void _acquisition_ImageAcquired(object sender, AcquireEventArgs e)
        {
            // Null images are skipped; each page is appended to _acquiredImages in arrival order.
            if (e.Image != null)
            {
                _acquiredImages.Add(e.Image);
            }
        }

        /// <summary>
        /// Device State events comming back.
        /// </summary>
        void _acquisition_DeviceEvent(object sender, DeviceEventArgs e)
        {
            // Every device event shows a modal message box; the three named cases get their own
            // text.
            if (e.Event == DeviceEventFlags.PaperJam)
            {
                MessageBox.Show("Paper jam!!!");
            }
            else if (e.Event == DeviceEventFlags.CheckDeviceOnline)
            {
                MessageBox.Show("Check Device Online Status!");
            }
            else if (e.Event == DeviceEventFlags.LampFailure)
            {
                MessageBox.Show("Device Lamp Failure!");
            }
            else
            {
                MessageBox.Show("Device Event:  " + e.Event.ToString() );
            }
        }
        /// <summary>
        /// File transfer: asks where to save the image and in which format.
        /// </summary>
        void _acquisition_FileTransfer(object sender, FileTransferEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = _fileDialogFilter;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // An existing file at the chosen path is deleted first so the transfer writes a
                // new one.
                if (File.Exists(dlg.FileName))
                    File.Delete(dlg.FileName);
                e.FileName = dlg.FileName;

                string[] strFilterToken = dlg.Filter.Split('|');

                // Filter tokens alternate label and pattern, and FilterIndex starts at 1, so entry
                // n's label is token (n-1)*2. Example: with "TIFF (*.tif)|*.tif|PNG (*.png)|*.png"
                // and index 2, token 2 is "PNG (*.png)".
                string format = strFilterToken[(dlg.FilterIndex - 1) * 2];
                switch (format)
                {
                    case "TIFF (*.tif)":
                        e.FileFormat = SourceImageFormat.Tiff;
                        break;
                    case "JPEG (*.jpg)":
                        e.FileFormat = SourceImageFormat.Jpeg;
                        break;
                    case "PNG (*.png)":
                        e.FileFormat = SourceImageFormat.Png;
                        break;
                    case "EXIF (*.exif)":
                        e.FileFormat = SourceImageFormat.Exif;
                        break;
                    case "FlashPix (*.fpx)":
                        e.FileFormat = SourceImageFormat.FlashPix;
                        break;
                    case "Multipage TIFF (*.tif)":
                        e.FileFormat = SourceImageFormat.MultiPageTiff;
                        break;
                    case "XBM (*.xbm)":
                        e.FileFormat = SourceImageFormat.Xbm;
                        break;
                    // Labels not listed, including the Bitmap label, fall back to BMP.
                    default:
                        e.FileFormat = SourceImageFormat.Bmp;
                        break;
                };
            }
            else
                e.CancelPending = true;

            // Reached on both the save path and the cancel path, where the transfer was marked
            // cancel-pending.
            dlg.Dispose();
        }
        #endregion
        /// <summary>
        /// Attempt to set native transfer.
        /// </summary>
        private bool SetTransferMethod()
        {
            _device.TransferMethod = TwainTransferMethod.Native;

            return true;
        }
        /// <summary>
        /// Builds a save dialog filter from the image formats the device supports.
        /// </summary>
        private String GenerateFileFilter()
        {
            // Formats can only be queried on an open source, so a missing or unopened source gives
            // an empty filter.
            if (_device == null || _device.State < TwainState.SourceOpen)
                return "";

            try
            {
                SourceImageFormat[] formats = _device.GetSupportedImageFormats();
                if (formats.Length == 0)
                    return "";
                String filter = "";

                // Each format adds a label and a pattern joined by bars, in the order the source
                // reports them; these labels are the ones the FileTransfer handler maps back.
                foreach (SourceImageFormat sif in formats)
                {
                    if (filter.Length > 0)
                        filter += "|";
                    switch (sif)
                    {
                        case SourceImageFormat.Exif:
                            filter += "EXIF (*.exif)|*.exif";
                            break;
                        case SourceImageFormat.FlashPix:
                            filter += "FlashPix (*.fpx)|*.fpx";
                            break;
                        case SourceImageFormat.Tiff:
                            filter += "TIFF (*.tif)|*.tif";
                            break;
                        case SourceImageFormat.Jpeg:
                            filter += "JPEG (*.jpg)|*.jpg";
                            break;
                        case SourceImageFormat.Png:
                            filter += "PNG (*.png)|*.png";
                            break;
                        case SourceImageFormat.MultiPageTiff:
                            filter += "Multipage TIFF (*.tif)|*.tif";
                            break;
                        case SourceImageFormat.Xbm:
                            filter += "XBM (*.xbm)|*.xbm";
                            break;
                        case SourceImageFormat.Bmp:
                            filter += "Bitmap (*.bmp)|*.bmp";
                            break;
                    }
                }
                return filter;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and an empty filter is returned.
                MessageBox.Show("Exception in GenerateFileFilter:\r\n" + ex.Message);
            }
            return "";
        }
        /// <summary>
        /// Releases the device and the acquisition.
        /// </summary>
        public override void close()
        {
            //Cleanup TWAIN Memory
            if (_device != null)
            {
                // Closed before disposal, and the field is nulled so a second close skips this
                // block.
                _device.Close();
                _device.Dispose();
                _device = null;
            }

            if (_acquisition != null)
            {
                // After this the instance cannot enumerate or acquire again, since those calls go
                // through the acquisition.
                _acquisition.Dispose();
                _acquisition = null;
            }
        }
        /// <summary>
        /// Convert a JPEG image to TIFF, keeping its Exif tags
        /// </summary>
        public override MemoryStream ConvertJPEG_to_TIFF(MemoryStream img)
        {
            // Parses the Exif block from the input, builds a one-page LZW-compressed TIFF from the
            // same stream, copies the tags onto that page and saves it into a new stream, which
            // the caller owns.
            MemoryStream newStream = new MemoryStream();
            Atalasoft.Imaging.Metadata.ExifParser exifParser = new Atalasoft.Imaging.Metadata.ExifParser();
            Atalasoft.Imaging.Metadata.ExifCollection exif = exifParser.ParseFromImage(img);
            TiffFile file = new TiffFile();
            file.Images.Add(new TiffDirectory(new AtalaImage(img), TiffCompression.Lzw));
            file.Images[0].ExifTags = exif;
            file.Save(newStream);

            return newStream;
        }

        public override float GetDefaultResolution(string aDeviceName)
        {
          float rc = 0;
          // Loops over every entry without stopping, so with duplicate names the last match wins;
          // an unknown name returns 0.
          foreach (InternalScanningDevices isd in _ScanningDevices)
          {
            if (isd.SoftScanDevice.DeviceName == aDeviceName)
            {
              rc = isd.SoftScanDevice.DefaultDPI;
            }
          }
          return rc;
        }

      public override List<float> GetDeviceDPIs(string aDeviceName)
      {
        // Returns the first matching entry's DPI list, or null for an unknown name, so callers
        // must check for null.
        foreach (InternalScanningDevices isd in _ScanningDevices)
        {
          if (isd.SoftScanDevice.DeviceName == aDeviceName)
          {
            return isd.SoftScanDevice.SupportedDPIs;
          }
        }
        return null;
      }
        #endregion
    }
}
