using System;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UndoRedo
{
    /// <summary>
    /// Describes one step of the undo or redo stack (see <see cref="ActionStepDescription"/>).
    /// </summary>
    public interface IUndoRedoStepDescription
    {
        /// <summary>Gets the command that executed the step.</summary>
        ICommand ExecCommand { get; }

        /// <summary>Gets the step title.</summary>
        string StepTitle { get; }

        /// <summary>Gets when the step was executed last.</summary>
        DateTime LastExec { get; }

        /// <summary>Gets how long ago the step was executed last.</summary>
        TimeSpan LastExecAgo { get; }

        /// <summary>Gets the position of the step, counted from the newest.</summary>
        int StepIndix { get; }
    }
}
