using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment 
{
	/// <summary>
	/// Specifies the visibility of the close button on document tabs.
	/// </summary>
	public enum CloseButtonBehavior
	{
		/// <summary>
		/// Hides the document window when the close button is clicked.
		/// </summary>
		Hide = 0,
		/// <summary>
		/// Closes the document window with the close button is clicked.
		/// </summary>
		Close = 1
	}

	/// <summary>
	/// Base class for tool windows and document windows.
	/// </summary>
	/// <see cref="ToolWindow"/>
	/// <see cref="DocumentWindow"/>
	public abstract class Window : IDisposable
	{
		#region MEMBERS

		string _caption;
		bool _visible = true;
		bool _visibleLocked;
		CommandBarPopup _menuPopup = new CommandBarPopup(null);
		readonly Dictionary<RibbonTab, bool> _tabVisibility = new Dictionary<RibbonTab, bool>();
		bool _defaultTabVisibility = true;
		Control _control;
		string _toolTip;
		readonly object _id;
		bool _isClosing;
		bool _alternateTabColor;

		#endregion

		#region CONSTRUCTOR

		internal Window()
		{
			// Going through the Control setter notifies the window manager and raises
			// ControlChanged from within the constructor, unlike the overloads that assign the
			// field directly.
			this.Control = new Control();
			this.Control.Size = new Size(200, 200);
		}
		internal Window(object id)
		{
			_id = id;
			this.Control = new Control();
			this.Control.Size = new Size(200, 200);
		}

		internal Window(object id, Control control)
		{
			if(control == null)
				throw new ArgumentNullException("control");
			
			_control = control;
			
			_id = id;
		}

		internal Window(object id, Control control, string caption)
		{
			if(control == null)
				throw new ArgumentNullException("control");

			_caption = caption;
			_control = control;

			_id = id;
		}

		internal static void RaiseActiveWindowChanged()
		{
			if (ActiveWindowChanged != null)
			{
				try
				{
					// A handler exception is passed to UIEnvironment.RaiseException so it does not
					// reach the code that changed the active window.
					ActiveWindowChanged(ActiveWindow, new EventArgs());
				}
				catch (Exception ex)
				{
					UIEnvironment.RaiseException(ex);
				}
			}
		}

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Get the current active window, or null if there is no active window.
		/// </summary>
		public static Window ActiveWindow
		{
			get
			{
				return Setup.WindowManager.GetActiveWindow();
			}
			set
			{
				Setup.WindowManager.ActivateWindow(value, true);
			}
		}

		/// <summary>
		/// Gets the identity of the window. The identity is provided when the window is created,
		/// and cannot be changed. An identity may have to be unique for certain implementations.
		/// </summary>
		public object Id { get { return _id; } }

		/// <summary>
		/// Gets a help Id for the window.
		/// </summary>
		public virtual string HelpId
		{
			get
			{
				// Only a string Id gives a help Id; any other Id type gives null.
				return _id as string;
			}
		}

		/// <summary>
		/// Custom object for storing additional user data
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// Gets/sets the caption of the window.
		/// </summary>
		public string Caption
		{
			// Never returns null; an unset or null caption reads as an empty string.
			get { return _caption == null ? "" : _caption; }
			set
			{
				_caption = value;
				Setup.WindowManager.CaptionChanged(this);
			}
		}

		/// <summary>
		/// Gets/sets the user interface of the window.
		/// </summary>
		public Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				if(value == null)
					throw new ArgumentNullException();

				// The previous control is passed on so the window manager can swap it for the new
				// one; the old control is not disposed here.
				var prevControl = _control;
				_control = value;
				Setup.WindowManager.ControlChanged(this, prevControl);
				if (ControlChanged != null)
					ControlChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets/sets the visibility state of the window.
		/// </summary>
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				// Computed before the field changes; the event is raised only on a real change,
				// while the window manager is told on every set, even when the value is the same.
				bool visibleChanged = _visible != value && VisibleChanged != null;

				_visible = value;
				Setup.WindowManager.VisibleChanged(this);

				if (visibleChanged)
				{
					VisibleChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// If called, the window will always be displayed when the UIEnvironment.VisibilityMode is
		/// VisibilityMode.Default
		/// </summary>
		public bool VisibleLocked
		{
			get
			{
				return _visibleLocked;
			}
			set
			{
				_visibleLocked = value;
			}
		}

		/// <summary>
		/// Gets/sets the visibiliy of the window on tabs that has not specifically set the visibility 
		/// using SetTabVisibility. Default value is true.
		/// </summary>
		public bool DefaultTabVisibility
		{
			get
			{
				return _defaultTabVisibility;
			}
			set
			{
				_defaultTabVisibility = value;
				Setup.WindowManager.VisibleChanged(this);
			}
		}

		/// <summary>
		/// Gets/sets the tooltip of the window. If null, the caption will be displayed
		/// as tooltip instead.
		/// </summary>
		public string ToolTip
		{
			get
			{
				return _toolTip;
			}
			set
			{
				_toolTip = value;
				Setup.WindowManager.ToolTipChanged(this);
			}
		}

		/// <summary>
		/// Gets/sets the icon of the window. Default value is null, in which
		/// case an empty icon will be used.
		/// </summary>
		[Obsolete("No longer used")]
		public Icon Icon
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets the popup menu for this window.
		/// </summary>
		public CommandBarPopup Menu
		{
			get
			{
				return _menuPopup;
			}
		}

		/// <summary>
		/// Gets/sets if the tab color of the window should be different from the background.
		/// </summary>
		public bool AlternateTabColor
		{
			get
			{
				return _alternateTabColor;
			}
			set
			{
				if (_alternateTabColor != value)
				{
					_alternateTabColor = value;
					// The tab color is shown with the caption, so the caption notification is
					// reused to redraw it; nothing is sent when the value does not change.
					Setup.WindowManager.CaptionChanged(this);
				}
			}
		}

		/// <summary>
		/// Gets/sets a value that indicates whether the window is the active window. 
		/// If this is a floating window, this property cannot be set. This property cannot be set to false.
		/// Setting this property to true is the same as calling Activate.
		/// </summary>
		public bool ActiveTab
		{
			get
			{
				return Setup.WindowManager.IsActiveTab(this);
			}
			set
			{
				// Only activation is supported; there is no way to deactivate a window through
				// this property.
				if(value == false)
					throw new ArgumentException();

				// Unlike setting ActiveWindow, this activates without giving the window focus.
				Setup.WindowManager.ActivateWindow(this, false);
			}
		}

		internal DateTime LastActivated { get; set; }
		#endregion

		#region EVENTS

		/// <summary>
		/// Raised when the active window has changed.
		/// </summary>
		public static event EventHandler ActiveWindowChanged;

		/// <summary>
		/// Occurs before the window is closed.
		/// </summary>
		public event CancelEventHandler Closing;

		/// <summary>
		/// Occurs after the window has been closed.
		/// </summary>
		public event System.EventHandler Closed;

		/// <summary>
		/// Occurs when the visibility state of the window has changed.
		/// </summary>
		public event System.EventHandler VisibleChanged;

		/// <summary>
		/// Occurs when Control has changed.
		/// </summary>
		public event EventHandler ControlChanged;

		#endregion

		#region METHODS

		/// <summary>
		/// Closes the window. The window will be removed from the Environment
		/// and finally disposed.
		/// </summary>
		/// <returns>False if closing was cancelled, otherwise true.</returns>
		public bool Close()
		{
			// Re-entrancy guard: a Closing or Closed handler that calls Close again gets true
			// without raising the events a second time or disposing twice.
			if(_isClosing)
				return true;

			_isClosing = true;
			var eventArgs = new CancelEventArgs();
			if(Closing != null)
				Closing(this, eventArgs);
			// A cancelled close clears the guard so a later Close can run the full sequence again;
			// nothing has been removed or disposed at this point.
			if(eventArgs.Cancel)
			{
				_isClosing = false;
				return false;
			}

			// Removal and the closed notification come before the Closed event, so handlers see
			// the window already gone from UIEnvironment.Windows.
			UIEnvironment.Windows.Remove(this);
			UIEnvironment.OnWindowClosed(this);
			
			if(Closed != null) 
				Closed(this, EventArgs.Empty);

			// Command bar controls drop their subscriptions to this window so they hold no
			// reference to it after close.
			foreach(CommandBarControl control in UIEnvironment.CommandBarControls)
				control.RemoveWindowSubscription(this);
			
			// A failure in disposal is reported instead of thrown, so Close still clears the
			// control and returns true.
			try
			{
				Dispose();
			}
			catch(Exception ex)
			{
				UIEnvironmentInternal.RaiseException(ex);
			}
			// Cleared after Dispose, which disposes the control through this field; afterwards
			// Control returns null and IsVisible is false.
			_control = null;
			return true;
		}

		/// <summary>
		/// Decides if this window should be visible or not for the specified tab
		/// </summary>
		/// <param name="tab">The RibbonTab</param>
		/// <param name="visible">Visibility value.</param>
		public void SetTabVisibility(RibbonTab tab, bool visible)
		{
			// Setting the same tab again overwrites the earlier value.
			_tabVisibility[tab] = visible;
			Setup.WindowManager.VisibleChanged(this);
		}

		/// <summary>
		/// Decides if this window should be visible or not for the specified tab
		/// </summary>
		/// <param name="tabId">The id of the RibbonTab</param>
		/// <param name="visible">Visibility value.</param>
		public void SetTabVisibility(string tabId, bool visible)
		{
			// Looks at normal ribbon tabs first, then every contextual group, taking the first tab
			// whose Id matches.
			var tab = UIEnvironment.RibbonTabs[tabId];
			if (tab == null)
			{
				tab = UIEnvironment.RibbonContextualTabs.SelectMany(g => g.RibbonTabs).FirstOrDefault(t => t.Id == tabId);
			}

			if(tab == null)
				throw new ArgumentException("tabId");

			_tabVisibility[tab] = visible;
			Setup.WindowManager.VisibleChanged(this);
		}

		/// <summary>
		/// Gets a value that indicates if this window should be visible on the supplied tab.
		/// </summary>
		/// <param name="tab">The RibbonTab</param>
		/// <remarks>
		/// If <paramref name="tab"/> is a tab of the contextual tab group for <see cref="UIEnvironment.RibbonSelectionType"/>,
		/// the visibility of the active non-contextual tab is used instead.
		/// </remarks>
		public bool GetTabVisibility(RibbonTab tab)
		{
			if(tab == null)
				return true;
			
			// Tabs of the contextual group for the current selection type share the visibility of
			// the active non-contextual tab, so a window keeps its state when such a tab appears.
			var selectionGroup = RibbonContextTabGroup.FromSelectionType(UIEnvironment.RibbonSelectionType);
			if(selectionGroup != null && selectionGroup.RibbonTabs.Contains(tab))
				tab = UIEnvironment.ActiveNonContextualRibbonTab;
			
			var visible = true;
			// A tab never set through SetTabVisibility falls back to DefaultTabVisibility; a null
			// tab always counts as visible.
			if(!_tabVisibility.TryGetValue(tab, out visible))
				return _defaultTabVisibility;

			return visible;
		}

		/// <summary>
		/// Gets a value that indicates if this window is displayed on the user interface.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return Control?.Parent != null;
			}
		}

		#endregion
		#region DISPOSABLE IMPLEMENTATION

		/// <summary>
		/// Disposes the window and its control.
		/// </summary>
		public void Dispose()
		{
			// Finalization is suppressed before the derived cleanup runs, and the control is
			// disposed only after Dispose(bool) has returned.
			GC.SuppressFinalize(this);
			Dispose(true);

			if(_control != null)
				_control.Dispose();
		}

		/// <summary>
		/// Override to release resources held by derived windows.
		/// </summary>
		/// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion
	}
}
