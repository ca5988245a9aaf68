using System;
using System.Threading;
using GalriVo.Core.Types;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents a task loading a macro.
    /// </summary>
    public interface ILoadMacroTask
    {
        /// <summary>
        /// Generates the macro.
        /// </summary>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <param name="inProgress">The progress reporter.</param>
        /// <returns>The generated macro.</returns>
        IMacro Generate(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <summary>
        /// Loads the macro.
        /// </summary>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <param name="inProgress">The progress reporter.</param>
        /// <returns>The loaded macro.</returns>
        IMacro LoadMacro(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
    }
}
