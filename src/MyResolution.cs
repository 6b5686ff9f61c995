/*
 * Holds a horizontal and vertical resolution together with the TWAIN unit they are measured in,
 * defaulting to inches. Scanning builds one from a TwainResolution when a source device is set.
 * The values are stored as given, with no checks on sign or range.
 */
using Atalasoft;
namespace r2Atalasoft
{
    public class MyResolution
    {
        private float xRes = 0f;
        private float yRes = 0f;
        private Atalasoft.Twain.UnitType unit = Atalasoft.Twain.UnitType.Inches;

        public MyResolution(float x, float y, Atalasoft.Twain.UnitType unit)
        {
            xRes = x;
            yRes = y;
            this.unit = unit;
        }

        public float X
        {
            get
            {
                return xRes;
            }
            set
            {
                xRes = value;
            }
        }

        public float Y
        {
            get
            {
                return yRes;
            }
            set
            {
                yRes = value;
            }
        }

        public Atalasoft.Twain.UnitType Units
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }
    }
}
