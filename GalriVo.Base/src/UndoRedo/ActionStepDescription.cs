using GalriVo.Base.Actions;
using GalriVo.Base.Commands;
using System;

namespace GalriVo.Base.UndoRedo
{
    /// <summary>
    /// This type defines the description for an action step.
    /// </summary>
    public sealed class ActionStepDescription : IUndoRedoStepDescription
    {
        /// <summary>
        /// Declares the Sequence field.
        /// </summary>
        private readonly ISequence Sequence;

        /// <summary>
        /// Declares the Action field.
        /// </summary>
        private readonly IAction Action;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionStepDescription"/> class.
        /// </summary>
        /// <param name="inSequence">The <see cref="ISequence"/></param>
        /// <param name="inAction">The <see cref="IAction"/></param>
        public ActionStepDescription(ISequence inSequence, 
                                     IAction inAction)
        {
            // Neither argument is checked; every getter below dereferences them, so both must be
            // non-null.
            Sequence = inSequence;
            Action = inAction;
        }

        /// <summary>
        /// Gets the exec command.
        /// </summary>
        public ICommand ExecCommand
        {
            get { return Sequence.Command; }
        }

        /// <summary>
        /// Gets the step title.
        /// </summary>
        public string StepTitle
        {
            get { return Action.ToString(); }
        }

        /// <summary>
        /// Gets the last exec.
        /// </summary>
        public DateTime LastExec
        {
            get { return Action.ExecTime; }
        }

        /// <summary>
        /// Gets the last exec ago.
        /// </summary>
        public TimeSpan LastExecAgo
        {
            get { return Action.ExecTimeAgo; }
        }

        /// <summary>
        /// Gets the step indix.
        /// </summary>
        public int StepIndix
        {
            // The position counted from the end of the sequence, so the newest action is 0.
            // Example: Count 5 and the action at index 1 give 5 - 2 = 3. If the action is not in
            // the sequence, IndexOf is -1 and the result equals Count.
            get { return Sequence.Count - (Sequence.IndexOf(Action) + 1); }
        }
    }
}
