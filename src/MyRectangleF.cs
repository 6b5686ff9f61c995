using System.Drawing;
namespace r2Atalasoft
{
    /// <summary>
    /// Holds a frame as plain values, so it can be kept after the device is closed.
    /// </summary>
    public class MyRectangleF
    {
        private float x = 0f;
        private float y = 0f;
        private float width = 0f;
        private float height = 0f;

        public MyRectangleF(RectangleF frame)
        {
            x = frame.X;
            y = frame.Y;
            width = frame.Width;
            height = frame.Height;
        }
    }
}
