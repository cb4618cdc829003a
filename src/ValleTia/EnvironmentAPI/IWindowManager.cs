using DRAVEVIO.Robotics.RobotStudio.Environment;
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
namespace ValleTia.EnvironmentAPI 
{
	/// <summary>
	/// Interface for both docking engines
	/// </summary>
	public interface IWindowManager
	{
		/// <summary>
		/// Get the main form of the application.
		/// If there is no main form; this method (and any other method that might need 
		/// to use an owner form) should return the foreground form (<see cref="GetActiveWindow"/>).
		/// </summary>
		/// <returns>The main form of the application, or null if the application is shutting down.</returns>
		Form GetMainForm();

		/// <summary>
		/// Called when a window has been added.
		/// </summary>
		/// <param name="wnd">The added window.</param>
		/// <param name="dockStyle">Where the window is docked.</param>
		/// <param name="refWindow">The window to dock relative to.</param>
		/// <param name="tab">True to dock as a tab.</param>
		void WindowAdded(Window wnd, DockStyle dockStyle, Window refWindow, bool tab);
		/// <summary>
		/// Called when a window has been removed.
		/// </summary>
		/// <param name="wnd">The removed window.</param>
		void WindowRemoved(Window wnd);
		/// <summary>
		/// Called when the caption of a window has changed.
		/// </summary>
		/// <param name="wnd">The window.</param>
		void CaptionChanged(Window wnd);

		/// <summary>
		/// Called when the control of a window has changed.
		/// </summary>
		/// <param name="wnd">The window.</param>
		/// <param name="prevControl">The previous control.</param>
		void ControlChanged(Window wnd, Control prevControl);
		/// <summary>
		/// Called when the visibility of a window has changed.
		/// </summary>
		/// <param name="wnd">The window.</param>
		void VisibleChanged(Window wnd);
		/// <summary>
		/// Called when the auto hide state of a tool window has changed.
		/// </summary>
		/// <param name="wnd">The tool window.</param>
		void AutoHideChanged(ToolWindow wnd);
		/// <summary>
		/// Called when the tooltip of a window has changed.
		/// </summary>
		/// <param name="wnd">The window.</param>
		void ToolTipChanged(Window wnd);
		/// <summary>
		/// Docks a tool window.
		/// </summary>
		/// <param name="wnd">The tool window.</param>
		/// <param name="dockStyle">Where to dock.</param>
		/// <param name="referenceWindow">The window to dock relative to.</param>
		void DockWindow(ToolWindow wnd, DockStyle dockStyle, ToolWindow referenceWindow);
		/// <summary>
		/// Docks a tool window as a tab of another window.
		/// </summary>
		/// <param name="wnd">The tool window.</param>
		/// <param name="referenceWindow">The window to dock with.</param>
		void DockWindowTabbed(ToolWindow wnd, ToolWindow referenceWindow);
		/// <summary>
		/// Makes a tool window floating.
		/// </summary>
		/// <param name="wnd">The tool window.</param>
		void FloatWindow(ToolWindow wnd);
		/// <summary>
		/// Gets a value that indicates if the window is the active tab.
		/// </summary>
		/// <param name="wnd">The window.</param>
		bool IsActiveTab(Window wnd);
		
		/// <summary>
		/// Gets a value that indicates if the tool window is docked.
		/// </summary>
		/// <param name="wnd">The tool window.</param>
		bool IsDocked(ToolWindow wnd);
		/// <summary>
		/// Gets the dock group of the tool window.
		/// </summary>
		/// <param name="wnd">The tool window.</param>
		object GetDockGroup(ToolWindow wnd);
		/// <summary>
		/// Activates a window.
		/// </summary>
		/// <param name="wnd">The window.</param>
		/// <param name="focus">True to give the window focus.</param>
		void ActivateWindow(Window wnd, bool focus);
		/// <summary>
		/// Called when the size of a tool window has changed.
		/// </summary>
		/// <param name="wnd">The tool window.</param>
		void WindowSizeChanged(ToolWindow wnd);
		/// <summary>
		/// Gets the active window.
		/// </summary>
		Window GetActiveWindow();
		/// <summary>
		/// Gets the active document window.
		/// </summary>
		DocumentWindow GetActiveDocumentWindow();

