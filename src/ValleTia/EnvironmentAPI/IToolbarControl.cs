namespace ValleTia.EnvironmentAPI 
{
	/// <summary>
	/// Implemented by controls that can be placed on a toolbar.
	/// </summary>
	public interface IToolbarControl
	{
		/// <summary>
		/// Gets/sets a value that indicates if the background is drawn with a gradient.
		/// </summary>
		bool GradientBackground { get; set; }

		/// <summary>
		/// Gets the preferred width of the control when placed on a toolbar.
		/// </summary>
		int PreferredWidth { get; }

		/// <summary>
		/// Gets/sets a value that indicates if the toolbar should be horizontal
		/// </summary>
		bool Horizontal { get; set; }
	}
}
