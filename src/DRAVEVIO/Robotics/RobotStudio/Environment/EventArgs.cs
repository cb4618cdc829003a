using System.Threading;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Encapsulates the arguments passed with <c>UpdateCommandUIEventArgs</c>
	/// </summary>
	public sealed class UpdateCommandUIEventArgs : EventArgs
	{
		/// <summary>
		/// Enabled, checked and caption start from the defaults given by the caller. Visible always
		/// starts as true, so handlers only need to clear the flags they want changed.
		/// </summary>
		internal UpdateCommandUIEventArgs(string id, bool defaultEnabled, bool defaultChecked, string defaultCaption)
		{
			this.Id = id;
			this.Enabled = defaultEnabled;
			this.Checked = defaultChecked;
			this.Caption = defaultCaption;
			this.Visible = true; // default UI visible
		}

		/// <summary>
		/// A readonly property that provided the <see cref="CommandBarControl.Id"/> of the command.
		/// </summary>
		public string Id { get; }

		/// <summary>
		/// A writable property that control the enabled state of the command. 
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// A writable property that control the checked state of the command.
		/// </summary>
		public bool Checked { get; set; }

		/// <summary>
		/// A writable property that control the visible state of the command.
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// A writable property to customize the text of the command.
		/// </summary>
		public string Caption { get; set; }
	}

	/// <summary>
	/// Encapsulates the arguments passed when an action is about to be executed.
	/// </summary>
	public sealed class ExecuteCommandEventArgs : EventArgs
	{
		private readonly string _id;
		private readonly ExecuteCommandReason _reason;

		/// <summary>
		/// The token is supplied by the caller. A command that starts work can set CompletionTask
		/// so the caller can observe it.
		/// </summary>
		internal ExecuteCommandEventArgs(string id, ExecuteCommandReason reason, CancellationToken cancellationToken)
		{
			this._id = id;
			this._reason = reason;
			CancellationToken = cancellationToken;
		}

		/// <summary>
		/// Id of command being executed.
		/// </summary>
		public string Id { get { return this._id; } }

		/// <summary>
		/// Reason why the command was executed. Indicate if the action was triggered by an interface element,
		/// through code or by repeating the action.
		/// </summary>
		public ExecuteCommandReason Reason { get { return this._reason; } }

		/// <summary>
		/// A cancellation token that be requested to stop a started task if the command has spawned a task.
		/// </summary>
		public CancellationToken CancellationToken { get; }

		/// <summary>
		/// The task created by the command.
		/// </summary>
		public Task CompletionTask { get; set; }
	}

	/// <summary>
	/// Encapsulates the arguments received when a group item is about to be executed.
	/// </summary>
	public class CommandGroupExecuteCommandEventArgs : EventArgs
	{
		private readonly string _id;
		private readonly object _tag;

		/// <summary>
		/// Caption is the display text of the group item, not of the group. Id refers to the group.
		/// </summary>
		internal CommandGroupExecuteCommandEventArgs(string id, object tag, string itemText)
		{
			this._id = id;
			this._tag = tag;
			this.Caption = itemText;
		}

		/// <summary>
		/// Command bar group id.
		/// </summary>
		public string Id { get { return this._id; } }

        /// <summary>
        /// Get associated tag, as provided by initial command bar group item.
        /// </summary>
        public object Tag { get { return this._tag; } }

        /// <summary>
        /// Caption of command being executed.
        /// </summary>
        public string Caption { get; }

		/// <summary>
		/// The task created by the command.
		/// </summary>
		public Task CompletionTask { get; set; }
	}

	/// <summary>
	/// Encapsulates the arguments passed with the <c>TrackCommandBarControl</c> event.
	/// </summary>
	public class TrackCommandBarControlEventArgs : EventArgs
	{
		/// <summary>
		/// The tracking result is carried out through HelpText and DisabledReason. HelpText starts
		/// as null and ToolTip starts as an empty string.
		/// </summary>
		internal TrackCommandBarControlEventArgs(ICommandBarControlContainer container, string id, object tag, bool enabled)
		{
			this.Container = container;
			this.Enabled = enabled;
			this.Id = id;
			this.Tag = tag;
		}

		/// <summary>
		/// Indicates which container holds the control.
		/// </summary>
		public ICommandBarControlContainer Container { get; }

		/// <summary>
		/// Indicates if the command is enabled.
		/// </summary>
		public bool Enabled { get; }

		/// <summary>
		/// [deprecated]: use HelpText instead. Indicates the text that should be shown as tooltip.
		/// </summary>
		[Obsolete("Use HelpText instead")]
		public string ToolTip { get; set; } = "";

		/// <summary>
		/// Indicates the text that should be shown in a status bar when the control is being tracked.
		/// </summary>
		public string HelpText { get; set; }

		/// <summary>
		/// Indicates the text that should be shown in a Tooltip as to why a control is disabled.
		/// </summary>
		public string DisabledReason { get; set; }

		/// <summary>
		/// Indicates the id of the CommandBarControl.
		/// </summary>
		public string Id { get; }

		/// <summary>
		/// Indicates the tag of the CommandBarControl.
		/// </summary>
		public object Tag { get; }
	}

	/// <summary>
	/// Encapsulates the arguments passed when a command execution is being requested.
	/// </summary>
	public class ExecutingCommandEventArgs
	{
		/// <summary>
		/// This class does not derive from EventArgs. Setting Cancel to true is the signal that the
		/// execution should not run.
		/// </summary>
		internal ExecutingCommandEventArgs(CommandBarControl ctl, Window target, ExecuteCommandReason reason)
		{
			this.Control = ctl;
			this.TargetWindow = target;
			this.Reason = reason;
		}

		/// <summary>
		/// Indicates the control being executed.
		/// </summary>
		public CommandBarControl Control { get; }

		/// <summary>
		/// May be null, but indicates the window that was targeted to execute the command.
		/// </summary>
		public Window TargetWindow { get; }

		/// <summary>
		/// Indicate if the action should be prevented. this can be done by plugins or as an implementation of disable modes.
		/// </summary>
		public bool Cancel { get; set; }

		/// <summary>
		/// Reason why the command was executed. Indicate if the action was triggered by an interface element,
		/// through code or by repeating the action.
		/// </summary>
		public ExecuteCommandReason Reason { get; }
	}

	/// <summary>
	/// Encapsulates the arguments passed when a command has been executed.
	/// </summary>
	public class ExecutedCommandEventArgs : EventArgs
	{
		private readonly CommandBarControl _control;
		private readonly Exception _exception;
		private readonly Window _target;

		/// <summary>
		/// A null exception means the command completed without an error.
		/// </summary>
		internal ExecutedCommandEventArgs(CommandBarControl ctl, Exception ex, Window target)
		{
			this._control = ctl;
			this._exception = ex;
			this._target = target;
		}

		/// <summary>
		/// Indicates the control that was executed.
		/// </summary>
		public CommandBarControl Control { get { return this._control; } }

		/// <summary>
		/// An exception indicates any issues that occurred during the execution of the command.
		/// </summary>
		public Exception Exception { get { return this._exception; } }

		/// <summary>
		/// Targeted window that can be found in <see cref="ExecutingCommandEventArgs.TargetWindow"/>
		/// </summary>
		public Window TargetWindow { get { return this._target; } }
	}

	/// <summary>
	/// Encapsulates the arguments passed with any exception events.
	/// </summary>
	public class ExceptionEventArgs : EventArgs
	{

		internal ExceptionEventArgs(Exception exception)
		{
			this.Exception = exception;
		}

		/// <summary>
		/// Indicates the occurred exception.
		/// </summary>
		public Exception Exception { get; private set; }
	}

	/// <summary>
	/// Encapsulates the arguments passed when the application is about to exit.
	/// </summary>
	public class ExitedEventArgs : EventArgs
	{
		/// <summary>
		/// Tasks added here are collected so the exit can wait on them. List is not thread-safe, so
		/// add tasks on the thread that raised the event.
		/// </summary>
		internal List<Task> ExitTasks = new List<Task>();

		/// <summary>
		/// Adds a task
		/// </summary>
		/// <param name="task">The task to wait on before exit</param>
		public void AddExitTask(Task task)
		{
			ExitTasks.Add(task);
		}
	}

	/// <summary>
	/// Encapsulates the arguments passed when a window has been added/removed from the collection of windows.
	/// </summary>
	public class WindowCollectionChangedEventArgs : EventArgs
	{
		private readonly Window _window;

		internal WindowCollectionChangedEventArgs(Window w)
		{
			this._window = w;
		}

		/// <summary>
		/// Window added/removed
		/// </summary>
		public Window Window { get { return this._window; } }
	}
}
