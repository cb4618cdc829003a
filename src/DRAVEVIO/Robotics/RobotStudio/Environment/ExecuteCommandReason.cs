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
	}
}
