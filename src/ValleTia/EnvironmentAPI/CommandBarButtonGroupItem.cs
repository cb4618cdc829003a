using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// An item that a command bar button group displays. A new item, with none of its members
    /// set, is a separator.
    /// </summary>
    public sealed class CommandBarButtonGroupItem
    {
        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the tag handed to the group's click, or the button or popup of the item.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates if the item is a header.
        /// </summary>
        public bool IsHeader { get; set; }

        /// <summary>
        /// Gets or sets the styles of a header.
        /// </summary>
        public CommandBarHeaderStyles HeaderStyles { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates if the item is enabled.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets a value that indicates if the item is checked.
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
