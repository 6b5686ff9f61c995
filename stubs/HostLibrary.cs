// Stands in for the host application's library: the scanning base class, the scanner and
// document type descriptions, and the configuration, with only the members this component uses.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using Velneto.RISr2.Lib.Scanning;

namespace Velneto.RISr2.r2Common.Scanning
{
    public abstract class IScanningSystem
    {
        protected List<Bitmap> _acquiredImages;

        /// <summary>
        /// Raised with the images acquired since the last notification.
        /// </summary>
        public event Action<List<Bitmap>> ImageAcquired;

        protected void RaiseImageAcquired()
        {
            List<Bitmap> images = _acquiredImages;
            _acquiredImages = new List<Bitmap>();
            ImageAcquired?.Invoke(images);
        }

        public abstract List<ScanDevice> GetDeviceNames_FAST();
        public abstract List<ScanDevice> GetDeviceNames();
        public abstract string GetDefaultDevice();
        public abstract float SetSourceDevice(string aDevice);
        public abstract float GetCurrentDeviceDPI();
        public abstract float SelectClosestDeviceResolution(float aDPI);
        public abstract string SelectSource();
        public abstract void AcquireImage(ScanDocType aScanDocType);
        public abstract void AcquireImage(ScanDocType aScanDocType, decimal palette);
        public abstract void close();
        public abstract MemoryStream ConvertJPEG_to_TIFF(MemoryStream img);
        public abstract float GetDefaultResolution(string aDeviceName);
        public abstract List<float> GetDeviceDPIs(string aDeviceName);
    }
}

namespace Velneto.RISr2.Lib.Scanning
{
    public class ScanDevice
    {
        public ScanDevice(string deviceName, List<float> supportedDPIs, float defaultDPI, bool isAvailable, RectangleF frame, float physicalHeight, float physicalWidth, bool flatbed)
        {
            DeviceName = deviceName;
            SupportedDPIs = supportedDPIs;
            DefaultDPI = defaultDPI;
            IsAvailable = isAvailable;
            Frame = frame;
            PhysicalHeight = physicalHeight;
            PhysicalWidth = physicalWidth;
            Flatbed = flatbed;
        }

        public string DeviceName { get; }
        public List<float> SupportedDPIs { get; }
        public float DefaultDPI { get; }
        public bool IsAvailable { get; }
        public RectangleF Frame { get; }
        public float PhysicalHeight { get; }
        public float PhysicalWidth { get; }
        public bool Flatbed { get; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// A document type's scan settings. PALETTE: 2 black and white, 1 grey, anything else colour.
    /// CROP_AREA is in dots.
    /// </summary>
    public class ScanDocType
    {
        public float DPI { get; set; }
        public decimal PALETTE { get; set; }
        public RectangleF CROP_AREA { get; set; }
        public decimal ORIENTATION { get; set; }
        public decimal COLOR_DEPTH { get; set; }
    }
}

namespace Velneto.RISr2.Configuration
{
    public class GUIConfiguration
    {
        private static readonly GUIConfiguration instance = new SystemConfiguration();

        public static GUIConfiguration getInstance()
        {
            return instance;
        }
    }

    /// <summary>
    /// Read from the program's appSettings; a missing key reads as false or null.
    /// </summary>
    public class SystemConfiguration : GUIConfiguration
    {
        public bool UseTwain1ForScanning { get; set; } = Convert.ToBoolean(ConfigurationManager.AppSettings["UseTwain1ForScanning"]);
        public string UseOldAtalasoftSettings { get; set; } = ConfigurationManager.AppSettings["UseOldAtalasoftSettings"];
        public bool AtalasoftUse1BitForBandW { get; set; } = Convert.ToBoolean(ConfigurationManager.AppSettings["AtalasoftUse1BitForBandW"]);
    }
}
