using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Represents the method that will handle a <see cref="Command.OnEndExecute"/> event.
	/// </summary>
	public delegate void ExecutedCommandEventHandler(object sender, ExecutedCommandEventArgs e);

}
