using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Specifies headers within a command group.
	/// </summary>
	[Flags]
	public enum CommandBarHeaderStyles
	{
		/// <summary>
		/// No header specified
		/// </summary>
		None = 0,
		/// <summary>
		/// Inline multicolumn submenu within a popup menu
		/// </summary>
		Inline = 0x1,
	}
}
