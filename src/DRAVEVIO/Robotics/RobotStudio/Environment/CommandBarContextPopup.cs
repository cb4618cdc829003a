namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// This implementation of the command bar popup is used by context menus and
	/// provides the capabilty of adding a default command which is executed and pointed
	/// out with the defaultButton attribute
	/// </summary>
	public sealed class CommandBarContextPopup : CommandBarPopup
	{
		/// <summary>
		/// The setter does not notify the manager. The default button is read only when the menu is
		/// used.
		/// </summary>
		private CommandBarButton _defaultButton = null;

		/// <summary>
		/// defaults constructor
		/// </summary>
		internal CommandBarContextPopup() : base(null) { }

		/// <summary>
		/// Returns the default button.
		/// </summary>
		public CommandBarButton DefaultButton
		{
			get
			{
				return this._defaultButton;
			}
			set
			{
				this._defaultButton = value;
			}
		}
	}
}
