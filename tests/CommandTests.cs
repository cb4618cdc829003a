using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using HostStandIn;
using ValleTia.EnvironmentAPI;
using Xunit;

public class CommandTests
{
    /// <summary>
    /// Puts the controls on a ribbon tab of their own, runs the test, and takes the tab away.
    /// </summary>
    static void OnRibbon(Action<RibbonTab> test, params CommandBarControl[] controls)
    {
        // The tab and group ids and the tab caption come from the first control, so a call with no
        // controls throws IndexOutOfRangeException. For example, a button with id "C.click" gives
        // tab id "C.tab.C.click" and caption "Tab C.click". Open and the lookups by tab.Caption
        // find the tab's menu by that caption.
        var tab = new RibbonTab("C.tab." + controls[0].Id, "Tab " + controls[0].Id);
        var group = new RibbonGroup("C.group." + controls[0].Id, "Group");
        foreach (var c in controls)
            group.Controls.Add(c);
        tab.Groups.Add(group);
        UIEnvironment.RibbonTabs.Add(tab);
        // The tab is removed even when an assertion fails. Without this, a leftover tab would stay
        // on the menu strip and could break lookups in later tests, such as the Single call in the
        // combo test.
        try { test(tab); }
        finally { UIEnvironment.RibbonTabs.Remove(tab); }
    }

    /// <summary>
    /// Opens the tab's menu as a user would. Tests call it before they read item state or hover an
    /// item.
    /// </summary>
    static void Open(RibbonTab tab) => ((ToolStripMenuItem)Host.Item(tab.Caption)).ShowDropDown();

    [Fact]
    public void AClickRunsTheHandlerOfTheActiveWindow()
    {
        Host.Run(() =>
        {
            var first = new WindowTests.Tool("C.first");
            var second = new WindowTests.Tool("C.second");
            var button = new CommandBarButton("C.click", "Click") { DefaultEnabled = true };
            // Both windows' handlers are attached to one button. Each window ends with Executed
            // equal to 1 after two runs, which shows that each run reaches only the handler of the
            // window whose tab is active.
            button.ExecuteCommand += first.OnExecute;
            button.ExecuteCommand += second.OnExecute;
            // Both windows are docked on the left, so they share that side's tab control, and
            // setting ActiveTab switches between them.
            UIEnvironment.Windows.AddDocked(first, DockStyle.Left);
            UIEnvironment.Windows.AddDocked(second, DockStyle.Left);
            try
            {
                OnRibbon(tab =>
                {
                    second.ActiveTab = true;
                    // A click on the menu item is expected to report reason Activated. A call to
                    // Execute with no argument is expected to report Programmatic.
                    Host.Item("Click").PerformClick();
                    Assert.Equal(ExecuteCommandReason.Activated, second.Reason);
                    first.ActiveTab = true;
                    button.Execute();
                    Assert.Equal(ExecuteCommandReason.Programmatic, first.Reason);
                    Assert.Equal(1, first.Executed);
                    Assert.Equal(1, second.Executed);
                }, button);
            }
            finally
            {
                // The windows are closed in finally so that they do not stay in
                // UIEnvironment.Windows for later tests.
                first.Close();
                second.Close();
            }
        });
    }

    [Fact]
    public void ExecutingCanCancelAndExecutedCarriesTheHandlersException()
    {
        Host.Run(() =>
        {
            CommandBarControl current = null;
            // The update handler enables the button. The execute handler records
            // UIEnvironment.CurrentlyExecutingCommand and then throws.
            var button = new CommandBarButton("C.events", "Events", e => e.Enabled = true,
                e => { current = UIEnvironment.CurrentlyExecutingCommand; throw new InvalidOperationException(); });
            bool cancel = true;
            var executed = new List<Exception>();
            // The lambda reads cancel each time it runs. Setting cancel to false later lets the
            // second Execute go through.
            ExecutingCommandEventHandler onExecuting = (s, e) => e.Cancel = cancel;
            ExecutedCommandEventHandler onExecuted = (s, e) => executed.Add(e.Exception);
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            UIEnvironment.ExecutingCommand += onExecuting;
            UIEnvironment.ExecutedCommand += onExecuted;
            Trace.Listeners.Add(listener);
            try
            {
                // The first run is cancelled, so the execute handler never runs (current stays
                // null) and ExecutedCommand is not raised (executed stays empty).
                button.Execute();
                Assert.Null(current);
                Assert.Empty(executed);

                cancel = false;
                // Execute returns even though the handler throws. The test would stop here
                // otherwise, and the exception arrives in ExecutedCommand's Exception instead.
                button.Execute();
                Assert.Same(button, current);
                Assert.IsType<InvalidOperationException>(executed.Single());
                Assert.Null(UIEnvironment.CurrentlyExecutingCommand);
                // Flush pushes any text the listener still holds into the StringWriter before the
                // log is read.
                listener.Flush();
                Assert.Contains("Executing command C.events, reason Programmatic", log.ToString());
            }
            finally
            {
                // UIEnvironment is static, so handlers left attached here would cancel or record
                // the commands of every later test.
                UIEnvironment.ExecutingCommand -= onExecuting;
                UIEnvironment.ExecutedCommand -= onExecuted;
                Trace.Listeners.Remove(listener);
            }
        });
    }

