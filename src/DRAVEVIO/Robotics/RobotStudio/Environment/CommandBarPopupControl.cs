using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// A pop-up control within a virtual command bar. The command bar will display a
	/// pop-up button with this control dropping down.
	/// </summary>
	[Obsolete()]
	public class CommandBarPopupControl: CommandBarControl
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandBarPopupControl"/> class,
		/// specifying the id only.
		/// </summary>
		/// <param name="id">A reference id for the control</param>
		public CommandBarPopupControl(string id)
			: this(id, id)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandBarPopupControl"/> class,
		/// specifying the id and caption.
		/// </summary>
		/// <param name="id">A reference id for the control</param>
		/// <param name="caption">The display text for the control</param>
		public CommandBarPopupControl(string id, string caption)
			: base(id, caption)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandBarPopupControl"/> class,
		/// specifying the id, caption and control.
		/// </summary>
		/// <param name="id">A reference id for the control</param>
		/// <param name="caption">The display text for the control</param>
		/// <param name="control">The Control displayed in the pop-up</param>
		public CommandBarPopupControl(string id, string caption, Control control)
			: base(id, caption)
		{
			// The control is stored as given; a null here leaves the pop-up with nothing to drop
			// down until Control is set.
			_control = control;
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Gets or sets the <see cref="Control"/> that is displayed.
		/// </summary>
		public Control Control
		{
			// Returns the instance last assigned, or null when none was given.
			get
			{
				return _control;
			}
			set
			{
				// Assigning the same instance again returns early, so repeated sets of one control
				// are no-ops.
				if (_control == value)
					return;
				_control = value;
			}
		}

		#endregion


		#region Private fields
		/// <summary>
		/// Null unless supplied by the three-argument constructor or the Control setter.
		/// </summary>
		private Control _control;
		#endregion
	}
}
