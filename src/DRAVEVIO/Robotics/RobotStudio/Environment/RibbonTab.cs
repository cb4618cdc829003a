using DRAVEVIO.Robotics.RobotStudio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A tab in the Robotstudio ribbon.
    /// </summary>
    public class RibbonTab
    {
        private readonly string _id;
        private string _caption;
        private Boolean _flash;
        private Boolean _visible = true;
        private readonly RibbonGroupCollection _groups = new RibbonGroupCollection();
        /// <summary>
        /// A separate collection from Groups. Nothing here keeps the two in sync, and adding to
        /// either one sends RibbonTabsChanged.
        /// </summary>
        private readonly RibbonGroupCollection _groupCompactingOrder = new RibbonGroupCollection();

        /// <summary>
        /// A null control throws from the dictionary. A null keyTip is stored and reads back as "no
        /// keytip".
        /// </summary>
        private readonly Dictionary<CommandBarControl, string> _keytips = new Dictionary<CommandBarControl, string>();

        /// <summary>
        /// Initialize a new instance of <see cref="RibbonTab"/>.
        /// </summary>
        /// <param name="id">Identifier for the tab, also used as default caption.</param>
        public RibbonTab(string id)
        {
            _id = id;
            _caption = id;
        }

        /// <summary>
        /// Initialize a new instance of <see cref="RibbonTab"/>.
        /// </summary>
        /// <param name="id">Tab id.</param>
        /// <param name="caption">Tab caption.</param>
        public RibbonTab(string id, string caption)
        {
            _id = id;
            _caption = caption;
        }

        /// <summary>
        /// Get tab id
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Get/set the caption displayed on the tab. Only supports plain text.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                // Setting the same caption does not refresh the ribbon.
                if (_caption != value)
                {
                    _caption = value;
                    ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonTabsChanged();
                }
            }
        }

        /// <summary>
        /// Get the collection of ribbon groups in this ribbon tab.
        /// </summary>
        public RibbonGroupCollection Groups
        {
            get
            {
                return _groups;
            }
        }

        /// <summary>
        /// Get the collection of ribbon groups in this ribbon tab, in the order they are compacted.
        /// </summary>
        public RibbonGroupCollection GroupCompactingOrder
        {
            get
            {
                return _groupCompactingOrder;
            }
        }

        /// <summary>
        /// Whether this tab is visible, i.e. shown in the ribbon. Note: minor performance penalty when this is changed.
        /// </summary>
        public Boolean Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (value != _visible)
                {
                    _visible = value;
                    // The notification comes first; after it, the active tab moves if this tab was
                    // the active one.
                    ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonTabsChanged();

                    if (!_visible && ReferenceEquals(UIEnvironment.ActiveRibbonTab, this))
                    {
                        // The first visible tab in ribbon order becomes active. If none is
                        // visible, the hidden tab stays active.
                        foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
                        {
                            if (tab.Visible)
                            {
                                UIEnvironment.ActiveRibbonTab = tab;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get/set whether this tab should flash, if it is not active. Note: minor performance penalty when this is changed.
        /// </summary>
        public Boolean Flash
        {
            get
            {
                return _flash;
            }
            set
            {
                if (value != _flash)
                {
                    _flash = value;
                    ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonTabsChanged();
                }
            }
        }

        /// <summary>
        /// Simulate a click on a control. Note: workaround for WPF focus problems. Has to be run on the main application thread. This will make this tab active in the ribbon.
        /// </summary>
        /// <param name="controlId"></param>
        /// <exception cref="ArgumentException">No control with the specified id is registered to this object</exception>
        public void SimulateClick(string controlId)
        {
            // The id is checked against all registered controls, not just those in this tab's
            // groups.
            if (!UIEnvironment.CommandBarControls.Contains(controlId))
            {
                throw new ArgumentException(nameof(controlId));
            }

            // The tab is activated before the click so the control is on screen when the click is
            // simulated.
            if (!ReferenceEquals(UIEnvironment.ActiveRibbonTab, this))
            {
                UIEnvironment.ActiveRibbonTab = this;
            }

            ValleTia.EnvironmentAPI.Setup.CommandBarManager.SimulateClick(UIEnvironment.CommandBarControls[controlId]);
        }

        /// <summary>
        /// Specify the KeyTip for the specific Control
        /// </summary>
        /// <param name="control">The control</param>
        /// <param name="keyTip">The KeyTip</param>
        public void SetKeyTip(CommandBarControl control, string keyTip)
        {
            _keytips[control] = keyTip;
        }

        /// <summary>
        /// Get the KeyTip for the specific Control, null if there is not any KeyTip set for this Control.
        /// </summary>
        /// <param name="control">The control</param>
        public string GetKeyTip(CommandBarControl control)
        {
            string keyTip = null;
            _keytips.TryGetValue(control, out keyTip);
            return keyTip;
        }
    }

    /// <summary>
    /// A collection of RibbonTab.
    /// </summary>
    public class RibbonTabCollection : IEnumerable, ICollection, IEnumerable<RibbonTab>
    {
        private readonly List<RibbonTab> _ribbonTabs = new List<RibbonTab>();

        internal RibbonTabCollection()
        {
        }

        /// <summary>
        /// Get RibbonTab by name
        /// </summary>
        public RibbonTab this[string id]
        {
            get
            {
                foreach (RibbonTab tab in this)
                {
                    if (tab.Id == id)
                    {
                        return tab;
                    }
                }

                return null;
            }
        }


        /// <summary>
        /// Get RibbonTab by index
        /// </summary>
        public RibbonTab this[int index]
        {
            get
            {
                return _ribbonTabs[index];
            }
        }

        /// <summary>
        /// Add a RibbonTab to this collection, appends at the end
        /// </summary>
        /// <param name="ribbonTab"></param>
        /// <exception cref="ArgumentNullException">ribbonTab can not be null</exception>
        public void Add(RibbonTab ribbonTab)
        {
            // Goes through Insert, so the same null, duplicate and range checks apply.
            Insert(Count, ribbonTab);
        }

        /// <summary>
        /// Add a RibbonTab to this collection
        /// </summary>
        /// <param name="index">Position of new tab in RibbonTab list</param>
        /// <param name="ribbonTab"></param>
        /// <exception cref="ArgumentNullException">ribbonTab can not be null</exception>
        public void Insert(int index, RibbonTab ribbonTab)
        {
            if (ribbonTab == null)
            {
                throw new ArgumentNullException(nameof(ribbonTab));
            }

            if (_ribbonTabs.Contains(ribbonTab))
            {
                throw new ArgumentException(nameof(ribbonTab));
            }

            // An index equal to Count is allowed and appends the tab.
            if (index < 0 || index > _ribbonTabs.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            _ribbonTabs.Insert(index, ribbonTab);
            ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonTabsChanged();
        }

        /// <summary>
        /// Remove a ribbon tab
        /// </summary>
        /// <param name="ribbonTab"></param>
        /// <exception cref="ArgumentNullException">ribbonTab can not be null</exception>
        /// <exception cref="ArgumentException">ribbonTab is not present in this collection</exception>
        public void Remove(RibbonTab ribbonTab)
        {
            if (ribbonTab == null)
            {
                throw new ArgumentNullException(nameof(ribbonTab));
            }

            if (!_ribbonTabs.Contains(ribbonTab))
            {
                throw new ArgumentException(nameof(ribbonTab));
            }

            _ribbonTabs.Remove(ribbonTab);

            // The tab is removed first, so the fallback is the new first tab even if that tab is
            // hidden; an empty collection leaves no active tab.
            if (ReferenceEquals(UIEnvironment.ActiveRibbonTab, ribbonTab))
            {
                if (_ribbonTabs.Count > 0)
                {
                    UIEnvironment.ActiveRibbonTab = _ribbonTabs[0];
                }
                else
                {
                    UIEnvironment.ActiveRibbonTab = null;
                }
            }

            // Sent last, after the active tab has already been updated.
            ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonTabsChanged();
        }

        /// <summary>
        /// Check if tab is present in the collection
        /// </summary>
        /// <param name="ribbonTab"></param>
        /// <returns></returns>
        public Boolean Contains(RibbonTab ribbonTab)
        { 
            return _ribbonTabs.Contains(ribbonTab);
        }

        /// <summary>
        /// Get ribbon tab enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _ribbonTabs.GetEnumerator();
        }

        /// <summary>
        /// Returns false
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
        /// Returns our collection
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
        /// Returns the number of <see cref="RibbonTab"/> elements.
        /// </summary>
        public int Count
        {
            get
            {
                return _ribbonTabs.Count;
            }
        }

        /// <summary>
        /// Copy contents to array starting at index.
        /// </summary>
        /// <param name="array">Copy to and set elements in this ribbon tab array.</param>
        /// <param name="index">Copy to array starting at this index.</param>
        public void CopyTo(RibbonTab[] array, int index)
        {
            _ribbonTabs.CopyTo(array, index);
        }

        /// <summary>
        /// Find the position of a RibbonTab
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        public int IndexOf(RibbonTab tab)
        {
            return _ribbonTabs.IndexOf(tab);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_ribbonTabs).CopyTo(array, index);
        }

        IEnumerator<RibbonTab> IEnumerable<RibbonTab>.GetEnumerator()
        {
            return _ribbonTabs.GetEnumerator();
        }
    }
}