    [Fact]
    public void AnAsyncCommandStaysDisabledUntilItsTaskEnds()
    {
        Host.Run(() =>
        {
            var done = new TaskCompletionSource<bool>();
            // The execute handler hands back a task that has not finished yet as the command's
            // completion task.
            var button = new CommandBarButton("C.async", "Async", e => e.Enabled = true, e => e.CompletionTask = done.Task);
            button.Execute();
            Assert.False(button.IsEnabled);
            done.SetResult(true);
            // The test waits for the condition instead of asserting right after SetResult, so the
            // button is allowed to re-enable some time after the task ends.
            Assert.True(Host.WaitFor(() => button.IsEnabled));
        });
    }

    [Fact]
    public void CommandStateComesFromTheHandlersUnlessCommandsAreDisabled()
    {
        Host.Run(() =>
        {
            var button = new CommandBarButton("C.state", "State") { DefaultEnabled = true };
            button.UpdateCommandUI += (s, e) => e.Checked = true;
            // This global handler changes only the command with id "C.state". Finding the menu
            // item by "Global" shows that its caption replaces the button's own caption "State".
            UpdateCommandUIEventHandler global = (s, e) => { if (e.Id == "C.state") e.Caption = "Global"; };
            UIEnvironment.UpdateCommandUI += global;
            var manager = (CommandBarManager)Setup.CommandBarManager;
            try
            {
                OnRibbon(tab =>
                {
                    Open(tab);
                    var item = (ToolStripMenuItem)Host.Item("Global");
                    Assert.True(item.Checked);
                    Assert.True(item.Enabled);

                    var task = new TaskCompletionSource<bool>();
                    // A pending task passed to DisableCommands disables even a button that is
                    // enabled by default. Completing the task is expected to re-enable it at once,
                    // with no wait as in the async test.
                    UIEnvironment.DisableCommands(task.Task);
                    Assert.False(button.IsEnabled);
                    task.SetResult(true);
                    Assert.True(button.IsEnabled);

                    button.IsUndoable = true;
                    // Undoable commands are disabled through the manager flag. The flag is reset
                    // in finally because the manager is shared by all tests.
                    manager.UndoableCommandsDisabled = true;
                    Assert.False(button.IsEnabled);
                }, button);
            }
            finally
            {
                UIEnvironment.UpdateCommandUI -= global;
                manager.UndoableCommandsDisabled = false;
            }
        });
    }

    [Fact]
    public void TheLastButtonToClaimAKeyWinsAndButtonsAreFoundById()
    {
        Host.Run(() =>
        {
            var first = new CommandBarButton("C.key1");
            var second = new CommandBarButton("C.key2");
            // Both buttons claim Ctrl+F11. The lookup returns the button whose shortcuts were set
            // last.
            first.KeyboardShortcuts = new[] { Keys.Control | Keys.F11 };
            second.KeyboardShortcuts = new[] { Keys.Control | Keys.F11 };
            Assert.Same(second, CommandBarButton.FromKeyboardShortcut(Keys.Control | Keys.F11));
            // Once the second button drops the key, the lookup gives null even though the first
            // button still lists it. The earlier claim is not restored.
            second.KeyboardShortcuts = null;
            Assert.Null(CommandBarButton.FromKeyboardShortcut(Keys.Control | Keys.F11));

            UIEnvironment.CommandBarControls.Add(first);
            Assert.Same(first, CommandBarButton.FromID("C.key1"));
            // The id belongs to a button, so the popup lookup gives null rather than the button or
            // an exception.
            Assert.Null(CommandBarPopup.FromID("C.key1"));
        });
    }

