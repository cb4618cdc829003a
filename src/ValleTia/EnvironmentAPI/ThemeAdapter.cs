/*
 * Exposes the host's current theme colors, fonts and dark-theme flag as WPF-friendly properties
 * that views can bind to. The constructor subscribes to the host's theme-changed event. Each time
 * that event fires, the handler raises PropertyChanged for every public property name, and
 * bindings then re-read the getters, which query the host afresh instead of caching values.
 * Dispose removes the subscription and suppresses the finalizer, while the finalizer removes it
 * only if Dispose was never called.
 */
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.ComponentModel;
using System.Windows.Media;

namespace ValleTia.EnvironmentAPI
{
    public class ThemeAdapter : INotifyPropertyChanged, System.IDisposable
    {
        /// <summary>
        /// Set by Dispose so that the finalizer does not repeat the unsubscription.
        /// </summary>
        bool _disposed;

        public event PropertyChangedEventHandler PropertyChanged;

        public ThemeAdapter()
        {
            UIEnvironment.VisualStyle.ThemeChanged += new System.EventHandler(this.VisualStyle_ThemeChanged);
        }

        ~ThemeAdapter() 
        {
            if (!_disposed)
            {
                // A freshly built delegate removes the handler added in the constructor, because
                // delegates compare equal by target and method.
                UIEnvironment.VisualStyle.ThemeChanged -= new System.EventHandler(this.VisualStyle_ThemeChanged);
            }
        }


        public void Dispose()
        {
            System.GC.SuppressFinalize(this);
            _disposed = true;
            UIEnvironment.VisualStyle.ThemeChanged -= new System.EventHandler(this.VisualStyle_ThemeChanged);
        }

        /// <summary>
        /// Sends one notification per property, and each string must match a property name exactly,
        /// or a binding to that property keeps its old value after a theme switch.
        /// </summary>
        private void VisualStyle_ThemeChanged(object sender, System.EventArgs e)
        {
             // With no subscribers the event is null, and nothing is raised.
             if (PropertyChanged != null)
             {
                PropertyChanged(this, new PropertyChangedEventArgs("BackColorDark"));
                PropertyChanged(this, new PropertyChangedEventArgs("BackColorLight"));
                PropertyChanged(this, new PropertyChangedEventArgs("BackColorMedium"));
                PropertyChanged(this, new PropertyChangedEventArgs("TextColor"));
                PropertyChanged(this, new PropertyChangedEventArgs("WindowBackground"));
                PropertyChanged(this, new PropertyChangedEventArgs("WindowText"));
                PropertyChanged(this, new PropertyChangedEventArgs("DisabledTextColor"));
                PropertyChanged(this, new PropertyChangedEventArgs("ItemSelectionBackgroundColor"));
                PropertyChanged(this, new PropertyChangedEventArgs("ItemSelectionBorderColor"));
                PropertyChanged(this, new PropertyChangedEventArgs("ItemHoverBackgroundColor"));
                PropertyChanged(this, new PropertyChangedEventArgs("ItemHoverBorderColor"));
                PropertyChanged(this, new PropertyChangedEventArgs("StandardFontSmall"));
                PropertyChanged(this, new PropertyChangedEventArgs("StandardFontMedium"));
                PropertyChanged(this, new PropertyChangedEventArgs("StandardTypeface"));
                PropertyChanged(this, new PropertyChangedEventArgs("IsDarkTheme"));
             }
        }

        /// <summary>
        /// Copies alpha, red, green and blue unchanged from the drawing color to the media color;
        /// for example, (255, 30, 30, 30) maps to the same four channels.
        /// </summary>
        private static Color Convert(System.Drawing.Color clr)
        {
            return Color.FromArgb(clr.A, clr.R, clr.G, clr.B);
        }

        public Color BackColorDark
        {
            get { return Convert(UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorDark)); }
        }

        public Color BackColorLight
        {
            get { return Convert(UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorLight)); }
        }
    
        public Color BackColorMedium
        {
            get { return Convert(UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorMedium)); }
        }

        /// <summary>
        /// Text and item colors come from ThemeColors rather than from the VisualStyle lookup that
        /// the back and window colors use.
        /// </summary>
        public Color TextColor
        {
            get { return Convert(ThemeColors.TextColor); }
        }

        public Color WindowBackground
        {
            get { return Convert(UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowBackColor)); }
        }

        public Color WindowText
        {
            get { return Convert(UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.WindowTextColor)); }
        }

        public Color ItemSelectionBackgroundColor
        {
           get { return Convert(ThemeColors.ItemSelectionBackgroundColor); }
        }

        public Color ItemSelectionBorderColor
        {
            get { return Convert(ThemeColors.ItemSelectionBorderColor); }
        }

        public Color ItemHoverBackgroundColor
        {
            get { return Convert(ThemeColors.ItemHoverBackgroundColor); }
        }

        public Color ItemHoverBorderColor
        {
            get { return Convert(ThemeColors.ItemHoverBorderColor); }
        }

        public Color DisabledTextColor
        {
            get { return Convert(ThemeColors.DisabledTextColor); }
        }

        /// <summary>
        /// Calls GetFont on every read; no font instance is kept by this class.
        /// </summary>
        public System.Drawing.Font StandardFontSmall
        {
            get { return ThemeManager.GetFont(8, false); }
        }

        public System.Drawing.Font StandardFontMedium
        {
            get { return ThemeManager.GetFont(12, false); }
        }

        public System.Windows.Media.Typeface StandardTypeface
        {
            // Only the small font's family name is used: its size is dropped and style, weight and
            // stretch are set to normal, so text measured with this typeface needs its size given
            // separately.
            get { return new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(StandardFontSmall.Name), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal); }
        }

        public bool IsDarkTheme
        {
            // Read live from the host, so it reflects the theme current at the moment of the read.
            get { return UIEnvironment.VisualStyle.IsDarkTheme; }
        }
    }
}
