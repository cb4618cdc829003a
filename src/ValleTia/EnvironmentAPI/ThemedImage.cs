using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Keeps the image that a control was given and hands out its variant for the current theme.
    /// In the dark theme, grey and black pixels darker than mid-grey take the icon color.
    /// </summary>
    internal sealed class ThemedImage
    {
        Image _image;
        bool _isThemed;
        Image _themed;
        Color _themedColor;

        /// <summary>
        /// Sets the image; isThemed marks an image already drawn for the theme, returned as it is.
        /// </summary>
        public void Update(Image image, bool isThemed)
        {
            _image = image;
            _isThemed = isThemed;
            _themed = null;
        }

        /// <summary>
        /// Gets the image for the current theme, or null without an image.
        /// </summary>
        public Image Get()
        {
            if (_image == null || _isThemed || !UIEnvironment.VisualStyle.IsDarkTheme)
            {
                return _image;
            }
            // The copy is made once per image and icon color, i.e. once per theme.
            Color iconColor = ThemeColors.IconColor;
            if (_themed == null || _themedColor != iconColor)
            {
                Bitmap bmp = new Bitmap(_image);
                for (int y = 0; y < bmp.Height; y++)
                {
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (c.R == c.G && c.G == c.B && c.R < 128)
                        {
                            bmp.SetPixel(x, y, Color.FromArgb(c.A, iconColor));
                        }
                    }
                }
                _themed = bmp;
                _themedColor = iconColor;
            }
            return _themed;
        }
    }
}