		/// <summary>
		/// Updates the user interface.
		/// </summary>
		void UpdateUI();

		/// <summary>
		/// Saves the current window configuration, but only for docked tool windows
		/// </summary>
		/// <param name="writer">Output to the configuration file</param>
		/// <remarks>
		/// This method is not used by RobotStudio, but it is used by other applications to save
		/// the window configuration
		/// </remarks>
		void SaveDockedWindowsConfiguration(TextWriter writer);

		/// <summary>
		/// Loads the window configuration
		/// </summary>
		/// <param name="reader">A <see cref="TextReader"/> that can read the window configuration file.</param>
		/// <param name="windowIDs">A list of window identifications to load</param>
		void LoadWindowConfiguration(TextReader reader, List<string> windowIDs);
		/// <summary>
		/// Saves the window configuration.
		/// </summary>
		/// <param name="writer">Output to the configuration file</param>
		void SaveWindowConfiguration(TextWriter writer);

		/// <summary>
		/// Displays an alert message. 
		/// </summary>
		/// <param name="id">Identity of the message object.</param>
		/// <param name="image">An image that will be displayed before the message. Will look best if making it of size 20x20 pixels.</param>
		/// <param name="text">The first line of the message box</param>
		/// <param name="menuPopup">Hyperlinks</param>
		/// <param name="helpId">Help Id that is displayed above the message box</param>
		/// <param name="associatedWindow">If supplied, the alert is displayed within this documentwindow. Otherwise it uses RSMainForm as parent</param>
		/// <param name="control">A control that should be used instead of the default message control. The default control is of CHMessageBoxUI</param>
		void ShowNotificationArea(string id, Image image, string text, CommandBarPopup menuPopup, string helpId, DocumentWindow associatedWindow, Control control);

		/// <summary>
		/// Hides an alert message.
		/// </summary>
		/// <param name="id">Identity of the message object.</param>
		void HideNotificationArea(string id);

		/// <summary>
		/// Gets the help Id of the active notification.
		/// </summary>
		string GetActiveNotificatioHelpId();

		/// <summary>
		/// Called when the theme of RobotStudio has changed
		/// </summary>
		void ThemeChanged();

		/// <summary>
		/// Called when a document window has displayed / hidden in relationship to the RobotStudio main window.
		/// </summary>
		/// <param name="wnd"></param>
		void WindowModeChanged(DocumentWindow wnd);

		/// <summary>
		/// Opens the options dialog at the specified page.
		/// </summary>
		/// <param name="pageID">The id of the options page.</param>
		void LaunchOptionsPage(string pageID);

		/// <summary>
		/// Checks if the underlying object has changed and fires ActiveWindowChanged event.
		/// </summary>
		void UpdateActiveWindow();

		/// <summary>
		/// Gets the main window handle for the application
		/// </summary>
		IntPtr GetMainWindowHandle();

		/// <summary>
		/// Gets the window instance from the associated control.
		/// Returns null if the control is not associated with a window
		/// </summary>
		Window FromControl(Control ctrl);

		/// <summary>
		/// Checks if the specified <see cref="DocumentWindow"/> is maximized
		/// </summary>
		bool IsMaximized(DocumentWindow documentWindow);

		/// <summary>
		/// Maximizes a <see cref="DocumentWindow"/> if it is not maximized
		/// </summary>
		void Maximize(DocumentWindow documentWindow);

		/// <summary>
		/// Restore a <see cref="DocumentWindow"/> if it is maximized
		/// </summary>
		void Restore(DocumentWindow documentWindow);

		/// <summary>
		/// Bitmap icon to be displayed in menu at top right hand corner.
		/// Set to null if no icon shall be displayed.
		/// </summary>
		Bitmap CaptionImage { get; set; }

		/// <summary>
		/// Tooltip for icon bitmap at top right hand corner.
		/// </summary>
		string CaptionImageToolTipText { get; set; }
	}
}
