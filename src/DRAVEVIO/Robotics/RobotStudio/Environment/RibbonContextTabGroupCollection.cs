using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A collection of <see cref="RibbonContextTabGroup"/>.
    /// </summary>
    public class RibbonContextTabGroupCollection : IEnumerable, ICollection, IEnumerable<RibbonContextTabGroup>
    {
        /// <summary>
        /// True for the collection of visible groups. Only that collection reorders on add and
        /// notifies the command bar manager.
        /// </summary>
        private readonly bool _visibleColl;
        private readonly List<RibbonContextTabGroup> _ribbonContextTabGroups = new List<RibbonContextTabGroup>();

        internal RibbonContextTabGroupCollection(bool visibleColl)
        {
            _visibleColl = visibleColl;
        }

        /// <summary>
        /// Get <see cref="RibbonContextTabGroup"/> by index
        /// </summary>
        public RibbonContextTabGroup this[int index]
        {
            get
            {
                return _ribbonContextTabGroups[index];
            }
        }

        /// <summary>
        /// Adds the specified <see cref="RibbonContextTabGroup"/> to the collection of visible contextual ribbon tabs.
        /// </summary>
        /// <param name="ribbonContextTabGroup">The contextual ribbon tab group to be added.</param>
        /// <exception cref="ArgumentNullException">The ribbonContextTabGroup must not be null.</exception>
        /// <exception cref="ArgumentException">Cannot add the same ribbon contextual tab group more than once.</exception>
        public void Add(RibbonContextTabGroup ribbonContextTabGroup)
        {
            if (ribbonContextTabGroup == null)
            {
                throw new ArgumentNullException(nameof(ribbonContextTabGroup));
            }

            if (_ribbonContextTabGroups.Contains(ribbonContextTabGroup))
            {
                throw new ArgumentException("ribbonContextTabGroup already added");
            }

            RibbonContextTabGroup current = RibbonContextTabGroup.FromSelectionType(UIEnvironment.RibbonSelectionType);
            // If hiding, we want to keep it visible until selection is cleared. In that case, insert it before the current/hiding group so it will be still for a while.
            if (_visibleColl && current != null && _ribbonContextTabGroups.Count > 0 && ReferenceEquals(_ribbonContextTabGroups[_ribbonContextTabGroups.Count - 1], current))
            {
                // Example: with [A, Current], adding B gives [A, B, Current].
                _ribbonContextTabGroups.Insert(_ribbonContextTabGroups.Count - 1, ribbonContextTabGroup);
            }
            else
            {
                _ribbonContextTabGroups.Add(ribbonContextTabGroup);
            }

            if (_visibleColl)
            {
                // Sent after the list is changed, so the manager reads the new order.
                ValleTia.EnvironmentAPI.Setup.CommandBarManager.VisibleContextTabGroupsChanged();
            }
        }

        /// <summary>
        /// Remove the specified <see cref="RibbonContextTabGroup"/> from the collection of visible contextual ribbon tabs.
        /// </summary>
        /// <param name="ribbonContextTabGroup">The ribbon context tab group.</param>
        /// <exception cref="ArgumentNullException">The ribbonContextTabGroup must not be null.</exception>
        public void Remove(RibbonContextTabGroup ribbonContextTabGroup)
        {
            if (ribbonContextTabGroup == null)
            {
                throw new ArgumentNullException(nameof(ribbonContextTabGroup));
            }

            // Removing a group that was never added throws, unlike List.Remove which would just
            // return false.
            if (!_ribbonContextTabGroups.Contains(ribbonContextTabGroup))
            {
                throw new ArgumentException("ribbonContextTabGroup not added");
            }

            _ribbonContextTabGroups.Remove(ribbonContextTabGroup);

            if (_visibleColl)
            {
                ValleTia.EnvironmentAPI.Setup.CommandBarManager.VisibleContextTabGroupsChanged();
            }
        }

        /// <summary>
        /// Verify whether this collection contains the certain instance of RibbonContextTabGroup.
        /// </summary>
        public bool Contains(RibbonContextTabGroup ribbonContextTabGroup)
        {
            return _ribbonContextTabGroups.Contains(ribbonContextTabGroup);
        }

        /// <summary>
        /// Gets the enumerator for this collection of <see cref="RibbonContextTabGroup"/>.
        /// </summary>
        /// <returns>IEnumerator</returns>
        public IEnumerator GetEnumerator()
        {
            return _ribbonContextTabGroups.GetEnumerator();
        }

        /// <summary>
        /// Returns false.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns this object.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Returns the number of <see cref="RibbonContextTabGroup"/> elements.
        /// </summary>
        public int Count
        {
            get
            {
                return _ribbonContextTabGroups.Count;
            }
        }

        /// <summary>
        /// Copy contents to array starting at index.
        /// </summary>
        /// <param name="array">Copy to and set elements in this RibbonContextTabGroup array.</param>
        /// <param name="index">Copy to array starting at this index.</param>
        public void CopyTo(RibbonContextTabGroup[] array, int index)
        {
            _ribbonContextTabGroups.CopyTo(array, index);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_ribbonContextTabGroups).CopyTo(array, index);
        }

        IEnumerator<RibbonContextTabGroup> IEnumerable<RibbonContextTabGroup>.GetEnumerator()
        {
            return _ribbonContextTabGroups.GetEnumerator();
        }
    }
}
