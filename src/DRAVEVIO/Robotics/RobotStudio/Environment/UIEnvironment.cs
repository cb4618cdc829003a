using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Represents the environment of a Robotics Studio application
    /// </summary>
    public sealed class UIEnvironment
    {
        static readonly WindowCollection _windowCollection = new WindowCollection();
        static CommandBarControlCollection _commandBarControls =
            new CommandBarControlCollection(null);
        static readonly StatusBar _statusBar = new StatusBar();
        static readonly MainWindow _mainWindow = new MainWindow();
        static readonly Dictionary<object, CommandBarContextPopup> _contextMenus = new Dictionary<object, CommandBarContextPopup>();
        static readonly VisualStyle _visualStyle = new VisualStyle();
        static readonly RibbonTabCollection _ribbonTabs = new RibbonTabCollection();
        static RibbonTab _activeRibbonTab = null;
        static RibbonTab _activeNonContextualTab = null;
        static readonly ApplicationMenu _appMenu = new ApplicationMenu();
        static readonly RibbonContextTabGroupCollection _registeredContextTabs = new RibbonContextTabGroupCollection(false);
        static readonly RibbonContextTabGroupCollection _visibleContextTabs = new RibbonContextTabGroupCollection(true);
        static object _ribbonSelectionType;
        static bool _ribbonMinimized = false;
        static readonly Stack<CommandBarControl> _currentlyExecutingCommands = new Stack<CommandBarControl>();

        internal UIEnvironment()
        {
        }

        /// <summary>
        /// The Quick Access Toolbar toolbar
        /// </summary>
        public static CommandBar QuickAccessToolBar { get; } = new CommandBar("QuickAccess");

        /// <summary>
        /// The User toolbar
        /// </summary>
        public static CommandBar UserToolBar { get; } = new CommandBar("User");

        /// <summary>
        /// Gets the collection of controls available for the quick access toolbar
        /// </summary>
        public static CommandBarControlCollection QuickAccessCandidates
        {
            get { return _quickAccessCandidates; }
        }

        static readonly CommandBarControlCollection _quickAccessCandidates = new CommandBarControlCollection(null);

        /// <summary>
        /// Gets the menu bar
        /// </summary>
        [Obsolete("No longer used")]
        public static CommandBar MenuBar { get; } = new CommandBar("MenuBar");

        /// <summary>
        /// Gets the collection of toolbars
        /// </summary>
        [Obsolete("No longer used")]
        public static CommandBarCollection ToolBars { get; } = new CommandBarCollection();

        /// <summary>
        /// Gets the application menu
        /// </summary>
        public static ApplicationMenu ApplicationMenu
        {
            get { return _appMenu; }
        }

        /// <summary>
        /// Gets a <see cref="WindowCollection"/> representing all the windows loaded
        /// into the <see cref="UIEnvironment"/> instance.
        /// </summary>
        public static WindowCollection Windows
        {
            get { return _windowCollection; }
        }

        /// <summary>
        /// Gets a <see cref="CommandBarControlCollection"/> representing all the
        /// <see cref="CommandBarControl"/> that comprise the <see cref="StatusBar"/>.
        /// </summary>
        public static CommandBarControlCollection CommandBarControls
        {
            get { return _commandBarControls; }
        }

        /// <summary>
        /// Gets the status bar of the current application.
        /// </summary>
        /// <value>
        /// The <see cref="StatusBar"/> object for the current application.
        /// </value>
        public static StatusBar StatusBar
        {
            get { return _statusBar; }
        }

        /// <summary>
        /// Gets the main window object of the user interface (UI).
        /// </summary>
        /// <value>
        /// The <see cref="MainWindow"/> object for the current application.
        /// </value>
        public static MainWindow MainWindow
        {
            get { return _mainWindow; }
        }

        /// <summary>
        /// Gets an object which represents the current visual style
        /// </summary>
        public static VisualStyle VisualStyle
        {
            get { return _visualStyle; }
        }

        /// <summary>
        /// A collection of regular ribbon tabs
        /// </summary>
        public static RibbonTabCollection RibbonTabs
        {
            get { return _ribbonTabs; }
        }

        /// <summary>
        /// A collection of registered context ribbon tabs
        /// </summary>
        public static RibbonContextTabGroupCollection RibbonContextualTabs
        {
            get { return _registeredContextTabs; }
        }

        /// <summary>
        /// A collection of visible context ribbon tabs
        /// </summary>
        public static RibbonContextTabGroupCollection VisibleRibbonContextualTabs
        {
            get { return _visibleContextTabs; }
        }

        /// <summary>
        /// Marks the specified window a recently activated and updates the active ribbon tab if needed
        /// </summary>
        public static void OnActivateWindow(Window wnd)
        {
            if (wnd != null)
            {
                // The list is kept in most-recently-activated order, with index 0 the newest.
                // Removing the window first keeps each window in the list at most once.
                _windowOrder.Remove(wnd);
                _windowOrder.Insert(0, wnd);
            }
        }

        static readonly List<Window> _windowOrder = new List<Window>();

        /// <summary>
        /// Gets or sets the active ribbon tab
        /// </summary>
        public static RibbonTab ActiveRibbonTab
        {
            get
            {
                // The first tab becomes active on first read. This also sets the non-contextual
                // tab, so the two start consistent.
                if (_activeRibbonTab == null && _ribbonTabs.Count > 0)
                {
                    _activeRibbonTab = _ribbonTabs[0];
                    _activeNonContextualTab = _activeRibbonTab;
                }
                return _activeRibbonTab;
            }
            set
            {
                // Null is accepted only while there are no ribbon tabs.
                if ((value == null) && (RibbonTabs.Count > 0))
                {
                    throw new ArgumentNullException();
                }

                if (_activeRibbonTab != value)
                {
                    // The backstage is hidden before ActiveRibbonTabChanging is raised, so
                    // handlers see the backstage closed.
                    BackstageVisible = false;
                    if (ActiveRibbonTabChanging != null)
                    {
                        ActiveRibbonTabChanging(null, EventArgs.Empty);
                    }

                    _activeRibbonTab = value;
                    if (_activeRibbonTab != null)
                    {
                        // A tab belonging to a registered contextual group does not replace the
                        // remembered non-contextual tab. That remembered tab is what
                        // ActiveNonContextualRibbonTab returns while a context tab is showing.
                        if (_registeredContextTabs.SelectMany(g => g.RibbonTabs).Contains(_activeRibbonTab) == false)
                        {
                            _activeNonContextualTab = _activeRibbonTab;
                        }
                        // Tool windows are grouped by dock group. In each group, the most recently
                        // activated window that is visible, not auto-hidden and shown on the new
                        // tab becomes that group's active tab. Groups with no such window produce
                        // null and are skipped.
                        var dockLastVisible = _windowOrder.OfType<ToolWindow>()
                            .GroupBy(w => ValleTia.EnvironmentAPI.Setup.WindowManager.GetDockGroup(w))
                            .Select(s => s?.FirstOrDefault(w => w.Visible && !w.AutoHide && w.GetTabVisibility(_activeRibbonTab)));
                        foreach (var w in dockLastVisible.Where(w => w != null))
                        {
                            w.ActiveTab = true;
                        }
                        // The most recently activated visible document for the new tab is made
                        // active. It is only assigned when it differs, to avoid a needless
                        // activation.
                        var documentLastActive = _windowOrder.OfType<DocumentWindow>().FirstOrDefault(w => w.Visible && w.GetTabVisibility(_activeRibbonTab));
                        if (documentLastActive != null && documentLastActive != DocumentWindow.ActiveDocumentWindow)
                        {
                            DocumentWindow.ActiveDocumentWindow = documentLastActive;
                        }
                    }
                    else
                    {
                        _activeNonContextualTab = null;
                    }
                    if (ActiveRibbonTabChanged != null)
                    {
                        ActiveRibbonTabChanged(null, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// gets the active ribbon tab that is not a context tab
        /// </summary>
        public static RibbonTab ActiveNonContextualRibbonTab
        {
            get
            {
                // If no non-contextual tab has been recorded, the current active tab is used,
                // which may itself be a context tab.
                if (_activeNonContextualTab == null)
                {
                    _activeNonContextualTab = ActiveRibbonTab;
                }
                return _activeNonContextualTab;
            }
        }

        /// <summary>
        /// Get or sets the RibbonSelectionType, i.e. the type of the selected object (if any) or null if the current
        /// selection does not have a type. A ribbon contextual tab group will be visible in the ribbon if there
        /// is a RibbonContextTabGroup registered for the current RibbonSelectionType
        /// </summary>
        public static object RibbonSelectionType
        {
            get
            {
                return _ribbonSelectionType;
            }
            set
            {
                // The comparison uses != on object, which is reference equality. Two separately
                // boxed equal values therefore count as a change.
                if (_ribbonSelectionType != value)
                {
                    // The group for the old selection type is removed before the field changes.
                    // This way at most one selection-driven context group is visible from this
                    // setter. A type with no registered group changes nothing in the visible
                    // collection.
                    if (_ribbonSelectionType != null)
                    {
                        var tabGroup = RibbonContextTabGroup.FromSelectionType(_ribbonSelectionType);
                        if (tabGroup != null)
                        {
                            VisibleRibbonContextualTabs.Remove(tabGroup);
                        }
                    }
                    _ribbonSelectionType = value;
                    if (_ribbonSelectionType != null)
                    {
                        var tabGroup = RibbonContextTabGroup.FromSelectionType(_ribbonSelectionType);
                        if (tabGroup != null)
                        {
                            VisibleRibbonContextualTabs.Add(tabGroup);
                        }
                    }
                    if (RibbonSelectionTypeChanged != null)
                    {
                        RibbonSelectionTypeChanged(null, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the ribbon is minimized.
        /// </summary>
        public static bool RibbonMinimized
        {
            get { return _ribbonMinimized; }
            set
            {
                // The command bar manager is notified only on an actual change.
                if (_ribbonMinimized != value)
                {
                    _ribbonMinimized = value;
                    ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonMinimizedChanged();
                }
            }
        }

        /// <summary>
        /// Gets the command currently being executed or null if there is none
        /// </summary>
        public static CommandBarControl CurrentlyExecutingCommand
        {
            get
            {
                // Peek returns the innermost command while commands are nested, for example a
                // command executed from inside an ExecutingCommand handler.
                return _currentlyExecutingCommands.Count == 0 ? null : _currentlyExecutingCommands.Peek();
            }
        }

        /// <summary>
        /// Gets or sets whether screen tips are shown
        /// </summary>
        public static bool ShowScreenTips { get; set; }

        /// <summary>
        /// Raised when the environment is about to be exited
        /// </summary>
        public static event System.ComponentModel.CancelEventHandler Exiting;

        /// <summary>
        /// Raised when the environment is being exited
        /// </summary>
        public static event EventHandler Exited;


        /// <summary>
        /// Occurs just before a command within the environment is executed.
        /// </summary>
        public static event ExecutingCommandEventHandler ExecutingCommand;
        /// <summary>
        /// Event that is raised after a command has been executed.
        /// </summary>
        public static event ExecutedCommandEventHandler ExecutedCommand;
        /// <summary>
        /// This event is raised when the system needs to check the state of a command.
        /// </summary>
        public static event UpdateCommandUIEventHandler UpdateCommandUI;
        /// <summary>
        /// This event is raised after the active ribbon tab has been changed.
        /// </summary>
        public static event EventHandler ActiveRibbonTabChanged;
        /// <summary>
        /// This event is raised before the active ribbon tab is changed.
        /// </summary>
        public static event EventHandler ActiveRibbonTabChanging;
        /// <summary>
        /// This event is raised after the ribbon selection type has been changed.
        /// </summary>
        public static event EventHandler RibbonSelectionTypeChanged;
        /// <summary>
        /// This event is raised when user is tracking command bar control.
        /// </summary>
        public static event TrackCommandBarControlEventHandler TrackCommandBarControl;

        /// <summary>
        /// Occurs when the environment is idle
        /// </summary>
        public static event EventHandler Idle;


        /// <summary>
        /// Occurs when an exception is thrown
        /// </summary>
        public static event ExceptionEventHandler Exception;

        /// <summary>
        /// Occurs when the visibility status of the backstage has changed
        /// </summary>
        public static event EventHandler BackstageVisibleChanged;

        static readonly HashSet<System.Threading.Tasks.Task> _disableUiTasks = new HashSet<System.Threading.Tasks.Task>();

        /// <summary>
        /// Finished tasks are pruned on each call, so commands stay disabled exactly while at least
        /// one registered task has not completed. A canceled or faulted task also counts as
        /// finished.
        /// </summary>
        internal static bool AllCommandsDisabled()
        {
            // Remove completed tasks
            _disableUiTasks.RemoveWhere(t => t.IsCompleted || t.IsCanceled || t.IsFaulted);
            // Keep disabling UI if there are tasks left
            return _disableUiTasks.Count > 0;
        }

        // Returns true if cancel was requested (by any handler)
        internal static bool RaiseExiting()
        {
            if (Exiting == null)
            {
                return false;
            }
            CancelEventArgs args = new CancelEventArgs();
            // Each handler is invoked separately, so an exception in one is reported and the
            // remaining handlers still run. The loop stops at the first handler that sets Cancel,
            // so later handlers are not asked once exit has been vetoed.
            foreach (System.ComponentModel.CancelEventHandler handler in Exiting.GetInvocationList())
            {
                try
                {
                    handler(null, args);
                }
                catch (Exception ex)
                {
                    RaiseException(ex);
                }
                if (args.Cancel)
                    break;
            }
            // A Cancel set by any handler is kept, because all handlers share the same args
            // object.
            return args.Cancel;
        }

        /// <summary>
        /// Any tasks the Exited handlers add to ExitTasks are returned even if a handler throws
        /// part way through, since the exception is caught before the return.
        /// </summary>
        internal static IEnumerable<System.Threading.Tasks.Task> RaiseExited()
        {
            var e = new ExitedEventArgs();
            try
            {
                if (Exited != null)
                {
                    Exited(null, e);
                }
            }
            catch (Exception ex)
            {
                RaiseException(ex);
            }
            return e.ExitTasks;
        }

        /// <summary>
        /// The command is pushed before the handlers run, so that a handler which executes another
        /// command sees a correct nesting of commands. Every call here that is not cancelled must be
        /// paired with RaiseExecutedCommand, which pops the entry; a cancelled command is popped here.
        /// </summary>
        internal static bool RaiseExecutingCommand(CommandBarControl ctl, Window target, ExecuteCommandReason reason)
        {
            // push an entry for executing event as the handlers might do something like exectue a command
            _currentlyExecutingCommands.Push(ctl);
            ExecutingCommandEventArgs args = new ExecutingCommandEventArgs(ctl, target, reason);
            try
            {
                if (ExecutingCommand != null)
                {
                    ExecutingCommand(null, args);
                }
            }
            catch (Exception ex)
            {
                RaiseException(ex);
            }
            if (args.Cancel)
                _currentlyExecutingCommands.Pop();
            return args.Cancel;
        }

        internal static void RaiseExecutedCommand(CommandBarControl ctl, Exception ex, Window target)
        {
            ExecutedCommandEventArgs args = new ExecutedCommandEventArgs(ctl, ex, target);
            try
            {
                if (ExecutedCommand != null)
                {
                    ExecutedCommand(null, args);
                }
            }
            catch (Exception e)
            {
                RaiseException(e);
            }
            // The pop comes after the handlers run, so CurrentlyExecutingCommand still returns
            // this control inside ExecutedCommand handlers. An unpaired call would pop an entry
            // belonging to an outer command, or throw on an empty stack.
            _currentlyExecutingCommands.Pop();
        }

        internal static void RaiseUpdateCommandUI(CommandBarButton btn, UpdateCommandUIEventArgs args)
        {
            try
            {
                if (UpdateCommandUI != null)
                {
                    UpdateCommandUI(btn, args);
                }
            }
            catch (Exception ex)
            {
                RaiseException(ex);
            }
        }

        internal static void RaiseTrackCommandBarControl(CommandBarControl ctl, TrackCommandBarControlEventArgs args)
        {
            try
            {
                if (TrackCommandBarControl != null)
                {
                    TrackCommandBarControl(ctl, args);
                }
            }
            catch (Exception ex)
            {
                RaiseException(ex);
            }
        }

        internal static void RaiseIdle()
        {
            try
            {
                if (Idle != null)
                {
                    Idle(null, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                RaiseException(ex);
            }
        }

        /// <summary>
        /// Exceptions thrown by Exception handlers are swallowed. Reporting them through this
        /// method again would recurse, and they would otherwise escape from the Raise methods that
        /// call it.
        /// </summary>
        internal static void RaiseException(Exception ex)
        {
            try
            {
                if (Exception != null)
                {
                    Exception(null, new ExceptionEventArgs(ex));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Closed windows leave the activation order, so they are never picked when a ribbon tab is
        /// restored.
        /// </summary>
        internal static void OnWindowClosed(Window window)
        {
            _windowOrder.Remove(window);
        }

        /// <summary>
        /// Shows the notification text        
        /// </summary>
        public static void ShowNotificationArea(System.Drawing.Image image, string text, CommandBarPopup menuPopup, string helpId)
        {
            ShowNotificationArea(null, image, text, menuPopup, helpId, null);
        }

        /// <summary>
        /// Shows the notification text        
        /// </summary>
        /// <param name="id">Unique id for the notification area</param>
        public static void ShowNotificationArea(string id, System.Drawing.Image image, string text, CommandBarPopup menuPopup, string helpId)
        {
            ShowNotificationArea(id, image, text, menuPopup, helpId, null);
        }

        /// <summary>
        /// Shows the notification text        
        /// </summary>
        public static void ShowNotificationArea(System.Drawing.Image image, string text, CommandBarPopup menuPopup, string helpId, DocumentWindow associatedWindow)
        {
            ShowNotificationArea(null, image, text, menuPopup, helpId, associatedWindow);
        }

        /// <summary>
        /// Shows the notification text        
        /// </summary>
        /// <param name="id">Unique id for the notification area</param>
        public static void ShowNotificationArea(string id, System.Drawing.Image image, string text, CommandBarPopup menuPopup, string helpId, DocumentWindow associatedWindow)
        {
            ValleTia.EnvironmentAPI.Setup.WindowManager.ShowNotificationArea(id, image, text, menuPopup, helpId, associatedWindow, null);
        }

        /// <summary>
        /// Shows the notification text        
        /// </summary>
        public static void ShowNotificationArea(string id, System.Windows.Forms.Control control, string helpId = null, DocumentWindow associatedWindow = null)
        {
            ValleTia.EnvironmentAPI.Setup.WindowManager.ShowNotificationArea(id, null, null, null, helpId, associatedWindow, control);
        }

        /// <summary>
        /// Hides the notification area        
        /// </summary>
        public static void HideNotificationArea()
        {
            ValleTia.EnvironmentAPI.Setup.WindowManager.HideNotificationArea(null);
        }

        /// <summary>
        /// Hides the notification area        
        /// </summary>
        public static void HideNotificationArea(string id)
        {
            ValleTia.EnvironmentAPI.Setup.WindowManager.HideNotificationArea(id);
        }

        /// <summary>
        /// Gets the help id of the active notification area
        /// </summary>
        public static string GetActiveNotificationAreaHelpId()
        {
            return ValleTia.EnvironmentAPI.Setup.WindowManager.GetActiveNotificatioHelpId();
        }

        /// <summary>
        /// Shows the context menu        
        /// </summary>
        public static void ShowContextMenu(object[] selTypes, int x, int y)
        {
            // Type entries are turned into their names, so a Type and its name string count as one
            // key. Null entries and duplicates are dropped by the hashtable.
            System.Collections.Hashtable selSet = new System.Collections.Hashtable();
            foreach (object selType in selTypes)
            {
                if (selType != null)
                {
                    object type = selType;
                    if (type is Type)
                        type = ((Type)selType).Name;
                    selSet[type] = null;
                }
            }

            // Check that all selections have a context menu
            foreach(var key in selSet.Keys)
                if (!_contextMenus.ContainsKey(key))
                    return;

            CommandBarContextPopup combined = null;
            bool sameDefault = true;
            // One distinct type uses its registered menu directly. Several types get a new menu
            // holding only the items common to all of them. For an empty selection, combined stays
            // null and only a window menu can be shown.
            if (selSet.Count == 1)
            {
                combined = GetContextMenu(selSet.Keys.Cast<object>().First());
            }
            else if (selSet.Count > 1)
            {
                combined = new CommandBarContextPopup();
                List<CommandBarPopup> menus = new List<CommandBarPopup>();
                foreach (object selType in selSet.Keys)
                {
                    CommandBarContextPopup popup = GetContextMenu(selType);
                    menus.Add(popup);
                    // The combined default button survives only if every type's menu that has a
                    // default has the same one. For example, if A defaults to Open and B to Delete,
                    // the default is cleared at the end; a menu without a default clears nothing.
                    if (combined.DefaultButton == null)
                    {
                        combined.DefaultButton = popup.DefaultButton;
                    }
                    else if (popup.DefaultButton != null && combined.DefaultButton != popup.DefaultButton)
                    {
                        sameDefault = false;
                    }
                }
                BuildContextMenuRec(combined, menus);
            }

            ValleTia.EnvironmentAPI.Setup.WindowManager.UpdateActiveWindow();
            if (Window.ActiveWindow != null)
            {
                // The window's menu is looked up by its Type object first, then by the type name,
                // then by the window Id. The first match wins.
                Type activeWindowType = Window.ActiveWindow.GetType();
                _contextMenus.TryGetValue(activeWindowType, out var windowPopup);
                if (windowPopup == null)
                    _contextMenus.TryGetValue(activeWindowType.Name, out windowPopup);
                if (windowPopup == null && Window.ActiveWindow.Id != null)
                    _contextMenus.TryGetValue(Window.ActiveWindow.Id, out windowPopup);
                if (windowPopup != null)
                {
                    if (combined == null)
                    {
                        combined = windowPopup;
                    }
                    else
                    {
                        // Window items come first, then a separator, then the selection items.
                        // Items already present in the window menu are excluded, so nothing
                        // appears twice.
                        CommandBarContextPopup popup = new CommandBarContextPopup();
                        // Disabled items are hidden only when the window menu has more than one
                        // control.
                        if (windowPopup.Controls.Count > 1)
                            popup.ShowDisabledItems = false;
                        popup.Controls.AddRange(windowPopup.Controls);
                        popup.Controls.Add(new CommandBarSeparator());
                        popup.Controls.AddRange(combined.Controls.Except(windowPopup.Controls));
                        // The window menu's default takes precedence. A conflicting selection
                        // default clears it through sameDefault below.
                        popup.DefaultButton = windowPopup.DefaultButton;
                        if (popup.DefaultButton == null)
                        {
                            popup.DefaultButton = combined.DefaultButton;
                        }
                        else if (combined.DefaultButton != null && popup.DefaultButton != combined.DefaultButton)
                        {
                            sameDefault = false;
                        }
                        combined = popup;
                    }
                }
            }
            if (!sameDefault)
                combined.DefaultButton = null;
            // Nothing is shown when neither a selection menu nor a window menu was found.
            combined?.Show(x, y);
        }

        /// <summary>
        /// Keeps, in the order of the first popup, the controls present in every popup of the list.
        /// Submenus that are not shared by instance but exist in every popup under the same caption
        /// are merged recursively by intersecting their contents. A merged submenu that ends up
        /// empty is dropped. The list must not be empty.
        /// </summary>
        static void BuildContextMenuRec(CommandBarPopup targetPopup, List<CommandBarPopup> selTypePopups)
        {
            var first = selTypePopups[0];
            foreach (CommandBarControl ctrl in first.Controls)
            {
                bool allPopupsHasControl = true;
                foreach (var popup in selTypePopups)
                {
                    if (!popup.Controls.Contains(ctrl))
                        allPopupsHasControl = false;
                }
                if (allPopupsHasControl)
                {
                    // The shared control instance is added itself, not a copy.
                    targetPopup.Controls.Add(ctrl);
                }
                else if (ctrl is CommandBarPopup)
                { // look for popups to merge
                    bool allPopupsHasSubPopup = true;
                    List<CommandBarPopup> subPopups = new List<CommandBarPopup>();
                    foreach (var popup in selTypePopups)
                    {
                        var childPopup = FindChildPopupFromCaption(popup, ctrl.Caption);
                        if (childPopup == null)
                        {
                            allPopupsHasSubPopup = false;
                            break;
                        }
                        subPopups.Add(childPopup);
                    }
                    if (allPopupsHasSubPopup)
                    {
                        // All popups has a child popup wuth the same caption --> merge those child popups to one
                        CommandBarPopup popup = new CommandBarPopup(null, ctrl.Caption);
                        popup.Image = ctrl.Image;
                        popup.HelpText = ctrl.HelpText;
                        BuildContextMenuRec(popup, subPopups);
                        if (popup.Controls.Count > 0)
                        {
                            targetPopup.Controls.Add(popup);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first child submenu whose caption equals the given text, using ordinal
        /// string comparison, or null if there is none. Non-popup controls with the same caption
        /// are ignored.
        /// </summary>
        static CommandBarPopup FindChildPopupFromCaption(CommandBarPopup parent, string caption)
        {
            foreach (CommandBarControl ctrl in parent.Controls)
            {
                if (ctrl is CommandBarPopup && ctrl.Caption == caption)
                {
                    return ctrl as CommandBarPopup;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the context menu for the specified context type
        /// </summary>
        public static CommandBarContextPopup GetContextMenu(object ctxType)
        {
            // Types are keyed by their Name, so two types with the same simple name in different
            // namespaces share one menu.
            if (ctxType is Type)
                ctxType = ((Type)ctxType).Name;
            CommandBarContextPopup ctx;
            // A missing menu is created and registered on demand. Calling this for any key
            // therefore makes it count as having a context menu in ShowContextMenu.
            if (!_contextMenus.TryGetValue(ctxType, out ctx))
            {
                _contextMenus.Add(ctxType, ctx = new CommandBarContextPopup());
            }
            return ctx;
        }

        /// <summary> Returns the registered context menus (read-only) </summary>
        public static IReadOnlyDictionary<object, CommandBarContextPopup> GetContextMenus()
        {
            // The wrapper is a read-only view over the live dictionary, so menus registered later
            // also appear in it.
            return new ReadOnlyDictionary<object, CommandBarContextPopup>(_contextMenus);
        }

        /// <summary>
        /// Saves the window configuration
        /// </summary>
        public static void SaveDockedWindowsConfiguration(TextWriter writer)
        {
            ValleTia.EnvironmentAPI.Setup.WindowManager.SaveDockedWindowsConfiguration(writer);
        }
        /// <summary>
        /// Loads the window configuration
        /// </summary>
        public static void LoadWindowConfiguration(TextReader reader)
        {
            // An empty ID list is passed here, while the public overload below rejects an empty
            // list.
            ValleTia.EnvironmentAPI.Setup.WindowManager.LoadWindowConfiguration(reader, new List<string>());
        }

        /// <summary>
        /// Loads the window configuration
        /// </summary>
        public static void LoadWindowConfiguration(TextReader reader, IEnumerable<string> windowIDs)
        {
            // The sequence may be enumerated twice, by Any and by ToList, so a single-pass
            // enumerable should not be passed.
            if (windowIDs == null || !windowIDs.Any())
            {
                throw new ArgumentException("windowIDs must contain at least one ID");
            }
            ValleTia.EnvironmentAPI.Setup.WindowManager.LoadWindowConfiguration(reader, windowIDs.ToList());
        }

        /// <summary>
        /// Saves the window configuration
        /// </summary>
        public static void SaveWindowConfiguration(TextWriter writer)
        {
            ValleTia.EnvironmentAPI.Setup.WindowManager.SaveWindowConfiguration(writer);
        }

        /// <summary>
        /// Updates the UI
        /// </summary>
        public static void UpdateUI()
        {
            ValleTia.EnvironmentAPI.Setup.WindowManager.UpdateUI();
        }

        /// <summary>
        /// Disables all UI commands for the specified Task and its associated background thread (Task.Run)
        /// </summary>
        /// <remarks>Must be called from the UI thread</remarks>
        public static void DisableCommands(System.Threading.Tasks.Task task)
        {
            // A HashSet is used, so registering the same task twice leaves one entry. The set is
            // not synchronized, which is why this must run on the UI thread.
            _disableUiTasks.Add(task);
        }

        /// <summary>
        /// Exits the studio application
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static void Exit()
        {
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Makes a document window visible and move it to the front
        /// </summary>
        public static void PresentDocumentWindow(DocumentWindow window)
        {
            // If the window is hidden on the active tab, the first tab that shows it is selected.
            // First throws InvalidOperationException when no tab shows the window.
            if (window.GetTabVisibility(ActiveRibbonTab) == false)
            {
                ActiveRibbonTab = RibbonTabs.First(t => window.GetTabVisibility(t));
            }
            // The backstage is hidden before activating the window, so the document is actually
            // visible.
            BackstageVisible = false;
            Window.ActiveWindow = window;
        }
        /// <summary>
        /// The backstage starts visible.
        /// </summary>
        static bool _backstageVisible = true;

        /// <summary>
        /// Gets or sets a flag indicating if the back stage is visible or not
        /// </summary>
        public static bool BackstageVisible
        {
            get { return _backstageVisible; }
            set
            {
                if (_backstageVisible != value)
                {
                    _backstageVisible = value;
                    // An exception in a BackstageVisibleChanged handler is reported and does not
                    // stop the command bar manager from being notified.
                    try
                    {
                        BackstageVisibleChanged?.Invoke(null, EventArgs.Empty);
                    }
                    catch (Exception ex)
                    {
                        RaiseException(ex);
                    }
                    ValleTia.EnvironmentAPI.Setup.CommandBarManager.BackstageVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets default window zoom level
        /// </summary>
        public static double DefaultWindowZoom { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets wheter documents are grouped, for example in tabbed windows or in separate windows.
        /// </summary>
        public static bool GroupDocumentWindows { get; set; }

        /// <summary>
        /// Gets the notification collection
        /// </summary>
        public static NotificationCollection Notifications { get; } = new NotificationCollection(false);
    }

    /// <summary>
    /// An object providing access to the RobotStudio visual style, such as the color scheme
    /// of the main application window GUI controls.
    /// </summary>
    public class VisualStyle
    {
        private Theme _theme;
        private readonly Dictionary<ThemeColor, Func<System.Drawing.Color>> _colors;

        /// <summary>
        /// Colors are read through delegates at each call, so values always reflect the theme
        /// currently applied rather than the one at construction.
        /// </summary>
        internal VisualStyle()
        {
            _colors = new Dictionary<ThemeColor, Func<System.Drawing.Color>>();
            _colors.Add(ThemeColor.BackColorDark, () => ValleTia.EnvironmentAPI.ThemeColors.DarkColor);
            _colors.Add(ThemeColor.BackColorLight, () => ValleTia.EnvironmentAPI.ThemeColors.LightColor);
            _colors.Add(ThemeColor.BackColorMedium, () => ValleTia.EnvironmentAPI.ThemeColors.MediumColor);
            _colors.Add(ThemeColor.BackColorToolControl, () => ValleTia.EnvironmentAPI.ThemeColors.DockTabGroupBackground);
            _colors.Add(ThemeColor.WindowTextColor, () => ValleTia.EnvironmentAPI.ThemeColors.WindowTextColor);
            _colors.Add(ThemeColor.WindowBackColor, () => ValleTia.EnvironmentAPI.ThemeColors.WindowBackgroundColor);
        }
        /// <summary>
        /// The RobotStudio visual style, such as the color scheme of the main application window GUI controls.
        /// </summary>
        public Theme Theme
        {
            get { return _theme; }
            set
            {
                if (_theme != value)
                {
                    // Black is stored as Gray. Because the comparison above uses the requested
                    // value, setting Black again while Gray is stored reapplies the theme and
                    // raises the events again.
                    _theme = value;
                    if (_theme == Theme.Black)
                        _theme = Theme.Gray;
                    // Theme colors are applied before any notification, so listeners read the new
                    // colors.
                    ValleTia.EnvironmentAPI.ThemeColors.ApplyCurrentTheme();
                    // The window manager may not exist yet, for example when the theme is set
                    // during startup. In that case only the colors and events are updated.
                    if (ValleTia.EnvironmentAPI.Setup.WindowManager != null)
                    {
                        ValleTia.EnvironmentAPI.Setup.WindowManager.ThemeChanged();
                    }
                    // ThemeChanged is raised before the obsolete VisualStyleChanged.
                    if (ThemeChanged != null)
                        ThemeChanged(this, EventArgs.Empty);
                    if (VisualStyleChanged != null)
                    {
                        VisualStyleChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary> Gets the dark gray color that most RobotStudio controls use as their background color. </summary>
        [Obsolete("Use GetThemeColor() instead")]
        public System.Drawing.Color BackColorDark
        {
            get
            {
                return GetThemeColor(ThemeColor.BackColorDark);
            }
        }

        /// <summary> Gets the light color that many RobotStudio controls use as their background color. </summary>
        [Obsolete("Use GetThemeColor() instead")]
        public System.Drawing.Color BackColorLight
        {
            get
            {
                return GetThemeColor(ThemeColor.BackColorLight);
            }
        }

        /// <summary>
        /// Returns the specified theme color
        /// </summary>
        /// <returns> A color value, or Color.Empty if not valid  </returns>
        public System.Drawing.Color GetThemeColor(ThemeColor color)
        {
            // A ThemeColor value without a mapping returns Color.Empty instead of throwing.
            if (_colors.TryGetValue(color, out var func))
                return func();
            return System.Drawing.Color.Empty;
        }
        /// <summary>
        /// Returns the specified theme color as a WPF color
        /// </summary>
        /// <returns> A color value, or Color.Empty if not valid  </returns>
        public System.Windows.Media.Color GetThemeColorWpf(ThemeColor color)
        {
            System.Drawing.Color c = GetThemeColor(color);
            // Alpha is forced to 255, so Color.Empty comes out as opaque black (A 255, R 0, G 0, B
            // 0) and any transparency in the source color is lost.
            return new System.Windows.Media.Color() { A = 255, R = c.R, G = c.G, B = c.B };
        }

        /// <summary>
        /// Gets a flag indicating if a dark theme is selected or not
        /// </summary>
        public bool IsDarkTheme => _theme == Theme.Dark;

        /// <summary>
        /// Occurs when the visual style, such as the colors, has changed 
        /// </summary>
        /// <remarks> 
        /// The VisualStyle.ThemeChanged event is preferred
        /// </remarks>
        [Obsolete("Use ThemeChanged event instead")]
        public event EventHandler VisualStyleChanged;

        /// <summary>
        /// Occurs when the theme has changed
        /// </summary>
        public event EventHandler ThemeChanged;
    }
}
