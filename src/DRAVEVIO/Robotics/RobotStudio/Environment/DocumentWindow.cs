using System;
using System.Drawing;
using ValleTia.EnvironmentAPI;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// A document window contains a control that has direct 
	/// interaction or is a viewer for a certain document type,
	/// typically the modeling windows are contained in a document window.
	/// The document window can also contain an empty control if no
	/// sub control or viewer for the active document is registered.
	/// </summary>
    public class DocumentWindow : Window
    {
        /// <summary>
        /// Rectangle.Empty means no bounds have been recorded.
        /// </summary>
        internal Rectangle Bounds { get; set; } = Rectangle.Empty;
		private DocumentWindowMode _windowMode;
		private bool _locked;
		private string _category;
		private readonly StatusBarPaneCollection _panes = new StatusBarPaneCollection();

		/// <summary>
		/// Constructor of DocumentWindow.
		/// </summary>
        public DocumentWindow() : base() { }
		/// <summary>
		/// Constructor of DocumentWindow.
		/// </summary>
        public DocumentWindow(object id) : base(id) { }
		/// <summary>
		/// Constructor of DocumentWindow.
		/// </summary>
        public DocumentWindow(object id, Control control) : base(id, control) { }
		/// <summary>
		/// Constructor of DocumentWindow.
		/// </summary>
        public DocumentWindow(object id, Control control, string caption) : base(id, control, caption) { }

		/// <summary>
		/// Gets the collection of status bar panes.
		/// </summary>
		public StatusBarPaneCollection StatusBarPanes { get { return this._panes; } }

		/// <summary>
		/// Gets/sets full screen mode. 
		/// This property is maintained for compatibility. Use the WindowMode property instead.
		/// </summary>
		[Obsolete("Use WindowMode instead")]
		public bool FullScreen { get { return false; } set { } }

		/// <summary>
		/// Indicates if the window is maximized.
		/// </summary>
		public bool Maximized
		{
			get
			{
				// The maximized state comes from the window manager, not from the WindowState
				// field below, and the two can differ.
				return ValleTia.EnvironmentAPI.Setup.WindowManager.IsMaximized(this);
			}
		}

		/// <summary>
		/// Gets/sets the screen window mode. 
		/// </summary>
		public DocumentWindowMode WindowMode { get { return this._windowMode; } set { if (this._windowMode != value) { this._windowMode = value; ValleTia.EnvironmentAPI.Setup.WindowManager.WindowModeChanged(this); } } }

		/// <summary>
		/// Gets/sets the window locked status flag.
		/// </summary>
		public bool Locked { get { return this._locked; } set { if (this._locked != value) { this._locked = value; } } }

		/// <summary>
		/// Gets/sets the window category.
		/// </summary>
		public string Category { get { return this._category; } set { if (this._category != value) { this._category = value; } } }

		/// <summary>
		/// Gets the active document window.
		/// </summary>
		public static DocumentWindow ActiveDocumentWindow { get { return ValleTia.EnvironmentAPI.Setup.WindowManager.GetActiveDocumentWindow(); } set { ValleTia.EnvironmentAPI.Setup.WindowManager.ActivateWindow(value, true); } }

		/// <summary>
		/// Maximizes the document window.
		/// </summary>
		public void Maximize()
		{
			// The local state is set before the manager is asked, so the manager reads the new
			// state during Maximize.
			this.WindowState = FormWindowState.Maximized;
			ValleTia.EnvironmentAPI.Setup.WindowManager.Maximize(this);
		}

		/// <summary>
		/// Restores the document window to its previous state.
		/// </summary>
		public void Restore()
		{
			// As in Maximize, the local state is set before the manager call.
			this.WindowState = FormWindowState.Normal;
			ValleTia.EnvironmentAPI.Setup.WindowManager.Restore(this);
		}

		/// <summary>
		/// This event is raised when an new document window is activated
		/// in the system. the active document window can be used to retrieve
		/// the active document page.
		/// </summary>
		public static event EventHandler ActiveDocumentWindowChanged;

		/// <summary>
		/// Exceptions thrown by handlers go to UIEnvironment.RaiseException and are not passed to
		/// the caller. The handlers run after the first failure are skipped.
		/// </summary>
		internal static void RaiseActiveDocumentWindowChanged()
		{
			if (ActiveDocumentWindowChanged != null)
			{
				try
				{
					// The sender is the newly active window as reported by the manager. It can be
					// null.
					ActiveDocumentWindowChanged(ActiveDocumentWindow, new EventArgs());
				}
				catch (Exception ex)
				{
					UIEnvironment.RaiseException(ex);
				}
			}
		}

		/// <summary>
		/// Internal state that is changed only by Maximize and Restore.
		/// </summary>
		internal FormWindowState WindowState { get; set; }
	}
}
