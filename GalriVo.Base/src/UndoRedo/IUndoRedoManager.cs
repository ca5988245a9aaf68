using System.ComponentModel;

using GalriVo.Base.Actions;
using GalriVo.Base.Commands;

namespace GalriVo.Base.UndoRedo
{
    /// <summary>
    /// Manages the undo and redo stacks of command sequences (see <see cref="UndoRedoManager"/>).
    /// </summary>
    public interface IUndoRedoManager : INotifyPropertyChanged
    {
        /// <summary>Gets the sequence started last and not yet accepted or rejected.</summary>
        ISequence CurrentSequence { get; }

        /// <summary>Gets whether a sequence can be undone.</summary>
        bool CanUndo { get; }

        /// <summary>Gets whether a sequence can be redone.</summary>
        bool CanRedo { get; }

        /// <summary>Whether an action can be pushed now.</summary>
        bool CanPushAction();

        /// <summary>Pushes an action on the current sequence (or list action).</summary>
        void PushAction(IAction inAction);

        /// <summary>Starts a sequence for a command.</summary>
        void StartSequence(ICommand inCommand, ICommandContext inContext);

        /// <summary>Accepts the sequence started for a command.</summary>
        ISequence AcceptSequence(ICommand inCommand, ICommandContext inContext);

        /// <summary>Rejects (undoes) the sequence started for a command.</summary>
        ISequence RejectSequence(ICommand inCommand, ICommandContext inContext);

        /// <summary>Whether a sequence was started for a command, with its count of modifications.</summary>
        bool HaveStartedSequence(ICommand inCommand, out int outModifications);

        /// <summary>Opens a list action that groups the next pushed actions.</summary>
        bool OpenListAction();

        /// <summary>Closes the list action opened last.</summary>
        bool CloseListAction();

        /// <summary>Undoes the given number of levels.</summary>
        void Undo(int inLevels);

        /// <summary>Undoes up to the given step.</summary>
        void UndoTo(int inIndix);

        /// <summary>Redoes the given number of levels.</summary>
        void Redo(int inLevels);

        /// <summary>Redoes up to the given step.</summary>
        void RedoTo(int inIndix);
    }
}
