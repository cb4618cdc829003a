using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Determines the mode of a DocumentWindow
	/// </summary>
	public enum DocumentWindowMode
	{
		/// <summary>
		/// Displayed with docked tabs.
		/// </summary>
		Docked = 0,
		/// <summary>
		/// Displayed in a floating window.
		/// </summary>
		Floating = 1,
	}
}
