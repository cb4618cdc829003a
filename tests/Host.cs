using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using HostStandIn;
using ValleTia.EnvironmentAPI;

/// <summary>
/// Starts the stand-in host once, on its own UI thread, and runs test code there.
/// </summary>
static class Host
{
    static MainForm _form;

    public static MainForm Form => _form;

    public static void Run(Action action)
    {
        if (_form == null || _form.IsDisposed)
            Start();
        Exception error = null;
        // Invoke blocks until the action has run on the UI thread; the action's exception is
        // caught there, so it is rethrown here rather than on the UI thread.
        _form.Invoke((MethodInvoker)(() =>
        {
            try { action(); }
            catch (Exception e) { error = e; }
        }));
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>
    /// Pumps messages until the condition holds or a few seconds pass.
    /// </summary>
    public static bool WaitFor(Func<bool> condition)
    {
        // At most 200 rounds of 10 ms each, so about two seconds, then one final check.
        for (int i = 0; i < 200 && !condition(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return condition();
    }

    /// <summary>
    /// Finds the first menu item with the text on the main form's menu strip.
    /// </summary>
    public static ToolStripItem Item(string text) => Find(_form.CommandStrip.Items, text);

    static ToolStripItem Find(ToolStripItemCollection items, string text)
    {
        foreach (ToolStripItem item in items)
        {
            if (item.Text == text)
                return item;
            // Depth first: an item's own text is checked before its drop-down items, and the first
            // match wins.
            var found = item is ToolStripDropDownItem d ? Find(d.DropDownItems, text) : null;
            if (found != null)
                return found;
        }
        return null;
    }

    static void Start()
    {
        var ready = new ManualResetEventSlim();
        Exception error = null;
        var thread = new Thread(() =>
        {
            try
            {
                var form = new MainForm();
                Setup.WindowManager = new WindowManager(form);
                Setup.CommandBarManager = new CommandBarManager(form);
                Setup.StatusBarManager = new StatusBarManager(form);
                // Invoke needs the form's handle, which exists once the form is shown.
                form.Shown += (s, e) => ready.Set();
                _form = form;
                Application.Run(form);
            }
            catch (Exception e)
            {
                error = e;
                // Start's wait also ends on failure, so the error is rethrown instead of Start
                // hanging.
                ready.Set();
            }
        });
        thread.IsBackground = true;
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.Wait();
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }
}
