/*
 * Keeps an ordered list of status bar panes that holds each pane object at most once. Add and
 * Insert run the same argument checks, change the list and then call PaneAdded on the status bar
 * manager, and Remove does the same with PaneRemoved. Lookup, counting, copying and enumeration go
 * straight to the inner list. The constructor is internal, so outside code can only receive a
 * collection, not create one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	public class StatusBarPaneCollection : IEnumerable, ICollection, IEnumerable<StatusBarPane>
	{
		readonly List<StatusBarPane> _panes = new List<StatusBarPane>();

		internal StatusBarPaneCollection()
		{
		}

		public void Add(StatusBarPane pane)
		{
			// Appending is an insert at Count, so it shares the checks and the notification.
			Insert(_panes.Count, pane);
		}

		public void Insert(int index, StatusBarPane pane)
		{
			if (pane == null) {
				throw new ArgumentNullException("pane");
			}
			// Rejects a pane already in the list, so each pane appears at most once.
			if (_panes.Contains(pane)) {
				throw new ArgumentException("pane");
			}
			// Index equal to Count is allowed and appends; with 3 panes, 0 to 3 are valid and 4
			// throws.
			if ((index < 0) || (index > _panes.Count)) {
				throw new ArgumentOutOfRangeException("index");
			}

			_panes.Insert(index, pane);
			// The manager is notified after the list change, so the pane is already in the
			// collection when PaneAdded runs.
			ValleTia.EnvironmentAPI.Setup.StatusBarManager.PaneAdded(pane);
		}

		public void Remove(StatusBarPane pane)
		{
			if (pane == null) {
				throw new ArgumentNullException("pane");
			}
			// Removing a pane that is not present throws instead of being ignored.
			if (!_panes.Contains(pane)) {
				throw new ArgumentException("pane");
			}

			_panes.Remove(pane);
			ValleTia.EnvironmentAPI.Setup.StatusBarManager.PaneRemoved(pane);
		}

		public bool Contains(StatusBarPane pane)
		{
			return _panes.Contains(pane);
		}

		public int IndexOf(StatusBarPane pane)
		{
			return _panes.IndexOf(pane);
		}

		public StatusBarPane this[int index]
		{
			get
			{
				// Read only; an out-of-range index throws from the inner list.
				return _panes[index];
			}
		}

		#region ICollection Members

	    public int Count => _panes.Count;

	    public void CopyTo(StatusBarPane[] array, int index)
		{
			_panes.CopyTo(array, index);
		}
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public bool IsSynchronized => false;

	    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public object SyncRoot => this;

	    void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			((ICollection)_panes).CopyTo(array, index);
		}

		#endregion

		#region IEnumerable<StatusBarPane> Members

		IEnumerator<StatusBarPane> IEnumerable<StatusBarPane>.GetEnumerator()
		{
			// Both enumerators come from the inner list, so adding or removing panes during
			// enumeration throws InvalidOperationException.
			return _panes.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return _panes.GetEnumerator();
		}

		#endregion
	}
}
