// Stand-in for the host application's window manager (its docking engine). Plain WinForms: each
// document is a tab of the main form, each docked tool window a tab on one side of the form, and a
// floating window its own small form.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;

namespace HostStandIn
{
    /// <summary>
    /// Places the windows of the environment on the stand-in main form.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        /// <summary>
        /// Where a window's control is hosted: its tab page, or its own form while floating.
        /// </summary>
        class Slot
        {
            public TabPage Page;
            public TabControl Tabs;
            public DockStyle Side;
            public Form Float;
            public Control Container => (Control)Float ?? Page;
        }

        class Strip
        {
            public string Id;
            public string HelpId;
            public Panel Panel;
        }

        readonly MainForm _form;
        readonly Dictionary<Window, Slot> _slots = new Dictionary<Window, Slot>();
        readonly Dictionary<DockStyle, TabControl> _sides = new Dictionary<DockStyle, TabControl>();
        readonly List<Strip> _strips = new List<Strip>();
        Window _active;
        DocumentWindow _activeDocument;
        DocumentWindow _maximized;
        Bitmap _captionImage;
        string _captionToolTip;
        bool _syncing;
        readonly Control _focusSink = new Control { Bounds = new Rectangle(-2, -2, 1, 1), TabStop = false };

        /// <summary>
        /// Creates the window manager of the main form.
        /// </summary>
        public WindowManager(MainForm form)
        {
            _form = form;
            _form.Documents.Selected += OnTabSelected;
            _form.Controls.Add(_focusSink);
            UIEnvironment.ActiveRibbonTabChanged += (s, e) => Sync();
            UIEnvironment.RibbonSelectionTypeChanged += (s, e) => Sync();
        }

        public Form GetMainForm() => _form;

        public IntPtr GetMainWindowHandle() => _form.Handle;

        public void WindowAdded(Window wnd, DockStyle dockStyle, Window refWindow, bool tab)
        {
            var slot = new Slot { Page = new TabPage() };
            _slots[wnd] = slot;
            wnd.Control.Dock = DockStyle.Fill;
            UpdateCaption(wnd);
            if (wnd is DocumentWindow doc)
            {
                slot.Tabs = _form.Documents;
                if (doc.WindowMode == DocumentWindowMode.Floating)
                    Float(wnd);
            }
            else
            {
                MoveToSide(slot, refWindow != null && _slots.TryGetValue(refWindow, out var refSlot) && refSlot.Float == null ? refSlot.Side : dockStyle);
            }
            Sync();
            if (wnd is ToolWindow tool)
                WindowSizeChanged(tool);
        }

        public void WindowRemoved(Window wnd)
        {
            if (!_slots.TryGetValue(wnd, out var slot))
                return;
            _slots.Remove(wnd);
            Unfocus(slot.Page);
            slot.Tabs?.TabPages.Remove(slot.Page);
            slot.Container.Controls.Remove(wnd.Control);
            slot.Float?.Dispose();
            foreach (var strip in _strips.Where(s => s.Panel.Parent == slot.Page).ToList())
                RemoveStrip(strip);
            if (_maximized == wnd)
                _maximized = null;
            bool docChanged = _activeDocument == wnd;
            if (docChanged)
                _activeDocument = null;
            bool changed = _active == wnd;
            if (changed)
                _active = null;
            Sync();
            if (changed)
                Window.RaiseActiveWindowChanged();
            if (docChanged)
                DocumentWindow.RaiseActiveDocumentWindowChanged();
        }

        public void CaptionChanged(Window wnd) => UpdateCaption(wnd);

        public void ToolTipChanged(Window wnd) => UpdateCaption(wnd);

        void UpdateCaption(Window wnd)
        {
            if (!_slots.TryGetValue(wnd, out var slot))
                return;
            slot.Page.Text = wnd.Caption;
            slot.Page.ToolTipText = wnd.ToolTip ?? wnd.Caption;
            if (slot.Float != null)
                slot.Float.Text = wnd.Caption;
        }

        public void ControlChanged(Window wnd, Control prevControl)
        {
            if (!_slots.TryGetValue(wnd, out var slot))
                return;
            if (prevControl != null)
                slot.Container.Controls.Remove(prevControl);
            wnd.Control.Dock = DockStyle.Fill;
            Sync();
        }

        public void VisibleChanged(Window wnd) => Sync();

        public void AutoHideChanged(ToolWindow wnd) => Sync();

