using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// The reason the <see cref="Command"/> is executed. 
	/// </summary>
	public enum ExecuteCommandReason
	{
		/// <summary>
		/// Command is activated by a user invoking an environment command.
		/// </summary>
		Activated = 0,
		/// <summary>
		/// Command is activated by the user by invoking a keyboard shortcut.
		/// </summary>
		Shortcut = 1,
		/// <summary>
		/// Command is activated programmatically.
		/// </summary>
		Programmatic = 2,
		/// <summary>
		/// Command is activated when a control takes its first value, such as the first selection of a combo box.
		/// </summary>
		Initialization = 3,
		/// <summary>
		/// Command is activated by a placeholder control, such as a later selection of a combo box.
		/// </summary>
		PlaceholderUI = 4,
	}
}
