// Stand-in for the host application's command bar manager (its ribbon and menu renderer). No ribbon
// painting: each ribbon tab is a menu of the main form's menu strip, its groups and controls the
// menu's items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;

namespace HostStandIn
{
    /// <summary>
    /// Shows the ribbon, context menus, toolbars and backstage of the environment on the stand-in
    /// main form.
    /// </summary>
    public class CommandBarManager : ICommandBarManager
    {
        readonly MainForm _form;
        readonly Dictionary<CommandBarControl, ToolStripItem> _items = new Dictionary<CommandBarControl, ToolStripItem>();
        readonly List<StandAloneToolBar> _toolBars = new List<StandAloneToolBar>();
        Panel _backstage;
        bool _busy;
        bool _dirty;

        /// <summary>
        /// Creates the command bar manager of the main form.
        /// </summary>
        public CommandBarManager(MainForm form)
        {
            _form = form;
            UIEnvironment.ActiveRibbonTabChanged += (s, e) => MarkActiveTab();
            UIEnvironment.ApplicationMenu.ActiveBackstageControlChanged += (s, e) => BackstageVisibleChanged();
            Application.Idle += (s, e) =>
            {
                if (_dirty && !_busy)
                    Rebuild();
            };
            Rebuild();
            BackstageVisibleChanged();
        }

        /// <summary>
        /// The context menu shown last, or null.
        /// </summary>
        public ContextMenuStrip Popup { get; private set; }

        /// <summary>
        /// Gets or sets whether undoable commands are disabled; false unless the host sets it.
        /// </summary>
        public bool UndoableCommandsDisabled { get; set; }

        /// <summary>
        /// Builds the menu strip and the toolbars again.
        /// </summary>
        public void Rebuild()
        {
            if (_busy)
            {
                _dirty = true;
                return;
            }
            _busy = true;
            _dirty = false;
            try
            {
                _items.Clear();
                ToolStripItemCollection strip = _form.CommandStrip.Items;
                strip.Clear();
                var file = new ToolStripMenuItem("File");
                file.Click += (s, e) => UIEnvironment.BackstageVisible = !UIEnvironment.BackstageVisible;
                strip.Add(file);
                var tabs = UIEnvironment.RibbonTabs.Cast<RibbonTab>().Where(t => t.Visible)
                    .Concat(UIEnvironment.VisibleRibbonContextualTabs.Cast<RibbonContextTabGroup>().SelectMany(g => g.RibbonTabs.Cast<RibbonTab>()));
                foreach (RibbonTab tab in tabs)
                {
                    var item = new ToolStripMenuItem(tab.Caption) { Tag = tab };
                    if (tab.Flash)
                        item.BackColor = ThemeColors.FlashTabColor;
                    item.DropDownOpening += (s, e) =>
                    {
                        UIEnvironment.ActiveRibbonTab = tab;
                        UpdateStates(item.DropDownItems);
                    };
                    if (!UIEnvironment.RibbonMinimized)
                    {
                        foreach (RibbonGroup group in tab.Groups)
                        {
                            item.DropDownItems.Add(Header(group.Caption));
                            AddItems(item.DropDownItems, group, group.Controls);
                        }
                    }
                    strip.Add(item);
                }
                MarkActiveTab();
                foreach (var toolBar in _toolBars.ToList())
                {
                    if (toolBar.IsDisposed)
                        _toolBars.Remove(toolBar);
                    else
                        Fill(toolBar);
                }
            }
            finally
            {
                _busy = false;
            }
        }

        void MarkActiveTab()
        {
            foreach (ToolStripMenuItem item in _form.CommandStrip.Items)
                item.Checked = item.Tag != null && item.Tag == UIEnvironment.ActiveRibbonTab;
        }

        static ToolStripItem Header(string caption)
        {
            var header = new ToolStripMenuItem(caption) { Enabled = false };
            header.Font = new Font(header.Font, FontStyle.Bold);
            return header;
        }

