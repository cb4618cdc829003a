using DRAVEVIO.Robotics.RobotStudio;
using ValleTia.EnvironmentAPI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A group of controls inside a <see cref="RibbonTab"/>.
    /// </summary>
    public class RibbonGroup : ICommandBarControlContainer
    {
        private readonly string _id;
        private string _caption;
        private Image _image;
        private Image _largeImage;
        private CommandBarButton _groupButton;
        private readonly CommandBarControlCollection _controls;
        /// <summary>
        /// Each themed image is kept in step with its source image by the setters, so Get() follows
        /// whatever image was last assigned.
        /// </summary>
        private ThemedImage _themedImage = new ThemedImage();
        private ThemedImage _largeThemedImage = new ThemedImage();

        /// <summary>
        /// Keyed by control reference. Entries are never removed, even when the control leaves
        /// Controls.
        /// </summary>
        private readonly Dictionary<CommandBarControl, RibbonControlLayout[]> _layouts = new Dictionary<CommandBarControl, RibbonControlLayout[]>();
        private readonly Dictionary<CommandBarControl, Boolean[]> _visibility = new Dictionary<CommandBarControl, Boolean[]>();

        /// <summary>
        /// Initialize a new instance of <see cref="RibbonGroup"/>.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="caption"></param>
        public RibbonGroup(string id, string caption)
        {
            _id = id;
            _caption = caption;
            _controls = new CommandBarControlCollection(this);
        }

        /// <summary>
        /// Get the id.
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Get/set the image for the group button.
        /// </summary>
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                // Assigning the same Image instance again skips the theme update. Changing an
                // image's pixels in place is not noticed.
                if (!ReferenceEquals(value, _image))
                {
                    _image = value;
                    _themedImage.Update(value, false);
                }
            }
        }

        /// <summary>
        /// Get/set the large image for the group button. The large image is what is seen in a big group, that takes up a lot of space.
        /// </summary>
        public Image LargeImage
        {
            get
            {
                return _largeImage;
            }
            set
            {
                if (!ReferenceEquals(value, _largeImage))
                {
                    _largeImage = value;
                    _largeThemedImage.Update(value, false);
                }
            }
        }

        /// <summary>
        /// Get/set the caption. The caption is what is seen in a big group, that takes up a lot of space and uses at least LargeImage.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
            }
        }

        /// <summary>
        /// Get/set the button to be used when placing the commands in this group in a medium and small group.
        /// <para>
        /// Set it only in cases when the Group button should only be the first clickable button of the group when placing the group
        /// in the Medium or Small sizes.. For example in the Autohide tab, this option should be left unset, since there is more than 
        /// 1 command in the Autohide group. Setting the GroupButton in this case would prevent the user of accesing the second group control.
        /// </para>
        /// </summary>
        public CommandBarButton Button
        {
            get
            {
                return _groupButton;
            }
            set
            {
                // The old button is detached only if it is not also in Controls, so a control used
                // in both places keeps this group as a parent.
                if (null != _groupButton && !Controls.Contains(_groupButton))
                {
                    _groupButton.RemoveParent(this);
                }

                _groupButton = value;

                if (null != _groupButton)
                {
                    // Registers this group as the button's parent; a null value just clears the
                    // button.
                    _groupButton.AddParent(this);
                }
            }
        }

        /// <summary>
        /// Get the controls in this group.
        /// </summary>
        public CommandBarControlCollection Controls
        {
            get
            {
                return _controls;
            }
        }

        /// <summary>
        /// Set the layouts of the specified <see cref="CommandBarControl"/> for the large, medium and small layout.
        /// 
        /// The layout of a <see cref="CommandBarComboBox"/> or <see cref="CommandBarComboTextBox"/> can only differ when set to <see cref="RibbonControlLayout.Small"/>.
        /// </summary>
        /// <param name="control">The control to set layout for</param>
        /// <param name="layouts">The layouts to set</param>
        public void SetControlLayout(CommandBarControl control, params RibbonControlLayout[] layouts)
        {
            if (layouts == null)
            {
                throw new ArgumentNullException("layouts must not be null");
            }

            if (layouts.Length > 3)
            {
                throw new ArgumentException("layouts must have at most three elements");
            }

            if (layouts.Length < 1)
            {
                throw new ArgumentException("layouts must have at least one element");
            }

            // Extend the layouts as needed
            if (layouts.Length != 3)
            {
                // One value fills all three sizes. With two values, the second is used for both
                // medium and small; for example [Large, Small] becomes [Large, Small, Small].
                layouts = new[]
                {
                    layouts[0],
                    layouts.Length > 1 ? layouts[1] : layouts[0],
                    layouts.Length > 1 ? layouts[1] : layouts[0]
                };
            }

            // The caller's array is stored without copying when it has exactly three elements, so
            // later edits to that array change the layout.
            _layouts[control] = layouts;

            // A null control makes the dictionary index above throw first.
            ValleTia.EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(control);
        }

        /// <summary>
        /// Get the layouts of the specified <see cref="CommandBarControl"/> for the large, medium and small layout.
        /// </summary>
        /// <param name="control">The control to get layout for</param>
        public RibbonControlLayout[] GetControlLayout(CommandBarControl control)
        {
            RibbonControlLayout[] layout = null;

            _layouts.TryGetValue(control, out layout);

            if (layout == null)
            {
                // An unset control gets three default enum values, and the array is new on each
                // call, so changing it has no effect.
                layout = new RibbonControlLayout[3];
            }

            return layout;
        }

        /// <summary>
        /// Set the layout of the specified <see cref="CommandBarControl"/> for the large, medium and small layout.
        /// 
        /// The visibility of a <see cref="CommandBarComboBox"/> or <see cref="CommandBarComboTextBox"/> can only differ when set to <see cref="RibbonControlLayout.Small"/>.
        /// </summary>
        /// <param name="control">The control to set visibility for</param>
        /// <param name="visibility">The visibility to set</param>
        public void SetControlVisibility(CommandBarControl control, Boolean[] visibility)
        {
            if (visibility == null)
            {
                throw new ArgumentNullException("visibility must not be null");
            }

            if (visibility.Length != 3)
            {
                throw new ArgumentException("visibility must have exactly three elements");
            }

            // Stored by reference and, unlike SetControlLayout, without notifying the command bar
            // manager.
            _visibility[control] = visibility;
        }

        /// <summary>
        /// Get the visibility of the specified <see cref="CommandBarControl"/> for the large, medium and small layout.
        /// </summary>
        /// <param name="control">The control to get visibility for</param>
        public Boolean[] GetControlVisibility(CommandBarControl control)
        {
            Boolean[] visibility = null;

            _visibility.TryGetValue(control, out visibility);
            // Default to visible
            if (visibility == null)
            {
                // A fresh array for each call, so callers cannot change the stored default.
                visibility = new[] {
                    true,
                    true,
                    true
                };
            }

            return visibility;
        }

        /// <summary>
        /// Image adapted to current theme
        /// </summary>
        public Image ThemedImage
        {
            get { return _themedImage.Get(); }
        }

        /// <summary>
        /// Large image adapted to current theme
        /// </summary>
        public Image LargeThemedImage
        {
            get { return _largeThemedImage.Get(); }
        }
    }

    /// <summary>
    /// A collection of RibbonGroup.
    /// </summary>
    public class RibbonGroupCollection : IEnumerable, ICollection, IEnumerable<RibbonGroup>
    {
        private readonly List<RibbonGroup> _ribbonGroups = new List<RibbonGroup>();

        internal RibbonGroupCollection()
        {
        }

        /// <summary>
        /// Get <see cref="RibbonGroup"/> by id
        /// </summary>
        public RibbonGroup this[string id]
        {
            get
            {
                foreach (RibbonGroup group in this)
                {
                    if (group.Id == id)
                    {
                        return group;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Get <see cref="RibbonGroup"/> by index
        /// </summary>
        public RibbonGroup this[int index]
        {
            get
            {
                return _ribbonGroups[index];
            }
        }

        /// <summary>
        /// Add a RibbonGroup to this collection, appends at the end
        /// </summary>
        /// <param name="ribbonGroup"></param>
        /// <exception cref="ArgumentNullException">ribbonGroup can not be null</exception>
        public void Add(RibbonGroup ribbonGroup)
        {
            if (ribbonGroup == null)
            {
                throw new ArgumentNullException(nameof(ribbonGroup));
            }

            _ribbonGroups.Add(ribbonGroup);
            ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonTabsChanged();
        }

        /// <summary>
        /// Remove a ribbon group
        /// </summary>
        /// <param name="ribbonGroup"></param>
        /// <exception cref="ArgumentNullException">ribbonGroup can not be null</exception>
        /// <exception cref="ArgumentException">ribbonGroup is not present in this collection</exception>
        public void Remove(RibbonGroup ribbonGroup)
        {
            if (ribbonGroup == null)
            {
                throw new ArgumentNullException(nameof(ribbonGroup));
            }

            if (!_ribbonGroups.Contains(ribbonGroup))
            {
                throw new ArgumentException(nameof(ribbonGroup));
            }

            _ribbonGroups.Remove(ribbonGroup);
            ValleTia.EnvironmentAPI.Setup.CommandBarManager.RibbonTabsChanged();
        }

        /// <summary>
        /// Check if group is present in the collection
        /// </summary>
        /// <param name="ribbonGroup"></param>
        /// <returns></returns>
        public Boolean Contains(RibbonGroup ribbonGroup)
        {
            return _ribbonGroups.Contains(ribbonGroup);
        }

        /// <summary>
        /// Get groups enumerator
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _ribbonGroups.GetEnumerator();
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
        /// Returns the number of <see cref="RibbonGroup"/> elements.
        /// </summary>
        public int Count
        {
            get
            {
                return _ribbonGroups.Count;
            }
        }

        /// <summary>
        /// Copy contents to array starting at index.
        /// </summary>
        /// <param name="array">Copy to and set elements in this ribbon group array.</param>
        /// <param name="index">Copy to array starting at this index.</param>
        public void CopyTo(RibbonGroup[] array, int index)
        {
            _ribbonGroups.CopyTo(array, index);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)_ribbonGroups).CopyTo(array, index);
        }

        IEnumerator<RibbonGroup> IEnumerable<RibbonGroup>.GetEnumerator()
        {
            return _ribbonGroups.GetEnumerator();
        }
    }
}
