using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Represents the method that will handle the <see cref="Command.OnUpdateCommandUI"/> event.
	/// </summary>
	/// <param name="sender">The object that triggered the event.</param>
	/// <param name="e">A <see cref="UpdateCommandUIEventArgs"/> containing information about the event.</param>
	public delegate void UpdateCommandUIEventHandler(object sender, UpdateCommandUIEventArgs e);
}
