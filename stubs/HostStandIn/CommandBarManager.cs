// Stand-in for the host application's command bar manager (its ribbon and menu renderer). No ribbon
// painting: each ribbon tab is a menu of the main form's menu strip, its groups and controls the
// menu's items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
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
        readonly ConditionalWeakTable<ToolStripItem, Action> _track = new ConditionalWeakTable<ToolStripItem, Action>();
        readonly ToolStripMenuItem _notifications = new ToolStripMenuItem { Alignment = ToolStripItemAlignment.Right };
        ToolStripItem _hovered;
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
            UIEnvironment.VisualStyle.ThemeChanged += (s, e) => Rebuild();
            UIEnvironment.Notifications.CollectionChanged += (s, e) => FillNotifications();
            _notifications.DropDownOpening += (s, e) => UIEnvironment.Notifications.SetNotificationsRead();
            FillNotifications();
            Application.Idle += (s, e) =>
            {
                if (_dirty && !_busy)
                    Rebuild();
                // As a host does, the toolbars take their state from UpdateCommandUI while idle.
                foreach (var toolBar in _toolBars.Where(t => !t.IsDisposed))
                    UpdateStates(toolBar.Items);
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
                    TrackMouse(item.DropDown);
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
                            // The groups are shown at full size only: the first of each control's visibilities.
                            AddItems(item.DropDownItems, group, group.Controls.Where(c => group.GetControlVisibility(c)[0]));
                        }
                    }
                    strip.Add(item);
                }
                strip.Add(_notifications);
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
            {
                item.Checked = item.Tag != null && item.Tag == UIEnvironment.ActiveRibbonTab;
                // A tab flashes only while it is not active.
                item.BackColor = item.Tag is RibbonTab tab && tab.Flash && !item.Checked ? ThemeColors.FlashTabColor : Color.Empty;
            }
        }

        /// <summary>
        /// Lists the notifications on the Notifications menu, whose text counts the new ones.
        /// </summary>
        void FillNotifications()
        {
            _notifications.Text = $"Notifications ({UIEnvironment.Notifications.Count(n => n.IsNew)})";
            _notifications.DropDownItems.Clear();
            foreach (Notification notification in UIEnvironment.Notifications)
            {
                if (_notifications.DropDownItems.Count > 0)
                    _notifications.DropDownItems.Add(new ToolStripSeparator());
                _notifications.DropDownItems.Add(Header(notification.Title));
                foreach (NotificationItem entry in notification.Items)
                {
                    switch (entry)
                    {
                        case NotificationText text:
                            _notifications.DropDownItems.Add(new ToolStripLabel(text.Text));
                            break;
                        case NotificationFormattedText formatted:
                            _notifications.DropDownItems.Add(new ToolStripLabel(string.Concat(formatted.Runs.Select(r => r.Text))));
                            break;
                        case NotificationActionLink action:
                            _notifications.DropDownItems.Add(action.Text, null, (s, e) => UIEnvironment.Notifications.RaiseLinkClicked(notification, action.Tag));
                            break;
                        case NotificationUrlLink url:
                            // No browser here: the status bar shows the address.
                            _notifications.DropDownItems.Add(url.Text, null, (s, e) => UIEnvironment.StatusBar.Text = url.Url);
                            break;
                    }
                }
            }
        }

        static Image ImageOf(CommandBarControl control)
        {
            return UIEnvironment.VisualStyle.IsDarkTheme ? control.ThemedImage : control.Image;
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
                    var menu = new ToolStripMenuItem(popup.Caption, ImageOf(popup));
                    TrackMouse(menu.DropDown);
                    AddItems(menu.DropDownItems, popup, popup.Controls);
                    if (popup is CommandBarGalleryPopup gallery)
                        AddItems(menu.DropDownItems, popup, gallery.GalleryControls);
                    menu.DropDownOpening += (s, e) => UpdateStates(menu.DropDownItems);
                    menu.Click += (s, e) => popup.ClickButton?.Execute(ExecuteCommandReason.Activated);
                    item = menu;
                    break;
                case CommandBarButtonGroup group:
                    var groupMenu = new ToolStripMenuItem(string.IsNullOrEmpty(group.Caption) ? group.Id : group.Caption, ImageOf(group));
                    FillGroup(groupMenu, group);
                    groupMenu.DropDownOpening += (s, e) => FillGroup(groupMenu, group);
                    item = groupMenu;
                    break;
                case CommandBarButton button:
                    item = new ToolStripMenuItem(button.Caption, ImageOf(button));
                    item.Click += (s, e) => button.Execute(ExecuteCommandReason.Activated);
                    break;
                default:
                    item = new ToolStripMenuItem(control.Caption) { Enabled = false };
                    break;
            }
            item.Tag = control;
            Trackable(item, container, control);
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
        /// Tracks the control when the pointer enters its item.
        /// </summary>
        void Trackable(ToolStripItem item, ICommandBarControlContainer container, CommandBarControl control)
        {
            _track.Add(item, () => Track(container, control, item.Enabled));
            item.MouseEnter += (s, e) => Hover(item);
        }

        /// <summary>
        /// Mono raises no MouseEnter for a disabled item, so the strip's MouseMove finds the item
        /// under the pointer too.
        /// </summary>
        void TrackMouse(ToolStrip strip)
        {
            strip.MouseMove += (s, e) => Hover(strip.GetItemAt(e.Location));
            strip.MouseLeave += (s, e) => _hovered = null;
        }

        /// <summary>
        /// Tracks an item once each time the pointer enters it.
        /// </summary>
        void Hover(ToolStripItem item)
        {
            if (item == _hovered)
                return;
            _hovered = item;
            if (item != null && _track.TryGetValue(item, out var track))
                track();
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

        public void VisibleContextTabGroupsChanged()
        {
            // As a ribbon does, a contextual tab that goes away makes the last non-contextual tab active.
            RibbonTab active = UIEnvironment.ActiveRibbonTab;
            if (active != null && !UIEnvironment.RibbonTabs.Contains(active)
                && !UIEnvironment.VisibleRibbonContextualTabs.Cast<RibbonContextTabGroup>().Any(g => g.RibbonTabs.Contains(active)))
                UIEnvironment.ActiveRibbonTab = UIEnvironment.ActiveNonContextualRibbonTab;
            Rebuild();
        }

        public void RibbonMinimizedChanged() => Rebuild();

        public Control CreateStandAloneToolBar(CommandBar cmdBar)
        {
            var toolBar = new StandAloneToolBar(cmdBar);
            TrackMouse(toolBar);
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
                    var item = new ToolStripButton(button.Caption, ImageOf(button)) { Tag = button };
                    item.Click += (s, e) => button.Execute(ExecuteCommandReason.Activated);
                    Trackable(item, toolBar.CommandBar, button);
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
            TrackMouse(Popup);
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
            // A minimized ribbon shows no items: the control's command runs as its item would run it.
            else if (UIEnvironment.RibbonMinimized)
                (control as CommandBarButton ?? (control as CommandBarPopup)?.ClickButton)?.Execute(ExecuteCommandReason.Activated);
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
