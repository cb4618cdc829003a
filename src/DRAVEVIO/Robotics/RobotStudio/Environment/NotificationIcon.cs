namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Specifies the type of icon shown together with the notification.
	/// </summary>
	public enum NotificationIcon
	{
		/// <summary>
		/// Don't show an icon
		/// </summary>
		None = 0,
		/// <summary>
		/// Displays a blue icon with the standard information notification.
		/// </summary>
		Information = 1,
		/// <summary>
		/// Displays a yellow warning icon.
		/// </summary>
		Warning = 2,
		/// <summary>
		/// Displays a red error icon.
		/// </summary>
		Error = 3,
		/// <summary>
		/// Displays a cloud icon.
		/// </summary>
		Cloud = 4,
		/// <summary>
		/// Displays an update icon.
		/// </summary>
		Update = 5
	}
}
