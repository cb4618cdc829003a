namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using EnvironmentAPI = ValleTia.EnvironmentAPI;

    /// <summary>
    /// This collection holds the items in the command bar combo box.
    /// </summary>
    public class CommandBarComboBoxItemCollection : IEnumerable, ICollection, IEnumerable<CommandBarComboBoxItem>
    {
        private readonly CommandBarComboBox _combo;

        /// <summary>
        /// Our holder of the data
        /// </summary>
        private readonly List<CommandBarComboBoxItem> _listItems = new List<CommandBarComboBoxItem>();

        //NON-PUBLIC API
        internal CommandBarComboBoxItemCollection(CommandBarComboBox combo)
        {
            _combo = combo;
        }

        ////////////////////////////////////////////////////////////

        #region PUBLIC API

        /// <summary>
        ///Retrieves the item at the given index.
        /// </summary>
        public CommandBarComboBoxItem this[int index]
        {
            get
            {
                return _listItems[index];
            }
        }

        /// <summary>
        /// Adds an item to this command combo bar
        /// </summary>
        /// <param name="item">the item to add</param>
        public void Add(CommandBarComboBoxItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Duplicates are rejected, so each item has only one owner and position.
            if (_listItems.Contains(item))
            {
                throw new ArgumentException(nameof(item));
            }

            _listItems.Add(item);
            // The item is given its owner so later text changes notify this combo.
            item.SetComboBox(_combo);
            EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this._combo);
        }

        /// <summary>
        /// Removes an item from this command combo bar.
        /// </summary>
        /// <param name="item">The item to remove</param>
        public void Remove(CommandBarComboBoxItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            if (!_listItems.Contains(item))
            {
                throw new ArgumentException(nameof(item));
            }
            // Clearing the selection first prevents SelectedIndex from pointing past the shortened
            // list; selecting -1 runs no click button.
            int index = _listItems.IndexOf(item);
            if (item == _combo.SelectedItem)
            {
                _combo.SelectedIndex = -1;
            }
            else if (index < _combo.SelectedIndex)
            {
                // The selected item moves down with its index; its click button is not run again.
                _combo._selIndex--;
            }
            _listItems.Remove(item);
            item.SetComboBox(null);
            EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this._combo);
        }

        /// <summary>
        /// Clears this command bar of items.
        /// </summary>
        public void Clear()
        {
            // Emptied first, so setting -1 is within range; the owner links on the removed items
            // are not cleared.
            _listItems.Clear();
            _combo.SelectedIndex = -1;
            EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this._combo);
        }

        /// <summary>
        /// Returns true if the item is found.
        /// </summary>
        /// <param name="item">the item</param>
        /// <returns>true if found</returns>
        public bool Contains(CommandBarComboBoxItem item)
        {
            return _listItems.Contains(item);
        }

        /// <summary>
        /// Returns the index of the item. -1 if this item cannot be found.
        /// </summary>
        /// <param name="item">the item</param>
        /// <returns>the index</returns>
        public int IndexOf(CommandBarComboBoxItem item)
        {
            return _listItems.IndexOf(item);
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that can iterate through this collection.
        /// </summary>
        /// <returns>an IEnumerator for this collection</returns>
        public IEnumerator GetEnumerator()
        {
            return _listItems.GetEnumerator();
        }
        #endregion

        #region ICollection Members

        [ExcludeFromCodeCoverage]
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Number of items
        /// </summary>
        public int Count
        {
            get { return _listItems.Count; }
        }

        /// <summary>
        /// Copies the content of this collection into an array
        /// </summary>
        /// <param name="array">the target array</param>
        /// <param name="index">the index to copy to</param>
        public void CopyTo(CommandBarComboBoxItem[] array, int index)
        {
            _listItems.CopyTo(array, index);
        }

        [ExcludeFromCodeCoverage]
        public object SyncRoot
        {
            get { return this; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_listItems).CopyTo(array, index);
        }
        #endregion

        #region IEnumerable<CommandBarComboBoxItem> Members

        IEnumerator<CommandBarComboBoxItem> IEnumerable<CommandBarComboBoxItem>.GetEnumerator()
        {
            return _listItems.GetEnumerator();
        }

        #endregion
    }
}