    [Fact]
    public void ControlsAreRegisteredByIdAndADuplicateIdIsRefused()
    {
        Host.Run(() =>
        {
            // Creating a popup with a child registers the child's id in
            // UIEnvironment.CommandBarControls, with no explicit Add.
            var popup = new CommandBarPopup("C.reg.popup", "Popup", new CommandBarButton("C.reg.button"));
            var other = new CommandBarPopup("C.reg.other");
            Assert.Same(popup.Controls[0], UIEnvironment.CommandBarControls["C.reg.button"]);
            // Adding by id string adds the registered instance itself, not a copy. The assertion
            // checks this with Assert.Same.
            other.Controls.Add("C.reg.button");
            Assert.Same(popup.Controls[0], other.Controls[0]);
            // A second control with an id that is already registered is refused with
            // ArgumentException. So is an id that is not registered.
            Assert.Throws<ArgumentException>(() => other.Controls.Add(new CommandBarButton("C.reg.button")));
            Assert.Throws<ArgumentException>(() => other.Controls.Add("C.reg.missing"));
            Assert.Throws<NotSupportedException>(() => UIEnvironment.CommandBarControls.Add("C.reg.button"));

            // Before the host hands in its manager, a popup can still be emptied.
            var manager = Setup.CommandBarManager;
            // The manager is removed to check removal by id with no manager present. It is handed
            // back in finally so that later tests still have their menus.
            Setup.CommandBarManager = null;
            try
            {
                var early = new CommandBarPopup("C.reg.early", "Early", new CommandBarButton("C.reg.early.button"));
                early.Controls.Remove("C.reg.early.button");
                Assert.Equal(0, early.Controls.Count);
            }
            finally { Setup.CommandBarManager = manager; }
        });
    }

    [Fact]
    public void APopupIsEnabledByItsChildren()
    {
        Host.Run(() =>
        {
            var popup = new CommandBarPopup("C.pop");
            // A button with neither DefaultEnabled nor an update handler stays disabled, so a
            // popup holding only that button is disabled.
            popup.Controls.Add(new CommandBarButton("C.pop.off"));
            Assert.False(popup.IsEnabled);

            // A sub-popup forced to Enabled enables its parent. It is removed afterwards so that
            // the next check sees only the new child.
            var sub = new CommandBarPopup("C.pop.sub") { Enabled = CommandBarPopupEnableMode.Enabled };
            popup.Controls.Add(sub);
            Assert.True(popup.IsEnabled);
            popup.Controls.Remove(sub);

            var group = new CommandBarButtonGroup("C.pop.group");
            // The fourth and fifth arguments of AddItem set checked and enabled. In the later
            // group test, "Two" with true and false comes out checked and disabled. Here the fifth
            // argument is true, so this one enabled item makes the popup enabled.
            group.DisplayCommandGroup += (s, e) => e.AddItem("Item", null, null, false, true);
            popup.Controls.Add(group);
            Assert.True(popup.IsEnabled);
            popup.Controls.Remove(group);

            var gallery = new CommandBarGalleryPopup("C.pop.gallery");
            gallery.GalleryControls.Add(new CommandBarButton("C.pop.gallery.button", "G", e => e.Enabled = true, e => { }));
            popup.Controls.Add(gallery);
            Assert.True(popup.IsEnabled);

            // Disabled mode overrides the enabled gallery button underneath it.
            popup.Enabled = CommandBarPopupEnableMode.Disabled;
            Assert.False(popup.IsEnabled);
        });
    }

