using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Represents the method that will handle a <see cref="Command.OnExecute"/> event.
	/// </summary>
	public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);
}