        public void DockWindow(ToolWindow wnd, DockStyle dockStyle, ToolWindow referenceWindow)
        {
            var slot = _slots[wnd];
            Unfloat(wnd);
            MoveToSide(slot, referenceWindow != null && IsDocked(referenceWindow) ? _slots[referenceWindow].Side : dockStyle);
            Sync();
            WindowSizeChanged(wnd);
        }

        public void DockWindowTabbed(ToolWindow wnd, ToolWindow referenceWindow) => DockWindow(wnd, DockStyle.None, referenceWindow);

        public void FloatWindow(ToolWindow wnd)
        {
            Float(wnd);
            Sync();
        }

        public bool IsActiveTab(Window wnd)
        {
            return _slots.TryGetValue(wnd, out var slot) && (slot.Float != null ? _active == wnd : slot.Tabs.SelectedTab == slot.Page);
        }

        public bool IsDocked(ToolWindow wnd) => _slots.TryGetValue(wnd, out var slot) && slot.Float == null;

        public object GetDockGroup(ToolWindow wnd)
        {
            if (!_slots.TryGetValue(wnd, out var slot))
                return null;
            return (object)slot.Float ?? slot.Tabs;
        }

        public void ActivateWindow(Window wnd, bool focus)
        {
            if (wnd == null || !_slots.TryGetValue(wnd, out var slot))
                return;
            if (slot.Float != null)
                slot.Float.BringToFront();
            else if (slot.Tabs.TabPages.Contains(slot.Page))
            {
                _syncing = true;
                slot.Tabs.SelectedTab = slot.Page;
                _syncing = false;
            }
            if (focus)
                wnd.Control.Focus();
            wnd.LastActivated = DateTime.Now;
            UIEnvironment.OnActivateWindow(wnd);
            bool changed = _active != wnd;
            _active = wnd;
            bool docChanged = wnd is DocumentWindow && _activeDocument != wnd;
            if (docChanged)
                _activeDocument = (DocumentWindow)wnd;
            if (changed)
                Window.RaiseActiveWindowChanged();
            if (docChanged)
                DocumentWindow.RaiseActiveDocumentWindowChanged();
        }

        void OnTabSelected(object sender, TabControlEventArgs e)
        {
            if (_syncing || e.TabPage == null)
                return;
            var wnd = _slots.FirstOrDefault(p => p.Value.Page == e.TabPage).Key;
            if (wnd != null && wnd != _active)
                ActivateWindow(wnd, false);
        }

        public void WindowSizeChanged(ToolWindow wnd)
        {
            if (!_slots.TryGetValue(wnd, out var slot))
                return;
            Size size = wnd.PreferredSize;
            if (slot.Float != null)
                slot.Float.ClientSize = size;
            else if (slot.Side == DockStyle.Left || slot.Side == DockStyle.Right)
                slot.Tabs.Width = size.Width;
            else
                slot.Tabs.Height = size.Height;
        }

        public Window GetActiveWindow() => _active;

        public DocumentWindow GetActiveDocumentWindow() => _activeDocument;

        public void UpdateUI()
        {
            (Setup.CommandBarManager as CommandBarManager)?.Rebuild();
            (Setup.StatusBarManager as StatusBarManager)?.Rebuild();
        }

        public void SaveDockedWindowsConfiguration(TextWriter writer) => Save(writer, true);

        public void SaveWindowConfiguration(TextWriter writer) => Save(writer, false);

        /// <summary>
        /// Writes a line per window with a string id: id, docked side, visible, width and height.
        /// </summary>
        void Save(TextWriter writer, bool dockedOnly)
        {
            foreach (Window wnd in UIEnvironment.Windows)
            {
                if (!(wnd.Id is string id) || !_slots.TryGetValue(wnd, out var slot))
                    continue;
                var tool = wnd as ToolWindow;
                if (dockedOnly && (tool == null || slot.Float != null))
                    continue;
                DockStyle side = tool != null && slot.Float == null ? slot.Side : DockStyle.None;
                Size size = tool != null ? tool.PreferredSize : wnd.Control.Size;
                writer.WriteLine(string.Join("\t", id, side, wnd.Visible, size.Width, size.Height));
            }
        }

