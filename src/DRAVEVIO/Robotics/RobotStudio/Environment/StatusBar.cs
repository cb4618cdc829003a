using System;
using ValleTia.EnvironmentAPI;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Represents the status bar of RobotStudio.
    /// </summary>
    public class StatusBar
    {
        // Holder of the Text property value
        private string _text;

        private readonly StatusBarPaneCollection _panes;

        /// <summary>
        /// Gets or sets a value indicating whether the status bar is visible or not
        /// </summary>
        [Obsolete("No longer supported")]
        public bool Visible
        {
            get; set;
        } = true;

        internal StatusBar()
        {
            _panes = new StatusBarPaneCollection();
        }

        /// <summary>
        /// Gets or sets the status bar text.
        /// </summary>
        /// <remarks>
        /// The status bar text is shown at the far left part of the status bar.
        /// Setting this property to null has the same effect as setting it to empty string.
        /// </remarks>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is stored as it is, and the getter returns null even though the manager
                // shows it as empty.
                _text = value;
                // Sent on every assignment, even when the value is unchanged.
                ValleTia.EnvironmentAPI.Setup.StatusBarManager.TextChanged(null);
            }
        }

        /// <summary>
        /// Gets the status bar panes collection
        /// </summary>
        public StatusBarPaneCollection Panes
        {
            get
            {
                return _panes;
            }
        }
    }
}
