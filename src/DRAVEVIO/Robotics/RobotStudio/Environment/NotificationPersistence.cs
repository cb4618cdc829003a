namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Enum to specify persistence of notifications.
	/// </summary>
	public enum NotificationPersistence
	{
		/// <summary>
		/// Never show the notification again after closing.
		/// </summary>
		None = 0,
		/// <summary>
		/// Use User settings to store if notification shall be persistent
		/// </summary>
		User = 1,
		/// <summary>
		/// Use Machine settings to store if notification shall be persistent
		/// </summary>
		Machine = 2
	}
}
