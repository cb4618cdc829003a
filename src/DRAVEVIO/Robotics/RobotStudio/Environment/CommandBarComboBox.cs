namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    using System;
    using EnvironmentAPI = ValleTia.EnvironmentAPI;

    /// <summary>
    /// An item of the command bar combo box.
    /// </summary>
    public class CommandBarComboBoxItem
    {
        /// <summary>
        /// Creates a new instance of the CommandBarComboBoxItem class.
        /// </summary>
        /// <param name="text">the text</param>
        /// <param name="tag">the item tag</param>
        public CommandBarComboBoxItem(string text, object tag)
        {
            _text = text;
            _tag = tag;
            _clickButton = null;
        }

        /// <summary>
        /// Creates a new instance of the CommandBarComboBoxItem class.
        /// </summary>
        /// <param name="text">the text</param>
        public CommandBarComboBoxItem(string text)
        {
            _text = text;
            _clickButton = null;
        }

        /// <summary>
        /// Creates a new instance of the CommandBarComboBoxItem class.
        /// </summary>
        /// <param name="clickButton">the text and tag are taken from the corresponding
        /// properties of the command bar button. When an item is selected, the click
        /// method of the button will be called.</param>
        public CommandBarComboBoxItem(CommandBarButton clickButton)
        {
            if (clickButton == null)
                throw new ArgumentNullException(nameof(clickButton));
            // Ampersands are stripped because they mark mnemonics in captions; for example "&Open"
            // becomes "Open".
            _text = clickButton.Caption.Replace("&", "");
            _tag = clickButton.Tag;
            _clickButton = clickButton;
        }

        /// <summary>
        /// Text property
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                // _combo is null until the item is added to a combo, so the manager is notified
                // with null in that case.
                EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(_combo);
            }
        }

        /// <summary>
        /// Tag property
        /// </summary>
        public object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                // Changing the tag does not notify the manager.
                _tag = value;
            }
        }

        /// <summary>
        /// The command bar button that, when selecting this item, will be clicked.
        /// </summary>
        public CommandBarButton ClickButton
        {
            get
            {
                return _clickButton;
            }
            set
            {
                _clickButton = value;
            }
        }

        // Our reference to our parent
        private CommandBarComboBox _combo;

        // Text & tag
        private string _text;

        private object _tag;

        // Click button, if any
        private CommandBarButton _clickButton;

        //FRIENDS
        internal void SetComboBox(CommandBarComboBox combo)
        {
            _combo = combo;
        }
    }

    /// <summary>
    /// A command bar combo box holds a list of commands a user may select from.
    /// </summary>
    public class CommandBarComboBox : CommandBarControl
    {
        private int _width;

        internal int _selIndex;

        private readonly CommandBarComboBoxItemCollection _items;

        private bool _enabled = true;

        /// <summary>
        /// Creates a new instance of the CommandBarComboBox class.
        /// </summary>
        /// <param name="id">the id</param>
        public CommandBarComboBox(string id) : base(id, "")
        {
            // Defaults to 60 pixels with nothing selected (-1).
            _width = 60;
            _items = new CommandBarComboBoxItemCollection(this);
            _selIndex = -1;
        }

        /// <summary>
        /// Returns the CommandBarComboBox for this ID, or null if no such control exists or if it is not a
        /// CommandBarComboBox.
        /// </summary>
        /// <param name="id">the id</param>
        /// <returns>the command bar combo box</returns>
        public static CommandBarComboBox FromID(string id)
        {
            return UIEnvironment.CommandBarControls[id] as CommandBarComboBox;
        }

        /// <summary>
        /// This collection holds the items in the command bar combo box.
        /// </summary>
        public CommandBarComboBoxItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// The width of the command bar combo box in pixels.
        /// </summary>
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Zero is allowed; negative widths throw.
                if (value < 0)
                    throw new ArgumentException();
                _width = value;
                EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
            }
        }

        /// <summary>
        /// The index of the currently selected item in the combo. If set to some
        /// value outside the range, <see cref="System.ArgumentOutOfRangeException"/>
        /// is thrown.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selIndex;
            }
            set
            {
                if (_selIndex != value)
                {
                    // -1 clears the selection; any other out-of-range value throws.
                    if (value < -1 || value >= _items.Count)
                        throw new ArgumentOutOfRangeException();
                    // The first selection from -1 runs the click button with the Initialization
                    // reason rather than PlaceholderUI.
                    bool wasInitial = _selIndex < 0;
                    _selIndex = value;
                    // Notification and SelectionChanged happen before the click button runs.
                    EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                    // If the control supports it, notify SelectionChanged event
                    if(SelectionChanged != null)
                        SelectionChanged(this, EventArgs.Empty);
                    if (value != -1 && _items[_selIndex].ClickButton != null)
                    {
                        // Call click event, only if user actually selected
                        //  something
                        _items[_selIndex].ClickButton.Execute(
                            wasInitial ? ExecuteCommandReason.Initialization :
                                       ExecuteCommandReason.PlaceholderUI);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the currently selected item, or null if there is not item selected.
        /// </summary>
        public CommandBarComboBoxItem SelectedItem
        {
            get
            {
                if (_selIndex < 0)
                    return null;
                else
                    return _items[_selIndex];
            }
            set
            {
                // Uses Equals; a value not in the list is ignored silently with no exception.
                for (int i = 0; i < _items.Count; i++)
                {
                    if (_items[i].Equals(value))
                    {
                        SelectedIndex = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Enabled state of the command bar combo box.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Reports disabled while undoable commands are blocked without changing the stored
                // value.
                if (IsUndoable && EnvironmentAPI.Setup.CommandBarManager.UndoableCommandsDisabled)
                {
                    return false;
                }
                return _enabled;
            }
            set
            {
                if (value != this._enabled)
                {
                    this._enabled = value;
                    EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        /// <summary>
        /// Event that is generated whenever the selection in the combo box changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Event that is generated whenever the combo box is dropped down. At this time,
        /// the event receiver may adjust the set of alternatives to the user's context.
        /// </summary>
        public event EventHandler DropDown;

        //FRIENDS

        internal void RaiseDropDown()
        {
            if(DropDown != null)
            {
                try
                {
                    // Handlers may change Items here; exceptions are reported instead of
                    // propagating.
                    DropDown(this, EventArgs.Empty);
                }
                catch(Exception e)
                {
                    UIEnvironment.RaiseException(e);
                }
            }
        }
    }
}
