using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Event arguments for all Display Command Group events
    /// </summary>
    public class DisplayCommandGroupEventArgs : EventArgs
    {
        readonly string _id;
        readonly List<CommandBarButtonGroupItem> _items;

        /// <summary>
        /// Internal, so only the host creates these arguments and supplies the list.
        /// </summary>
        internal DisplayCommandGroupEventArgs(string id, List<CommandBarButtonGroupItem> items, bool queryEnabled)
        {
            _id = id;
            // The list is stored by reference, not copied, so every Add below lands in the
            // caller's list, which is how the host sees the entries.
            _items = items;
            QueryEnabled = queryEnabled;
        }

        /// <summary>
        /// Should I populate all commands or just query enabled state?
        /// </summary>
        public bool QueryEnabled { get; private set; }

        /// <summary>
        /// Current ID
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(string caption, object tag)
        {
            AddItem(caption, tag, null, false, true, null);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(string caption, object tag, Image image)
        {
            AddItem(caption, tag, image, false, true, null);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(string caption, bool isChecked, bool isEnabled)
        {
            // This overload adds an item with no tag and no image.
            AddItem(caption, null, null, isChecked, isEnabled, null);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(string caption, object tag, Image image, bool isChecked)
        {
            AddItem(caption, tag, image, isChecked, true, null);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(string caption, object tag, bool isChecked)
        {
            AddItem(caption, tag, null, isChecked, true, null);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(string caption, object tag, Image image, bool isChecked, bool isEnabled)
        {
            AddItem(caption, tag, image, isChecked, isEnabled, null);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(string caption, object tag, Image image, bool isChecked, bool isEnabled, string helpText)
        {
            // Every plain-caption overload ends here. Unless passed in, an item is unchecked,
            // enabled and has no help text.
            var item = new CommandBarButtonGroupItem();

            item.Caption = caption;
            item.Tag = tag;
            item.IsChecked = isChecked;
            item.IsEnabled = isEnabled;
            item.Image = image;
            item.HelpText = helpText;
            item.IsHeader = false;

            _items.Add(item);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(CommandBarButton button, string caption)
        {
            var item = new CommandBarButtonGroupItem();

            // Only a null caption falls back to the button's; an empty string is kept as given.
            item.Caption = caption ?? button.Caption;
            // The image is picked once, by the theme active when the item is added; a later theme
            // change does not update it.
            item.Image = UIEnvironment.VisualStyle.IsDarkTheme ? button.ThemedImage : button.Image;
            item.HelpText = button.HelpText;
            item.IsHeader = false;
            // The button itself is the tag, so the existing command is reused. Check and enabled
            // state are left at the item's defaults.
            item.Tag = button;

            _items.Add(item);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(CommandBarButton button)
        {
            // A null caption means the button's own caption is used.
            AddItem(button, null);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(CommandBarPopup popup, string caption)
        {
            var item = new CommandBarButtonGroupItem();

            item.Caption = caption ?? popup.Caption;
            item.Image = UIEnvironment.VisualStyle.IsDarkTheme ? popup.ThemedImage : popup.Image;
            item.HelpText = popup.HelpText;
            item.IsHeader = false;
            item.Tag = popup;

            _items.Add(item);
        }

        /// <summary>
        /// Add new group item to an item group
        /// </summary>
        public void AddItem(CommandBarPopup popup)
        {
            AddItem(popup, null);
        }

        /// <summary>
        /// Add new group separator to an item group
        /// </summary>
        public void AddSeparator()
        {
            // An item with none of its members set stands for a separator; giving it a caption or
            // tag would change what it is.
            var item = new CommandBarButtonGroupItem();
            _items.Add(item);
        }

        /// <summary>
        /// add a header
        /// </summary>
        public void AddHeader(string caption)
        {
            AddHeader(caption, CommandBarHeaderStyles.None);
        }

        /// <summary>
        /// add a header with a normal or default styles
        /// </summary>
        public void AddHeader(string caption, CommandBarHeaderStyles headerStyles)
        {
            var item = new CommandBarButtonGroupItem();
            item.Caption = caption;
            item.IsHeader = true;
            item.HeaderStyles = headerStyles;
            _items.Add(item);
        }
    }
}
