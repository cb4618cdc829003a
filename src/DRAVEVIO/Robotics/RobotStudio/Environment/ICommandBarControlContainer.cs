using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Implemented for controls capable of containing other commandbarcontrols
	/// </summary>
	public interface ICommandBarControlContainer
	{
		/// <summary>
		/// Gets the collection of command bar controls of this container
		/// </summary>
		CommandBarControlCollection Controls { get; }
	}
}