        public void LoadWindowConfiguration(TextReader reader, List<string> windowIDs)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 5 || (windowIDs.Count > 0 && !windowIDs.Contains(parts[0])))
                    continue;
                Window wnd = UIEnvironment.Windows[(object)parts[0]];
                if (wnd == null)
                    continue;
                if (wnd is ToolWindow tool)
                {
                    var side = (DockStyle)Enum.Parse(typeof(DockStyle), parts[1]);
                    if (side == DockStyle.None)
                        tool.Float();
                    else
                        tool.Dock(side);
                    tool.PreferredSize = new Size(int.Parse(parts[3]), int.Parse(parts[4]));
                }
                wnd.Visible = bool.Parse(parts[2]);
            }
        }

        public void ShowNotificationArea(string id, Image image, string text, CommandBarPopup menuPopup, string helpId, DocumentWindow associatedWindow, Control control)
        {
            if (id != null)
                HideNotificationArea(id);
            var panel = new Panel { Dock = DockStyle.Top, Height = control?.Height ?? 28 };
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                panel.Controls.Add(control);
            }
            else
            {
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
                if (image != null)
                    flow.Controls.Add(new PictureBox { Image = image, Size = new Size(20, 20), SizeMode = PictureBoxSizeMode.Zoom });
                flow.Controls.Add(new Label { Text = text, AutoSize = true });
                if (menuPopup != null)
                {
                    foreach (CommandBarControl item in menuPopup.Controls)
                    {
                        var link = new LinkLabel { Text = item.Caption, AutoSize = true };
                        if (item is CommandBarButton button)
                            link.LinkClicked += (s, e) => button.Execute(ExecuteCommandReason.Activated);
                        flow.Controls.Add(link);
                    }
                }
                panel.Controls.Add(flow);
            }
            Control parent = associatedWindow != null && _slots.TryGetValue(associatedWindow, out var slot) ? slot.Page : (Control)_form.NotificationArea;
            parent.Controls.Add(panel);
            _strips.Add(new Strip { Id = id, HelpId = helpId, Panel = panel });
            LayoutNotificationArea();
        }

        public void HideNotificationArea(string id)
        {
            var strips = id == null ? _strips.Skip(_strips.Count - 1) : _strips.Where(s => s.Id == id);
            foreach (var strip in strips.ToList())
                RemoveStrip(strip);
        }

        void RemoveStrip(Strip strip)
        {
            _strips.Remove(strip);
            strip.Panel.Parent?.Controls.Remove(strip.Panel);
            // A control that the caller gave is taken out first, so that it is not disposed.
            strip.Panel.Controls.Clear();
            strip.Panel.Dispose();
            LayoutNotificationArea();
        }

        void LayoutNotificationArea()
        {
            _form.NotificationArea.Height = _form.NotificationArea.Controls.Cast<Control>().Sum(c => c.Height);
        }

        public string GetActiveNotificatioHelpId() => _strips.LastOrDefault()?.HelpId;

        public void ThemeChanged() => _form.ApplyTheme();

        public void WindowModeChanged(DocumentWindow wnd)
        {
            // A window not added yet floats when it is added.
            if (!_slots.ContainsKey(wnd))
                return;
            if (wnd.WindowMode == DocumentWindowMode.Floating)
                Float(wnd);
            else
                Unfloat(wnd);
            Sync();
        }

        /// <summary>
        /// Shows the options page with the id in a dialog; OK applies it, Cancel resets it.
        /// </summary>
        public void LaunchOptionsPage(string pageID)
        {
            IOptionsPage page = UIEnvironment.ApplicationMenu.OptionsPages.FirstOrDefault(p => p.Id == pageID);
            if (page == null)
                return;
            using (var dialog = new Form { Text = page.Caption, Size = new Size(500, 400), StartPosition = FormStartPosition.CenterParent })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                page.PageControl.Dock = DockStyle.Fill;
                dialog.Controls.AddRange(new Control[] { page.PageControl, buttons });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(_form) == DialogResult.OK)
                    page.Apply();
                else
                    page.Reset();
                // The page keeps its control for the next launch.
                dialog.Controls.Remove(page.PageControl);
            }
        }

        public void UpdateActiveWindow()
        {
            foreach (Window wnd in UIEnvironment.Windows)
            {
                if (wnd.Control != null && wnd.Control.ContainsFocus)
                {
                    if (wnd != _active)
                        ActivateWindow(wnd, false);
                    return;
                }
            }
        }

        public Window FromControl(Control ctrl)
        {
            for (Control c = ctrl; c != null; c = c.Parent)
            {
                foreach (Window wnd in UIEnvironment.Windows)
                {
                    if (wnd.Control == c)
                        return wnd;
                }
            }
            return null;
        }

        public bool IsMaximized(DocumentWindow documentWindow) => _maximized == documentWindow;

        public void Maximize(DocumentWindow documentWindow)
        {
            _maximized = documentWindow;
            Sync();
        }

        public void Restore(DocumentWindow documentWindow)
        {
            if (_maximized == documentWindow)
                _maximized = null;
            Sync();
        }

        public Bitmap CaptionImage
        {
            get => _captionImage;
            set
            {
                _captionImage = value;
                _form.CaptionPicture.Image = value;
                _form.CaptionPicture.Visible = value != null;
            }
        }

        public string CaptionImageToolTipText
        {
            get => _captionToolTip;
            set
            {
                _captionToolTip = value;
                _form.ToolTip.SetToolTip(_form.CaptionPicture, value);
            }
        }

        /// <summary>
        /// Puts a tool window's tab on a side of the main form; None and Fill mean the right side.
        /// </summary>
        void MoveToSide(Slot slot, DockStyle side)
        {
            if (side == DockStyle.None || side == DockStyle.Fill)
                side = DockStyle.Right;
            if (!_sides.TryGetValue(side, out var tabs))
            {
                tabs = new TabControl { Dock = side, ShowToolTips = true };
                tabs.Selected += OnTabSelected;
                _sides[side] = tabs;
                _form.Controls.Add(tabs);
                // The sides dock after the strips and before the documents.
                tabs.BringToFront();
                _form.Documents.BringToFront();
                _form.CaptionPicture.BringToFront();
            }
            slot.Tabs?.TabPages.Remove(slot.Page);
            slot.Tabs = tabs;
            slot.Side = side;
        }

        void Float(Window wnd)
        {
            var slot = _slots[wnd];
            if (slot.Float != null)
                return;
            slot.Tabs.TabPages.Remove(slot.Page);
            slot.Page.Controls.Remove(wnd.Control);
            slot.Float = new Form
            {
                Text = wnd.Caption,
                Owner = _form,
                ShowInTaskbar = false,
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                ClientSize = wnd is ToolWindow tool ? tool.PreferredSize : wnd.Control.Size,
            };
            slot.Float.FormClosing += (s, e) =>
            {
                // Closing a floating window hides it.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    wnd.Visible = false;
                }
            };
        }

        void Unfloat(Window wnd)
        {
            var slot = _slots[wnd];
            if (slot.Float == null)
                return;
            slot.Float.Controls.Remove(wnd.Control);
            slot.Float.Dispose();
            slot.Float = null;
        }

        /// <summary>
        /// Takes the focus away from a control that is about to go, so that WinForms does not
        /// move it into a tab control whose pages are changing.
        /// </summary>
        void Unfocus(Control control)
        {
            Control active = _form.ActiveControl;
            if (active != null && (active == control || control.Contains(active)))
                _form.ActiveControl = _focusSink;
        }

        bool Shown(Window wnd) => wnd.Visible && wnd.GetTabVisibility(UIEnvironment.ActiveRibbonTab);

        /// <summary>
        /// Shows what is visible on the active ribbon tab and hides the rest, in the order the
        /// windows were added.
        /// </summary>
        void Sync()
        {
            _syncing = true;
            try
            {
                foreach (var pair in _slots)
                {
                    Window wnd = pair.Key;
                    Slot slot = pair.Value;
                    bool shown = Shown(wnd);
                    if (shown && wnd.Control.Parent != slot.Container)
                        slot.Container.Controls.Add(wnd.Control);
                    else if (!shown && wnd.Control.Parent == slot.Container)
                        slot.Container.Controls.Remove(wnd.Control);
                    if (wnd is ToolWindow tool)
                        wnd.Control.Visible = !tool.AutoHide;
                    if (slot.Float != null)
                        slot.Float.Visible = shown;
                }
                foreach (TabControl tabs in _sides.Values.Concat(new[] { _form.Documents }))
                {
                    var pages = UIEnvironment.Windows.Cast<Window>()
                        .Where(w => _slots.TryGetValue(w, out var s) && s.Tabs == tabs && s.Float == null && Shown(w))
                        .Select(w => _slots[w].Page).ToArray();
                    if (!pages.SequenceEqual(tabs.TabPages.Cast<TabPage>()))
                    {
                        TabPage selected = tabs.SelectedTab;
                        Unfocus(tabs);
                        tabs.TabPages.Clear();
                        tabs.TabPages.AddRange(pages);
                        if (selected != null && pages.Contains(selected))
                            tabs.SelectedTab = selected;
                    }
                    if (tabs != _form.Documents)
                        tabs.Visible = pages.Length > 0 && _maximized == null;
                }
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}
