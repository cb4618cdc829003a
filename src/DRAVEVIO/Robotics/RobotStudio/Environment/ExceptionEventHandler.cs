using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// A delegate to exception handling events.
	/// </summary>
	/// <param name="sender">The object that triggered the event.</param>
	/// <param name="e">An <see cref="ExceptionEventArgs"/> containing information about the exception.</param>
	public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);

}
