using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using HostStandIn;
using ValleTia.EnvironmentAPI;

/// <summary>
/// Starts the host stand-in, then does what an add-in does: a ribbon tab with a command, a tool
/// window, a document window and a status bar pane.
/// </summary>
static class Program
{
    [STAThread]
    static void Main()
    {
        // The host's part.
        var form = new MainForm();
        Setup.WindowManager = new WindowManager(form);
        Setup.CommandBarManager = new CommandBarManager(form);
        Setup.StatusBarManager = new StatusBarManager(form);

        // The add-in's part.
        var hello = new CommandBarButton("Example.Hello", "Say hello", e => e.Enabled = true,
            e => UIEnvironment.StatusBar.Text = "Hello from the add-in");
        var dark = new CommandBarButton("Example.Dark", "Dark theme", e => { e.Enabled = true; e.Checked = UIEnvironment.VisualStyle.IsDarkTheme; },
            e => UIEnvironment.VisualStyle.Theme = UIEnvironment.VisualStyle.IsDarkTheme ? Theme.Blue : Theme.Dark);
        var group = new RibbonGroup("Example.Group", "Example");
        group.Controls.Add(hello);
        group.Controls.Add(dark);
        var tab = new RibbonTab("Example.Tab", "Home");
        tab.Groups.Add(group);
        UIEnvironment.RibbonTabs.Add(tab);
        UIEnvironment.ActiveRibbonTab = tab;

        UIEnvironment.Windows.AddDocked(new ToolWindow("Example.Tool", new TextBox { Multiline = true, Text = "A tool window" }, "Tool"), DockStyle.Left);
        UIEnvironment.Windows.Add(new DocumentWindow("Example.Document", new TextBox { Multiline = true, Text = "A document" }, "Document"));
        UIEnvironment.StatusBar.Panes.Add(new StatusBarPane("Ready") { Width = 100 });
        UIEnvironment.StatusBar.Text = "Open Home and choose Say hello";

        Application.Run(form);
    }
}
