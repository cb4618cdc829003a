using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Specifies where the text shall be positioned in a gallery item.
	/// </summary>
	public enum GalleryTextPosition
	{
		/// <summary>
		/// No text
		/// </summary>
		NoText = 0,
		/// <summary>
		/// Text appears below the image
		/// </summary>
		Below = 1,
		/// <summary>
		/// Text appears on the right side of the image
		/// </summary>
		Right = 2
	}
}
