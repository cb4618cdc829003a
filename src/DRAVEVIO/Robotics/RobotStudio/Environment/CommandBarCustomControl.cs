using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// A command bar control that hosts a custom Windows Forms control.
	/// </summary>
	public class CommandBarCustomControl : CommandBarControl
	{
		/// <summary>
		/// The control is owned by the caller. This class only sizes it and notifies the manager
		/// about it.
		/// </summary>
		private System.Windows.Forms.Control _control = null;
		private bool _enabled = true;

		/// <summary>
		/// Creates a new command bar control.
		/// </summary>
		/// <param name="id">id of new control</param>
		public CommandBarCustomControl(string id) : base(id, id) { }

		/// <summary>
		/// Creates a new command bar control.
		/// </summary>
		/// <param name="id">id of new control</param>
		/// <param name="control">custom control</param>
		public CommandBarCustomControl(string id, System.Windows.Forms.Control control) : base(id, "")
		{
			this.Control = control;
		}

		/// <summary>
		/// Creates a new command bar control.
		/// </summary>
		/// <param name="id">id of new control</param>
		/// <param name="caption">caption for control</param>
		/// <param name="control">custom control</param>
		public CommandBarCustomControl(string id, string caption, System.Windows.Forms.Control control) : base(id, caption)
		{
			this.Control = control;
		}

		/// <summary>
		/// Retrieves a custom control from the master-collection <see cref="UIEnvironment.CommandBarControls"/>.
		/// </summary>
		/// <param name="id">Id of control</param>
		/// <returns>command bar custom control</returns>
		public static new CommandBarCustomControl FromID(string id)
		{
			return UIEnvironment.CommandBarControls[id] as CommandBarCustomControl;
		}

		/// <summary>
		/// Gets/sets user control.
		/// </summary>
		public System.Windows.Forms.Control Control
		{
			get
			{
				return this._control;
			}
			set
			{
				// Assigning the same instance returns early, so the manager is not notified again
				// for it.
				if (this._control == value)
				{
					return;
				}
				this._control = value;
				if (this._control != null)
				{
					// A control of zero width or height would not appear when hosted, so each zero
					// dimension is raised to 16 pixels. For example, 0×30 becomes 16×30.
					if (this._control.Width == 0)
					{
						this._control.Width = 16;
					}
					if (this._control.Height == 0)
					{
						this._control.Height = 16;
					}
					// The hosted control is taken out of the tab order.
					this._control.TabStop = false;
				}
				// No null check is made on the manager here, unlike in the collection class.
				// Setting a control before the manager exists throws.
				ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarCustomControlChanged(this);
			}
		}

		/// <summary>
		/// Gets/sets wheter this command is enabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
				if (this._enabled != value)
				{
					this._enabled = value;
					ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarCustomControlChanged(this);
				}
			}
		}
	}
}
