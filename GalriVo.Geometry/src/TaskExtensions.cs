using System;
using System.Threading.Tasks;

namespace GalriVo.Geometry
{
    /// <summary>
    /// Extensions on <see cref="Task"/>.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Runs the task without waiting for it; an exception it throws goes to inOnException instead of being lost.
        /// </summary>
        /// <param name="inTask">The task.</param>
        /// <param name="inOnException">Called with the exception of a faulted task; can be null.</param>
        /// <param name="inContinueOnCapturedContext">Whether the end of the task runs on the captured context.</param>
        public static async void SafeFireAndForget(this Task inTask, Action<Exception> inOnException, bool inContinueOnCapturedContext)
        {
            try
            {
                await inTask.ConfigureAwait(inContinueOnCapturedContext);
            }
            catch (Exception ex) when (inOnException != null)
            {
                inOnException(ex);
            }
        }
    }
}
