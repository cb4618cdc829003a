using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// a command bar header control represents a group label that resides in the ribbon UI.
	/// </summary>
	public class CommandBarHeader : CommandBarControl
	{
		/// <summary>
		/// Defaults to no styles. The manager is notified only when the value actually changes.
		/// </summary>
		private CommandBarHeaderStyles _styles;

		/// <summary>
		/// A new command bar control caption.
		/// </summary>
		/// <param name="caption">caption for control</param>
		public CommandBarHeader(string caption): base(null, caption) { }

		/// <summary>
		/// Specifies if the header is a context tab header [Contextual], whether it is the last header in its category [LastInGroup].
		/// </summary>
		public CommandBarHeaderStyles HeaderStyles
		{
			get { return this._styles; }
			set {
				if (value != this._styles)
				{
					this._styles = value;
					ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
				}
			}
		}
	}
}
