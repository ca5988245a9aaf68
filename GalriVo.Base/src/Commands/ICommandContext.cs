/*
 * Per-run state of a command, usable also as a keyed object store through IContext. It holds the
 * parameter both as first given and as currently used, the result, the next command, the undo
 * sequence and macro, view and dialog presenters, and rerun command and parameter. Hook methods
 * take the running command; the sequence-closing hooks also take and return CommandReturns, and
 * AfterCloseSequence also receives the closed sequence.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using System.ComponentModel;

namespace GalriVo.Base.Commands
{
    public interface ICommandContext : IContext
    {
        ICommand Command { get; }
        bool IsExecutedAsync { get; }
        object Owner { get; set; }
        object OriginalParameter { get; set; }
        object Parameter { get; set; }
        object Result { get; set; }
        NextCommand NextCommand { get; set; }
        /// <summary>
        /// These derive typed views of Parameter when it is an editable, undoable or context
        /// object.
        /// </summary>
        IEditable EditableFromParameter { get; }
        IUndoable UndoableFromParameter { get; }
        IContext ContextFromParameter { get; }
        ISequence Sequence { get; set; }
        IMacro Macro { get; set; }
        CancelEventArgs CancelEventArgs { get; set; }
        IViewModel ViewModel { get; set; }
        IView NextView { get; set; }
        ICommand RerunCommand { get; set; }
        object RerunParameter { get; set; }
        IViewPresenter ViewPresenter { get; set; }
        IMessageBoxPresenter MessageBoxPresenter { get; set; }
        IOpenFileDialogPresenter OpenFileDialogPresenter { get; set; }
        void BeforeExecute(ICommand inCommand);
        CommandReturns BeforeInvoke(ICommand inCommand);
        /// <summary>
        /// Returns a CommandReturns value, letting the context alter the command's outcome before
        /// the sequence closes.
        /// </summary>
        CommandReturns BeforeCloseSequence(ICommand inCommand, CommandReturns inCurrentCommandReturn);
        CommandReturns AfterCloseSequence(ICommand inCommand, CommandReturns inCurrentCommandReturn, ISequence inSequence);
        void AfterExecute(ICommand inCommand);
        void Close(ICommand inCommand);
        void Destroy(ICommand inCommand);
    }
}