        void AddItems(ToolStripItemCollection items, ICommandBarControlContainer container, IEnumerable<CommandBarControl> controls)
        {
            foreach (CommandBarControl control in controls)
            {
                if (control.Visible)
                    items.Add(CreateItem(container, control));
            }
        }

        /// <summary>
        /// Creates the menu item that shows a control.
        /// </summary>
        ToolStripItem CreateItem(ICommandBarControlContainer container, CommandBarControl control)
        {
            ToolStripItem item;
            switch (control)
            {
                case CommandBarSeparator _:
                    item = new ToolStripSeparator();
                    break;
                case CommandBarHeader header:
                    item = Header(header.Caption);
                    break;
                case CommandBarCustomControl custom:
                    item = custom.Control != null ? new ToolStripControlHost(custom.Control) : (ToolStripItem)new ToolStripLabel(custom.Caption);
                    item.Enabled = custom.Enabled;
                    break;
                case CommandBarComboBox combo:
                    item = CreateCombo(combo);
                    break;
                case CommandBarPopup popup:
                    var menu = new ToolStripMenuItem(popup.Caption, popup.Image);
                    AddItems(menu.DropDownItems, popup, popup.Controls);
                    if (popup is CommandBarGalleryPopup gallery)
                        AddItems(menu.DropDownItems, popup, gallery.GalleryControls);
                    menu.DropDownOpening += (s, e) => UpdateStates(menu.DropDownItems);
                    menu.Click += (s, e) => popup.ClickButton?.Execute(ExecuteCommandReason.Activated);
                    item = menu;
                    break;
                case CommandBarButtonGroup group:
                    var groupMenu = new ToolStripMenuItem(string.IsNullOrEmpty(group.Caption) ? group.Id : group.Caption, group.Image);
                    FillGroup(groupMenu, group);
                    groupMenu.DropDownOpening += (s, e) => FillGroup(groupMenu, group);
                    item = groupMenu;
                    break;
                case CommandBarButton button:
                    item = new ToolStripMenuItem(button.Caption, button.Image);
                    item.Click += (s, e) => button.Execute(ExecuteCommandReason.Activated);
                    break;
                default:
                    item = new ToolStripMenuItem(control.Caption) { Enabled = false };
                    break;
            }
            item.Tag = control;
            item.MouseEnter += (s, e) => Track(container, control, item.Enabled);
            if (!_items.ContainsKey(control))
                _items[control] = item;
            return item;
        }

        ToolStripItem CreateCombo(CommandBarComboBox combo)
        {
            var box = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = combo.Enabled };
            box.Width = combo.Width;
            void fill()
            {
                box.Items.Clear();
                foreach (CommandBarComboBoxItem entry in combo.Items)
                    box.Items.Add(entry.Text ?? "");
                box.SelectedIndex = combo.SelectedIndex;
            }
            fill();
            box.DropDown += (s, e) =>
            {
                combo.RaiseDropDown();
                fill();
            };
            box.SelectedIndexChanged += (s, e) =>
            {
                if (box.SelectedIndex != combo.SelectedIndex)
                    combo.SelectedIndex = box.SelectedIndex;
            };
            return box;
        }

