using ValleTia.EnvironmentAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    using System.Windows.Forms;
    using EnvironmentAPI = ValleTia.EnvironmentAPI;
    using System.Windows;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// A commandbar button is a bar item that implements a command shortcut.
    /// </summary>
    public sealed class CommandBarButton : CommandBarControl
    {
        private System.Windows.Forms.Keys[] _shortcuts;
        private bool _defaultEnabled;
        private bool _defaultChecked;
        private bool _displayAsCheckBox;

        /// <summary>
        /// Shared by every button: one key maps to at most one button, and the last button to claim
        /// a key wins.
        /// </summary>
        private static readonly Dictionary<System.Windows.Forms.Keys, CommandBarButton> _shortcutDictionary =
            new Dictionary<System.Windows.Forms.Keys, CommandBarButton>();

        private readonly List<Delegate> _listUpdateCommandUI = new List<Delegate>();
        private bool _inert;


        /// <summary>
        /// Buttons whose asynchronous handler is still running; RaiseUpdateUI reports them disabled
        /// until the task ends.
        /// </summary>
        static readonly HashSet<CommandBarButton> _executingAsyncUICommands = new HashSet<CommandBarButton>();
        /// <summary>
        /// One token for all commands, cancelled once when the environment exits; it is never reset
        /// afterwards.
        /// </summary>
        static readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        static CommandBarButton()
        {
            // Subscribed once per process from the static constructor, so cancellation happens at
            // most once.
            UIEnvironment.Exiting += UIEnvironment_Exiting;
        }

        /// <summary>
        /// If <see langword="true"/> (default) only the handler registered by
        /// the same CAA that the active window belongs to will be called.
        /// 
        /// Before RobotStudio 6.0 there was no active window, so the handler
        /// registered by the same CAA that the last activated window belonged
        /// to, would be called.
        /// </summary>
        public bool ResolveSubscriber { get; set; } = true;

        /// <summary>
        /// Creates a new instance of <see cref="CommandBarButton"/>
        /// </summary>
        /// <param name="id">The control id</param>
        public CommandBarButton(string id) : base(id, id)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="CommandBarButton"/>
        /// </summary>
        /// <param name="id">The control id</param>
        /// <param name="caption">The caption (label displayed in the bar) </param>
        public CommandBarButton(string id, string caption) : base(id, caption)
        {
        }

        /// <summary>
        /// Creates a new CommandBarButton, and attaches onUpdate and onExecute
        /// events.
        /// </summary>
        /// <param name="id">The control id </param>
        /// <param name="caption">The caption (label displayed in the bar) </param>
        /// <param name="onUpdate">The onUpdate action</param>
        /// <param name="onExecute">The onExecute action</param>
        public CommandBarButton(
            string id, string caption,
            Action<UpdateCommandUIEventArgs> onUpdate,
            Action<ExecuteCommandEventArgs> onExecute
        ) : base(id, caption)
        {
            // The lambdas ignore the sender; a null onUpdate or onExecute only fails when the
            // event is raised.
            UpdateCommandUI += (s, e) => onUpdate(e);
            ExecuteCommand += (s, e) => onExecute(e);
        }

        #region Execute Command handling

        /// <summary>
        /// Returns the command bar button associated with this key or null if no such command exists.
        /// </summary>
        /// <param name="key">the key</param>
        /// <returns>The CommandBarButton, or null.</returns>
        public static CommandBarButton FromKeyboardShortcut(System.Windows.Forms.Keys key)
        {
            CommandBarButton retVal = null;
            // A missing key leaves retVal null.
            _shortcutDictionary.TryGetValue(key, out retVal);
            return retVal;
        }

        /// <summary>
        /// Returns the CommandBarButton for this ID, or null if no such control exists or if it is not a
        /// CommandBarButton.
        /// </summary>
        /// <param name="id">The id</param>
        /// <returns>The CommandBarButton, or null.</returns>
        public static CommandBarButton FromID(string id)
        {
            return UIEnvironment.CommandBarControls[id] as CommandBarButton;
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        public void Execute()
        {
            Execute(ExecuteCommandReason.Programmatic);
        }

        /// <summary>
        /// Executes this command with the given reason.
        /// </summary>
        /// <param name="reason">The reason passed in the event args of the command.</param>
        public void Execute(ExecuteCommandReason reason)
        {
            // Fire-and-forget; Observe handles the returned task so the caller does not await it.
            RaiseExecuteCommand(reason).Observe();
        }

        /// <summary>
        /// Executes this command asynchronously with the given reason.
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        public Task ExecuteAsync(ExecuteCommandReason reason)
        {
            return RaiseExecuteCommand(reason);
        }

        /// <summary>
        /// Keyboard shortcuts for this command
        /// </summary>
        public System.Windows.Forms.Keys[] KeyboardShortcuts
        {
            get
            {
                return _shortcuts;
            }

            set
            {
                // Old keys are removed first, so a key kept in the new array is re-registered to
                // this button afterwards. A key that another button has claimed since stays its.
                if (_shortcuts != null)
                {
                    foreach (Keys key in _shortcuts)
                        if (_shortcutDictionary.TryGetValue(key, out CommandBarButton owner) && owner == this)
                            _shortcutDictionary.Remove(key);
                }
                _shortcuts = value;
                if (_shortcuts != null)
                {
                    foreach (Keys key in _shortcuts)
                        _shortcutDictionary[key] = this;
                }
                EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
            }
        }
        #endregion


        /// <summary>
        /// Whether or not this command is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                bool isEnabled;
                bool isChecked;
                bool dummy;
                string caption;
                // Each read raises the full UpdateCommandUI handlers, so it can be costly and has
                // side effects.
                RaiseUpdateUI(out isEnabled, out isChecked, out caption, out dummy);
                return isEnabled;
            }
        }

        public bool IsChecked
        {
            get
            {
                bool isEnabled;
                bool isChecked;
                bool dummy;
                string caption;
                RaiseUpdateUI(out isEnabled, out isChecked, out caption, out dummy);
                return isChecked;
            }
        }

        /// <summary>
        /// Reflects the default state of the button.
        /// </summary>
        [Obsolete("Use DefaultEnabled instead")]
        public bool Enabled
        {
            get { return DefaultEnabled; }
            set { DefaultEnabled = value; }
        }

        /// <summary>
        /// Reflects the default state of the button.
        /// </summary>
        [Obsolete("Use DefaultChecked instead")]
        public bool Checked
        {
            get { return DefaultChecked; }

            set { DefaultChecked = value; }
        }

        /// <summary>
        /// Reflects the default state of the button. It is possible to change the state of
        /// the button later by responding to UpdateCommandUI events.
        /// </summary>
        public bool DefaultEnabled
        {
            get
            {
                return _defaultEnabled;
            }
            set
            {
                // Only real changes notify the manager, which avoids redundant refreshes.
                if (_defaultEnabled != value)
                {
                    _defaultEnabled = value;
                    EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        /// <summary>
        /// Reflects the default state of the button, i.e. a toggled-up or toggled-down
        /// state. It is possible to change the state of the button later by responding to
        /// UpdateCommandUI events.
        /// </summary>
        public bool DefaultChecked
        {
            get
            {
                return _defaultChecked;
            }

            set
            {
                if (_defaultChecked != value)
                {
                    _defaultChecked = value;
                    EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        /// <summary>
        /// Whether this command bar button should be displayed as a checkbox.
        /// </summary>
        public bool DisplayAsCheckBox
        {
            get
            {
                return _displayAsCheckBox;
            }

            set
            {
                if (_displayAsCheckBox != value)
                {
                    _displayAsCheckBox = value;
                    EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }


        /// <summary>
        /// This event handler is called when a command is to be executed.
        /// </summary>
        public event ExecuteCommandEventHandler ExecuteCommand;

        /// <summary>
        /// This event handler is called when the command bar is to be displayed. It should be
        /// updated depending on the current context.
        /// </summary>
        public event UpdateCommandUIEventHandler UpdateCommandUI
        {
            add
            {
                // A plain list instead of a multicast delegate, so ResolveTarget can choose a
                // single handler.
                _listUpdateCommandUI.Add(value);
            }
            remove
            {
                _listUpdateCommandUI.Remove(value);
            }
        }

        internal void RaiseUpdateUI(out bool isEnabled, out bool isChecked, out string caption, out bool isVisible)
        {
            // Defaults are returned unchanged when no handler alters the event args.
            isEnabled = DefaultEnabled;
            isChecked = DefaultChecked;
            isVisible = true;
            caption = this.Caption;

            // While disabled globally, blocked as undoable, or running asynchronously, handlers
            // are not asked and the checked, caption and visible defaults stand.
            if (UIEnvironment.AllCommandsDisabled() || IsUndoable && EnvironmentAPI.Setup.CommandBarManager.UndoableCommandsDisabled || _executingAsyncUICommands.Contains(this))
            {
                isEnabled = false;
                return;
            }

            try
            {
                UpdateCommandUIEventArgs e = new UpdateCommandUIEventArgs(Id, isEnabled, isChecked, caption);
                // Only the handler tied to the active or most recently active window runs; the
                // others are skipped.
                if (ResolveSubscriber)
                {
                    Delegate deleg = ResolveTarget(_listUpdateCommandUI);
                    if (null != deleg)
                        ((UpdateCommandUIEventHandler)deleg)(this, e);
                }
                else
                {
                    foreach (Delegate deleg in _listUpdateCommandUI)
                        ((UpdateCommandUIEventHandler)deleg)(this, e);
                }
                // Global listeners run after the button's own handler and can override its result.
                UIEnvironment.RaiseUpdateCommandUI(this, e);
                isEnabled = e.Enabled;
                isChecked = e.Checked;
                isVisible = e.Visible;
                caption = e.Caption;
            }
            catch (Exception ex)
            {
                // A throwing handler leaves the button disabled and unchecked; the caption and
                // visibility keep their defaults.
                isEnabled = false;
                isChecked = false;
                UIEnvironment.RaiseException(ex);
            }
        }

        private static void UIEnvironment_Exiting(object sender, CancelEventArgs e)
        {
            _cancellationTokenSource.Cancel();
        }

        internal async Task<bool> RaiseExecuteCommand(ExecuteCommandReason reason, string altUsageLoggingId = null)
        {
            // Programmatic calls may re-enter while an async run is pending; user-triggered ones
            // return false.
            if (reason != ExecuteCommandReason.Programmatic &&
                _executingAsyncUICommands.Contains(this))
            {
                // a command can not be manually activated multiple times.
                return false;
            }

            bool isEnabled;
            bool dummyChecked;
            bool isVisible;
            string dummyCaption;
            // Enabled state is queried again here so a command disabled at execution time does
            // nothing.
            RaiseUpdateUI(out isEnabled, out dummyChecked, out dummyCaption, out isVisible);
            if (!isEnabled)
            {
                return false;
            }

            Exception exception = null;
            Window target = null;
            bool handled = false;

            try
            {
                Delegate deleg = null;
                if (ResolveSubscriber && ExecuteCommand != null)
                {
                    // The same resolution as RaiseUpdateUI, so the handler that enabled the button
                    // is the one executed.
                    deleg = ResolveTarget(ExecuteCommand.GetInvocationList());

                    if (deleg != null)
                        target = deleg.Target as Window;
                }

                // Returns true when a listener cancels; this counts as handled and skips the
                // executed logging and event.
                if (UIEnvironment.RaiseExecutingCommand(this, target, reason))
                {
                    // Command was canceled
                    return true;
                }

                // This is used for making sure the command was executed or used
                EnvironmentAPI.SafUsage.LogExecutingCommand(this.Id ?? altUsageLoggingId, target, reason);

                if (this.ExecuteCommand != null)
                {
                    ExecuteCommandEventArgs e = new ExecuteCommandEventArgs(Id, reason, _cancellationTokenSource.Token);

                    // With resolution on and no matching handler, nothing runs and handled stays
                    // false.
                    if (ResolveSubscriber)
                    {
                        if (deleg != null)
                        {
                            ((ExecuteCommandEventHandler)deleg)(this, e);
                            handled = true;
                        }
                    }
                    else
                    {
                        this.ExecuteCommand(this, e);
                        handled = true;
                    }

                    if (e.CompletionTask != null)
                    {
                        // Registered only after the synchronous part returns, so the button is
                        // disabled for the duration of the awaited task.
                        _executingAsyncUICommands.Add(this);
                        await e.CompletionTask;
                    }
                }
                EnvironmentAPI.SafUsage.LogExecutedCommand(this.Id ?? altUsageLoggingId, target, reason);
            }
            catch (Exception e)
            {
                // Handler exceptions are passed to RaiseExecutedCommand instead of being rethrown,
                // so the returned task does not fault.
                exception = e;
            }
            finally
            {
                // Runs on every exit path, including cancellation, so the button is never left
                // stuck disabled.
                _executingAsyncUICommands.Remove(this);
            }

            UIEnvironment.RaiseExecutedCommand(this, exception, target);
            
            return handled;
        }

        internal override void RemoveWindowSubscription(Window wnd)
        {
            // Detaches handlers belonging to a closing window so it is not kept alive or invoked.
            ExecuteCommand = RemoveWindowSubscriptionFromDelegate(ExecuteCommand, wnd) as ExecuteCommandEventHandler;

            // Matches are collected first because the list cannot be changed while it is being
            // enumerated.
            var delegatesToRemove = new List<Delegate>();

            // The same test as for the delegates: the window itself or the window's control.
            foreach (Delegate deleg in _listUpdateCommandUI)
                if (deleg.Target == wnd || deleg.Target == wnd.Control)
                    delegatesToRemove.Add(deleg);

            foreach (Delegate deleg in delegatesToRemove)
                _listUpdateCommandUI.Remove(deleg);

            base.RemoveWindowSubscription(wnd);
        }



        /// <summary>
        /// References a license flag defined in the license.ini file for a CAA.
        /// <br/>
        /// This identification will be used in the event args of performed UI commands
        /// that include a license check. This makes it easier to determine which license feature
        /// a certain UI command is related to.
        /// </summary>
        /// <remarks>This may also be used in the future to disable features in the UI if a license is no longer present</remarks>
        public string LicenseFeature { get; set; }

        /// <summary>
        /// If a command is "Inert" it will not, when disabled, be used by the HMI infrastructure.
        /// <para>
        /// Used by Handler dockpanes for the playout buttons, where a disabled command should not be used by the HMI 
        /// system so the playout can be controlled from the touch panel.
        /// </para>
        /// <para>Should not be used for normal buttons as sub-systems may higher level commands for what the user
        /// is allowed to modify remotely.</para>
        /// </summary>
        public bool Inert
        {
            get
            {
                return _inert;
            }

            set
            {
                // Notifies the manager only on an actual change.
                if (value != this._inert)
                {
                    _inert = value;

                    EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }
    }
}
