/*
 * Drives the ribbon through UIEnvironment and checks the outcome in the host form's command strip,
 * where each shown tab is a ToolStripItem tagged with its RibbonTab. Each test runs inside
 * Host.Run, registers its own tabs, groups or controls, and unregisters them in finally blocks so
 * the shared environment is left as found. The tests cover tab order and activation, hiding,
 * flashing, simulated clicks and key tips, contextual groups, minimizing, the backstage control,
 * per-group layouts and visibility, and presenting document windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;
using Xunit;

public class RibbonTests
{
    /// <summary>
    /// Filters strip items by a RibbonTab tag so other strip items stay out of the comparisons; the
    /// texts come back in strip order, and a hidden tab is absent.
    /// </summary>
    static string[] TabsShown() => Host.Form.CommandStrip.Items.Cast<ToolStripItem>().Where(i => i.Tag is RibbonTab).Select(i => i.Text).ToArray();

    static void RemoveAll(params RibbonTab[] tabs)
    {
        // The Contains check lets a finally block pass tabs the test already removed without
        // calling Remove on a tab that is gone.
        foreach (var tab in tabs)
            if (UIEnvironment.RibbonTabs.Contains(tab))
                UIEnvironment.RibbonTabs.Remove(tab);
    }

    [Fact]
    public void RibbonTabsAreAddedActivatedHiddenAndRemoved()
    {
        Host.Run(() =>
        {
            var one = new RibbonTab("R.one", "One");
            var two = new RibbonTab("R.two", "Two");
            var zero = new RibbonTab("R.zero", "Zero");
            var events = new List<string>();
            EventHandler changing = (s, e) => events.Add("changing " + UIEnvironment.BackstageVisible);
            EventHandler changed = (s, e) => events.Add("changed");
            UIEnvironment.ActiveRibbonTabChanging += changing;
            UIEnvironment.ActiveRibbonTabChanged += changed;
            try
            {
                UIEnvironment.RibbonTabs.Add(one);
                UIEnvironment.RibbonTabs.Add(two);
                // Inserting at index 0 gives the order Zero, One, Two.
                UIEnvironment.RibbonTabs.Insert(0, zero);
                // Adding the same tab twice throws ArgumentException, and index 9 lies beyond the
                // three tabs so Insert throws ArgumentOutOfRangeException; neither failed call
                // changes the strip.
                Assert.Throws<ArgumentException>(() => UIEnvironment.RibbonTabs.Add(one));
                Assert.Throws<ArgumentOutOfRangeException>(() => UIEnvironment.RibbonTabs.Insert(9, new RibbonTab("R.nine")));
                Assert.Equal(new[] { "Zero", "One", "Two" }, TabsShown());

                // The backstage is shown before the switch, yet the changing handler records
                // False, so the backstage is closed before ActiveRibbonTabChanging fires.
                UIEnvironment.BackstageVisible = true;
                UIEnvironment.ActiveRibbonTab = two;
                Assert.Equal(new[] { "changing False", "changed" }, events);
                Assert.True(((ToolStripMenuItem)Host.Item("Two")).Checked);

                // Hiding the active tab moves activation to zero, first in order, and drops Two
                // from the strip.
                two.Visible = false;
                Assert.Same(zero, UIEnvironment.ActiveRibbonTab);
                Assert.Equal(new[] { "Zero", "One" }, TabsShown());

                // A flashing tab's strip item takes ThemeColors.FlashTabColor as its background.
                one.Flash = true;
                Assert.Equal(ThemeColors.FlashTabColor, Host.Item("One").BackColor);

                // With zero removed and two still hidden, activation passes to one.
                UIEnvironment.RibbonTabs.Remove(zero);
                Assert.Same(one, UIEnvironment.ActiveRibbonTab);
            }
            finally
            {
                UIEnvironment.ActiveRibbonTabChanging -= changing;
                UIEnvironment.ActiveRibbonTabChanged -= changed;
                RemoveAll(zero, one, two);
            }
            // With all three tabs removed, no tab is active.
            Assert.Null(UIEnvironment.ActiveRibbonTab);
        });
    }

    [Fact]
    public void SimulateClickActivatesTheTabAndClicksTheControl()
    {
        Host.Run(() =>
        {
            int runs = 0;
            var first = new RibbonTab("R.click.first");
            var tab = new RibbonTab("R.click", "Click tab");
            var group = new RibbonGroup("R.click.group", "Group");
            // The first lambda marks the button enabled and the second counts runs, so runs shows
            // whether the simulated click reached the command.
            var button = new CommandBarButton("R.click.button", "Button", e => e.Enabled = true, e => runs++);
            group.Controls.Add(button);
            tab.Groups.Add(group);
            // first is added ahead of tab; the assertion after SimulateClick checks that tab ends
            // up active.
            UIEnvironment.RibbonTabs.Add(first);
            UIEnvironment.RibbonTabs.Add(tab);
            try
            {
                tab.SetKeyTip(button, "B");
                // SimulateClick is given a control id, activates its tab and runs the button once;
                // an unknown id throws ArgumentException.
                tab.SimulateClick("R.click.button");
                Assert.Same(tab, UIEnvironment.ActiveRibbonTab);
                Assert.Equal(1, runs);
                Assert.Equal("B", tab.GetKeyTip(button));
                Assert.Throws<ArgumentException>(() => tab.SimulateClick("R.click.missing"));
            }
            finally
            {
                RemoveAll(first, tab);
            }
        });
    }

    [Fact]
    public void AContextualTabGroupShowsForItsSelectionType()
    {
        Host.Run(() =>
        {
            var main = new RibbonTab("R.ctx.main", "Main");
            var tab = new RibbonTab("R.ctx.tab", "Contextual");
            // The group is tied to the selection type "R.selection", and its tabs show only while
            // RibbonSelectionType holds that value.
            var group = new RibbonContextTabGroup("Context", "R.selection");
            group.RibbonTabs.Add(tab);
            UIEnvironment.RibbonTabs.Add(main);
            UIEnvironment.RibbonContextualTabs.Add(group);
            try
            {
                UIEnvironment.RibbonSelectionType = "R.selection";
                Assert.Same(group, UIEnvironment.VisibleRibbonContextualTabs.Cast<RibbonContextTabGroup>().Single());
                Assert.Equal(new[] { "Main", "Contextual" }, TabsShown());
                // ActiveNonContextualRibbonTab stays on main while a contextual tab is active.
                UIEnvironment.ActiveRibbonTab = tab;
                Assert.Same(main, UIEnvironment.ActiveNonContextualRibbonTab);

                // Clearing the selection type hides the group and takes its tab off the strip.
                UIEnvironment.RibbonSelectionType = null;
                Assert.Empty(UIEnvironment.VisibleRibbonContextualTabs);
                Assert.Equal(new[] { "Main" }, TabsShown());
            }
            finally
            {
                // Reset here so a failed assertion cannot leave the selection type set for later
                // tests.
                UIEnvironment.RibbonSelectionType = null;
                UIEnvironment.RibbonContextualTabs.Remove(group);
                RemoveAll(main);
            }
        });
    }

    [Fact]
    public void AMinimizedRibbonOpensNoGroups()
    {
        Host.Run(() =>
        {
            var tab = new RibbonTab("R.min", "Minimized");
            tab.Groups.Add(new RibbonGroup("R.min.group", "Group"));
            UIEnvironment.RibbonTabs.Add(tab);
            try
            {
                // While minimized, the tab's menu item holds no drop-down items; once restored,
                // the group is its first entry.
                UIEnvironment.RibbonMinimized = true;
                Assert.Empty(((ToolStripMenuItem)Host.Item("Minimized")).DropDownItems);
                UIEnvironment.RibbonMinimized = false;
                Assert.Equal("Group", ((ToolStripMenuItem)Host.Item("Minimized")).DropDownItems[0].Text);
            }
            finally
            {
                // Restored here so a failed assertion cannot leave the ribbon minimized.
                UIEnvironment.RibbonMinimized = false;
                RemoveAll(tab);
            }
        });
    }

    [Fact]
    public void TheBackstageShowsTheActiveCustomControl()
    {
        Host.Run(() =>
        {
            var custom = new CommandBarCustomControl("R.backstage", "Backstage", new Control());
            int changed = 0;
            EventHandler onChanged = (s, e) => changed++;
            UIEnvironment.ApplicationMenu.Controls.Add(custom);
            UIEnvironment.ApplicationMenu.ActiveBackstageControlChanged += onChanged;
            try
            {
                // A plain button that is not in the menu is refused with ArgumentException.
                Assert.Throws<ArgumentException>(() => UIEnvironment.ApplicationMenu.ActiveBackstageControl = new CommandBarButton("R.backstage.button"));
                UIEnvironment.ApplicationMenu.ActiveBackstageControl = custom;
                // Setting the same control twice raises ActiveBackstageControlChanged once, so the
                // event fires only on a real change.
                UIEnvironment.ApplicationMenu.ActiveBackstageControl = custom;
                Assert.Equal(1, changed);
                // The custom control's Control is parented while the backstage is visible and
                // detached again when it is hidden.
                UIEnvironment.BackstageVisible = true;
                Assert.NotNull(custom.Control.Parent);
                UIEnvironment.BackstageVisible = false;
                Assert.Null(custom.Control.Parent);
            }
            finally
            {
                UIEnvironment.ApplicationMenu.ActiveBackstageControlChanged -= onChanged;
                UIEnvironment.ApplicationMenu.Controls.Remove(custom);
            }
        });
    }

    [Fact]
    public void GroupLayoutsAreFilledOutToThreeAndVisibilityNeedsThree()
    {
        Host.Run(() =>
        {
            var group = new RibbonGroup("R.layout", "Layout");
            var button = new CommandBarButton("R.layout.button");
            // Two layouts are padded to three by repeating the last, one layout fills all three,
            // and four are rejected.
            group.SetControlLayout(button, RibbonControlLayout.Large, RibbonControlLayout.Small);
            Assert.Equal(new[] { RibbonControlLayout.Large, RibbonControlLayout.Small, RibbonControlLayout.Small }, group.GetControlLayout(button));
            group.SetControlLayout(button, RibbonControlLayout.Icon);
            Assert.Equal(new[] { RibbonControlLayout.Icon, RibbonControlLayout.Icon, RibbonControlLayout.Icon }, group.GetControlLayout(button));
            Assert.Throws<ArgumentException>(() => group.SetControlLayout(button, new RibbonControlLayout[4]));

            // Visibility defaults to three true values; two values throw while three are accepted.
            Assert.Equal(new[] { true, true, true }, group.GetControlVisibility(button));
            Assert.Throws<ArgumentException>(() => group.SetControlVisibility(button, new[] { true, false }));
            group.SetControlVisibility(button, new[] { true, false, false });
            Assert.Equal(new[] { true, false, false }, group.GetControlVisibility(button));
        });
    }

    [Fact]
    public void PresentDocumentWindowSwitchesToATabThatShowsIt()
    {
        Host.Run(() =>
        {
            var one = new RibbonTab("R.present.one");
            var two = new RibbonTab("R.present.two");
            var doc = new DocumentWindow("R.present.doc");
            UIEnvironment.RibbonTabs.Add(one);
            UIEnvironment.RibbonTabs.Add(two);
            UIEnvironment.Windows.Add(doc);
            try
            {
                UIEnvironment.ActiveRibbonTab = one;
                // Hiding doc on the active tab one makes it invisible.
                doc.SetTabVisibility(one, false);
                Assert.False(doc.IsVisible);
                UIEnvironment.BackstageVisible = true;
                // PresentDocumentWindow closes the backstage, switches to two, where doc is not
                // hidden, and makes doc the active document window.
                UIEnvironment.PresentDocumentWindow(doc);
                Assert.Same(two, UIEnvironment.ActiveRibbonTab);
                Assert.False(UIEnvironment.BackstageVisible);
                Assert.Same(doc, DocumentWindow.ActiveDocumentWindow);
                Assert.True(doc.IsVisible);
            }
            finally
            {
                doc.Close();
                RemoveAll(one, two);
            }
        });
    }
}
