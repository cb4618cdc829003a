using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Determines if the <see cref="CommandBarPopup.Enabled"/> property is ignored or not.
	/// </summary>
	public enum CommandBarPopupEnableMode
	{
		/// <summary>
		/// Ignore the <see cref="CommandBarPopup.Enabled"/> property and use the default method
		/// to determine of the popup should be enabled.
		/// </summary>
		Dynamic = 0,
		/// <summary>
		/// Force the popup to be enabled
		/// </summary>
		Enabled = 1,
		/// <summary>
		/// Force the popup to be disabled.
		/// </summary>
		Disabled = 2
	}
}
