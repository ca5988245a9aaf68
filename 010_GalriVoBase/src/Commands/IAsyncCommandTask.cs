using System.Threading;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// A command task that runs in the background and can be cancelled.
    /// </summary>
    public interface IAsyncCommandTask : ICommandTask
    {
        /// <summary>
        /// The token of the current run.
        /// </summary>
        CancellationToken Token { get; }

        /// <summary>
        /// Starts the task with the given context.
        /// </summary>
        void Run(ICommandContext inContext);

        /// <summary>
        /// Asks the current run to stop.
        /// </summary>
        void Cancel();
    }
}
