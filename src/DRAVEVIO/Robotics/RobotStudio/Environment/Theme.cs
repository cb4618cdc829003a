using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Specifies the user interface theme
	/// </summary>
	public enum Theme
	{
		/// <summary>
		/// Blue theme.
		/// </summary>
		Blue = 0,
		/// <summary>
		/// Obsolete theme, not used.
		/// </summary>
		[Obsolete("Use Gray instead")]
		Black = 1,
		/// <summary>
		/// Silver theme.
		/// </summary>
		Silver = 2,
		/// <summary>
		/// Gray theme
		/// </summary>
		Gray = 3,
		/// <summary>
		/// Dark theme.
		/// </summary>
		Dark = 4,

	}
	}
