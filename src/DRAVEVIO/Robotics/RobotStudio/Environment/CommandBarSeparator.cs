namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// a command bar separator set a localized borderline to previous element in menu.
	/// </summary>
	public sealed class CommandBarSeparator : CommandBarControl
	{
		/// <summary>
		/// A new command bar separaer.
		/// </summary>
		public CommandBarSeparator() : base("", "") { }
	}
}
