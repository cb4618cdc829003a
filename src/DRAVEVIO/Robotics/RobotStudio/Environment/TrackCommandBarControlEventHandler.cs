using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Represents the method that will handle the <see cref="Command.OnTrackControl"/> event.
	/// </summary>
	/// <param name="sender">The object that triggered the event.</param>
	/// <param name="e">A <see cref="TrackCommandBarControlEventArgs"/> containing information about the event.</param>
	public delegate void TrackCommandBarControlEventHandler(object sender, TrackCommandBarControlEventArgs e);
}
