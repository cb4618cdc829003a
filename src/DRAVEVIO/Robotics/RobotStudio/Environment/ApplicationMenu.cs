/*
 * Holds the application menu's state: its control collection, its options pages and the backstage
 * control shown as active. Setting ActiveBackstageControl accepts only custom controls and raises
 * ActiveBackstageControlChanged only when the reference actually changes. LaunchOptionsPage first
 * lets LaunchingOptionsPage handlers cancel the launch or substitute another page id, then passes
 * the resulting id to the window manager.
 */
using System;
using System.ComponentModel;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// The application menu with its controls and options pages.
    /// </summary>
    public class ApplicationMenu : ICommandBarControlContainer
    {
        private readonly CommandBarControlCollection _appMenuControls;
        private readonly CommandBarControlCollection _recentFileMenu;
        private readonly OptionsPageCollection _optionsPages;
        private CommandBarControl _activeBackstageControl;

        /// <summary>
        /// Internal, so only code in this assembly creates the menu; both control collections name
        /// this menu as their container.
        /// </summary>
        internal ApplicationMenu()
        {
            _appMenuControls = new CommandBarControlCollection(this);
            _recentFileMenu = new CommandBarControlCollection(this);
            _optionsPages = new OptionsPageCollection();
        }

        public CommandBarControlCollection Controls
        {
            get { return _appMenuControls; }
        }

        /// <summary>
        /// Gets or sets the active backstage control. Must be a custom control.
        /// </summary>
        public CommandBarControl ActiveBackstageControl
        {
            get { return _activeBackstageControl; }
            set
            {
                // Null also fails this type test, so assigning null throws ArgumentException as
                // well.
                if (!(value is CommandBarCustomControl))
                {
                    throw new ArgumentException();
                }
                // Assigning the instance that is already active changes nothing and raises no
                // event.
                if (!ReferenceEquals(_activeBackstageControl, value))
                {
                    _activeBackstageControl = value;
                    if (ActiveBackstageControlChanged != null)
                    {
                        ActiveBackstageControlChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler ActiveBackstageControlChanged;

        [Obsolete("No longer supported")]
        public CommandBarControlCollection RecentFiles
        {
            get { return _recentFileMenu; }
        }

        public OptionsPageCollection OptionsPages
        {
            get { return _optionsPages; }
        }

        /// <summary>
        /// Opens the options page with the given id, unless a handler cancels it.
        /// </summary>
        public void LaunchOptionsPage(string pageId)
        {
            if (LaunchingOptionsPage != null)
            {
                // All handlers share this one args object, so the last PageId written by any of
                // them is the one launched.
                LaunchingOptionsPageEventArgs args = new LaunchingOptionsPageEventArgs { PageId = pageId };
                LaunchingOptionsPage(this, args);
                if (args.Cancel)
                {
                    return;
                }
                // With no handlers attached this step is skipped and the caller's id passes
                // through unchanged.
                pageId = args.PageId;
            }
            ValleTia.EnvironmentAPI.Setup.WindowManager.LaunchOptionsPage(pageId);
        }

        public event EventHandler<LaunchingOptionsPageEventArgs> LaunchingOptionsPage;
    }

    /// <summary>
    /// Cancel comes from CancelEventArgs and starts false, so the page opens unless a handler sets
    /// it.
    /// </summary>
    public class LaunchingOptionsPageEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The internal setter means only code in this assembly can redirect the launch to another
        /// page.
        /// </summary>
        public string PageId { get; internal set; }

        public LaunchingOptionsPageEventArgs()
        {
        }
    }
}
