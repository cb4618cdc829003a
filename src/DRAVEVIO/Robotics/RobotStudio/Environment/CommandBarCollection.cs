/*
 * Keeps an ordered list of CommandBar objects that can be looked up by id or by position, and that
 * can be enumerated, counted and copied; the class is marked obsolete. Add and Remove guard the
 * list so it holds no null and no duplicate entry, while the indexers and Contains only read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// No longer used.
    /// </summary>
    [Obsolete("No longer used")]
    sealed public class CommandBarCollection : IEnumerable, ICollection, IEnumerable<CommandBar>
    {
        /// <summary>
        /// Backing list. Contains and the duplicate check use the default equality of CommandBar,
        /// so what counts as a duplicate follows CommandBar's Equals.
        /// </summary>
        readonly List<CommandBar> _commandBars = new List<CommandBar>();

        /// <summary>
        /// Retrieves the CommandBar with the given Id. If the Bar
        /// is not found, null is returned.
        /// </summary>
        public CommandBar this[string id]
        {
            get
            {
                // Linear scan from the front, so the first bar whose Id equals the given id wins;
                // a missing id yields null rather than an exception.
                foreach (var bar in _commandBars)
                {
                    if (bar.Id == id)
                        return bar;
                }
                return null;
            }
        }

        /// <summary>
        /// Retrieves the CommandBar at the given index in this collection.
        /// </summary>
        public CommandBar this[int index]
        {
            get
            {
                // Unlike the string indexer, an index outside 0..Count-1 throws
                // ArgumentOutOfRangeException from the list.
                return _commandBars[index];
            }
        }

        /// <summary>
        /// Adds a CommandBar to this collection
        /// </summary>
        public void Add(CommandBar commandBar)
        {
            if (commandBar == null)
                throw new ArgumentNullException(nameof(commandBar));
            // Rejecting a bar already present keeps the id lookup from meeting the same bar twice.
            if (_commandBars.Contains(commandBar))
                throw new ArgumentException(nameof(commandBar));
            _commandBars.Add(commandBar);
        }

        /// <summary>
        /// Removes a CommandBar from this collection
        /// </summary>
        public void Remove(CommandBar commandBar)
        {
            if (commandBar == null)
                throw new ArgumentNullException(nameof(commandBar));
            // Removing a bar that is not present throws, rather than quietly returning false as
            // List.Remove would.
            if (!_commandBars.Contains(commandBar))
                throw new ArgumentException(nameof(commandBar));
            _commandBars.Remove(commandBar);
        }
        
        public bool Contains(CommandBar commandBar)
        {
            return _commandBars.Contains(commandBar);
        }

        #region IEnumerable Members
        
        public IEnumerator GetEnumerator()
        {
            return _commandBars.GetEnumerator();
        }
        #endregion

        #region ICollection Members

        [ExcludeFromCodeCoverage]
        public bool IsSynchronized
        {
            get { return false; }
        }

        public int Count
        {
            get { return _commandBars.Count; }
        }

        public void CopyTo(CommandBar[] array, int index)
        {
            _commandBars.CopyTo(array, index);
        }

        [ExcludeFromCodeCoverage]
        public object SyncRoot
        {
            // The collection itself is the lock object; nothing in this class takes that lock.
            get { return this; }
        }

        /// <summary>
        /// The non-generic copy goes through the list's ICollection.CopyTo, which checks that the
        /// target array's element type can hold CommandBar.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_commandBars).CopyTo(array, index);
        }
        #endregion

        #region IEnumerable<CommandBar> Members

        IEnumerator<CommandBar> IEnumerable<CommandBar>.GetEnumerator()
        {
            return _commandBars.GetEnumerator();
        }

        #endregion
    }
}
