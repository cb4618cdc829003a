using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Represents the method that will handle the execution events of a command group.
	/// </summary>
	/// <param name="sender">The object that triggered the event.</param>
	/// <param name="e">A <see cref="CommandGroupExecuteCommandEventArgs"/> containing information about the event.</param>
	public delegate void CommandGroupExecuteCommandEventHandler(object sender, CommandGroupExecuteCommandEventArgs e);
}
