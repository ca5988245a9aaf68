using GalriVo.Base.Actions;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UndoRedo
{
    /// <summary>
    /// An object whose modifications are recorded on an undo/redo manager.
    /// </summary>
    public interface IUndoable
    {
        /// <summary>Gets whether modifications are recorded now.</summary>
        bool UndoRedoRecording { get; }

        /// <summary>Gets the manager that records the modifications.</summary>
        IUndoRedoManager UndoRedoManager { get; }

        /// <summary>Called before a command runs on this object.</summary>
        CommandReturns BeforeInvoke(ICommandContext inContext);

        /// <summary>Called before the sequence of a command closes.</summary>
        CommandReturns BeforeCloseSequence(ICommandContext inContext);

        /// <summary>Called after the sequence of a command closed.</summary>
        CommandReturns AfterCloseSequence(ICommandContext inContext, CommandReturns inCurrentCommandReturn, ISequence inSequence);

        /// <summary>Called after a command ran on this object.</summary>
        void AfterExecute(ICommandContext inContext);

        /// <summary>Called before a property value changes.</summary>
        void BeforeValueChanged(string inPropertyName);

        /// <summary>Called after a property value changed.</summary>
        void AfterValueChanged(string inPropertyName);
    }
}
