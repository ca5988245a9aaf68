using GalriVo.Base.Editables;
using GalriVo.Core.Attributes;
using System;

namespace GalriVo.Base.Actions
{
    /// <summary>
    /// Interface wich represent one action.
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// The editable object of this action.
        /// </summary>
        IEditable Editable { get; }
        /// <summary>
        /// The Kind of this action.
        /// </summary>
        ActionKind Kind { get; }
        /// <summary>
        /// The moment when action was executed in UTC.
        /// </summary>
        DateTime ExecTime { get; }
        /// <summary>
        /// The time elapsed since action was executed.
        /// </summary>
        TimeSpan ExecTimeAgo { get; }
        /// <summary>
        /// Attempt to accept the record if it is in the recording state.
        /// </summary>
        /// <param name="inSequence">Context of the sequence.</param>
        /// <returns>true if the record is accepted, otherwise false.</returns>
        bool AcceptSequence(ISequence inSequence);

        /// <summary>
        /// Attempt to reject the record if it is in the recording state.
        /// </summary>
        /// <param name="inSequence">Context of the sequence.</param>
        /// <returns>true if the sequence is rejected, otherwise false.</returns>
        bool RejectSequence(ISequence inSequence);

        /// <summary>
        /// Called prior to the execution of the action.
        /// </summary>
        /// <param name="inSequence">Context of the sequence</param>
        /// <param name="inParameter">Execution parameters</param>
        /// <returns>Returns true to execute the action or false if this should not be the case.</returns>
        bool BeforeExecute(ISequence inSequence, object inParameter);

        /// <summary>
        /// Called to execute the action.
        /// </summary>
        /// <param name="inSequence">Context of the sequence</param>
        /// <param name="inParameter">Execution parameters</param>
        /// <returns>Returns true to continue the action or false if this should not be the case.</returns>
        bool Execute(ISequence inSequence, object inParameter);

        /// <summary>
        /// Called after the execution of the action.
        /// </summary>
        /// <param name="inSequence">Context of the sequence</param>
        /// <param name="inParameter">Execution parameters</param>
        /// <returns>Returns true to continue the sequence or false if this should not be the case.</returns>
        bool AfterExecute(ISequence inSequence, object inParameter);

        /// <summary>
        /// Called prior to the start of an undo of the action.
        /// </summary>
        /// <param name="inSequence">Context of the sequence</param>
        /// <param name="inParameter">Unexecute parameters</param>
        /// <returns>Returns true to execute the action or false if this should not be the case.</returns>
        bool BeforeUnexecute(ISequence inSequence, object inParameter);

        /// <summary>
        /// Called to undo the action.
        /// </summary>
        /// <param name="inSequence">Context of the sequence</param>
        /// <param name="inParameter">Unexecute parameters</param>
        /// <returns>Returns true to continue the action or false if this should not be the case.</returns>
        bool Unexecute(ISequence inSequence, object inParameter);

        /// <summary>
        /// Called after the end of an undo of the action.
        /// </summary>
        /// <param name="inSequence">Context of the sequence</param>
        /// <param name="inParameter">Unexecute parameters</param>
        /// <returns>Returns true to continue if this should not be the case.</returns>
        bool AfterUnexecute(ISequence inSequence, object inParameter);

        /// <summary>
        /// Release action ressources.
        /// </summary>
        void Release();
    }
}
