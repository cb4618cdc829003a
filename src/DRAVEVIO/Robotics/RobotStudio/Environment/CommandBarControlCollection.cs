using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
	/// <summary>
	/// This collection contains all command bar controls defined for an application.
	/// </summary>
	/// <remarks>
	/// Command bar controls are typically menu items, buttons, separators, combos, popups etc.
	/// 
	/// A popup defines a sub menu containing several controls, and each sub menu can again be a popup and contain
	/// a list of controls.
	/// The root of the menu is an instance of <see cref="ContextMenu"/>. The context menu is a popup but
	/// normally only has one level of sub items.
	/// 
	/// a <c>CommandBarControlCollection</c> object can be attached to the parent via the <c>Parent</c> property.
	/// The Parent property will be set to the Id of the command bar control that contains the collection of sub items.
	/// But note that the collection can also belong to an instance of <c>CommandBarPopup</c> type, which is
	/// the most common way to add controls, or to an instance of <c>ContextMenu</c>.
	/// 
	/// In order to minimize memory overhead, the underlying control collection of <see cref="UIEnvironment.CommandBarControls"/> can be used
	/// instead of entirely new collections. This reduces the number of allocations for collections but it is often
	/// an overkill to solve the problem that add-ins needs to add their own sub structure to existing menus, whereby
	/// the only way to do this is to maintain a complete list of all controls that make up the menu structure. Thus, those
	/// running add-ins that use <see cref="UIEnvironment.CommandBarControls"/> for their local structure will affect the menu structure in the entire application!
	/// </remarks>
	public class CommandBarControlCollection : IEnumerable, ICollection, IEnumerable<CommandBarControl>
	{
		/// <summary>
		/// Holds the controls in insertion order; this is the order used for indexing and
		/// enumeration.
		/// </summary>
		private readonly List<CommandBarControl> _controls;
		/// <summary>
		/// Id lookup for the controls in _controls. Only controls with a non-empty Id are entered,
		/// so id-less controls such as separators can be found only through the list.
		/// </summary>
		private readonly Dictionary<string, CommandBarControl> _controlDict;
		/// <summary>
		/// A null parent marks the master collection. Only that collection refuses controls without
		/// an Id and skips the global registration and parent bookkeeping.
		/// </summary>
		private readonly ICommandBarControlContainer _parent;

		/// <summary>
		/// Creates a new next command bar controls collection.
		/// </summary>
		/// <param name="parent">The object that this collection belongs to, can only be assigned in the constructor.
		/// Read access is available through the <see cref="Parent"/> property.</param>
		internal CommandBarControlCollection(ICommandBarControlContainer parent)
		{
			_parent = parent;
			_controls = new List<CommandBarControl>();
			_controlDict = new Dictionary<string, CommandBarControl>();
		}
		/// <summary>
		/// Adds the control to the collection, if it previously exists nothing happens.
		/// </summary>
		/// <param name="control">the control to be added</param>
		private void AddIfNotExists(CommandBarControl control)
		{
			// Controls without an Id can never be found in the dictionary, so they are always
			// added. Because of this, a separator may appear in the master list more than once.
			if (!string.IsNullOrEmpty(control.Id) && _controlDict.ContainsKey(control.Id))
			{
				return;
			}
			this.Add(control);
		}

		/// <summary>
		/// This property is read only and returns the object that this collection belongs to.
		/// </summary>
		public object Parent
		{
			get
			{
				return _parent;
			}
		}

		/// <summary>
		/// Adds a new <see cref="CommandBarControl"/> to the collection.
		/// </summary>
		/// <remarks>
		/// This function is often overkill, because it adds the control to the underlying control collection
		/// of <see cref="UIEnvironment.CommandBarControls"/>.
		/// The only real need for add-ins to add their own controls to the local structure, when identifying the
		/// structure by menu ID's is to maintain two lists of controls where the local list contains controls
		/// created by the add-in and the existing application's ID's.
		/// </remarks>
		/// <param name="control">The control to be added to this collection.</param>
		public void Add(CommandBarControl control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			// Appending is done through Insert so that the duplicate check, global registration
			// and parent notification happen in a single place.
			this.Insert(_controls.Count, control);
		}

		/// <summary>
		/// adds already existing controls to the collection
		/// </summary>
		/// <remarks>
		/// this is an expensive function - but it simplifies the instance management,
		/// in that a control is only created once and can then be referenced via its id
		/// </remarks>
		/// <param name="controlId">the id of the control to be added</param>
		public void Add(string controlId)
		{
			if (controlId == null)
			{
				throw new ArgumentNullException("controlId");
			}
			// Looking the id up in the master collection and adding the result back to it would
			// always fail the duplicate check, so that case is rejected first.
			if (this == UIEnvironment.CommandBarControls)
			{
				throw new NotSupportedException();
			}
			CommandBarControl control = UIEnvironment.CommandBarControls[controlId];
			if (control == null)
			{
				throw new ArgumentException("controlId not found");
			}
			this.Add(control);
		}

		/// <summary>
		/// Adds a range of <see cref="CommandBarControl"/> instances.
		/// </summary>
		/// <param name="controls">Collection of commands</param>
		public void AddRange(IEnumerable<CommandBarControl> controls)
		{
			foreach (CommandBarControl control in controls)
			{
				this.Add(control);
			}
		}

		/// <summary>
		/// Inserts a new control in the collection
		/// </summary>
		/// <remarks>
		/// This function is often overkill, because it inserts the control to the underlying control collection
		/// of <see cref="UIEnvironment.CommandBarControls"/>.
		/// The only real need for add-ins to insert own controls to the local structure, when identifying the
		/// structure by menu ID's is to maintain two lists of controls where the local list contains controls
		/// created by the add-in and the existing application's ID's.
		/// </remarks>
		/// <param name="index">The zero-based position in the collection to insert the control.</param>
		/// <param name="control">The control to be inserted.</param>
		public void Insert(int index, CommandBarControl control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			// Duplicates are detected by Id only. The same id-less instance can be inserted twice,
			// and two instances that share an Id are refused.
			if (!string.IsNullOrEmpty(control.Id) && _controlDict.ContainsKey(control.Id))
			{
				throw new ArgumentException("control is already in collection");
			}
			if (!string.IsNullOrEmpty(control.Id))
			{
				// The dictionary entry is added before the list insert. If the global add below
				// throws, this collection keeps a dictionary entry that has no matching list
				// entry.
				_controlDict.Add(control.Id, control);
				if (this._parent != null)
				{
					//global add, so that it is reachable from the top
					UIEnvironment.CommandBarControls.AddIfNotExists(control);
				}
			}
			else if (_parent == null)
			{
				throw new Exception("Control must have an ID to be added to this collection");
			}
			// An index past the end is clamped to an append. A negative index is not clamped, and
			// List.Insert throws ArgumentOutOfRangeException for it.
			if (index > _controls.Count)
			{
				index = _controls.Count;
			}
			_controls.Insert(index, control);

			if (_parent != null)
			{
				control.AddParent(_parent);
			}

			// The manager is checked for null because collections can be filled before the manager
			// exists, for example in popup constructors that run during startup.
			if (this._parent != null && ValleTia.EnvironmentAPI.Setup.CommandBarManager != null)
			{
				ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarControlParentChanged(this._parent);
			}
		}

		/// <summary>
		/// Removes a <c>CommandBarControl</c>
		/// </summary>
		/// <param name="control">the control to be removed from the collection</param>
		public void Remove(CommandBarControl control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			// For a control with an Id, the check is that the Id is present. An id-less control
			// that is not in the list passes, and List.Remove then quietly does nothing.
			if (!string.IsNullOrEmpty(control.Id) && !_controlDict.ContainsKey(control.Id))
			{
				throw new ArgumentException("control");
			}
			_controls.Remove(control);
			if (this._parent != null)
			{
				// The parent link is kept when the removed control is the button of the owning
				// RibbonGroup. That button belongs to the group whether or not it is listed in the
				// collection.
				if ((this._parent as RibbonGroup)?.Button != control)
				{
					control.RemoveParent(this._parent);
				}
			}

			if (!string.IsNullOrEmpty(control.Id))
			{
				_controlDict.Remove(control.Id);
			}
			
			if (this._parent != null && ValleTia.EnvironmentAPI.Setup.CommandBarManager != null)
			{
				ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarControlParentChanged(this._parent);
			}
		}

		/// <summary>
		/// Removes a <c>CommandBarControl</c>
		/// </summary>
		/// <param name="controlId">The controlId of control to be removed from the collection</param>
		public void Remove(string controlId)
		{
			if (controlId == null)
			{
				throw new ArgumentNullException("controlId");
			}
			// The null case is handled separately above, so that null produces
			// ArgumentNullException and an empty or unknown id produces ArgumentException.
			if (string.IsNullOrEmpty(controlId) || !_controlDict.ContainsKey(controlId))
			{
				throw new ArgumentException("controlId");
			}
			CommandBarControl control = _controlDict[controlId];
			this.Remove(control);
		}

		/// <summary>
		/// Clears the collection of all its existing controls
		/// </summary>
		public void Clear()
		{
			// The loop walks a snapshot because Remove changes _controls during the loop. Each
			// removal raises its own parent-changed notification, so n controls give n
			// notifications.
			foreach (CommandBarControl control in _controls.ToArray())
			{
				Remove(control);
			}
		}

		/// <summary>
		/// Checks whether a certain control is in the collection
		/// </summary>
		/// <param name="control">the control instance to be found</param>
		/// <returns>if the control is found in the collection</returns>
		public bool Contains(CommandBarControl  control)
		{
			return _controls.Contains(control);
		}

		/// <summary>
		/// Checks whether a certain control is in the collection
		/// </summary>
		/// <param name="controlId">the id of the control</param>
		/// <returns>if the control is found in the collection</returns>
		public bool Contains(string controlId)
		{
			// ContainsKey throws ArgumentNullException when controlId is null.
			if (!_controlDict.ContainsKey(controlId))
			{
				return false;
			}
			CommandBarControl control = _controlDict[controlId];
			// The result is checked against the list as well, because a dictionary hit alone does
			// not prove the control is still listed.
			return this.Contains(control);
		}

		/// <summary>
		/// Returns the index of a certain control in the collection
		/// </summary>
		/// <param name="control">the control that is searched for</param>
		/// <returns>the zero-based index of the control or -1 of the control is not found</returns>
		public int IndexOf(CommandBarControl control)
		{
			return _controls.IndexOf(control);
		}

		/// <summary>
		/// Returns the index of a certain control in the collection
		/// </summary>
		/// <param name="controlId">id of the control that is searched for.</param>
		/// <returns>the zero-based index of the control or -1 of the control is not found</returns>
		public int IndexOf(string controlId)
		{
			// This null guard is needed because the string indexer passes its argument to
			// TryGetValue, which throws on null.
			if (controlId == null)
			{
				return -1;
			}
			var control = this[controlId];
			if (control == null)
			{
				return -1;
			}
			return _controls.IndexOf(control);
		}

		/// <summary>
		/// Allows the collection to be searched via the control's id
		/// </summary>
		public CommandBarControl this[string id]
		{
			get
			{
				CommandBarControl control = null;
				// An unknown id returns null rather than throwing. A null id throws
				// ArgumentNullException from the dictionary.
				this._controlDict.TryGetValue(id, out control);
				return control;
			}

		}

		/// <summary>
		/// Returns a control at a specified index in the collection
		/// </summary>
		/// <param name="index">an integer between 0 and Count-1. Count indicates the total amount of controls in the collection</param>
		public CommandBarControl this[int index] {
			get {
				return _controls[index];
			}
		}

		/// <summary>
		/// Defines the enumerator object for C# foreach statements
		/// </summary>
		/// <returns>an enumerator pointing at the first element</returns>
		public IEnumerator GetEnumerator()
		{
			return _controls.GetEnumerator();
		}

		/// <summary>
		/// Gets this class is synchronized (thread safe)
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the lock that makes this class thread safe
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public object SyncRoot
		{
			// The collection itself is handed out as the lock object. Nothing in this class takes
			// that lock.
			get { return this; }
		}

		/// <summary>
		/// Returns the number of controls currently held by the collection
		/// </summary>
		public int Count
		{
			get {
				return _controls.Count;
			}
		}

		/// <summary>
		/// Copies the entire collection to a one-dimensional array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from collection.
		/// The <see cref="Array"/> must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(CommandBarControl[] array, int index)
		{
			((ICollection)this).CopyTo(array, index);
		}

		/// <summary>
		/// Delegates to List's ICollection.CopyTo. It throws if the array is too small or its
		/// element type does not fit.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)this._controls).CopyTo(array, index);
		}

		IEnumerator<CommandBarControl> IEnumerable<CommandBarControl>.GetEnumerator()
		{
			return _controls.GetEnumerator();
		}
	}

}
