/*
 * Adds auto-hide, a preferred size and docking commands to the Window base class. Docking, tabbed
 * docking and floating are handed to the window manager reached through Setup, and Docked asks
 * that manager for the current state. PreferredSize clamps the requested size to the hosted
 * control's minimum and maximum sizes before notifying the manager. SetPreferredSizeFromActualSize
 * copies the control's current size without clamping or notification.
 */
using ValleTia.EnvironmentAPI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	public class ToolWindow : Window
	{
		bool _autoHide;
		/// <summary>
		/// Default of 250 by 200 before DpiSupport.Adjust with a factor of 1.
		/// </summary>
		Size _prefSize = DpiSupport.Adjust(new Size(250, 200), 1f);

		public ToolWindow()
		{
		}

		public ToolWindow(object id)
			: base(id)
		{
		}

		public ToolWindow(object id, Control control)
			: base(id, control)
		{
		}

		public ToolWindow(object id, Control control, string caption)
			: base(id, control, caption)
		{
		}

		public bool AutoHide
		{
			get => _autoHide;
			set
			{
				// The manager is notified only when the value actually changes.
				if (_autoHide != value) {
					_autoHide = value;
					ValleTia.EnvironmentAPI.Setup.WindowManager.AutoHideChanged(this);
				}
			}
		}

		public CloseButtonBehavior CloseButtonBehavior
		{
			get;
			set;
		}

		[Obsolete("Use Control.MinimumSize instead")]
		public Size MinimumPreferredSize
		{
			get;
			set;
		}

		[Obsolete("Use Control.MaximumSize instead")]
		public Size MaximumPreferredSize
		{
			get;
			set;
		}

		public Size PreferredSize
		{
			get => _prefSize;
			set
			{
				_prefSize = value;
				// With no hosted control, the requested size is stored unclamped.
				if (Control != null) {
					Size minSize = Control.MinimumSize;
					Size maxSize = Control.MaximumSize;
					if (_prefSize.Width < minSize.Width) {
						_prefSize.Width = minSize.Width;
					}
					// A maximum of 0 in a dimension means no upper limit; with minimum 100x0 and
					// maximum 300x0, a request of 50x500 becomes 100x500.
					if ((maxSize.Width > 0) && (_prefSize.Width > maxSize.Width)) {
						_prefSize.Width = maxSize.Width;
					}
					if (_prefSize.Height < minSize.Height) {
						_prefSize.Height = minSize.Height;
					}
					// Minimums are applied before maximums, so if a minimum exceeds its maximum
					// the maximum wins.
					if ((maxSize.Height > 0) && (_prefSize.Height > maxSize.Height)) {
						_prefSize.Height = maxSize.Height;
					}
				}
				// Notifies on every assignment, even when the clamped size is unchanged.
				ValleTia.EnvironmentAPI.Setup.WindowManager.WindowSizeChanged(this);
			}
		}

		public bool Docked
		{
			get { return ValleTia.EnvironmentAPI.Setup.WindowManager.IsDocked(this); }
		}

		internal void SetPreferredSizeFromActualSize()
		{
			if (Control != null) {
				// Takes the control's current size directly, with no clamping and no manager
				// notification.
				_prefSize = Control.Size;
			}
		}

		public void Dock(DockStyle dockStyle)
		{
			// A null reference window is passed on to the manager unchanged.
			Dock(dockStyle, null);
		}

		public void Dock(DockStyle dockStyle, ToolWindow referenceWindow)
		{
			ValleTia.EnvironmentAPI.Setup.WindowManager.DockWindow(this, dockStyle, referenceWindow);
		}

		public void DockTabbed(ToolWindow referenceWindow)
		{
			ValleTia.EnvironmentAPI.Setup.WindowManager.DockWindowTabbed(this, referenceWindow);
		}

		public void Float()
		{
			ValleTia.EnvironmentAPI.Setup.WindowManager.FloatWindow(this);
		}
	}
}
