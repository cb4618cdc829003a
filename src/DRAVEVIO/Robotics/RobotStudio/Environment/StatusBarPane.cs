/*
 * Holds either text or a hosted control for one status bar pane, together with its colours, size
 * settings and per-ribbon-tab visibility. Most setters store the new value and then notify the
 * status bar manager reached through Setup, grouped as text, control, appearance or size changes.
 * Several setters skip the notification when the value is unchanged, while ControlOffset,
 * BackColor, ForeColor and Width notify whenever the new value is accepted. Click and DoubleClick
 * are raised internally, and handler exceptions go to UIEnvironment.RaiseException instead of
 * propagating. Tab visibility falls back to DefaultTabVisibility for any tab without an explicit
 * entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	public class StatusBarPane
	{
		string _text;
		Control _control;
		Color   _backColor;
		Color   _foreColor;
		Point   _controlOffset = new Point(0, 0);
		int     _width = 80;
		/// <summary>
		/// Explicit visibility per tab; a tab missing from this map uses _defaultTabVisibility
		/// instead.
		/// </summary>
		readonly System.Collections.Generic.Dictionary<RibbonTab, bool> _tabVisibility = new System.Collections.Generic.Dictionary<RibbonTab, bool>();
		bool    _autoSize;
		AutoSizeMode _autoSizeMode;
		bool    _showBorder;
		bool    _defaultTabVisibility = true;
		HorizontalAlignment _textAlignment = HorizontalAlignment.Center;

		public StatusBarPane()
		{
		}

		public StatusBarPane(string text)
		{
			_text = text;
		}

		public StatusBarPane(Control control)
		{
			_control = control;
		}

		public bool DefaultTabVisibility
		{
			get => _defaultTabVisibility;
			set
			{
				// Unlike the other setters, no manager notification is sent here, so the new
				// default only shows up when GetTabVisibility is next called.
				if (_defaultTabVisibility != value) {
					_defaultTabVisibility = value;
				}
			}
		}

		public string Text
		{
			get => _text;
			set
			{
				if (_text != value) {
					_text = value;
					// Strings compare by value, so assigning equal text sends no TextChanged.
					ValleTia.EnvironmentAPI.Setup.StatusBarManager.TextChanged(this); }
			}
		}

		public HorizontalAlignment TextAlignment
		{
			get { return _textAlignment; }
			set
			{
				if (_textAlignment != value) {
					_textAlignment = value;
					// Alignment changes are reported as text changes, not appearance changes.
					ValleTia.EnvironmentAPI.Setup.StatusBarManager.TextChanged(this);
				}
			}
		}

		public Control Control
		{
			get => _control;
			set
			{
				if (_control == value) {
					return;
				}
				_control = value;
				ValleTia.EnvironmentAPI.Setup.StatusBarManager.ControlChanged(this);
			}
		}

		public Point ControlOffset
		{
			get => _controlOffset;
			set
			{
				// The offset is always stored, but the manager is told only while a control is
				// hosted.
				_controlOffset = value;
				if (_control != null) {
					ValleTia.EnvironmentAPI.Setup.StatusBarManager.AppearanceChanged(this);
				}
			}
		}

		public Color BackColor
		{
			get => _backColor;
			set
			{
				// Notifies on every assignment, even when the colour is the same.
				_backColor = value;
				ValleTia.EnvironmentAPI.Setup.StatusBarManager.AppearanceChanged(this);
			}
		}

		public Color ForeColor
		{
			get => _foreColor;
			set
			{
				_foreColor = value;
				ValleTia.EnvironmentAPI.Setup.StatusBarManager.AppearanceChanged(this);
			}
		}


		public bool ShowBorder
		{
			get => _showBorder;
			set
			{
				if (_showBorder != value) {
					_showBorder = value;
					ValleTia.EnvironmentAPI.Setup.StatusBarManager.AppearanceChanged(this);
				}
			}
		}

		public int Width
		{
			get { return _width; }
			set
			{
				// Zero or negative widths throw before anything is stored, so _width stays
				// positive from its starting value of 80.
				if (value <= 0) {
					throw new ArgumentException();
				}
				_width = value;
				ValleTia.EnvironmentAPI.Setup.StatusBarManager.SizeChanged(this);
			}
		}

		public bool AutoSize
		{
			get => _autoSize;
			set
			{
				if (_autoSize != value) {
					_autoSize = value;
					ValleTia.EnvironmentAPI.Setup.StatusBarManager.SizeChanged(this);
				}
			}
		}

		public AutoSizeMode AutoSizeMode
		{
			get => _autoSizeMode;
			set
			{
				if (_autoSizeMode != value) {
					_autoSizeMode = value;
					ValleTia.EnvironmentAPI.Setup.StatusBarManager.SizeChanged(this);
				}
			}
		}

		public string ToolTip
		{
			get;
			set;
		}

		[Obsolete("No longer supported")]
		public bool Enabled
		{
			// Always reads true and ignores assignments.
			get { return true; }
			set { }
		}

		public string AccessibleName
		{
			get; set;
		}

		internal void RaiseClick()
		{
			// Nothing happens with no subscribers; if a handler throws, the exception is passed to
			// RaiseException and handlers after it in the invocation list do not run.
			if (Click != null) {
				try {
					Click(this, EventArgs.Empty);
				}
				catch (Exception e) {
					UIEnvironment.RaiseException(e);
				}
			}
		}

		internal void RaiseDoubleClick()
		{
			if (DoubleClick != null) {
				try {
					DoubleClick(this, EventArgs.Empty);
				}
				catch (Exception e) {
					UIEnvironment.RaiseException(e);
				}
			}
		}

		public event EventHandler Click;
		public event EventHandler DoubleClick;

		public void SetTabVisibility(RibbonTab tab, bool visible)
		{
			// Overwrites any earlier setting for the same tab.
			_tabVisibility[tab] = visible;
		}

		public void SetTabVisibility(string tabId, bool visible)
		{
			// An unknown id gives a null tab, which is rejected rather than stored.
			RibbonTab tab = UIEnvironment.RibbonTabs[tabId];
			if (tab == null) {
				throw new ArgumentException("tabId");
			}
			_tabVisibility[tab] = visible;
		}

		public bool GetTabVisibility(RibbonTab tab)
		{
			// A null tab always counts as visible, whatever the default is.
			if (tab == null) {
				return true;
			}

			bool visible = true;
			// Example: with the default false, a tab set to true returns true, and a tab never set
			// returns false.
			if (!_tabVisibility.TryGetValue(tab, out visible)) {
				return _defaultTabVisibility;
			}
			return visible;
		}
	}
}
