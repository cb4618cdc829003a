using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// Interface implemented by classes that can be used as options pages for RobotStudio.
	/// </summary>
	public interface IOptionsPage
	{
		/// <summary>
		/// Gets the Id of the options page
		/// </summary>
		string Id { get; }

		/// <summary>
		/// Group caption for this options page
		/// </summary>
		string GroupCaption { get; }

		/// <summary>
		/// Gets the caption of the options page
		/// </summary>
		string Caption { get; }

		/// <summary>
		/// Gets the description of the options page
		/// </summary>
		string Description { get; }

		/// <summary>
		/// Gets the user interface for the options page
		/// </summary>
		Control PageControl { get; }

		/// <summary>
		/// Gets a value indicating if something on the options page has changed because
		/// of user action.
		/// </summary>
		bool Modified { get; }

		/// <summary>
		/// Applies the settings for the option.
		/// </summary>
		void Apply();

		/// <summary>
		/// Resets the settings back to the previous state
		/// </summary>
		void Reset();

		/// <summary>
		/// Sets all options to default values.
		/// </summary>
		void SetDefault();

		/// <summary>
		/// Checks if there is any errors for this options page
		/// </summary>
		bool HasErrors();
	}
}
