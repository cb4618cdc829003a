/*
 * Wraps a stand-alone toolbar in a WinForms control. The constructor makes a new CommandBar with a
 * numbered name, asks the command bar manager to build a toolbar control for it, docks that
 * control to fill this one and keeps it as IToolbarControl. GradientBackground, PreferredWidth and
 * Horizontal pass straight through to that toolbar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	[ToolboxItem(true)]
	[DesignTimeVisible(true)]
	public class ToolBarControl : Control
	{
		readonly CommandBar _commandBar;
		readonly IToolbarControl _toolBar;

		/// <summary>
		/// Shared by all instances; the first toolbar is named ToolStrip_1, the next ToolStrip_2,
		/// and so on.
		/// </summary>
		static int _nextId = 1;

		public ToolBarControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			BackColor = Color.Transparent;

			// Invariant culture keeps the number in the name free of culture-specific formatting.
			_commandBar = new CommandBar("ToolStrip_" + _nextId.ToString(CultureInfo.InvariantCulture));
			_nextId++;
			// With no command bar manager, no child toolbar is added and _toolBar stays null.
			if (ValleTia.EnvironmentAPI.Setup.CommandBarManager != null) {
				Control toolStrip = ValleTia.EnvironmentAPI.Setup.CommandBarManager.CreateStandAloneToolBar(_commandBar);
				// Fill docking makes the toolbar resize along with this control.
				toolStrip.Dock = DockStyle.Fill;
				Controls.Add(toolStrip);
				// Becomes null if the returned control does not implement IToolbarControl.
				_toolBar = toolStrip as IToolbarControl;
			}
		}

		public CommandBar CommandBar
		{
			get { return _commandBar; }
		}

		public bool GradientBackground
		{
			get => _toolBar.GradientBackground;
			set => _toolBar.GradientBackground = value;
		}

		public int PreferredWidth
		{
			get { return _toolBar.PreferredWidth; }
		}

		public bool Horizontal
		{
			get => _toolBar.Horizontal;
			set => _toolBar.Horizontal = value;
		}
	}
}
