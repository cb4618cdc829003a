namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Holds the managers that the host application implements and hands in at start-up.
    /// Each one is null until the host sets it.
    /// </summary>
    public static class Setup
    {
        /// <summary>
        /// Gets or sets the manager of the docked and floating windows.
        /// </summary>
        public static IWindowManager WindowManager { get; set; }

        /// <summary>
        /// Gets or sets the manager that displays ribbon, menus and toolbars.
        /// </summary>
        public static ICommandBarManager CommandBarManager { get; set; }

        /// <summary>
        /// Gets or sets the manager that displays the status bar.
        /// </summary>
        public static IStatusBarManager StatusBarManager { get; set; }
    }
}
