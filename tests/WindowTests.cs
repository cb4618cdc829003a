/*
 * Exercises the window collection and main-window services of UIEnvironment against the host form.
 * The tests cover adding, finding and removing document and tool windows, cancellable closing,
 * activation events, docking, floating and auto-hide, saving and loading the layout, the
 * notification area, main window frame properties, options pages and application exit. Dock groups
 * are read through Setup.WindowManager.GetDockGroup, and results are checked on controls of
 * Host.Form. Each test adds windows inside a try block and closes in finally whatever is still
 * registered, through CloseAll, so one failing assert leaves no windows behind for later tests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;
using Xunit;

public class WindowTests
{
    /// <summary>
    /// Tool window that counts executions and keeps the last reason, so a test can see whether a
    /// command still reaches it after it closes.
    /// </summary>
    internal class Tool : ToolWindow
    {
        public int Executed;
        public ExecuteCommandReason Reason;
        /// <summary>
        /// Passes the id as both the identifier and the caption, with a new empty Control as
        /// content.
        /// </summary>
        public Tool(string id) : base(id, new Control(), id) { }
        public void OnExecute(object sender, ExecuteCommandEventArgs e) { Executed++; Reason = e.Reason; }
    }

    /// <summary>
    /// Returns the dock group holding a window; two windows with equal groups share a tab group.
    /// </summary>
    static object Group(ToolWindow w) => Setup.WindowManager.GetDockGroup(w);

    /// <summary>
    /// Closes only windows still in the collection, so finally blocks can pass windows that a test
    /// already closed or never added.
    /// </summary>
    static void CloseAll(params Window[] windows)
    {
        foreach (var w in windows)
            if (UIEnvironment.Windows.Contains(w))
                w.Close();
    }

    [Fact]
    public void WindowsAreAddedFoundAndRemoved()
    {
        Host.Run(() =>
        {
            var added = new List<Window>();
            var removed = new List<Window>();
            // The order of recorded Added and Removed events is compared below with the order in
            // which windows are added and removed.
            EventHandler<WindowCollectionChangedEventArgs> onAdded = (s, e) => added.Add(e.Window);
            EventHandler<WindowCollectionChangedEventArgs> onRemoved = (s, e) => removed.Add(e.Window);
            UIEnvironment.Windows.Added += onAdded;
            UIEnvironment.Windows.Removed += onRemoved;
            var doc = new DocumentWindow("W.doc", new Control(), "Doc");
            var doc2 = new DocumentWindow("W.doc2");
            var left = new ToolWindow("W.left");
            var tabbed = new ToolWindow("W.tabbed");
            var right = new ToolWindow("W.right");
            try
            {
                UIEnvironment.Windows.Add(doc);
                // Each Add variant places its window differently: doc2 joins doc's tab group, left
                // docks on the left, tabbed shares left's group, and right docks on its own.
                UIEnvironment.Windows.AddToTabGroup(doc2, DockStyle.Right, doc);
                UIEnvironment.Windows.AddDocked(left, DockStyle.Left);
                UIEnvironment.Windows.AddTabbed(tabbed, left);
                UIEnvironment.Windows.AddDockedOrTabbed(right, DockStyle.Right);
                // A second window reusing the id "W.left" is rejected. Assert.Throws<Exception>
                // passes only if the thrown type is exactly Exception, not a subclass.
                Assert.Throws<Exception>(() => UIEnvironment.Windows.Add(new ToolWindow("W.left")));

                Assert.Equal(new Window[] { doc, doc2, left, tabbed, right }, added);
                // The indexer finds a window by id, by its control or by type; the object cast
                // selects the object-typed indexer. Lookup by type returns the first document
                // added.
                Assert.Same(doc, UIEnvironment.Windows[(object)"W.doc"]);
                Assert.Same(left, UIEnvironment.Windows[left.Control]);
                Assert.Same(doc, UIEnvironment.Windows[typeof(DocumentWindow)]);
                Assert.Equal(new Window[] { doc, doc2 }, UIEnvironment.Windows.FindWindows<DocumentWindow>());
                Assert.True(doc.IsVisible);
                Assert.Equal("Doc", Host.Form.Documents.TabPages[0].Text);
                Assert.Equal(Group(left), Group(tabbed));
                Assert.NotEqual(Group(left), Group(right));

                // Removing by predicate takes out both documents in the order they were added and
                // hides them, while the tool windows stay.
                UIEnvironment.Windows.RemoveAll(w => w is DocumentWindow);
                Assert.Equal(new Window[] { doc, doc2 }, removed);
                Assert.False(doc.IsVisible);
            }
            finally
            {
                UIEnvironment.Windows.Added -= onAdded;
                UIEnvironment.Windows.Removed -= onRemoved;
                CloseAll(doc, doc2, left, tabbed, right);
            }
        });
    }

    [Fact]
    public void CloseCanBeCancelledAndDropsTheWindowsCommandHandlers()
    {
        Host.Run(() =>
        {
            var tool = new Tool("W.closing");
            var button = new CommandBarButton("W.closing.button");
            UIEnvironment.CommandBarControls.Add(button);
            // The button is enabled in UpdateCommandUI so that Execute reaches the window's
            // handler.
            button.UpdateCommandUI += (s, e) => e.Enabled = true;
            button.ExecuteCommand += tool.OnExecute;
            UIEnvironment.Windows.AddDocked(tool, DockStyle.Left);
            tool.ActiveTab = true;
            bool cancel = true;
            int closed = 0;
            // The cancel flag is read at each close, so the same handler first vetoes the close
            // and then allows it.
            tool.Closing += (s, e) => e.Cancel = cancel;
            tool.Closed += (s, e) => closed++;
            try
            {
                // A cancelled Close returns false, keeps the window registered and leaves its
                // command handler wired.
                Assert.False(tool.Close());
                Assert.True(UIEnvironment.Windows.Contains(tool));
                button.Execute();
                Assert.Equal(1, tool.Executed);

                cancel = false;
                // A completed close raises Closed once, unregisters the window, clears its Control
                // and unhooks tool.OnExecute from the button, so the count stays at 1.
                Assert.True(tool.Close());
                Assert.Equal(1, closed);
                Assert.False(UIEnvironment.Windows.Contains(tool));
                Assert.Null(tool.Control);
                button.Execute();
                Assert.Equal(1, tool.Executed);
            }
            finally
            {
                UIEnvironment.CommandBarControls.Remove(button);
            }
        });
    }

    /// <summary>
    /// Control that enables a command, used to check that handlers owned by a window's control are
    /// also dropped on close.
    /// </summary>
    class Pane : Control
    {
        public void OnUpdate(object sender, UpdateCommandUIEventArgs e) => e.Enabled = true;
    }

    [Fact]
    public void CloseDropsTheUpdateHandlersOfTheWindowsControl()
    {
        Host.Run(() =>
        {
            var pane = new Pane();
            var tool = new ToolWindow("W.closing.pane", pane, "Pane");
            var button = new CommandBarButton("W.closing.pane.button");
            UIEnvironment.CommandBarControls.Add(button);
            button.UpdateCommandUI += pane.OnUpdate;
            UIEnvironment.Windows.AddDocked(tool, DockStyle.Left);
            tool.ActiveTab = true;
            try
            {
                // The button is enabled only through pane.OnUpdate, so its state after Close shows
                // whether that handler was removed.
                Assert.True(button.IsEnabled);
                tool.Close();
                Assert.False(button.IsEnabled);
            }
            finally
            {
                UIEnvironment.CommandBarControls.Remove(button);
            }
        });
    }

    [Fact]
    public void ActivatingWindowsRaisesTheChangedEvents()
    {
        Host.Run(() =>
        {
            var doc = new DocumentWindow("W.active.doc");
            var tool = new ToolWindow("W.active.tool");
            // The application object shares UIEnvironment.Windows and exposes the active window.
            var app = new RobotStudioApplication();
            var active = new List<object>();
            var activeDocs = new List<object>();
            EventHandler onActive = (s, e) => active.Add(s);
            EventHandler onDoc = (s, e) => activeDocs.Add(s);
            Window.ActiveWindowChanged += onActive;
            DocumentWindow.ActiveDocumentWindowChanged += onDoc;
            try
            {
                UIEnvironment.Windows.Add(doc);
                UIEnvironment.Windows.AddDocked(tool, DockStyle.Right);
                Assert.Same(UIEnvironment.Windows, app.Windows);
                // Activating doc and then the tool fires ActiveWindowChanged for both but
                // ActiveDocumentWindowChanged only for doc, and doc remains the active document
                // while the tool is active.
                app.ActiveWindow = doc;
                tool.ActiveTab = true;

                Assert.Same(tool, Window.ActiveWindow);
                Assert.Same(doc, DocumentWindow.ActiveDocumentWindow);
                Assert.True(doc.ActiveTab);
                Assert.Equal(new object[] { doc, tool }, active);
                Assert.Equal(new object[] { doc }, activeDocs);
                // Clearing ActiveTab directly is rejected with ArgumentException.
                Assert.Throws<ArgumentException>(() => tool.ActiveTab = false);
            }
            finally
            {
                Window.ActiveWindowChanged -= onActive;
                DocumentWindow.ActiveDocumentWindowChanged -= onDoc;
                CloseAll(doc, tool);
            }
            // After both windows are closed, no window is active.
            Assert.Null(app.ActiveWindow);
        });
    }

    [Fact]
    public void ToolWindowsDockTabFloatAutoHideAndKeepTheirSizeWithinLimits()
    {
        Host.Run(() =>
        {
            // Sets a minimum width of 300 and a maximum height of 400. A zero in the other
            // dimension leaves it unconstrained, as usual in WinForms.
            var control = new Control { MinimumSize = new Size(300, 0), MaximumSize = new Size(0, 400) };
            var tool = new ToolWindow("W.tool", control, "Tool");
            var other = new ToolWindow("W.other");
            try
            {
                UIEnvironment.Windows.AddDocked(tool, DockStyle.Left);
                UIEnvironment.Windows.AddDocked(other, DockStyle.Bottom);
                // A requested 250x500 is clamped by those limits to 300x400, and the left dock
                // group takes the 300 width.
                tool.PreferredSize = new Size(250, 500);
                Assert.Equal(new Size(300, 400), tool.PreferredSize);
                Assert.Equal(300, ((Control)Group(tool)).Width);

                // Tabbing into other puts both windows in one group. Float moves the control into
                // a Form, and docking on the right gives the tool a group of its own again.
                tool.DockTabbed(other);
                Assert.Same(Group(other), Group(tool));
                tool.Float();
                Assert.False(tool.Docked);
                Assert.IsAssignableFrom<Form>(control.Parent);
                tool.Dock(DockStyle.Right);
                Assert.True(tool.Docked);
                Assert.NotSame(Group(other), Group(tool));

                // AutoHide hides the control until it is switched off. Setting Visible to false
                // then hides the window.
                tool.AutoHide = true;
                Assert.False(control.Visible);
                tool.AutoHide = false;
                Assert.True(control.Visible);
                tool.Visible = false;
                Assert.False(tool.IsVisible);
            }
            finally
            {
                CloseAll(tool, other);
            }
        });
    }

    [Fact]
    public void DocumentsMaximizeRestoreAndFloat()
    {
        Host.Run(() =>
        {
            var doc = new DocumentWindow("W.max");
            var tool = new ToolWindow("W.max.tool");
            try
            {
                UIEnvironment.Windows.Add(doc);
                UIEnvironment.Windows.AddDocked(tool, DockStyle.Left);
                // The side group is captured before maximizing: maximizing hides it and Restore
                // shows it again.
                var side = (Control)Group(tool);
                doc.Maximize();
                Assert.True(doc.Maximized);
                Assert.False(side.Visible);
                doc.Restore();
                Assert.False(doc.Maximized);
                Assert.True(side.Visible);

                // Floating moves the document into a form and leaves no tab page; docking again
                // puts it back in a TabPage.
                doc.WindowMode = DocumentWindowMode.Floating;
                Assert.IsAssignableFrom<Form>(doc.Control.Parent);
                Assert.Empty(Host.Form.Documents.TabPages);
                doc.WindowMode = DocumentWindowMode.Docked;
                Assert.IsType<TabPage>(doc.Control.Parent);
            }
            finally
            {
                CloseAll(doc, tool);
            }
        });
    }

    [Fact]
    public void TheWindowLayoutIsSavedAndLoadedBack()
    {
        Host.Run(() =>
        {
            var tool = new ToolWindow("W.layout");
            var other = new ToolWindow("W.layout.other");
            try
            {
                UIEnvironment.Windows.AddDocked(tool, DockStyle.Left);
                UIEnvironment.Windows.AddDocked(other, DockStyle.Top);
                // A set size that the saved layout must bring back later.
                tool.PreferredSize = new Size(320, 200);
                var saved = new StringWriter();
                UIEnvironment.SaveWindowConfiguration(saved);
                var docked = new StringWriter();
                UIEnvironment.SaveDockedWindowsConfiguration(docked);
                // With only docked windows open, both save methods produce the same text.
                Assert.Equal(saved.ToString(), docked.ToString());

                // Position, size and visibility are changed so the load has something to restore.
                tool.Dock(DockStyle.Bottom);
                tool.PreferredSize = new Size(100, 100);
                tool.Visible = false;
                other.Visible = false;
                // The id list limits the load to W.layout: the tool returns to the left at 320x200
                // and becomes visible, while other stays hidden.
                UIEnvironment.LoadWindowConfiguration(new StringReader(saved.ToString()), new[] { "W.layout" });
                Assert.Equal(DockStyle.Left, ((Control)Group(tool)).Dock);
                Assert.Equal(new Size(320, 200), tool.PreferredSize);
                Assert.True(tool.Visible);
                Assert.False(other.Visible);

                // Without an id list, every saved window is restored, so other becomes visible.
                UIEnvironment.LoadWindowConfiguration(new StringReader(saved.ToString()));
                Assert.True(other.Visible);
                // Empty input with an empty id list throws ArgumentException.
                Assert.Throws<ArgumentException>(() => UIEnvironment.LoadWindowConfiguration(new StringReader(""), new string[0]));
            }
            finally
            {
                CloseAll(tool, other);
            }
        });
    }

    [Fact]
    public void TheNotificationAreaIsShownAndHiddenWithItsHelpId()
    {
        Host.Run(() =>
        {
            var doc = new DocumentWindow("W.note");
            try
            {
                UIEnvironment.Windows.Add(doc);
                // Shows one area on the main form and one inside doc, each with its own help id;
                // the one shown last becomes active.
                UIEnvironment.ShowNotificationArea("a", null, "Main", null, "help.a");
                UIEnvironment.ShowNotificationArea("b", null, "In document", null, "help.b", doc);
                Assert.Equal("help.b", UIEnvironment.GetActiveNotificationAreaHelpId());
                Assert.Equal(1, Host.Form.NotificationArea.Controls.Count);
                // The document's area sits beside its control in the same parent, giving two
                // children.
                Assert.Equal(2, doc.Control.Parent.Controls.Count);

                // Hiding with no argument removes the active document area and makes the main area
                // active again. Hiding "a" by id then leaves none, and the main area's height
                // drops to 0.
                UIEnvironment.HideNotificationArea();
                Assert.Equal("help.a", UIEnvironment.GetActiveNotificationAreaHelpId());
                UIEnvironment.HideNotificationArea("a");
                Assert.Null(UIEnvironment.GetActiveNotificationAreaHelpId());
                Assert.Equal(0, Host.Form.NotificationArea.Height);
            }
            finally
            {
                CloseAll(doc);
            }
        });
    }

    [Fact]
    public void MainWindowFramePropertiesAreTheMainFormsOwn()
    {
        Host.Run(() =>
        {
            // MainWindow setters write straight to Host.Form, and its Handle is the form's handle.
            UIEnvironment.MainWindow.Caption = "Studio";
            UIEnvironment.MainWindow.Width = 900;
            var image = new Bitmap(16, 16);
            UIEnvironment.MainWindow.CaptionImage = image;
            Assert.Equal("Studio", Host.Form.Text);
            Assert.Equal(900, Host.Form.Width);
            Assert.Equal(Host.Form.Handle, UIEnvironment.MainWindow.Handle);
            Assert.Same(image, Host.Form.CaptionPicture.Image);
            // Clears the caption image so later tests start without it.
            UIEnvironment.MainWindow.CaptionImage = null;
        });
    }

    /// <summary>
    /// Options page that counts its creations and its Apply and Reset calls. Created is static
    /// because the page is registered by type and the environment creates the instance.
    /// </summary>
    class Page : IOptionsPage
    {
        public static int Created;
        public int Applied, Reset_;
        public Page() { Created++; }
        public string Id => "W.page";
        public string GroupCaption => "Group";
        public string Caption => "Page";
        public string Description => "";
        public Control PageControl { get; } = new Control();
        public bool Modified => false;
        public void Apply() => Applied++;
        public void Reset() => Reset_++;
        public void SetDefault() { }
        public bool HasErrors() => false;
    }

    /// <summary>
    /// Every 50 ms, looks for an open form with the given caption and a button with the given text
    /// among the form's grandchild controls, then clicks it. The tests arm it before each launch so
    /// it can press a button while the dialog is open.
    /// </summary>
    static void PressInDialog(string caption, string button)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form dialog = null;
            for (int i = 0; i < Application.OpenForms.Count; i++)
                if (Application.OpenForms[i].Text == caption)
                    dialog = Application.OpenForms[i];
            // The search only reaches one level below the form's direct children.
            var target = dialog?.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().FirstOrDefault(x => x.Text == button);
            if (target != null)
            {
                // The timer is disposed before the click so the tick runs its click only once.
                timer.Dispose();
                target.PerformClick();
            }
        };
        timer.Start();
    }

    [Fact]
    public void OptionsPagesLaunchUnlessCancelledAndAreCreatedOnce()
    {
        Host.Run(() =>
        {
            // The page is registered by type; one instance is created and reused across launches.
            UIEnvironment.ApplicationMenu.OptionsPages.Add(typeof(Page));
            bool cancel = false;
            EventHandler<LaunchingOptionsPageEventArgs> onLaunching = (s, e) =>
            {
                e.Cancel = cancel;
                // Changing the id "other" to "W.page" shows that a handler can redirect which page
                // opens.
                if (e.PageId == "other")
                    e.PageId = "W.page";
            };
            UIEnvironment.ApplicationMenu.LaunchingOptionsPage += onLaunching;
            try
            {
                // OK applies the page, Cancel on the redirected launch resets it, and the third
                // launch, which is cancelled, opens nothing. The result is Applied 1, Reset_ 1 and
                // Created 1.
                PressInDialog("Page", "OK");
                UIEnvironment.ApplicationMenu.LaunchOptionsPage("W.page");
                PressInDialog("Page", "Cancel");
                UIEnvironment.ApplicationMenu.LaunchOptionsPage("other");
                cancel = true;
                UIEnvironment.ApplicationMenu.LaunchOptionsPage("W.page");

                var page = UIEnvironment.ApplicationMenu.OptionsPages.OfType<Page>().Single();
                Assert.Equal(1, Page.Created);
                Assert.Equal(1, page.Applied);
                Assert.Equal(1, page.Reset_);
                // Removes the created instance so later tests start without it.
                UIEnvironment.ApplicationMenu.OptionsPages.Remove(page);
            }
            finally
            {
                UIEnvironment.ApplicationMenu.LaunchingOptionsPage -= onLaunching;
            }
        });
    }

    [Fact]
    public void ExitingCanBeCancelledAndExitTasksAreAwaited()
    {
        Host.Run(() =>
        {
            // A new main form that this test shows and closes itself.
            var form = new HostStandIn.MainForm();
            bool cancel = true;
            var exitTask = new Task(() => { });
            // While cancel is true, Exiting vetoes the close and the form stays undisposed.
            System.ComponentModel.CancelEventHandler onExiting = (s, e) => e.Cancel = cancel;
            // The Exited handler registers a task with the event args and starts it; the assert
            // after Close expects it to be completed.
            EventHandler onExited = (s, e) => { ((ExitedEventArgs)e).AddExitTask(exitTask); exitTask.Start(); };
            UIEnvironment.Exiting += onExiting;
            UIEnvironment.Exited += onExited;
            try
            {
                form.Show();
                form.Close();
                Assert.False(form.IsDisposed);
                cancel = false;
                form.Close();
                Assert.True(form.IsDisposed);
                Assert.True(exitTask.IsCompleted);
            }
            finally
            {
                UIEnvironment.Exiting -= onExiting;
                UIEnvironment.Exited -= onExited;
                // Dispose also covers the path where an assert fails before the form closes.
                form.Dispose();
            }
        });
    }
}
