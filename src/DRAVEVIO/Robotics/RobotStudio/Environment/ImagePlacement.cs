using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Specifies where the image that shows on popups shall be placed.
	/// </summary>
	public enum ImagePlacement
	{
		/// <summary>
		/// The image shall be placed before any text that is shown.
		/// </summary>
		BeforeText = 0,
		/// <summary>
		/// The image shall be placed after any text that is shown.
		/// </summary>
		AfterText = 1
	}
}
