using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Represents the method that will handle a display command group event.
	/// </summary>
	/// <param name="sender">The object that triggered the event.</param>
	/// <param name="e">A <see cref="DisplayCommandGroupEventArgs"/> containing information about the event.</param>
	public delegate void DisplayCommandGroupEventHandler(object sender, DisplayCommandGroupEventArgs e);

}
