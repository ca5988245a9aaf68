using System;
using System.Collections.Generic;
using GalriVo.Core.Logs;
using GalriVo.Core.Types;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Data;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents a macro data.
    /// </summary>
    public interface IMacro : IEditable
    {
        /// <summary>
        /// Gets the command full name.
        /// </summary>
        string CommandFullName { get; }

        /// <summary>
        /// Gets the actions contains in the macro.
        /// </summary>
        IList<IMacroAction> Actions { get; }

        /// <summary>
        /// Gets a value indicating whether a macro contains a given file.
        /// </summary>
        bool ContainsFile {get;}

        /// <summary>
        /// Execute the macro.
        /// </summary>
        System.Threading.Tasks.Task ExecuteAsync();

        /// <summary>
        /// Gets whether the macro is loaded.
        /// </summary>
        bool IsLoaded { get; }

        /// <summary>
        /// Saves the macro.
        /// </summary>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <param name="inProgress">The progress reporter.</param>
        /// <returns>The saved macro bytes.</returns>
        byte[] Save(System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <summary>
        /// Saves the macro.
        /// </summary>
        /// <param name="inStream">The stream to write to.</param>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <param name="inProgress">The progress reporter.</param>
        /// <returns>
        ///   <c>true</c> if successfully saved, <c>false</c> otherwise.
        /// </returns>
        bool Save(System.IO.Stream inStream, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
    }
}
