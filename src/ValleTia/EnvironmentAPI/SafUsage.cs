/*
 * Writes one trace line under the Usage category for each call, naming the command, the reason and
 * the window. Both public methods go through Log and differ only in the stage word, Executing or
 * Executed.
 */
using System.Diagnostics;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Logs the use of commands, one line each through <see cref="Trace"/>.
    /// </summary>
    internal static class SafUsage
    {
        internal static void LogExecutingCommand(string commandId, Window target, ExecuteCommandReason reason)
        {
            Log("Executing", commandId, target, reason);
        }

        internal static void LogExecutedCommand(string commandId, Window target, ExecuteCommandReason reason)
        {
            Log("Executed", commandId, target, reason);
        }

        static void Log(string stage, string commandId, Window target, ExecuteCommandReason reason)
        {
            // A null target leaves the window field empty, because target?.Id gives null and
            // string.Format writes null as an empty string.
            Trace.WriteLine(string.Format("{0} command {1}, reason {2}, window {3}", stage, commandId, reason, target?.Id), "Usage");
        }
    }
}
