using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DRAVEVIO.Robotics.RobotStudio.Environment {
	public class WindowCollection : IEnumerable, ICollection, IEnumerable<Window> {
		private List<Window> _windows = new List<Window>();
		/// <summary>
		/// Only windows with a non-null Id are in this map, so lookup by id never finds a window
		/// without one. Add and Remove keep it in step with _windows.
		/// </summary>
		private Dictionary<object, Window> _idToWindow = new Dictionary<object, Window>();

		internal WindowCollection() { }

		/// <summary>
		/// gets window of the specified type
		/// </summary>
		/// <returns>window of specified type or null if no such type was found</returns>
		public Window this[Type windowType] {
			get {
				foreach (Window window in _windows) {
					// The type must match exactly, so subclasses are not found, unlike
					// FindWindows<T>. A null type returns null.
					if(window.GetType() == windowType)
						return window;
				}
				return null;
			}
		}

		/// <summary>
		/// gets window at specified index
		/// </summary>
		/// <returns>window at specified index</returns>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public Window this[int index] {
			get {
				return _windows[index];
			}
		}	

		/// <summary>
		/// gets window which has the specified control
		/// </summary>
		public Window this[System.Windows.Forms.Control control] {
			get {	
				if (control == null)
					throw new ArgumentNullException();
				foreach(Window window in _windows) {
					if(window.Control == control)
						return window;
				}
				return null;
			}
		}
	
		/// <summary>
		/// gets window wihch has the specified id
		/// </summary>
		/// <param name="id">id of Window</param>
		/// <returns>returns window with specified id or null if there was no window with such id</returns>
		/// <exception cref="ArgumentNullException">Thrown when id is null</exception>
		public Window this[object id] {
			// An int, Type or Control argument binds to the more specific indexers above, so an id
			// of one of those types must be passed typed as object to reach this lookup.
			get {	
				if (id == null)
					throw new ArgumentNullException();

				Window window = null;
				// On a miss, TryGetValue leaves window null.
				_idToWindow.TryGetValue(id, out window);
				return window;
			}
		}

		#region Add methods

		/// <summary>
		/// Adds a window to the collection. The window must have a control that is not null. 
		/// The window must also have a unique id.
		/// </summary>
		public void Add(Window window) {
			InternalAdd(window, System.Windows.Forms.DockStyle.None, null, false);
		}

		/// <summary>
		/// Adds a ToolWindow as a docked window on the specified side.
		/// </summary>
		public void AddDocked(ToolWindow window, System.Windows.Forms.DockStyle dockStyle) {
			InternalAdd(window, dockStyle, null, false);
		}

		/// <summary>
		/// Adds a ToolWindow as a docked window on the specified side of another ToolWindow/
		/// </summary>
		/// <param name="referenceWindow">tool window on top which the new window will be placed on the specified side</param>
		public void AddDocked(ToolWindow window, System.Windows.Forms.DockStyle dockStyle, ToolWindow referenceWindow) {
			InternalAdd(window, dockStyle, referenceWindow, false);
		}

		/// <summary>
		/// Adds a ToolWindow as a docked window on the specified side, it will be added as a tab for an existing window if these window
		/// together with the new window would take up too much space. 
		/// 
		/// Example: if there is a ToolWindow wich is docked Left and the new window is also to be docked Left
		/// then they will be shown on top of each other (because they together would take up too much space) and to save space
		/// these two windows will be docked as tabs, which means they will not be shown at the same time. Instead you must selected
		/// which one you want to view by clicking on the tab. 
		/// </summary>
		public void AddDockedOrTabbed(ToolWindow window, System.Windows.Forms.DockStyle dockStyle) {
			InternalAdd(window, dockStyle, null, true);
		}

		/// <summary>
		/// Adds a ToolWindow as a tab on top of another ToolWindow.
		/// </summary>
		public void AddTabbed(ToolWindow window, ToolWindow referenceWindow) {
			InternalAdd(window, System.Windows.Forms.DockStyle.None, referenceWindow, true);
		}

		/// <summary>
		/// Adds a document window and if refWindow is specified doccks it on the specified side of refWindow.
		/// If refWindow is not specified then dockStyle must be System.Windows.Forms.DockStyle.None.
		/// </summary>
		public void AddToTabGroup(DocumentWindow window, System.Windows.Forms.DockStyle dockStyle, DocumentWindow referenceWindow) {
			InternalAdd(window, dockStyle, referenceWindow, false);
		}

		private void InternalAdd(Window window, System.Windows.Forms.DockStyle dockStyle, Window refWindow, bool tab) {
			if (window == null)
				throw new ArgumentNullException("window");
			if (window.Control == null)
				throw new Exception("window.Control cannot be null");
			// All checks come before any change, so a rejected window leaves both the list and the
			// id map untouched.
			if (_windows.Contains(window))
				throw new ArgumentException("Window is already added");
			if (window.Id != null && _idToWindow.ContainsKey(window.Id))
				throw new Exception("Collection already contains a window with the same ID");

			// The window is stored before the window manager and Added handlers run, so they
			// already find it here. If WindowAdded throws, the window stays in the collection and
			// Added is not raised.
			_windows.Add(window);
			if (window.Id != null)
				_idToWindow.Add(window.Id, window);

			if (window is DocumentWindow)
				UIEnvironment.OnActivateWindow(window);

			ValleTia.EnvironmentAPI.Setup.WindowManager.WindowAdded(window, dockStyle, refWindow, tab);

			if (Added != null)
				Added(this, new WindowCollectionChangedEventArgs(window));
		}

		#endregion

		/// <summary>
		/// Removes the window from the collection. This method does not delete the window.
		/// </summary>
		/// <param name="window">the window to be removed</param>
		public void Remove(Window window) {
			if (window == null)
				throw new ArgumentNullException("window");
			// Unlike List.Remove, a window that is not in the collection throws instead of being
			// ignored.
			if (!_windows.Contains(window))
				throw new ArgumentException("window");

			// The window leaves both stores before the window manager and Removed handlers are
			// told.
			_windows.Remove(window);
			if (window.Id != null)
				_idToWindow.Remove(window.Id);

			ValleTia.EnvironmentAPI.Setup.WindowManager.WindowRemoved(window);

			if (Removed != null)
				Removed(this, new WindowCollectionChangedEventArgs(window));
		}

		/// <summary>
		/// Removes the window(s) from the collection. This method does not delete the window.
		/// </summary>
		/// <param name="match">the windows to be removed</param>
		public void RemoveAll(Predicate<Window> match) {
			if(match == null)
				throw new ArgumentNullException("match");

			// FindWindows returns a copy, so Remove can change _windows during this loop. If a
			// Removed handler removes a window that is still pending here, the later Remove call
			// throws ArgumentException.
			foreach(Window window in FindWindows(match))
				Remove(window);
		}

		public event EventHandler<WindowCollectionChangedEventArgs> Added;
		public event EventHandler<WindowCollectionChangedEventArgs> Removed;

		/// <summary>
		/// Gets the index of the window. If the window isn't part of the collection, -1 will be returned.
		/// </summary>
		public int IndexOf(Window window) {
			return _windows.IndexOf(window);
		}

		/// <summary>
		/// The list enumerator throws InvalidOperationException if Add or Remove runs during
		/// enumeration.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return _windows.GetEnumerator();
		}

		/// <summary>
		/// Check whether the collection contains the specified window.
		/// </summary>
		/// <returns>Returns true/false depending on whether the collection contains the window or not</returns>
		public bool Contains(Window window) {
			return _windows.Contains(window);
		}

		/// <summary>
		/// Returns an array of windows of the specified type.
		/// </summary>
		public Window[] FindWindows<T>() where T : Window {
			// OfType also yields subclasses of T.
			return _windows.OfType<T>().ToArray();
		}

		/// <summary>
		/// Returns an array of windows of the specified type and with the specified id.
		/// </summary>
		public Window[] FindWindows<T>(object id) where T : Window {
			// object.Equals makes a null id match windows whose Id is null, whereas the id indexer
			// throws on null.
			return _windows.OfType<T>().Where(w => object.Equals(id, w.Id)).ToArray();
		}

		/// <summary>
		/// Returns an array of windows matching the specified predicate.
		/// </summary>
		/// <param name="match">the predicate which each window will be matched against.</param>
		public Window[] FindWindows(Predicate<Window> match) {
			// List.FindAll throws ArgumentNullException when match is null.
			return _windows.FindAll(match).ToArray();
		}

		[ExcludeFromCodeCoverage]
		public bool IsSynchronized {
			get { return false; }
		}

		[ExcludeFromCodeCoverage]
		public object SyncRoot {
			get { return this; }
		}

		/// <summary>
		/// The number of windows in the collection.
		/// </summary>
		public int Count {
			get { return _windows.Count; }
		}

		public void CopyTo(Array array, int index) {
			((ICollection)_windows).CopyTo(array, index);
		}

		IEnumerator<Window> IEnumerable<Window>.GetEnumerator() {
			return _windows.GetEnumerator();
		}
	}
}