        /// <summary>
        /// Fills a button group's menu with the items its display handler gives.
        /// </summary>
        void FillGroup(ToolStripMenuItem menu, CommandBarButtonGroup group)
        {
            menu.DropDownItems.Clear();
            foreach (CommandBarButtonGroupItem entry in EventDispatcher.RaiseDisplayCommandGroup(group, false))
            {
                if (entry.IsHeader)
                {
                    menu.DropDownItems.Add(Header(entry.Caption));
                    continue;
                }
                if (entry.Caption == null && entry.Tag == null)
                {
                    menu.DropDownItems.Add(new ToolStripSeparator());
                    continue;
                }
                var item = new ToolStripMenuItem(entry.Caption, entry.Image) { Checked = entry.IsChecked, Enabled = entry.IsEnabled, ToolTipText = entry.HelpText };
                if (entry.Tag is CommandBarButton button && !group.HandleButtons)
                {
                    button.RaiseUpdateUI(out bool enabled, out bool isChecked, out string caption, out bool visible);
                    item.Enabled = enabled;
                    item.Checked = isChecked;
                    item.Visible = visible;
                    item.Click += (s, e) => button.Execute(ExecuteCommandReason.Activated);
                }
                else
                {
                    object tag = entry.Tag;
                    string caption = entry.Caption;
                    item.Click += (s, e) => group.RaiseClick(tag, ExecuteCommandReason.Activated, null, caption);
                }
                menu.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Takes each item's state from its control, just before the items are shown.
        /// </summary>
        void UpdateStates(ToolStripItemCollection items)
        {
            bool busy = _busy;
            _busy = true;
            try
            {
                foreach (ToolStripItem item in items)
                {
                    switch (item.Tag)
                    {
                        case CommandBarButton button:
                            button.RaiseUpdateUI(out bool enabled, out bool isChecked, out string caption, out bool visible);
                            item.Enabled = enabled;
                            item.Text = caption;
                            item.Visible = visible;
                            if (item is ToolStripMenuItem menuItem)
                                menuItem.Checked = isChecked;
                            else if (item is ToolStripButton toolButton)
                                toolButton.Checked = isChecked;
                            break;
                        case CommandBarPopup popup:
                            item.Enabled = popup.IsEnabled;
                            break;
                        case CommandBarComboBox combo:
                            item.Enabled = combo.Enabled;
                            break;
                    }
                }
            }
            finally
            {
                _busy = busy;
            }
        }

        /// <summary>
        /// Shows the help text, or the reason a control is disabled, in the status bar.
        /// </summary>
        void Track(ICommandBarControlContainer container, CommandBarControl control, bool enabled)
        {
            string helpText = control.HelpText;
            string disabledReason = null;
            control.RaiseTrackCommandBarControl(container, null, enabled, ref helpText, ref disabledReason);
            UIEnvironment.StatusBar.Text = !enabled && !string.IsNullOrEmpty(disabledReason) ? disabledReason : helpText;
        }

        public void CommandBarChanged(CommandBar cmdBar) => Rebuild();

        public void CommandBarControlChanged(CommandBarControl ctl) => Rebuild();

        public void CommandBarControlRemoved(CommandBarControl ctl) => Rebuild();

        public void CommandBarControlImageChanged(CommandBarControl ctl) => Rebuild();

        public void CommandBarCustomControlChanged(CommandBarCustomControl customCtl) => Rebuild();

        public void CommandBarControlParentChanged(ICommandBarControlContainer p) => Rebuild();

        public void RibbonTabsChanged() => Rebuild();

        public void VisibleContextTabGroupsChanged() => Rebuild();

        public void RibbonMinimizedChanged() => Rebuild();

        public Control CreateStandAloneToolBar(CommandBar cmdBar)
        {
            var toolBar = new StandAloneToolBar(cmdBar);
            _toolBars.Add(toolBar);
            Fill(toolBar);
            return toolBar;
        }

        void Fill(StandAloneToolBar toolBar)
        {
            toolBar.Items.Clear();
            foreach (CommandBarControl control in toolBar.CommandBar.Controls)
            {
                if (!control.Visible)
                    continue;
                if (control is CommandBarButton button)
                {
                    var item = new ToolStripButton(button.Caption, button.Image) { Tag = button };
                    item.Click += (s, e) => button.Execute(ExecuteCommandReason.Activated);
                    item.MouseEnter += (s, e) => Track(toolBar.CommandBar, button, item.Enabled);
                    _items[button] = item;
                    toolBar.Items.Add(item);
                }
                else
                {
                    toolBar.Items.Add(CreateItem(toolBar.CommandBar, control));
                }
            }
            UpdateStates(toolBar.Items);
        }

        public void ShowCommandBarPopup(CommandBarPopup popup, int x, int y)
        {
            Popup?.Dispose();
            Popup = new ContextMenuStrip();
            AddItems(Popup.Items, popup, popup.Controls);
            UpdateStates(Popup.Items);
            foreach (ToolStripItem item in Popup.Items)
            {
                if (!popup.ShowDisabledItems && !item.Enabled)
                    item.Visible = false;
                if (popup is CommandBarContextPopup context && context.DefaultButton != null && item.Tag == context.DefaultButton)
                    item.Font = new Font(item.Font, FontStyle.Bold);
            }
            Popup.Show(x, y);
        }

        public bool IsPopupVisible() => Popup != null && !Popup.IsDisposed && Popup.Visible;

        public void SimulateClick(CommandBarControl control)
        {
            if (_items.TryGetValue(control, out var item))
                item.PerformClick();
        }

        public void BackstageVisibleChanged()
        {
            if (_backstage != null)
            {
                _form.Controls.Remove(_backstage);
                // The add-in's control is taken out first, so that it is not disposed with the panel.
                _backstage.Controls.Clear();
                _backstage.Dispose();
                _backstage = null;
            }
            if (!UIEnvironment.BackstageVisible)
                return;
            _backstage = new Panel { Dock = DockStyle.Fill, BackColor = ThemeColors.LightColor };
            var list = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 160, FlowDirection = FlowDirection.TopDown };
            foreach (CommandBarControl control in UIEnvironment.ApplicationMenu.Controls)
            {
                var link = new LinkLabel { Text = control.Caption, AutoSize = true, Tag = control };
                if (control is CommandBarButton button)
                    link.LinkClicked += (s, e) => button.Execute(ExecuteCommandReason.Activated);
                else if (control is CommandBarCustomControl custom)
                    link.LinkClicked += (s, e) => UIEnvironment.ApplicationMenu.ActiveBackstageControl = custom;
                list.Controls.Add(link);
            }
            if (UIEnvironment.ApplicationMenu.ActiveBackstageControl is CommandBarCustomControl active && active.Control != null)
            {
                active.Control.Dock = DockStyle.Fill;
                _backstage.Controls.Add(active.Control);
            }
            _backstage.Controls.Add(list);
            _form.Controls.Add(_backstage);
            _backstage.BringToFront();
        }

        public bool GetControlRect(CommandBar cmdBar, CommandBarControl ctrl, bool logicalCoords, out Rectangle rect)
        {
            rect = Rectangle.Empty;
            if (!_items.TryGetValue(ctrl, out var item) || !item.Visible || item.Owner == null)
                return false;
            rect = item.Owner.RectangleToScreen(item.Bounds);
            return true;
        }
    }

    /// <summary>
    /// A toolbar that shows a command bar's controls as buttons.
    /// </summary>
    public class StandAloneToolBar : ToolStrip, IToolbarControl
    {
        bool _gradient;

        /// <summary>
        /// Creates the toolbar of a command bar.
        /// </summary>
        public StandAloneToolBar(CommandBar commandBar)
        {
            CommandBar = commandBar;
            GripStyle = ToolStripGripStyle.Hidden;
        }

        /// <summary>The command bar shown.</summary>
        public CommandBar CommandBar { get; }

        public bool GradientBackground
        {
            get => _gradient;
            set
            {
                _gradient = value;
                RenderMode = value ? ToolStripRenderMode.Professional : ToolStripRenderMode.System;
            }
        }

        public int PreferredWidth => Items.Cast<ToolStripItem>().Sum(i => i.Width) + Padding.Horizontal;

        public bool Horizontal
        {
            get => LayoutStyle != ToolStripLayoutStyle.VerticalStackWithOverflow;
            set => LayoutStyle = value ? ToolStripLayoutStyle.HorizontalStackWithOverflow : ToolStripLayoutStyle.VerticalStackWithOverflow;
        }
    }
}
