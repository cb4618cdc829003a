/*
 * Provides the base for command bar items: it holds the id, caption, images, help texts and
 * visibility, and tells the command bar manager when a displayed property changes. Setters that
 * notify compare with the stored value first, so assigning an equal value sends nothing, and they
 * skip the notification while no manager is set. The class also tracks which containers hold the
 * control and passes parent links down into nested containers. It strips event handlers belonging
 * to a closing window, and it chooses one subscriber among handlers from several windows through
 * ResolveTarget.
 */
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    using ValleTia.EnvironmentAPI;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using EnvironmentAPI = ValleTia.EnvironmentAPI;

    /// <summary>
    /// Base class for objects that may be shown in a command bar.
    /// </summary>
    abstract public class CommandBarControl
    {     private readonly string _id;
        private string _caption;
        private System.Drawing.Image _image;
        private System.Drawing.Image _largeImage;
        private System.Drawing.Image _screenTipImage;
        private object _tag;
        private string _helpText;
        private string _helpId;
        private bool _visible;
        private ImagePlacement _imagePlacement;
        /// <summary>
        /// Every container this control has been added to; RemoveParent reports the control as
        /// removed only when this list becomes empty.
        /// </summary>
        private readonly List<ICommandBarControlContainer> _parents = new List<ICommandBarControlContainer>();

        /// <summary>
        /// The themed holders are refreshed only in the Image and LargeImage setters, and they are
        /// read through ThemedImage and LargeThemedImage.
        /// </summary>
        private ThemedImage _themedImage = new ThemedImage();
        private ThemedImage _largeThemedImage = new ThemedImage();

        //PROTECTED
        protected CommandBarControl(string id, string caption)
        {
            _id = id;
            _caption = caption;
            // The help id starts out equal to the control id until HelpId is set.
            _helpId = id; // default value from docs
            _visible = true;
        }

        /// <summary>
        /// Id property, read-only.
        /// </summary>
        public string Id
        {
            get
            {
                return _id;
            }
        }

        ////////////////////////////////////////////////////////////

        /// <summary>
        /// Caption property
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                if (value != _caption)
                {
                    _caption = value;
                    if (EnvironmentAPI.Setup.CommandBarManager != null)
                        EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        ////////////////////////////////////////////////////////////

        /// <summary>
        /// Image property
        /// </summary>
        public System.Drawing.Image Image
        {
            get
            {
                // With no small image but a large one, the large image is scaled to 16x16 and
                // cached in _image, so later reads return the cached bitmap.
                if (_image == null && _largeImage != null)
                {
                    _image = new System.Drawing.Bitmap(_largeImage, new System.Drawing.Size(16, 16));
                }
                return _image;
            }
            set
            {
                // This is a reference comparison: assigning the same Image object again does
                // nothing, while a different object with identical pixels counts as a change.
                if (value != _image)
                {
                    _image = value;
                    _themedImage.Update(value, false);
                    // Image changes go to CommandBarControlImageChanged instead of
                    // CommandBarControlChanged.
                    if (EnvironmentAPI.Setup.CommandBarManager != null)
                        EnvironmentAPI.Setup.CommandBarManager.CommandBarControlImageChanged(this);
                }
            }
        }

        /// <summary>
        /// Image placement property
        /// </summary>
        public ImagePlacement ImagePlacement
        {
            get
            {
                return _imagePlacement;
            }
            set
            {
                if (value != _imagePlacement)
                {
                    _imagePlacement = value;
                    // The null-conditional call has the same effect as the explicit checks in the
                    // other setters: with no manager, there is no notification.
                    EnvironmentAPI.Setup.CommandBarManager?.CommandBarControlChanged(this);
                }
            }
        }

        /// <summary>
        /// Large Image property
        /// </summary>
        public System.Drawing.Image LargeImage
        {
            get
            {
                return _largeImage;
            }
            set
            {
                if (value != _largeImage)
                {
                    _largeImage = value;
                    _largeThemedImage.Update(value, false);
                    if (EnvironmentAPI.Setup.CommandBarManager != null)
                        EnvironmentAPI.Setup.CommandBarManager.CommandBarControlImageChanged(this);
                }
            }
        }

        ////////////////////////////////////////////////////////////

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
                // Tag is compared by reference, so setting a boxed value such as the int 5 twice
                // counts as a change each time, because each boxing makes a new object.
                if (value != _tag)
                {
                    _tag = value;
                    if (EnvironmentAPI.Setup.CommandBarManager != null)
                        EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        ////////////////////////////////////////////////////////////

        /// <summary>
        /// HelpText property
        /// </summary>
        public string HelpText
        {
            get
            {
                return _helpText;
            }
            set
            {
                // The comparison is ordinal, so changing only the case, for example from "Save" to
                // "save", still counts as a change and notifies.
                if (!String.Equals(value, _helpText, StringComparison.Ordinal))
                {
                    _helpText = value;
                    if (EnvironmentAPI.Setup.CommandBarManager != null)
                        EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        ////////////////////////////////////////////////////////////

        /// <summary>
        /// ScreenTipImage property
        /// </summary>
        public System.Drawing.Image ScreenTipImage
        {
            get
            {
                return _screenTipImage;
            }
            set
            {
                if (_screenTipImage != value)
                {
                    System.Drawing.Image img = value;
                    // An image wider than 100 pixels is replaced by a copy 100 wide, keeping the
                    // aspect ratio with integer division; for example, 250x75 becomes
                    // 100x(75*100/250) = 100x30.
                    if (img != null && img.Width > 100)
                    {
                        img = new System.Drawing.Bitmap(img, new System.Drawing.Size(100, img.Height * 100 / img.Width));
                    }
                    _screenTipImage = img;

                    if (EnvironmentAPI.Setup.CommandBarManager != null)
                        EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        ////////////////////////////////////////////////////////////

        /// <summary>
        /// HelpId property
        /// </summary>
        public string HelpId
        {
            get
            {
                return _helpId;
            }
            set
            {
                if (!String.Equals(value, _helpId, StringComparison.Ordinal))
                {
                    _helpId = value;
                    if (EnvironmentAPI.Setup.CommandBarManager != null)
                        EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                }
            }
        }

        ////////////////////////////////////////////////////////////

        /// <summary>
        /// Visible property
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    // A change in visibility notifies both the control and each parent container
                    // through NotifyParentsChanged.
                    _visible = value;
                    //notify our containers
                    NotifyParentsChanged();
                }
            }
        }

        ////////////////////////////////////////////////////////////

        /// <summary>
        /// Whether the command bar is undoable or not
        /// </summary>
        public bool IsUndoable { get; set; }


        /// <summary>
        /// This event handler is called for track the Command bar control.
        /// </summary>
        public event TrackCommandBarControlEventHandler TrackCommandBarControl;


        public override string ToString()
        {
            // Returns the caption, which can be empty: button groups and combo boxes pass "" as
            // their caption.
            return Caption;
        }

        //FRIENDS
        internal void NotifyParentsChanged()
        {
            // While no manager is set, neither the control nor its parents are reported.
            if (EnvironmentAPI.Setup.CommandBarManager != null)
            {
                EnvironmentAPI.Setup.CommandBarManager.CommandBarControlChanged(this);
                foreach (ICommandBarControlContainer container in _parents)
                    EnvironmentAPI.Setup.CommandBarManager.CommandBarControlParentChanged(container);
            }
        }

        internal virtual void RemoveWindowSubscription(Window wnd)
        {
            TrackCommandBarControl = RemoveWindowSubscriptionFromDelegate(TrackCommandBarControl, wnd) as TrackCommandBarControlEventHandler;
        }

        internal static Delegate RemoveWindowSubscriptionFromDelegate(Delegate srcDelegate, Window wnd)
        {
            if (srcDelegate != null)
            {
                // The loop walks a snapshot of the invocation list, so removals inside the loop do
                // not disturb the iteration.
                Delegate[] invocs = srcDelegate.GetInvocationList();
                foreach (Delegate deleg in invocs)
                {
                    // A handler belongs to the window if its target is the Window object itself or
                    // that window's Control.
                    if (deleg.Target == wnd || deleg.Target == wnd.Control)
                    {
                        // Delegate.Remove returns a new delegate, which is null once the last
                        // handler is gone, so callers must assign the result back to their event
                        // field.
                        srcDelegate = Delegate.Remove(srcDelegate, deleg);
                    }
                }
            }
            return srcDelegate;
        }

        internal void RaiseTrackCommandBarControl(ICommandBarControlContainer container, object tag, bool enabled, ref string helpText, ref string disabledReason)
        {
            // The args start with the caller's help text and disabled reason. This control's
            // handlers run first, then the environment-wide ones, and the possibly edited values
            // are copied back through the ref parameters.
            TrackCommandBarControlEventArgs e = new TrackCommandBarControlEventArgs(container, Id, tag, enabled);
            e.HelpText = helpText;
            e.DisabledReason = disabledReason;
            if (TrackCommandBarControl != null)
            {
                try
                {
                    TrackCommandBarControl(this, e);
                }
                catch (Exception ex)
                {
                    // A failing handler is reported, but the environment-wide event is still
                    // raised.
                    UIEnvironment.RaiseException(ex);
                }
            }
            UIEnvironment.RaiseTrackCommandBarControl(this, e);
            helpText = e.HelpText;
            disabledReason = e.DisabledReason;
            // If the control is disabled and no handler gave a reason, a popup asks its click
            // button for one instead.
            if (!enabled && string.IsNullOrEmpty(disabledReason))
            {
                CommandBarPopup popup = this as CommandBarPopup;
                if (popup != null && popup.ClickButton != null)
                {
                    // constraint this command in popup-controls, it will not appear
                    string saveHelp = helpText;
                    if (!string.IsNullOrEmpty(popup.ClickButton.HelpText))
                    {
                        helpText = popup.ClickButton.HelpText;
                    }
                    // The click button's help text is offered first, but it is kept only if the
                    // click button supplies a disabled reason; otherwise the original help text is
                    // restored.
                    popup.ClickButton.RaiseTrackCommandBarControl(popup, null, false, ref helpText, ref disabledReason);
                    if (string.IsNullOrEmpty(disabledReason))
                    {
                        helpText = saveHelp;
                    }
                }
            }
        }

        /// <summary>
        /// Picks one handler. A handler whose window is the active window wins at once; otherwise
        /// the first handler with no window context is preferred, and only if there is none, the
        /// handler of the most recently activated visible window. Example: with no window active,
        /// hidden A, visible B activated at t1 and visible C at t2 &gt; t1, C's handler is
        /// returned; adding a handler with no window returns that one instead. An empty list
        /// returns null.
        /// </summary>
        protected Delegate ResolveTarget(IList<Delegate> delegates)
        {
            Delegate firstNullContext = null;
            Delegate lastFoundActive = null;
            DateTime lastFoundActiveTime = DateTime.MinValue;

            foreach (Delegate deleg in delegates)
            {
                // A target gives window context either by being a Window itself or through the
                // window manager's lookup of a Control target.
                Window context = deleg.Target as Window ?? EnvironmentAPI.Setup.WindowManager.FromControl(deleg.Target as Control);
                if (context != null)
                {
                    if (context == Window.ActiveWindow)
                    {
                        return deleg;
                    }
                    else if (context.IsVisible)
                    {
                        // The comparison is strict, so on equal activation times the first handler
                        // seen is kept; hidden windows, and windows whose LastActivated is still
                        // DateTime.MinValue, are never chosen.
                        if (context.LastActivated > lastFoundActiveTime)
                        {
                            lastFoundActive = deleg;
                            lastFoundActiveTime = context.LastActivated;
                        }
                    }
                }
                else
                {
                    if (null == firstNullContext)
                        firstNullContext = deleg;
                }
            }
            return firstNullContext ?? lastFoundActive;
        }

        internal virtual void AddParent(ICommandBarControlContainer parent)
        {
            // Adding the same parent twice is ignored, but the walk into child controls still
            // runs.
            if (!_parents.Contains(parent))
                _parents.Add(parent);
            var container = this as ICommandBarControlContainer;
            if (container != null)
            {
                // A control that is itself a container becomes the parent of each of its children,
                // recursively, so every level records its direct container.
                foreach (CommandBarControl control in container.Controls)
                {
                    control.AddParent(container);
                }
            }
        }

        internal virtual void RemoveParent(ICommandBarControlContainer parent)
        {
            _parents.Remove(parent);
            // The manager is told about removal only when the last parent goes, and only once it
            // exists: controls can lose their parents during startup, before the manager is set.
            if (_parents.Count == 0)
                EnvironmentAPI.Setup.CommandBarManager?.CommandBarControlRemoved(this);

            // Children have this container removed as their parent, recursively, even if this
            // control still has other parents.
            var container = this as ICommandBarControlContainer;
            if (container != null)
            {
                foreach (CommandBarControl control in container.Controls)
                {
                    control.RemoveParent(container);
                }
            }
        }

        /// <summary>
        /// Read from the themed holder kept in step by the Image setter; the lazily scaled 16x16
        /// image from the Image getter is never passed to it.
        /// </summary>
        public System.Drawing.Image ThemedImage => _themedImage.Get();

        public System.Drawing.Image LargeThemedImage => _largeThemedImage.Get();
    }
}