    [Fact]
    public void ChoosingAComboItemRunsItsClickButton()
    {
        Host.Run(() =>
        {
            var reasons = new List<ExecuteCommandReason>();
            var click = new CommandBarButton("C.combo.click", "Click", e => e.Enabled = true, e => reasons.Add(e.Reason));
            var combo = new CommandBarComboBox("C.combo");
            // Items 0 and 2 wrap the click button, and item 1 is plain text.
            combo.Items.Add(new CommandBarComboBoxItem(click));
            combo.Items.Add(new CommandBarComboBoxItem("plain"));
            combo.Items.Add(new CommandBarComboBoxItem(click));
            OnRibbon(tab =>
            {
                // Looks for the one ToolStripComboBox in any menu's drop-down on the strip. Single
                // throws if another combo box is present.
                var box = Host.Form.CommandStrip.Items.Cast<ToolStripItem>().OfType<ToolStripMenuItem>()
                    .SelectMany(i => i.DropDownItems.Cast<ToolStripItem>()).OfType<ToolStripComboBox>().Single();
                box.SelectedIndex = 0;
                Assert.Equal(0, combo.SelectedIndex);
                combo.SelectedIndex = 1;
                combo.SelectedIndex = 2;
                // Of the three selections, only the two click-button items run the button. The
                // reasons come in order: Initialization for the selection made in the WinForms
                // box, and PlaceholderUI for setting index 2 in code.
                Assert.Equal(new[] { ExecuteCommandReason.Initialization, ExecuteCommandReason.PlaceholderUI }, reasons.ToArray());
                // With three items, the valid indexes are 0 to 2.
                Assert.Throws<ArgumentOutOfRangeException>(() => combo.SelectedIndex = 3);
            }, combo);
        });
    }

    [Fact]
    public void AButtonGroupShowsItsItemsAndHandlesTheirClicks()
    {
        Host.Run(() =>
        {
            int innerRuns = 0;
            object clicked = null;
            var inner = new CommandBarButton("C.group.inner", "Inner", e => e.Enabled = true, e => innerRuns++);
            var group = new CommandBarButtonGroup("C.group");
            // The group builds five entries in this order: a header, item "One" with tag 1, a
            // separator, item "Two" checked and disabled, and the inner button.
            group.DisplayCommandGroup += (s, e) =>
            {
                e.AddHeader("Head");
                e.AddItem("One", 1);
                e.AddSeparator();
                e.AddItem("Two", 2, null, true, false);
                e.AddItem(inner);
            };
            group.ExecuteCommand += (s, e) => clicked = e.Tag;
            OnRibbon(tab =>
            {
                var menu = (ToolStripMenuItem)Host.Item("C.group");
                var items = menu.DropDownItems.Cast<ToolStripItem>().ToArray();
                Assert.Equal(5, items.Length);
                // The header is expected to appear as a disabled item.
                Assert.False(items[0].Enabled);
                Assert.IsType<ToolStripSeparator>(items[2]);
                Assert.True(((ToolStripMenuItem)items[3]).Checked);
                Assert.False(items[3].Enabled);

                // Clicking a plain item raises the group's ExecuteCommand with that item's tag.
                items[1].PerformClick();
                Assert.Equal(1, clicked);
                // While HandleButtons is false, clicking an entry for a button runs that button's
                // own handler.
                items[4].PerformClick();
                Assert.Equal(1, innerRuns);

                // With HandleButtons set, the group's handler receives the click, with the button
                // as its Tag. The menu is looked up again after UpdateUI instead of reusing the
                // earlier items, because the rebuild may replace them.
                group.HandleButtons = true;
                UIEnvironment.UpdateUI();
                ((ToolStripMenuItem)Host.Item("C.group")).DropDownItems[4].PerformClick();
                Assert.Same(inner, clicked);
            }, group);
        });
    }

