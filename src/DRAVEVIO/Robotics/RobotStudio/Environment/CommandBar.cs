/*
 * Describes a command bar: an id, a caption, an Enabled flag that starts true, and a control
 * collection that names the bar as its container. The one-argument constructor reuses the id as
 * the caption, so new CommandBar("Help") gets the caption "Help".
 */
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A named bar holding command bar controls.
    /// </summary>
    public sealed class CommandBar : ICommandBarControlContainer
    {
        public CommandBar(string barId) : this(barId, barId)
        {
        }

        public CommandBar(string barId, string caption)
        {
            Enabled = true;
            Id = barId;
            Caption = caption;
            Controls = new CommandBarControlCollection(this);
        }

        public CommandBarControlCollection Controls { get; }

        public string Id { get; }

        public bool Enabled { get; set; }

        public string Caption { get; }
    }
}
