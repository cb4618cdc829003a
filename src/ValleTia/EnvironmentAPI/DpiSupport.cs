using System;
using System.Drawing;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Scales logical pixels, given at 96 DPI, to the screen's DPI.
    /// </summary>
    public static class DpiSupport
    {
        static float _scale;

        static float Scale
        {
            get
            {
                // The screen's DPI is read once, on first use.
                if (_scale == 0)
                {
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        _scale = g.DpiX / 96f;
                    }
                }
                return _scale;
            }
        }

        /// <summary>
        /// Scales a length in logical pixels by the screen's DPI / 96.
        /// </summary>
        public static int Adjust(int value)
        {
            return (int)Math.Round(value * Scale);
        }

        /// <summary>
        /// Scales both sides of a size by the screen's DPI / 96 times the factor.
        /// </summary>
        public static Size Adjust(Size size, float factor)
        {
            return new Size((int)Math.Round(size.Width * Scale * factor), (int)Math.Round(size.Height * Scale * factor));
        }
    }
}
