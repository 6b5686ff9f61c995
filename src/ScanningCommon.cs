/*
 * Clamps a configured crop rectangle to a scanner bed. It returns RectangleF.Empty, after a
 * message box, when the crop origin lies off the bed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace r2Atalasoft
{
    class ScanningCommon
    {
      public static RectangleF DetermineProperSize(float physicalHeight, float physicalWidth, float cropX, float cropY, float cropH, float cropW, float currentDPI, bool applyDPI)
      {
        // Crop values are divided by currentDPI, which must be nonzero, so they are taken as
        // counts at that DPI. Physical sizes are divided too only when applyDPI is set, and in
        // that case the result is multiplied back.
        cropX = cropX / currentDPI; 
        cropY= cropY / currentDPI; 
        cropW= cropW / currentDPI; 
        cropH = cropH / currentDPI; 
        if (applyDPI)
        {
          physicalHeight = physicalHeight / currentDPI;
          physicalWidth = physicalWidth / currentDPI;
        }       

        if (cropX > physicalWidth)
        {
          MessageBox.Show("Invalid CROP_ORIGIN_X for the ScanDocType configured, this value is larger than the width of the scanner bed", "Invalid Configuration", MessageBoxButtons.OK);
          return RectangleF.Empty;
        }
        if (cropY > physicalHeight)
        {
          MessageBox.Show("Invalid CROP_ORIGIN_Y for the ScanDocType configured, this value is larger than the height of the scanner bed", "Invalid Configuration", MessageBoxButtons.OK);
          return RectangleF.Empty;
        }
        // A zero or overflowing size is clipped to what remains of the bed. Example: width 8.5,
        // DPI 300, crop X 300 and width 0 give X 1 and width 7.5.
        if (cropH + cropY  > physicalHeight || cropH == 0)
        {
          cropH = physicalHeight - cropY;
        }
        if (cropW + cropX > physicalWidth || cropW == 0)
        {
          cropW = physicalWidth - cropX;
        }
        if (applyDPI==true)
        {
          return new RectangleF(cropX * currentDPI, cropY * currentDPI, cropW*currentDPI, cropH*currentDPI);
        }
        else
        {
          return new RectangleF(cropX , cropY, cropW, cropH);
        }
        
      }
    }
}