    [Fact]
    public void ContextMenusMergeTheirCommonItemsAndTheActiveWindowsMenu()
    {
        Host.Run(() =>
        {
            var open = new CommandBarButton("C.ctx.open", "Open") { DefaultEnabled = true };
            var copy = new CommandBarButton("C.ctx.copy", "Copy") { DefaultEnabled = true };
            var delete = new CommandBarButton("C.ctx.delete", "Delete") { DefaultEnabled = true };
            var close = new CommandBarButton("C.ctx.close", "Close") { DefaultEnabled = true };
            // Menu A holds Open and Copy, and menu B holds Copy and Delete. Shown together, only
            // their common item Copy is expected.
            var a = UIEnvironment.GetContextMenu("C.ctxA");
            a.Controls.AddRange(new CommandBarControl[] { open, copy });
            var b = UIEnvironment.GetContextMenu("C.ctxB");
            b.Controls.AddRange(new CommandBarControl[] { copy, delete });
            var manager = (CommandBarManager)Setup.CommandBarManager;
            Func<string[]> shown = () => manager.Popup.Items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text).ToArray();
            // The default button is drawn in bold. SingleOrDefault gives null when no item is bold
            // and throws if more than one is.
            Func<string> bold = () => manager.Popup.Items.Cast<ToolStripItem>().SingleOrDefault(i => i.Font.Bold)?.Text;

            a.DefaultButton = open;
            b.DefaultButton = delete;
            // The defaults differ (Open against Delete), so no item is bold.
            UIEnvironment.ShowContextMenu(new object[] { "C.ctxA", "C.ctxB" }, 10, 10);
            Assert.True(manager.IsPopupVisible());
            Assert.Equal(new[] { "Copy" }, shown());
            Assert.Null(bold());

            a.DefaultButton = copy;
            b.DefaultButton = copy;
            // Both menus agree on Copy as the default, so Copy is bold. A null in the key array is
            // passed along with the others.
            UIEnvironment.ShowContextMenu(new object[] { "C.ctxA", "C.ctxB", null }, 10, 10);
            Assert.Equal("Copy", bold());
            a.DefaultButton = open;

            var window = new WindowTests.Tool("C.ctx.window");
            // This menu is keyed by the window's type.
            UIEnvironment.GetContextMenu(typeof(WindowTests.Tool)).Controls.Add(close);
            UIEnvironment.Windows.AddDocked(window, DockStyle.Left);
            try
            {
                window.ActiveTab = true;
                UIEnvironment.ShowContextMenu(new object[] { "C.ctxA" }, 10, 10);
                // With the window active, its menu comes first, then a separator, then menu A. A's
                // default, Open, is bold.
                Assert.Equal(new[] { "Close", "-", "Open", "Copy" }, shown());
                Assert.Equal("Open", bold());
                // The popup is closed so that it does not stay open into the next test.
                manager.Popup.Close();
            }
            finally
            {
                window.Close();
            }
        });
    }

    [Fact]
    public void AContextMenuWithoutADefaultButtonClearsNoOtherDefault()
    {
        Host.Run(() =>
        {
            var copy = new CommandBarButton("C.dflt.copy", "Copy") { DefaultEnabled = true };
            var rename = new CommandBarButton("C.dflt.rename", "Rename") { DefaultEnabled = true };
            var properties = new CommandBarButton("C.dflt.properties", "Properties") { DefaultEnabled = true };
            var k1 = UIEnvironment.GetContextMenu("C.dfltK1");
            var k2 = UIEnvironment.GetContextMenu("C.dfltK2");
            k1.Controls.AddRange(new CommandBarControl[] { copy, rename });
            k2.Controls.AddRange(new CommandBarControl[] { copy, rename });
            var manager = (CommandBarManager)Setup.CommandBarManager;
            Func<string> bold = () => manager.Popup.Items.Cast<ToolStripItem>().SingleOrDefault(i => i.Font.Bold)?.Text;

            // The loop runs twice and swaps which menu has the default. In both orders Copy stays
            // bold, so a menu without a default does not cancel the other menu's default. Two
            // defaults that disagree do cancel each other, as the previous test shows.
            foreach (var (withDefault, without) in new[] { (k1, k2), (k2, k1) })
            {
                withDefault.DefaultButton = copy;
                without.DefaultButton = null;
                UIEnvironment.ShowContextMenu(new object[] { "C.dfltK1", "C.dfltK2" }, 10, 10);
                Assert.Equal("Copy", bold());
            }

            var window = new ToolWindow("C.dflt.window");
            // Here the window's menu is keyed by the window's string id, not by its type.
            var windowMenu = UIEnvironment.GetContextMenu("C.dflt.window");
            windowMenu.Controls.Add(properties);
            windowMenu.DefaultButton = properties;
            // Clearing k1's default leaves the window's menu as the only source of a default.
            k1.DefaultButton = null;
            UIEnvironment.Windows.AddDocked(window, DockStyle.Left);
            try
            {
                window.ActiveTab = true;
                UIEnvironment.ShowContextMenu(new object[] { "C.dfltK1" }, 10, 10);
                Assert.Equal("Properties", bold());
                manager.Popup.Close();
            }
            finally
            {
                window.Close();
            }
        });
    }

    [Fact]
    public void RemovingAComboItemBeforeTheSelectionKeepsTheSelectedItem()
    {
        Host.Run(() =>
        {
            int clicks = 0;
            var click = new CommandBarButton("C.combo.remove.click", "Gamma", e => e.Enabled = true, e => clicks++);
            var combo = new CommandBarComboBox("C.combo.remove");
            var alpha = new CommandBarComboBoxItem("Alpha");
            var gamma = new CommandBarComboBoxItem(click);
            combo.Items.Add(alpha);
            combo.Items.Add(new CommandBarComboBoxItem("Beta"));
            combo.Items.Add(gamma);
            OnRibbon(tab =>
            {
                // Selecting the item that wraps the click button runs it once. Removing other
                // items afterwards does not run it again, so clicks stays at 1.
                combo.SelectedItem = gamma;
                // Removing an item before the selection moves the index from 2 to 1, and the same
                // item stays selected.
                combo.Items.Remove(alpha);
                Assert.Equal(1, combo.SelectedIndex);
                Assert.Same(gamma, combo.SelectedItem);
                Assert.Equal(1, clicks);
                combo.Items.Remove(gamma);
                Assert.Null(combo.SelectedItem);
            }, combo);
        });
    }

    [Fact]
    public void HoveringShowsHelpTextOrTheClickButtonsDisabledReason()
    {
        Host.Run(() =>
        {
            var button = new CommandBarButton("C.track.button", "Track") { HelpText = "Button help" };
            // The button has no DefaultEnabled and no update handler, so it is disabled. Its track
            // handler therefore supplies "Not now".
            button.TrackCommandBarControl += (s, e) => { if (!e.Enabled) e.DisabledReason = "Not now"; };
            var popup = new CommandBarPopup("C.track.popup", "Popup") { HelpText = "Popup help", Enabled = CommandBarPopupEnableMode.Disabled };
            popup.ClickButton = button;
            var help = new CommandBarButton("C.track.help", "Help") { HelpText = "Plain help", DefaultEnabled = true };
            OnRibbon(tab =>
            {
                Open(tab);
                // OnMouseEnter is protected, so reflection calls it to simulate hovering without a
                // real mouse.
                MethodInfo enter = typeof(ToolStripItem).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic);
                enter.Invoke(Host.Item("Popup"), new object[] { EventArgs.Empty });
                // Hovering the disabled popup shows its click button's disabled reason rather than
                // either help text.
                Assert.Equal("Not now", UIEnvironment.StatusBar.Text);
                enter.Invoke(Host.Item("Help"), new object[] { EventArgs.Empty });
                Assert.Equal("Plain help", UIEnvironment.StatusBar.Text);
            }, popup, help);
        });
    }

    [Fact]
    public void ACustomControlIsHostedAndGivenAtLeastSixteenPixels()
    {
        Host.Run(() =>
        {
            var custom = new CommandBarCustomControl("C.custom", new Control { Size = new Size(0, 30) });
            // A zero width is raised to 16 when the control is built, and the height of 30 is
            // kept.
            Assert.Equal(new Size(16, 30), custom.Control.Size);
            OnRibbon(tab =>
            {
                // Disabling the control disables its host item. The host item wraps the very same
                // Control instance.
                custom.Enabled = false;
                var host = ((ToolStripMenuItem)Host.Item(tab.Caption)).DropDownItems.OfType<ToolStripControlHost>().Single();
                Assert.Same(custom.Control, host.Control);
                Assert.False(host.Enabled);
            }, custom);
        });
    }

    [Fact]
    public void AToolBarControlHostsAStandAloneToolBar()
    {
        Host.Run(() =>
        {
            int runs = 0;
            var toolBar = new ToolBarControl();
            toolBar.CommandBar.Controls.Add(new CommandBarButton("C.toolbar.button", "Tool", e => e.Enabled = true, e => runs++));
            // The test expects the first child of a ToolBarControl to be a StandAloneToolBar that
            // is built from its CommandBar.
            var strip = (StandAloneToolBar)toolBar.Controls[0];
            Assert.Equal("Tool", strip.Items[0].Text);
            strip.Items[0].PerformClick();
            Assert.Equal(1, runs);
            // Setting Horizontal to false switches the strip to a vertical layout.
            toolBar.Horizontal = false;
            Assert.Equal(ToolStripLayoutStyle.VerticalStackWithOverflow, strip.LayoutStyle);
            Assert.True(toolBar.PreferredWidth > 0);
        });
    }
}
