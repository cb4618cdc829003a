using System;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Internal APIs for the User Interface Environment.
    /// This class must not be used by add-ins or integrated applications.
    /// </summary>
    public static class UIEnvironmentInternal
    {
        // API

        /// <summary>
        /// Gets the Help Toolbar.
        /// </summary>
        public static CommandBar HelpToolBar
        {
            get { return _helpToolBar; }
        }

        /// <summary>
        /// Internal event that is raised when an exception occurs.
        /// This event will be raised when there are exceptions in
        /// eventhandlers attached to RobotStudio events.
        /// </summary>
        public static event ExceptionEventHandler Exception;

        // Internal methods

        internal static void RaiseException(Exception ex)
        {
            // Handler exceptions are swallowed so reporting one exception can never throw another
            // back into the caller.
            try
            {
                if (Exception != null)
                {
                    // Sender is null because the event is static.
                    Exception(null, new ExceptionEventArgs(ex));
                }
            }
            catch { }
        }

        // Private

        private static readonly CommandBar _helpToolBar = new CommandBar("Help");
    }
}
