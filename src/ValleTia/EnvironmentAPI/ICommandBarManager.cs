using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.Drawing;
using System.Windows.Forms;

namespace ValleTia.EnvironmentAPI 
{
	/// <summary>
	/// Implemented by the engine that displays command bars.
	/// </summary>
	public interface ICommandBarManager
	{
		/// <summary>
		/// Called when a command bar has changed.
		/// </summary>
		/// <param name="cmdBar">The changed command bar.</param>
		void CommandBarChanged(CommandBar cmdBar);

		/// <summary>
		/// Called when a command bar control has changed.
		/// </summary>
		/// <param name="ctl">The changed control.</param>
		void CommandBarControlChanged(CommandBarControl ctl);

		/// <summary>
		/// Called when a command bar control has been removed.
		/// </summary>
		/// <param name="ctl">The removed control.</param>
		void CommandBarControlRemoved(CommandBarControl ctl);

		/// <summary>
		/// Called when the image of a command bar control has changed.
		/// </summary>
		/// <param name="ctl">The changed control.</param>
		void CommandBarControlImageChanged(CommandBarControl ctl);

		/// <summary>
		/// Creates a stand-alone toolbar for the command bar.
		/// </summary>
		/// <param name="cmdBar">The command bar to display.</param>
		Control CreateStandAloneToolBar(CommandBar cmdBar);

		/// <summary>
		/// Called when menu is about to be displayed
		/// </summary>
		/// <param name="popup">The popup to display</param>
		/// <param name="x">x position on screen</param>
		/// <param name="y">y position on screen</param>
		void ShowCommandBarPopup(CommandBarPopup popup, int x, int y);

		/// <summary>
		/// Called when a custom command bar control has changed.
		/// </summary>
		/// <param name="customCtl">The changed custom control.</param>
		void CommandBarCustomControlChanged(CommandBarCustomControl customCtl);

		/// <summary>
		/// Called when the ribbon tabs have changed.
		/// </summary>
		void RibbonTabsChanged();

		/// <summary>
		/// Called when the ribbon has been minimized or restored.
		/// </summary>
		void RibbonMinimizedChanged();

		/// <summary>
		/// Called when backstage menu is shown or hidden
		/// </summary>
		void BackstageVisibleChanged();

		/// <summary>
		/// Gets a value that indicates if a popup is visible.
		/// </summary>
		bool IsPopupVisible();

		/// <summary>
		/// Attempts to simulate a click on the specified command bar control.
		/// </summary>
		/// <param name="control"></param>
		void SimulateClick(CommandBarControl control);

		/// <summary>
		/// Called when the visibility of the context tab groups has changed
		/// </summary>
		void VisibleContextTabGroupsChanged();

		/// <summary>
		/// Called when the parent of command bar controls has changed.
		/// </summary>
		/// <param name="p">The container.</param>
		void CommandBarControlParentChanged(ICommandBarControlContainer p);

		/// <summary>
		/// Determines if the undoable commands should be disabled
		/// </summary>
		bool UndoableCommandsDisabled { get; }

		/// <summary>
		/// Gets the screen rectangle for the current control, where control seams to be visible
		/// </summary>
		bool GetControlRect(CommandBar cmdBar, CommandBarControl ctrl, bool logicalCoords, out Rectangle rect);
	}

	/// <summary>
	/// Interface used to get a CommandBarControl at a specific point.
	/// </summary>
	public interface IControlContainer
	{
		/// <summary>
		/// Gets the command bar control at the specified point.
		/// </summary>
		/// <param name="p">The point.</param>
		CommandBarControl GetControlAt(Point p);
	}
}
