/*
 * Carries the sequence and the action of one undo or redo notification; both are settable, and the
 * parameterless constructor leaves them null.
 */
using System;

namespace GalriVo.Base.Actions
{
    public class UndoRedoActionEventArgs : EventArgs
    {
		#region Propreties

		public ISequence Sequence { get; set; }

		public IAction Action { get; set; }

		#endregion

		#region Constructors

		public UndoRedoActionEventArgs()
		{
			this.Sequence = null;
			this.Action = null;
		}

		public UndoRedoActionEventArgs(ISequence inSequence, IAction inAction)
		{
			this.Sequence = inSequence;
			this.Action = inAction;
		}

		#endregion
	}
}
