/*
 * Checks theme switching through UIEnvironment.VisualStyle and font scaling through ThemeManager.
 * Each test changes global theme or font state, then restores Blue or a factor of 1 in finally,
 * because later tests read the same shared settings. The image test shows that ThemedImage returns
 * the original bitmap under Blue and, under Dark, a recoloured copy that is kept between reads.
 */
using System;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;
using Xunit;

public class ThemeTests
{
    [Fact]
    public void ThemedImageRecolorsDarkPixelsOnlyInTheDarkTheme()
    {
        Host.Run(() =>
        {
            // A 2x1 bitmap with one black and one red pixel separates a recoloured dark pixel from
            // a coloured one that must stay untouched.
            var image = new Bitmap(2, 1);
            image.SetPixel(0, 0, Color.Black);
            image.SetPixel(1, 0, Color.Red);
            var button = new CommandBarButton("ThemeTests.Button");
            button.Image = image;
            try
            {
                UIEnvironment.VisualStyle.Theme = Theme.Blue;
                Assert.Same(image, button.ThemedImage);

                UIEnvironment.VisualStyle.Theme = Theme.Dark;
                var themed = (Bitmap)button.ThemedImage;
                Assert.NotSame(image, themed);
                // A second read returns the same instance, so the recoloured bitmap is cached
                // rather than rebuilt on each read.
                Assert.Same(themed, button.ThemedImage);
                // The black pixel becomes the theme icon colour and the red one keeps its value.
                // Comparing ToArgb values avoids Color equality, which also compares whether a
                // colour is named.
                Assert.Equal(ThemeColors.IconColor.ToArgb(), themed.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), themed.GetPixel(1, 0).ToArgb());
            }
            finally
            {
                UIEnvironment.VisualStyle.Theme = Theme.Blue;
            }
        });
    }

    [Fact]
    public void SettingTheThemeChangesThePaletteAndRaisesThemeChanged()
    {
        Host.Run(() =>
        {
            int raised = 0;
            EventHandler handler = (s, e) => raised++;
            // Blue is set before subscribing, so the baseline colour can be read and this switch
            // is not counted.
            UIEnvironment.VisualStyle.Theme = Theme.Blue;
            Color blue = UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorDark);
            UIEnvironment.VisualStyle.ThemeChanged += handler;
            try
            {
                UIEnvironment.VisualStyle.Theme = Theme.Dark;
                Assert.True(UIEnvironment.VisualStyle.IsDarkTheme);
                Assert.Equal(CommonUXColors.Grey70, UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorDark));
                Assert.NotEqual(blue, UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorDark));

                // Black is stored as Gray, as the next assert shows, and yields a back colour of
                // 119, 119, 119.
                UIEnvironment.VisualStyle.Theme = Theme.Black;
                Assert.Equal(Theme.Gray, UIEnvironment.VisualStyle.Theme);
                Assert.Equal(Color.FromArgb(119, 119, 119), UIEnvironment.VisualStyle.GetThemeColor(ThemeColor.BackColorDark));
                // One raise for Dark and one for Black: each of these two sets raised ThemeChanged
                // once.
                Assert.Equal(2, raised);
            }
            finally
            {
                UIEnvironment.VisualStyle.ThemeChanged -= handler;
                UIEnvironment.VisualStyle.Theme = Theme.Blue;
            }
        });
    }

    [Fact]
    public void ThemeFontsAreScaledByTheFactor()
    {
        Host.Run(() =>
        {
            // With factor 1.5, DefaultFont is expected at 12pt (8 x 1.5), and GetFont(9, true) at
            // 13.5pt (9 x 1.5) and bold.
            ThemeManager.InitFonts(1.5f);
            try
            {
                Assert.Equal(12f, ThemeManager.DefaultFont.SizeInPoints);
                Assert.True(ThemeManager.BoldFont.Bold);
                Font font = ThemeManager.GetFont(9, true);
                Assert.True(font.Bold);
                Assert.Equal(13.5f, font.SizeInPoints);
                Assert.False(ThemeManager.ThemeIsAero);
            }
            finally
            {
                // Reset to factor 1 so other tests see unscaled fonts.
                ThemeManager.InitFonts(1f);
            }
        });
    }
}
