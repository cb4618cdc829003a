/*
 * Gives instance access to shared environment state: each property forwards to a static member of
 * UIEnvironment or Window, so every instance sees the same menu bar, toolbars, windows and active
 * window.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    public class RobotStudioApplication
    {
        [Obsolete()]
        public CommandBar MenuBar { get { return UIEnvironment.MenuBar; } }

        [Obsolete()]
        public CommandBarCollection ToolBars { get { return UIEnvironment.ToolBars; } }

        public WindowCollection Windows { get { return UIEnvironment.Windows; } }


        public DRAVEVIO.Robotics.RobotStudio.Environment.Window ActiveWindow
        {
            get
            {
                return Window.ActiveWindow;
            }
            set
            {
                // Writes the static value, so the change is seen through every instance.
                Window.ActiveWindow = value;
            }
        }


		public RobotStudioApplication()
        {

        }
    }
}
