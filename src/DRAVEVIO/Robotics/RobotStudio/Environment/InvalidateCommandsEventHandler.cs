using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Represents the method that will handle the <see cref="UIEnvironment.InvalidateCommands"/> event.
	/// </summary>
	public delegate void InvalidateCommandsEventHandler(object sender, EventArgs e);
}
