using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace ValleTia.EnvironmentAPI
{
    /// <summary>
    /// Extension methods used by the environment.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Observes a task that nobody awaits: its exception, if it faults, is reported through
        /// <see cref="UIEnvironment.Exception"/>.
        /// </summary>
        internal static void Observe(this Task task)
        {
            task.ContinueWith(t => UIEnvironment.RaiseException(t.Exception.InnerException),
                TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// True when both sequences have the same count and each pair in order is equal.
        /// </summary>
        internal static bool SequenceEqual<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> equals)
        {
            using (IEnumerator<T> e1 = first.GetEnumerator())
            using (IEnumerator<T> e2 = second.GetEnumerator())
            {
                while (e1.MoveNext())
                {
                    if (!e2.MoveNext() || !equals(e1.Current, e2.Current))
                        return false;
                }
                return !e2.MoveNext();
            }
        }
    }
}
