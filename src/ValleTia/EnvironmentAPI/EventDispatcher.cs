using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Raises the events of command bar controls on behalf of the host.
    /// </summary>
    public static class EventDispatcher
    {
        /// <summary>
        /// Asks the button's update handlers for its enabled and visible state.
        /// </summary>
        public static void RaiseUpdateUI(CommandBarButton button, out bool enabled, out bool visible)
        {
            button.RaiseUpdateUI(out enabled, out _, out _, out visible);
        }

        /// <summary>
        /// Asks the group's display handler for the items to display.
        /// </summary>
        public static CommandBarButtonGroupItem[] RaiseDisplayCommandGroup(CommandBarButtonGroup group, bool queryEnabled)
        {
            return group.RaiseDisplayCommandGroup(queryEnabled);
        }
    }
}
