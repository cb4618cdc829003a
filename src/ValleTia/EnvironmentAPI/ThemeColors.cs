/*
 * Holds one process-wide palette of colors, pens, brushes and gradient color arrays as static
 * properties that only this class can assign. The static constructor fills them on first access
 * through ApplyCurrentTheme. That method always runs ApplyCommonTheme first and then one theme
 * method chosen from the host environment's current visual style. Later assignments overwrite
 * earlier ones: ApplyDarkTheme replaces several values the common step set, while Blue, Gray and
 * Silver leave them in place. Many properties point at the same Pen or Brush instance, or at
 * framework stock objects, so consumers must treat every returned object as shared.
 */
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Theme colors are applied based on the current visual style.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ThemeColors
    {
        /// <summary>
        /// Plain colors assigned by each theme method. Under Black, or a Theme value without a
        /// case, they keep their previous values, which are Color.Empty if no other theme has been
        /// applied yet.
        /// </summary>
        public static Color DarkColor { get; private set; }
        public static Color MediumColor { get; private set; }
        public static Color LightColor { get; private set; }
        public static Color WindowTextColor { get; private set; }
        public static Color WindowBackgroundColor { get; private set; }
        public static Color IconColor { get; private set; }
        public static Color RibbonBackground { get; private set; }
        public static Color TextColor { get; private set; }
        public static Color DisabledTextColor { get; private set; }
        public static Color SplitterColor { get; private set; }
        public static Color MdiBackground { get; private set; }
        public static Color GlassGradientColor { get; private set; }
        public static Color RibbonTabTextColor { get; private set; }
        public static Color RibbonTabActiveTextColor { get; private set; }
        public static Color RibbonTabTrackedTextColor { get; private set; }
        public static Color RibbonTabBackstageTextColor { get; private set; }
        public static Color DockTabGroupBackground { get; private set; }
        public static Color ToolTipTextColor { get; private set; }
        public static Color RibbonGroupTitleColor { get; private set; }
        public static Color FlashTabColor { get; private set; }
        public static Color ItemSelectionBackgroundColor { get; private set; }
        public static Color ItemSelectionBorderColor { get; private set; }
        public static Color ItemHoverBackgroundColor { get; private set; }
        public static Color ItemHoverBorderColor { get; private set; }

        /// <summary>
        /// Pens are created anew on each theme application. Several properties can refer to one
        /// instance, such as RibbonGroupSeparatorPen and RibbonTabBorderPen under Blue, or one
        /// local pen under Dark. Some properties hold the stock Pens.Transparent. Disposing a pen
        /// through one property therefore affects every property sharing it.
        /// </summary>
        public static Pen RibbonTabBorderPen { get; private set; }
        public static Pen BackstageRibbonTabBorderPen { get; private set; }
        public static Pen MainFormBorderPen { get; private set; }
        public static Pen PopupBorderPen { get; private set; }
        public static Pen PopupInnerBorderPen { get; private set; }
        public static Pen PopupBorderShadowPen { get; private set; }
        public static Pen BorderPen { get; private set; }
        public static Pen SeparatorPen { get; private set; }
        public static Pen SeparatorShadowPen { get; private set; }
        public static Pen RibbonTabInnerBorderPen { get; private set; }
        public static Pen RibbonTabTrackedBorderPen { get; private set; }
        public static Pen RibbonArrowPen { get; private set; }
        public static Pen RibbonArrowDisabledPen { get; private set; }
        public static Pen TextColorPen { get; private set; }
        public static Pen RibbonScrollBorderPen { get; private set; }
        public static Pen RibbonScrollBorderShadowPen { get; private set; }
        public static Pen CompactGroupBorderPen { get; private set; }
        public static Pen RibbonGroupSeparatorPen { get; private set; }
        public static Pen RibbonControlSeparatorPen { get; private set; }
        public static Pen RibbonControlBorderPen { get; private set; }
        public static Pen ControlPressedBorderPen { get; private set; }
        public static Pen ControlTrackedBorderPen { get; private set; }

        /// <summary>
        /// Brushes follow the same sharing rule as the pens: StatusBarTextBrush is the TextBrush
        /// object under Blue, Silver and Dark. If only the Black path has ever run, these stay null
        /// except the four that ApplyCommonTheme assigns.
        /// </summary>
        public static Brush TextBrush { get; private set; }
        public static Brush StatusBarTextBrush { get; private set; }
        public static Brush DisabledTextBrush { get; private set; }
        public static Brush BackstageItemTextBrush { get; private set; }
        public static Brush BackstageSelectedItemTextBrush { get; private set; }
        public static Brush MenuHeaderBackgroundBrush { get; private set; }
        public static Brush ComboBackBrush { get; private set; }
        public static Brush ComboTrackedBackBrush { get; private set; }
        public static Brush MenuMarginBrush { get; private set; }
        public static Brush AutoHideBackBrush { get; private set; }
        public static Brush ToolTipBackgroundBrush { get; private set; }
        public static Brush MainFormCaptionBrush { get; private set; }
        public static Brush MainFormInactiveCaptionBrush { get; private set; }
        public static Brush TabsAreaBackgroundBrush { get; private set; }
        public static Brush TabInactiveBackgroundBrush { get; private set; }
        public static Brush TabActiveBackgroundBrush { get; private set; }
        public static Brush RibbonTabBackgroundBrush { get; private set; }
        public static Brush BackstageRibbonTabBackgroundBrush { get; private set; }
        public static Brush BackstageTabAreaBrush { get; private set; }
        public static Brush StatusBarBrush { get; private set; }
        public static Brush NotificationAreaBrush { get; private set; }
        public static Brush ControlActivePopupBackgroundBrush { get; private set; }
        /// <summary>
        /// Typed SolidBrush rather than Brush, so every theme must assign a SolidBrush.
        /// ApplyDarkTheme meets this because its lightBrush local is declared with var from new
        /// SolidBrush.
        /// </summary>
        public static SolidBrush ControlActiveButtonBackstageBackgroundBrush { get; private set; }
        public static Brush ItemSelectionBackgroundBrush { get; private set; }
        public static Brush ItemSelectionBorderBrush { get; private set; }
        public static Brush ItemHoverBackgroundBrush { get; private set; }
        public static Brush ItemHoverBorderBrush { get; private set; }

        /// <summary>
        /// Gradient color stops. ApplyCommonTheme gives the tracked, checked and tracked-checked
        /// blends five stops and the pressed and active-popup blends four. ApplyDarkTheme keeps
        /// those same counts, so code sized to an array's length sees the same number of stops in
        /// every theme. The two title-bar blends always have two stops.
        /// </summary>
        public static Color[] ControlTrackedBackgroundBlend { get; private set; }
        public static Color[] ControlCheckedBackgroundBlend { get; private set; }
        public static Color[] ControlTrackedCheckedBackgroundBlend { get; private set; }
        public static Color[] ControlPressedBackgroundBlend { get; private set; }
        public static Color[] ControlActivePopupBackgroundBlend { get; private set; }
        public static Color[] TitleBarBlend { get; private set; }
        public static Color[] InactiveTitleBarBlend { get; private set; }

        /// <summary>
        /// Runs once, before the first access to any member, so getters return values for the theme
        /// active at that moment; a later style change is only picked up when ApplyCurrentTheme is
        /// called again.
        /// </summary>
        static ThemeColors()
        {
            ApplyCurrentTheme();
        }

        /// <summary>
        /// Rebuilds the palette in a fixed order. ApplyCommonTheme must come first because
        /// ApplyDarkTheme overwrites some of its values (popup pens, control blends and border
        /// pens, ComboTrackedBackBrush, MenuMarginBrush). Reversing the order would restore the
        /// common values under Dark. Each call creates new Pen and SolidBrush objects and rebinds
        /// the properties, so an object a caller read earlier keeps the old theme's color.
        /// </summary>
        internal static void ApplyCurrentTheme()
        {
            ApplyCommonTheme();
            // The theme is read from the host's UIEnvironment at the time of the call. Black, and
            // any value with no case, run only the common step; every theme-specific property
            // keeps whatever an earlier call assigned.
            switch (UIEnvironment.VisualStyle.Theme)
            {
                case Theme.Blue:
                    ApplyBlueTheme();
                    break;
                case Theme.Gray:
                    ApplyGrayTheme();
                    break;
                case Theme.Silver:
                    ApplySilverTheme();
                    break;
                case Theme.Dark:
                    // Dark is gated by a configuration flag: with the flag absent or not "true", a
                    // Dark visual style is drawn with the Gray palette plus the common values.
                    if (IsDarkThemeEnabled)
                        ApplyDarkTheme();
                    else
                        ApplyGrayTheme();
                    break;
                case Theme.Black:
                    break;
            }
        }

        /// <summary>
        /// Read from the application settings on every access, not cached. The ordinal compare
        /// ignores case, so "true", "True" and "TRUE" enable it. A missing key yields null, and
        /// string.Equals(null, "true") is false, as are values like "1" or "yes".
        /// </summary>
        public static bool IsDarkThemeEnabled => string.Equals(ConfigurationManager.AppSettings["EnableDarkTheme"], "true", System.StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Sets values that Blue, Gray and Silver all keep, plus the only assignments of
        /// ToolTipTextColor, ToolTipBackgroundBrush and NotificationAreaBrush, which no theme
        /// method touches. ApplyDarkTheme assigns again ComboTrackedBackBrush, MenuMarginBrush, the
        /// three popup pens, the two control border pens and all five control blends.
        /// </summary>
        private static void ApplyCommonTheme()
        {
            // Brushes.White is a framework stock brush, not created or owned by this class.
            ComboTrackedBackBrush = Brushes.White;
            PopupBorderPen = new Pen(Color.FromArgb(134, 134, 134));
            PopupInnerBorderPen = new Pen(Color.FromArgb(197, 197, 197));
            PopupBorderShadowPen = new Pen(Color.FromArgb(245, 245, 245));
            // The tracked blend repeats (253,227,138) in its second and third stops; the other
            // blends below also repeat their middle stop.
            ControlTrackedBackgroundBlend = new[] { Color.FromArgb(253, 238, 179), Color.FromArgb(253, 227, 138), Color.FromArgb(253, 227, 138), Color.FromArgb(253, 230, 141), Color.FromArgb(253, 253, 235) };
            ControlCheckedBackgroundBlend = new[] { Color.FromArgb(255, 229, 117), Color.FromArgb(255, 216, 108), Color.FromArgb(255, 216, 108), Color.FromArgb(255, 216, 107), Color.FromArgb(255, 240, 125) };
            ControlTrackedCheckedBackgroundBlend = new[] { Color.FromArgb(255, 237, 156), Color.FromArgb(255, 225, 105), Color.FromArgb(255, 225, 105), Color.FromArgb(255, 225, 105), Color.FromArgb(255, 249, 196) };
            // Pressed and active-popup blends have four stops, one fewer than the three blends
            // above.
            ControlPressedBackgroundBlend = new[] { Color.FromArgb(246, 200, 103), Color.FromArgb(255, 228, 138), Color.FromArgb(255, 228, 138), Color.FromArgb(250, 215, 122) };
            ControlActivePopupBackgroundBlend = new[] { Color.FromArgb(253, 212, 168), Color.FromArgb(250, 174, 96), Color.FromArgb(249, 147, 46), Color.FromArgb(252, 231, 158) };
            ControlPressedBorderPen = new Pen(Color.FromArgb(224, 224, 224));
            ControlTrackedBorderPen = new Pen(Color.FromArgb(207, 207, 207));
            // Tooltip text and background are set only here, so every theme, including Dark, shows
            // the same tooltip colors.
            ToolTipTextColor = Color.FromArgb(76, 76, 76);
            ToolTipBackgroundBrush = new SolidBrush(Color.FromArgb(250, 250, 250));
            MenuMarginBrush = new SolidBrush(Color.FromArgb(245, 245, 245));
            NotificationAreaBrush = new SolidBrush(Color.FromArgb(255, 255, 225));
        }

        /// <summary>
        /// Assigns the same members as ApplyGrayTheme and ApplySilverTheme, with Blue values.
        /// Derived values must follow their source: TextColorPen, RibbonArrowPen and TextBrush all
        /// take TextColor (30,57,91), so TextColor has to be assigned above them.
        /// </summary>
        private static void ApplyBlueTheme()
        {
            DarkColor = Color.FromArgb(201, 212, 224);
            MediumColor = Color.FromArgb(216, 228, 242);
            LightColor = Color.FromArgb(245, 250, 255);

            // Window text and background are the framework's named black and white in Blue, Gray
            // and Silver; only Dark changes them.
            WindowTextColor = Color.Black;
            WindowBackgroundColor = Color.White;

            IconColor = Color.FromArgb(30, 57, 91);
            RibbonBackground = Color.FromArgb(191, 219, 255);
            TextColor = Color.FromArgb(30, 57, 91);
            DisabledTextColor = Color.FromArgb(135, 146, 159);
            SplitterColor = Color.FromArgb(220, 232, 246);
            MdiBackground = Color.FromArgb(105, 152, 184);
            GlassGradientColor = Color.FromArgb(255, 255, 255);
            RibbonTabTextColor = Color.Black;
            RibbonTabActiveTextColor = Color.Black;
            RibbonTabTrackedTextColor = Color.Black;
            RibbonTabBackstageTextColor = Color.White;
            DockTabGroupBackground = Color.FromArgb(213, 228, 242);
            RibbonGroupTitleColor = Color.FromArgb(56, 78, 115);
            FlashTabColor = Color.FromArgb(183, 233, 102);
            ItemSelectionBackgroundColor = Color.FromArgb(224, 224, 224);
            ItemSelectionBorderColor = Color.FromArgb(208, 208, 208);
            ItemHoverBackgroundColor = Color.FromArgb(240, 240, 240);
            ItemHoverBorderColor = Color.FromArgb(224, 224, 224);


            BackstageRibbonTabBorderPen = new Pen(Color.FromArgb(30, 57, 91));
            RibbonTabBorderPen = new Pen(Color.FromArgb(159, 178, 199));
            MainFormBorderPen = new Pen(Color.FromArgb(59, 90, 130));
            BorderPen = new Pen(Color.FromArgb(84, 133, 186));
            SeparatorPen = new Pen(Color.FromArgb(248, 250, 252));
            SeparatorShadowPen = new Pen(Color.FromArgb(141, 172, 211));
            RibbonTabInnerBorderPen = new Pen(Color.FromArgb(241, 245, 252));
            RibbonTabTrackedBorderPen = new Pen(Color.FromArgb(177, 181, 186));
            // Built from the TextColor assigned above; moving that assignment below would build
            // the pen from the previous theme's color, or Color.Empty on first run.
            TextColorPen = new Pen(TextColor);
            RibbonArrowPen = new Pen(TextColor);
            RibbonArrowDisabledPen = new Pen(DisabledTextColor);
            RibbonScrollBorderPen = new Pen(Color.FromArgb(172, 196, 217));
            RibbonScrollBorderShadowPen = new Pen(Color.FromArgb(238, 244, 250));
            CompactGroupBorderPen = new Pen(Color.FromArgb(187, 201, 218));
            // The same Pen object as RibbonTabBorderPen, not a copy; Gray and Silver give it its
            // own pen.
            RibbonGroupSeparatorPen = RibbonTabBorderPen;
            RibbonControlSeparatorPen = new Pen(Color.FromArgb(172, 196, 217));
            RibbonControlBorderPen = new Pen(Color.FromArgb(171, 193, 222));

            TextBrush = new SolidBrush(TextColor);
            // StatusBarTextBrush shares the TextBrush instance here.
            StatusBarTextBrush = TextBrush;
            DisabledTextBrush = new SolidBrush(DisabledTextColor);
            BackstageItemTextBrush = new SolidBrush(Color.Black);
            BackstageSelectedItemTextBrush = new SolidBrush(Color.White);
            MenuHeaderBackgroundBrush = new SolidBrush(Color.FromArgb(221, 231, 238));
            ComboBackBrush = new SolidBrush(Color.FromArgb(234, 242, 251));
            AutoHideBackBrush = new SolidBrush(Color.FromArgb(215, 230, 249));
            MainFormCaptionBrush = new SolidBrush(Color.FromArgb(62, 106, 170));
            MainFormInactiveCaptionBrush = new SolidBrush(Color.FromArgb(160, 160, 160));
            TabsAreaBackgroundBrush = new SolidBrush(Color.FromArgb(199, 217, 237));
            TabInactiveBackgroundBrush = new SolidBrush(Color.FromArgb(209, 221, 234));
            TabActiveBackgroundBrush = new SolidBrush(Color.FromArgb(233, 241, 249));
            RibbonTabBackgroundBrush = new SolidBrush(Color.FromArgb(231, 239, 249));
            BackstageRibbonTabBackgroundBrush = new SolidBrush(Color.FromArgb(84, 133, 186));
            BackstageTabAreaBrush = new SolidBrush(Color.FromArgb(223, 234, 247));
            StatusBarBrush = new SolidBrush(Color.FromArgb(198, 212, 229));
            // Built from the item colors assigned earlier in this method, so each Color and its
            // Brush stay identical; a color assigned after these lines would not reach its brush.
            ItemSelectionBackgroundBrush = new SolidBrush(ItemSelectionBackgroundColor);
            ItemSelectionBorderBrush = new SolidBrush(ItemSelectionBorderColor);
            ItemHoverBackgroundBrush = new SolidBrush(ItemHoverBackgroundColor);
            ItemHoverBorderBrush = new SolidBrush(ItemHoverBorderColor);
            ControlActivePopupBackgroundBrush = new SolidBrush(Color.FromArgb(213, 220, 229));
            ControlActiveButtonBackstageBackgroundBrush = new SolidBrush(Color.FromArgb(231, 231, 231));

            // Two stops each; the inactive blend repeats (223,235,247), so both of its ends are
            // equal.
            TitleBarBlend = new[] { Color.FromArgb(193, 212, 236), Color.FromArgb(187, 206, 230) };
            InactiveTitleBarBlend = new[] { Color.FromArgb(223, 235, 247), Color.FromArgb(223, 235, 247) };
        }

        /// <summary>
        /// Gray palette, also used for Theme.Dark whenever IsDarkThemeEnabled is false. Unlike Blue
        /// and Silver, inactive and tracked ribbon tab text is white while the active tab text is
        /// black.
        /// </summary>
        private static void ApplyGrayTheme()
        {
            DarkColor = Color.FromArgb(119, 119, 119);
            MediumColor = Color.FromArgb(163, 163, 163);
            LightColor = Color.FromArgb(207, 207, 207);

            WindowTextColor = Color.Black;
            WindowBackgroundColor = Color.White;

            IconColor = Color.FromArgb(31, 31, 31);
            RibbonBackground = Color.FromArgb(83, 83, 83);
            TextColor = Color.Black;
            DisabledTextColor = Color.FromArgb(141, 141, 141);
            SplitterColor = Color.FromArgb(131, 131, 131);
            MdiBackground = Color.FromArgb(76, 76, 76);
            GlassGradientColor = Color.FromArgb(75, 75, 75);
            RibbonTabTextColor = Color.White;
            RibbonTabActiveTextColor = Color.Black;
            RibbonTabTrackedTextColor = Color.White;
            RibbonTabBackstageTextColor = Color.Black;
            DockTabGroupBackground = Color.FromArgb(235, 235, 235);
            RibbonGroupTitleColor = Color.FromArgb(36, 36, 36);
            FlashTabColor = Color.FromArgb(109, 168, 30);
            ItemSelectionBackgroundColor = Color.FromArgb(224, 224, 224);
            ItemSelectionBorderColor = Color.FromArgb(208, 208, 208);
            ItemHoverBackgroundColor = Color.FromArgb(240, 240, 240);
            ItemHoverBorderColor = Color.FromArgb(224, 224, 224);

            BackstageRibbonTabBorderPen = new Pen(Color.FromArgb(255, 255, 255));
            RibbonTabBorderPen = new Pen(Color.FromArgb(94, 94, 94));
            MainFormBorderPen = new Pen(Color.FromArgb(47, 47, 47));
            BorderPen = new Pen(Color.FromArgb(102, 102, 102));
            SeparatorPen = new Pen(Color.FromArgb(231, 233, 235));
            SeparatorShadowPen = new Pen(Color.FromArgb(166, 170, 173));
            // Four-argument FromArgb with alpha 0 makes this pen fully transparent, so the inner
            // tab border draws nothing under Gray.
            RibbonTabInnerBorderPen = new Pen(Color.FromArgb(0, 0, 0, 0));
            RibbonTabTrackedBorderPen = new Pen(Color.FromArgb(94, 94, 94));
            TextColorPen = new Pen(TextColor);
            RibbonArrowPen = new Pen(TextColor);
            RibbonArrowDisabledPen = new Pen(DisabledTextColor);
            RibbonScrollBorderPen = new Pen(Color.FromArgb(158, 168, 177));
            RibbonScrollBorderShadowPen = new Pen(Color.FromArgb(232, 236, 239));
            CompactGroupBorderPen = new Pen(Color.FromArgb(149, 149, 149));
            RibbonGroupSeparatorPen = new Pen(Color.FromArgb(140, 140, 140));
            RibbonControlSeparatorPen = new Pen(Color.FromArgb(120, 120, 120));
            RibbonControlBorderPen = new Pen(Color.FromArgb(150, 150, 150));

            TextBrush = new SolidBrush(TextColor);
            // Gray gives StatusBarTextBrush its own light brush (230,230,230) instead of sharing
            // TextBrush.
            StatusBarTextBrush = new SolidBrush(Color.FromArgb(230, 230, 230));
            DisabledTextBrush = new SolidBrush(DisabledTextColor);
            BackstageItemTextBrush = new SolidBrush(Color.White);
            BackstageSelectedItemTextBrush = new SolidBrush(Color.Black);
            MenuHeaderBackgroundBrush = new SolidBrush(Color.FromArgb(235, 235, 235));
            ComboBackBrush = new SolidBrush(Color.FromArgb(232, 232, 232));
            AutoHideBackBrush = new SolidBrush(Color.FromArgb(67, 71, 82));
            MainFormCaptionBrush = new SolidBrush(Color.FromArgb(174, 209, 255));
            MainFormInactiveCaptionBrush = new SolidBrush(Color.FromArgb(225, 225, 225));
            TabsAreaBackgroundBrush = new SolidBrush(Color.FromArgb(106, 106, 106));
            TabInactiveBackgroundBrush = new SolidBrush(Color.FromArgb(144, 144, 144));
            TabActiveBackgroundBrush = new SolidBrush(Color.FromArgb(191, 191, 191));
            RibbonTabBackgroundBrush = new SolidBrush(Color.FromArgb(182, 182, 182));
            BackstageRibbonTabBackgroundBrush = new SolidBrush(Color.FromArgb(235, 235, 235));
            BackstageTabAreaBrush = new SolidBrush(Color.FromArgb(85, 85, 85));
            StatusBarBrush = new SolidBrush(Color.FromArgb(63, 66, 76));
            ItemSelectionBackgroundBrush = new SolidBrush(ItemSelectionBackgroundColor);
            ItemSelectionBorderBrush = new SolidBrush(ItemSelectionBorderColor);
            ItemHoverBackgroundBrush = new SolidBrush(ItemHoverBackgroundColor);
            ItemHoverBorderBrush = new SolidBrush(ItemHoverBorderColor);
            ControlActiveButtonBackstageBackgroundBrush = new SolidBrush(Color.FromArgb(231, 231, 231));
            ControlActivePopupBackgroundBrush = new SolidBrush(Color.FromArgb(231, 231, 231));

            // The same title-bar values that ApplyDarkTheme assigns.
            TitleBarBlend = new[] { Color.FromArgb(121, 121, 121), Color.FromArgb(113, 113, 113) };
            InactiveTitleBarBlend = new[] { Color.FromArgb(158, 158, 158), Color.FromArgb(158, 158, 158) };
        }

        /// <summary>
        /// Assigns the same members as ApplyBlueTheme with lighter grey values; StatusBarTextBrush
        /// again shares TextBrush.
        /// </summary>
        private static void ApplySilverTheme()
        {
            DarkColor = Color.FromArgb(219, 221, 224);
            MediumColor = Color.FromArgb(234, 237, 241);
            LightColor = Color.FromArgb(249, 249, 250);

            WindowTextColor = Color.Black;
            WindowBackgroundColor = Color.White;

            IconColor = Color.FromArgb(54, 54, 54);
            RibbonBackground = Color.FromArgb(208, 212, 221);
            TextColor = Color.FromArgb(70, 71, 74);
            DisabledTextColor = Color.FromArgb(141, 141, 141);
            SplitterColor = Color.FromArgb(160, 160, 160);
            MdiBackground = Color.FromArgb(170, 174, 181);
            GlassGradientColor = Color.FromArgb(255, 255, 255);
            RibbonTabTextColor = Color.Black;
            RibbonTabActiveTextColor = Color.Black;
            RibbonTabTrackedTextColor = Color.Black;
            RibbonTabBackstageTextColor = Color.White;
            DockTabGroupBackground = Color.FromArgb(238, 238, 244);
            // Color is a struct, so this copies the value (70,71,74); a later change to TextColor
            // would not carry over.
            RibbonGroupTitleColor = TextColor;
            FlashTabColor = Color.FromArgb(183, 233, 102);
            ItemSelectionBackgroundColor = Color.FromArgb(224, 224, 224);
            ItemSelectionBorderColor = Color.FromArgb(208, 208, 208);
            ItemHoverBackgroundColor = Color.FromArgb(240, 240, 240);
            ItemHoverBorderColor = Color.FromArgb(224, 224, 224);


            BackstageRibbonTabBorderPen = new Pen(Color.FromArgb(54, 54, 54));
            RibbonTabBorderPen = new Pen(Color.FromArgb(190, 190, 190));
            MainFormBorderPen = new Pen(Color.FromArgb(114, 120, 128));
            BorderPen = new Pen(Color.FromArgb(110, 115, 120));
            SeparatorPen = new Pen(Color.FromArgb(232, 235, 237));
            SeparatorShadowPen = new Pen(Color.FromArgb(173, 177, 181));
            RibbonTabInnerBorderPen = new Pen(Color.White);
            RibbonTabTrackedBorderPen = new Pen(Color.FromArgb(189, 190, 193));
            TextColorPen = new Pen(TextColor);
            RibbonArrowPen = new Pen(TextColor);
            RibbonArrowDisabledPen = new Pen(DisabledTextColor);
            RibbonScrollBorderPen = new Pen(Color.FromArgb(157, 167, 177));
            RibbonScrollBorderShadowPen = new Pen(Color.FromArgb(229, 232, 236));
            CompactGroupBorderPen = new Pen(Color.FromArgb(208, 212, 217));
            RibbonGroupSeparatorPen = new Pen(Color.FromArgb(208, 212, 217));
            RibbonControlSeparatorPen = new Pen(Color.FromArgb(191, 195, 199));
            RibbonControlBorderPen = new Pen(Color.FromArgb(200, 200, 200));

            TextBrush = new SolidBrush(TextColor);
            // Shared instance, as in Blue.
            StatusBarTextBrush = TextBrush;
            DisabledTextBrush = new SolidBrush(DisabledTextColor);
            BackstageItemTextBrush = new SolidBrush(Color.Black);
            BackstageSelectedItemTextBrush = new SolidBrush(Color.White);
            MenuHeaderBackgroundBrush = new SolidBrush(Color.FromArgb(235, 235, 235));
            ComboBackBrush = new SolidBrush(Color.FromArgb(232, 234, 236));
            AutoHideBackBrush = new SolidBrush(Color.FromArgb(231, 232, 235));
            MainFormCaptionBrush = new SolidBrush(Color.FromArgb(53, 110, 170));
            MainFormInactiveCaptionBrush = new SolidBrush(Color.FromArgb(138, 138, 138));
            TabsAreaBackgroundBrush = new SolidBrush(Color.FromArgb(220, 226, 232));
            TabInactiveBackgroundBrush = new SolidBrush(Color.FromArgb(228, 231, 235));
            TabActiveBackgroundBrush = new SolidBrush(Color.FromArgb(248, 249, 251));
            RibbonTabBackgroundBrush = new SolidBrush(Color.FromArgb(251, 251, 252));
            BackstageRibbonTabBackgroundBrush = new SolidBrush(Color.FromArgb(139, 144, 149));
            BackstageTabAreaBrush = new SolidBrush(Color.FromArgb(238, 240, 242));
            StatusBarBrush = new SolidBrush(Color.FromArgb(202, 204, 206));
            ItemSelectionBackgroundBrush = new SolidBrush(ItemSelectionBackgroundColor);
            ItemSelectionBorderBrush = new SolidBrush(ItemSelectionBorderColor);
            ItemHoverBackgroundBrush = new SolidBrush(ItemHoverBackgroundColor);
            ItemHoverBorderBrush = new SolidBrush(ItemHoverBorderColor);
            ControlActiveButtonBackstageBackgroundBrush = new SolidBrush(Color.FromArgb(231, 231, 231));
            ControlActivePopupBackgroundBrush = new SolidBrush(Color.FromArgb(231, 231, 231));

            TitleBarBlend = new[] { Color.FromArgb(235, 237, 240), Color.FromArgb(227, 230, 232) };
            InactiveTitleBarBlend = new[] { Color.FromArgb(252, 252, 252), Color.FromArgb(252, 252, 252) };
        }

        /// <summary>
        /// Builds the Dark palette, mostly from CommonUXColors greys. It is applied only for
        /// Theme.Dark with IsDarkThemeEnabled true. A few local pens and brushes back many
        /// properties, and several values the common step set are replaced. Members not assigned
        /// here, such as the tooltip colors and NotificationAreaBrush, keep earlier values.
        /// </summary>
        private static void ApplyDarkTheme()
        {
            DarkColor = CommonUXColors.Grey70;
            MediumColor = CommonUXColors.Grey80;
            LightColor = CommonUXColors.Grey90;

            WindowTextColor = CommonUXColors.Grey20;
            WindowBackgroundColor = CommonUXColors.Grey100;

            IconColor = CommonUXColors.Grey20;
            RibbonBackground = CommonUXColors.Grey100;
            // TextColor and, below, RibbonGroupTitleColor copy WindowTextColor
            // (CommonUXColors.Grey20), so body text, window text and group titles match.
            TextColor = WindowTextColor;
            DisabledTextColor = CommonUXColors.Grey60;
            SplitterColor = CommonUXColors.Grey50;
            MdiBackground = CommonUXColors.Grey90;
            GlassGradientColor = CommonUXColors.Grey80;
            RibbonTabTextColor = Color.White;
            RibbonTabActiveTextColor = Color.White;
            RibbonTabTrackedTextColor = Color.White;
            // Backstage tab text stays black while the other ribbon tab text colors are white.
            RibbonTabBackstageTextColor = Color.Black;
            DockTabGroupBackground = CommonUXColors.Grey90;
            RibbonGroupTitleColor = WindowTextColor;
            FlashTabColor = Color.FromArgb(109, 168, 30);
            // Selection uses CommonUXColors.UIBlue60, the same color as the checked control blend
            // below.
            ItemSelectionBackgroundColor = CommonUXColors.UIBlue60;
            ItemSelectionBorderColor = CommonUXColors.Grey20;
            ItemHoverBackgroundColor = CommonUXColors.Grey80;
            ItemHoverBorderColor = CommonUXColors.Grey50;

            // Three shared pens: mediumPen backs seven properties, darkPen two (BorderPen,
            // SeparatorPen) and lightPen two (MainFormBorderPen, RibbonControlSeparatorPen).
            var darkPen = new Pen(CommonUXColors.Grey60);
            var mediumPen = new Pen(CommonUXColors.Grey70);
            var lightPen = new Pen(CommonUXColors.Grey80);

            RibbonTabBorderPen = mediumPen;
            MainFormBorderPen = lightPen;
            BorderPen = darkPen;
            SeparatorPen = darkPen;
            // Pens.Transparent is a stock pen that draws nothing; Dark assigns it to shadow, inner
            // and tracked borders that the other themes draw.
            SeparatorShadowPen = Pens.Transparent;
            RibbonTabInnerBorderPen = Pens.Transparent;
            RibbonTabTrackedBorderPen = Pens.Transparent;
            TextColorPen = new Pen(TextColor);
            RibbonArrowPen = new Pen(CommonUXColors.Grey20);
            RibbonArrowDisabledPen = mediumPen;
            RibbonScrollBorderPen = mediumPen;
            RibbonScrollBorderShadowPen = Pens.Transparent;
            CompactGroupBorderPen = mediumPen;
            RibbonGroupSeparatorPen = mediumPen;
            RibbonControlSeparatorPen = lightPen;
            RibbonControlBorderPen = mediumPen;
            // These three replace the popup pens from ApplyCommonTheme, which is why the common
            // step must run before this method.
            PopupBorderPen = mediumPen;
            PopupInnerBorderPen = Pens.Transparent;
            PopupBorderShadowPen = Pens.Transparent;

            // Shared brushes: lightBrush backs five properties, mediumBrush four, lightestBrush
            // three, darkBrush and windowTextBrush one each. Declared with var, they have type
            // SolidBrush.
            var darkBrush = new SolidBrush(CommonUXColors.Grey60);
            var mediumBrush = new SolidBrush(CommonUXColors.Grey70);
            var lightBrush = new SolidBrush(CommonUXColors.Grey80);
            var lightestBrush = new SolidBrush(CommonUXColors.Grey90);
            var windowTextBrush = new SolidBrush(CommonUXColors.Grey20);

            TextBrush = new SolidBrush(TextColor);
            StatusBarTextBrush = TextBrush;
            DisabledTextBrush = new SolidBrush(DisabledTextColor);
            BackstageItemTextBrush = new SolidBrush(Color.White);
            BackstageSelectedItemTextBrush = new SolidBrush(Color.Black);
            MenuHeaderBackgroundBrush = mediumBrush;
            ComboBackBrush = lightBrush;
            // Replaces the Brushes.White set by ApplyCommonTheme.
            ComboTrackedBackBrush = mediumBrush;
            AutoHideBackBrush = lightestBrush;
            MainFormCaptionBrush = windowTextBrush;
            MainFormInactiveCaptionBrush = new SolidBrush(DisabledTextColor);
            TabsAreaBackgroundBrush = lightBrush;
            TabInactiveBackgroundBrush = mediumBrush;
            TabActiveBackgroundBrush = darkBrush;
            RibbonTabBackgroundBrush = lightestBrush;
            // A fixed literal gray rather than one of the shared CommonUXColors brushes.
            BackstageRibbonTabBackgroundBrush = new SolidBrush(Color.FromArgb(182, 182, 182));
            BackstageTabAreaBrush = lightBrush;
            StatusBarBrush = mediumBrush;
            // Replaces the common MenuMarginBrush.
            MenuMarginBrush = lightestBrush;
            ItemSelectionBackgroundBrush = new SolidBrush(ItemSelectionBackgroundColor);
            ItemSelectionBorderBrush = new SolidBrush(ItemSelectionBorderColor);
            ItemHoverBackgroundBrush = new SolidBrush(ItemHoverBackgroundColor);
            ItemHoverBorderBrush = new SolidBrush(ItemHoverBorderColor);
            ControlActiveButtonBackstageBackgroundBrush = lightBrush;
            ControlActivePopupBackgroundBrush = lightBrush;

            // The same two-stop title-bar values as Gray, not derived from CommonUXColors.
            TitleBarBlend = new[] { Color.FromArgb(121, 121, 121), Color.FromArgb(113, 113, 113) };
            InactiveTitleBarBlend = new[] { Color.FromArgb(158, 158, 158), Color.FromArgb(158, 158, 158) };

            // Enumerable.Repeat keeps the stop counts of ApplyCommonTheme (five, five, five, four,
            // four) with one color per array. For example, Repeat(Grey80, 5) gives five Grey80
            // entries, so a gradient over them has a single shade.
            ControlTrackedBackgroundBlend = Enumerable.Repeat(CommonUXColors.Grey80, 5).ToArray();
            ControlCheckedBackgroundBlend = Enumerable.Repeat(CommonUXColors.UIBlue60, 5).ToArray();
            ControlTrackedCheckedBackgroundBlend = Enumerable.Repeat(CommonUXColors.UIBlue50, 5).ToArray();
            ControlPressedBackgroundBlend = Enumerable.Repeat(CommonUXColors.Grey70, 4).ToArray();
            ControlActivePopupBackgroundBlend = Enumerable.Repeat(CommonUXColors.Grey70, 4).ToArray();
            // Both control border pens from the common step become transparent, so tracked and
            // pressed controls get no outline under Dark.
            ControlPressedBorderPen = Pens.Transparent;
            ControlTrackedBorderPen = Pens.Transparent;
        }
    }
}
