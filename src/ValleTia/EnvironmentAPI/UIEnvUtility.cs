/*
 * Provides a fixed palette of UI colours and a static theme helper. ThemeManager's static
 * constructor asks uxtheme whether the app is themed and reads the current theme name. Fonts are
 * built lazily through CheckInit unless InitFonts runs first with a scale factor, and that factor
 * also scales every font GetFont returns. IsDwmEnabled queries dwmapi only when theming was
 * reported on, and DwmEnabledChanged fires only when a caller invokes RaiseDwmEnabledChanged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Each colour is built from red, green and blue components at full opacity.
    /// </summary>
    public static class CommonUXColors
    {

        public static readonly Color UIBlue100 = System.Drawing.Color.FromArgb(8, 2, 97);
        public static readonly Color UIBlue70 = System.Drawing.Color.FromArgb(42, 53, 255);
        public static readonly Color UIBlue60 = System.Drawing.Color.FromArgb(51, 102, 255);
        public static readonly Color UIBlue50 = System.Drawing.Color.FromArgb(76, 133, 255);
        public static readonly Color Grey100 = System.Drawing.Color.FromArgb(15, 15, 15);
        public static readonly Color Grey90 = System.Drawing.Color.FromArgb(31, 31, 31);
        public static readonly Color Grey80 = System.Drawing.Color.FromArgb(61, 61, 61);
        public static readonly Color Grey70 = System.Drawing.Color.FromArgb(82, 82, 82);
        public static readonly Color Grey60 = System.Drawing.Color.FromArgb(104, 104, 104);
        public static readonly Color Grey50 = System.Drawing.Color.FromArgb(132, 132, 132);
        public static readonly Color Grey40 = System.Drawing.Color.FromArgb(159, 159, 159);
        public static readonly Color Grey30 = System.Drawing.Color.FromArgb(186, 186, 186);
        public static readonly Color Grey20 = System.Drawing.Color.FromArgb(219, 219, 219);
        public static readonly Color Grey10 = System.Drawing.Color.FromArgb(235, 235, 235);
        public static readonly Color Grey5 = System.Drawing.Color.FromArgb(245, 245, 245);
    }

    public static class ThemeManager
    {
        static bool _useThemes;
        static string _curTheme;
        static System.Drawing.Font _font;
        static System.Drawing.Font _boldFont;
        /// <summary>
        /// Set to 1.0 by the static constructor; CheckInit uses this value if InitFonts was never
        /// called.
        /// </summary>
        static float _customScaleFactor;

        [DllImport("uxtheme.dll")]
        internal static extern bool IsAppThemed();
        [DllImport("uxtheme.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        internal static extern bool GetCurrentThemeName(
                    char[] themeName,
                    int nameSize,
                    char[] colorName,
                    int colorSize,
                    char[] sizeName,
                    int sizeSize);
        [DllImport("dwmapi.dll")]
        internal static extern void DwmIsCompositionEnabled(ref bool pfEnabled);

        static ThemeManager()
        {
            _useThemes = false;
            _customScaleFactor = 1.0f;
            GetThemeInfo();
        }

        public static void InitFonts(float customScaleFactor)
        {
            // Calling again replaces both fonts, so DefaultFont and BoldFont return the new
            // objects and GetFont applies the new factor.
            _customScaleFactor = customScaleFactor;
            // The base size is 8 points times the factor, so a factor of 1.5 gives 12 points.
            _font = new System.Drawing.Font("Segoe UI", 8 * customScaleFactor);
            // GDI+ substitutes another family when Segoe UI is not installed, so a mismatched name
            // triggers the Tahoma fallback.
            if (_font.FontFamily.Name != "Segoe UI")
            {
                _font = new System.Drawing.Font("Tahoma", 8 * customScaleFactor);
            }
            // The bold font is derived from whichever family was chosen above.
            _boldFont = new System.Drawing.Font(_font, FontStyle.Bold);
        }

        static void CheckInit()
        {
            if (_font == null)
            {
                InitFonts(_customScaleFactor);
            }
        }

        internal static bool UseThemes
        {
            get { return _useThemes; }
        }

        public static bool ThemeIsAero
        {
            get { return _curTheme == "aero"; }
        }

        public static void GetThemeInfo()
        {
            _useThemes = IsAppThemed();
            // 257 slots with a size of 256 passed to the API keep a terminating null at the end
            // even when the name fills the buffer.
            char[] name = new char[257];
            char[] color = new char[257];
            name[256] = '\0';
            color[256] = '\0';
            // The size name is not requested, so a null buffer and zero length are passed for it.
            GetCurrentThemeName(name, 256, color, 256, null, 0);
            // The unused tail of the buffer holds nulls, which Trim removes.
            _curTheme = new string(name).Trim('\0');
            // The API returns a path to the theme file; keeping only the lowercased file name lets
            // a path ending in Aero.msstyles match "aero" in ThemeIsAero.
            _curTheme = Path.GetFileNameWithoutExtension(_curTheme).ToLowerInvariant();
        }

        public static System.Drawing.Font GetFont(float emSize, bool bold = false)
        {
            CheckInit();
            // The requested size is scaled too: emSize 9 with factor 1.25 yields 11.25. Each call
            // returns a new Font.
            return new System.Drawing.Font(_font.FontFamily, emSize * _customScaleFactor, bold ? FontStyle.Bold : FontStyle.Regular);
        }

        public static System.Drawing.Font DefaultFont
        {
            get
            {
                CheckInit();
                return _font;
            }
        }

        public static System.Drawing.Font BoldFont
        {
            get
            {
                CheckInit();
                return _boldFont;
            }
        }

        public static bool IsDwmEnabled
        {
            get
            {
                // Relies on the flag captured by the last GetThemeInfo call rather than a fresh
                // query.
                if (!_useThemes)
                {
                    return false;
                }
                bool res = false;
                DwmIsCompositionEnabled(ref res);
                return res;
            }
        }

        public static event EventHandler DwmEnabledChanged;
        public static void RaiseDwmEnabledChanged()
        {
            if (DwmEnabledChanged != null)
            {
                // The event is static, so the sender is always null.
                DwmEnabledChanged(null, EventArgs.Empty);
            }
        }
    }
}
