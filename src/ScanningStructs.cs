/*
 * Holds two helper types for Scanning: a pair that links a TWAIN Device with its ScanDevice
 * description in the cache, and a DPI tagged with its distance from a requested value.
 */
using System;
using Velneto.RISr2.Lib.Scanning;
using Atalasoft.Twain;

namespace r2Atalasoft
{
  public class InternalScanningDevices
  {
    private ScanDevice mSoftScanDevice;

    public ScanDevice SoftScanDevice
    {
      get { return mSoftScanDevice; }
      set { mSoftScanDevice = value; }
    }
    private Device mHardScanDevice;

    public Device HardScanDevice
    {
      get { return mHardScanDevice; }
      set { mHardScanDevice = value; }
    }
    public InternalScanningDevices(Device aHardScanDevice, ScanDevice aSoftScanDevice)
    {
      HardScanDevice = aHardScanDevice;
      SoftScanDevice = aSoftScanDevice;
    }
  }

  public class float_dist : IComparable<float_dist>
  {
    private float mDPI;

    public float DPI
    {
      get { return mDPI; }
      set { mDPI = value; }
    }

    private float mDistance;

    public float Distance
    {
      get { return mDistance; }
      set { mDistance = value; }
    }

    public float_dist(float aDPI, float aDistance)
    {
      DPI = aDPI;
      Distance = aDistance;
    }

    /// <summary>
    /// Orders by distance alone, so sorting puts the DPI nearest the request first; equal distances
    /// compare as 0.
    /// </summary>
    public int CompareTo(float_dist other)
    {
        return this.Distance.CompareTo(other.Distance);
    }

  }
}
