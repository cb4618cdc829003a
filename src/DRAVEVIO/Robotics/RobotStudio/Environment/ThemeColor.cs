using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Special colors that are depending on the current theme.
	/// </summary>
	public enum ThemeColor
	{
		/// <summary>
		/// Dark background color.
		/// </summary>
		BackColorDark = 0,
		/// <summary>
		/// Light background color.
		/// </summary>
		BackColorLight = 1,
		/// <summary>
		/// Medium background color.
		/// </summary>
		BackColorMedium = 2,
		/// <summary>
		/// Background color for tool windows.
		/// </summary>
		BackColorToolControl = 3,
		/// <summary>
		/// Text color for user interface controls.
		/// </summary>
		WindowTextColor = 4,
		/// <summary>
		/// Background color for user interface controls.
		/// </summary>
		WindowBackColor = 5
	}
}
