namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    using EnvironmentAPI = ValleTia.EnvironmentAPI;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// A command bar button group is a bar item that implements a button with a sub-menu.
    /// </summary>
    public class CommandBarButtonGroup : CommandBarControl
    {
        /// <summary>
        /// Creates a new instance of the CommandBarButtonGroup class.
        /// </summary>
        /// <param name="id">the id</param>
        public CommandBarButtonGroup(string id) : base(id, "")
        {
        }

        /// <summary>
        /// When set to <see langword="true"/> this control will handle the click event for child <see cref="CommandBarButton"/> controls.
        /// </summary>
        public bool HandleButtons { get; set; }

        /// <summary>
        /// Returns the CommandBarButtonGroup for this ID, or null if no such control exists or if it is not a
        /// CommandBarButtonGroup.
        /// </summary>
        /// <param name="id">The id</param>
        /// <returns>The CommandBarButtonGroup, or null.</returns>
        public static CommandBarButtonGroup FromID(string id)
        {
            return UIEnvironment.CommandBarControls[id] as CommandBarButtonGroup;
        }

        /// <summary>
        /// This event handler is called when a command bar button group needs
        /// to determine what elements that should be contained in the
        /// group.
        /// </summary>
        public event DisplayCommandGroupEventHandler DisplayCommandGroup;

        /// <summary>
        /// This event handler is called when an item in the group has
        /// been clicked.
        /// </summary>
        public event CommandGroupExecuteCommandEventHandler ExecuteCommand;

        internal EnvironmentAPI.CommandBarButtonGroupItem[] RaiseDisplayCommandGroup(bool queryEnabled)
        {
            List<EnvironmentAPI.CommandBarButtonGroupItem> items = new List<EnvironmentAPI.CommandBarButtonGroupItem>();
            if (DisplayCommandGroup != null)
            {
                // Exactly one handler fills the items, chosen for the active window.
                Delegate deleg = ResolveTarget(DisplayCommandGroup.GetInvocationList());
                DisplayCommandGroupEventArgs e = new DisplayCommandGroupEventArgs(Id, items, queryEnabled);
                if (deleg != null)
                {
                    try
                    {
                        ((DisplayCommandGroupEventHandler)deleg)(this, e);
                    }
                    catch (Exception ex)
                    {
                        // A failing handler is reported and whatever items it added before failing
                        // are still returned.
                        UIEnvironment.RaiseException(ex);
                    }
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// async void: callers cannot await it, so exceptions are caught and reported through
        /// RaiseExecutedCommand.
        /// </summary>
        internal async void RaiseClick(object tag, ExecuteCommandReason reason, string altUsageId, string itemText)
        {
            // Without subscribers nothing runs, and neither the executing nor the executed events
            // are raised.
            if (ExecuteCommand != null)
            {
                Window target = null;
                Exception exception = null;

                try
                {
                    Delegate deleg = ResolveTarget(ExecuteCommand.GetInvocationList());
                    if (deleg != null)
                        target = deleg.Target as Window;

                    // Cancelling returns without raising the executed event.
                    if (UIEnvironment.RaiseExecutingCommand(this, target, reason))
                    {
                        // Command was canceled
                        return;
                    }

                    // This is used for making sure the command was executed or used
                    EnvironmentAPI.SafUsage.LogExecutingCommand(this.Id ?? altUsageId, target, reason);

                    CommandGroupExecuteCommandEventArgs e = new CommandGroupExecuteCommandEventArgs(Id, tag, itemText);

                    if (deleg != null)
                        ((CommandGroupExecuteCommandEventHandler)deleg)(this, e);

                    if (e.CompletionTask != null)
                    {
                        await e.CompletionTask;
                    }
                    EnvironmentAPI.SafUsage.LogExecutedCommand(this.Id ?? altUsageId, target, reason);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                UIEnvironment.RaiseExecutedCommand(this, exception, target);
            }
        }

        internal override void RemoveWindowSubscription(Window wnd)
        {
            ExecuteCommand = RemoveWindowSubscriptionFromDelegate(ExecuteCommand, wnd) as CommandGroupExecuteCommandEventHandler;
            DisplayCommandGroup = RemoveWindowSubscriptionFromDelegate(DisplayCommandGroup, wnd) as DisplayCommandGroupEventHandler;
            base.RemoveWindowSubscription(wnd);
        }
    }
}
