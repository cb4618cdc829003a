using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Interface implemented by controls that has a zoom level
	/// </summary>
	public interface IZoomableWindow
	{
		/// <summary>
		/// Gets/sets the zoom level of the control
		/// </summary>
		double ZoomLevel { get; set; }
	}
	}
