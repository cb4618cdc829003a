using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI 
{
	/// <summary>
	/// Implemented by the engine that displays the status bar.
	/// </summary>
	public interface IStatusBarManager
	{
		/// <summary>
		/// Called when a pane has been added.
		/// </summary>
		/// <param name="pane">The pane.</param>
		void PaneAdded(StatusBarPane pane);

		/// <summary>
		/// Called when a pane has been removed.
		/// </summary>
		/// <param name="pane">The pane.</param>
		void PaneRemoved(StatusBarPane pane);

		/// <summary>
		/// Called when the text of a pane has changed.
		/// </summary>
		/// <param name="pane">The pane.</param>
		void TextChanged(StatusBarPane pane);

		/// <summary>
		/// Called when the appearance of a pane has changed.
		/// </summary>
		/// <param name="pane">The pane.</param>
		void AppearanceChanged(StatusBarPane pane);

		/// <summary>
		/// Called when the control of a pane has changed.
		/// </summary>
		/// <param name="pane">The pane.</param>
		void ControlChanged(StatusBarPane pane);

		/// <summary>
		/// Called when the size of a pane has changed.
		/// </summary>
		/// <param name="pane">The pane.</param>
		void SizeChanged(StatusBarPane pane);
	}
}
