/*
 * Checks the status bar API against the WinForms StatusStrip on Host.Form. Each test builds panes
 * or ribbon tabs inside Host.Run, changes them through UIEnvironment, and reads the strip's items
 * back through Shown. Each test registers its panes, tabs or handlers before its try block and
 * removes them in finally, so the shared environment stays as it was for the next test. The
 * expected item order puts the status text item first, followed by the panes in collection order.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using Xunit;

public class StatusBarTests
{
    /// <summary>
    /// Takes a fresh snapshot of the strip's items on every call, so tests call it again after each
    /// change instead of keeping an older array.
    /// </summary>
    static ToolStripItem[] Shown() => Host.Form.StatusStrip.Items.Cast<ToolStripItem>().ToArray();

    [Fact]
    public void TextAndPanesReachTheStatusStrip()
    {
        Host.Run(() =>
        {
            var first = new StatusBarPane("First");
            var second = new StatusBarPane("Second");
            var panes = UIEnvironment.StatusBar.Panes;
            try
            {
                UIEnvironment.StatusBar.Text = "Ready";
                panes.Add(first);
                panes.Insert(0, second);
                // Adding the same pane instance twice is rejected. With two panes in the
                // collection, valid insert indexes run from 0 to 2, so 3 is out of range. A width
                // of 0 is refused.
                Assert.Throws<ArgumentException>(() => panes.Add(first));
                Assert.Throws<ArgumentOutOfRangeException>(() => panes.Insert(3, new StatusBarPane()));
                Assert.Throws<ArgumentException>(() => first.Width = 0);
                // "Ready" is the first item; inserting Second at index 0 puts it ahead of First,
                // giving Ready, Second, First.
                Assert.Equal(new[] { "Ready", "Second", "First" }, Shown().Select(i => i.Text));

                first.Text = "Changed";
                first.Width = 120;
                first.BackColor = Color.Red;
                // Index 2 is First's item because the text item holds index 0. The asserts show
                // that pane property changes carry through to the item already on the strip.
                var item = Shown()[2];
                Assert.Equal("Changed", item.Text);
                Assert.Equal(120, item.Width);
                Assert.Equal(Color.Red, item.BackColor);
            }
            finally
            {
                // Contains guards each removal because the try block may stop before a pane was
                // added.
                foreach (var pane in new[] { first, second })
                    if (panes.Contains(pane))
                        panes.Remove(pane);
            }
        });
    }

    [Fact]
    public void APaneShowsOnlyOnTheTabsItIsVisibleOn()
    {
        Host.Run(() =>
        {
            var one = new RibbonTab("S.one");
            var two = new RibbonTab("S.two");
            var pane = new StatusBarPane("Tabbed");
            UIEnvironment.RibbonTabs.Add(one);
            UIEnvironment.RibbonTabs.Add(two);
            UIEnvironment.StatusBar.Panes.Add(pane);
            try
            {
                // Only S.two is hidden, so the pane still shows on S.one. An id with no registered
                // tab throws ArgumentException.
                pane.SetTabVisibility("S.two", false);
                Assert.Throws<ArgumentException>(() => pane.SetTabVisibility("S.missing", false));
                UIEnvironment.ActiveRibbonTab = one;
                // Items are matched to panes through Tag, which holds the pane object.
                Assert.Contains(Shown(), i => i.Tag == pane);
                UIEnvironment.ActiveRibbonTab = two;
                Assert.DoesNotContain(Shown(), i => i.Tag == pane);
            }
            finally
            {
                UIEnvironment.StatusBar.Panes.Remove(pane);
                UIEnvironment.RibbonTabs.Remove(one);
                UIEnvironment.RibbonTabs.Remove(two);
            }
        });
    }

    [Fact]
    public void AClickRaisesClickAndAThrowingHandlerIsReported()
    {
        Host.Run(() =>
        {
            var pane = new StatusBarPane("Click");
            int clicks = 0;
            Exception reported = null;
            ExceptionEventHandler onException = (s, e) => reported = e.Exception;
            // The handler throws only on the second click, so the first click shows Click fires
            // and the second shows the exception reaches UIEnvironment.Exception without stopping
            // the test at PerformClick.
            pane.Click += (s, e) => { if (++clicks == 2) throw new InvalidOperationException(); };
            UIEnvironment.StatusBar.Panes.Add(pane);
            UIEnvironment.Exception += onException;
            try
            {
                var item = Shown().Single(i => i.Tag == pane);
                item.PerformClick();
                Assert.Equal(1, clicks);
                item.PerformClick();
                Assert.IsType<InvalidOperationException>(reported);
            }
            finally
            {
                // Unsubscribe so that exceptions reported later do not land in this closure.
                UIEnvironment.Exception -= onException;
                UIEnvironment.StatusBar.Panes.Remove(pane);
            }
        });
    }
}
