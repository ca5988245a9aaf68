/*
 * Treats a list of actions as a single action by passing each IAction call on to every child.
 * Forward steps and accept visit children first to last, while undo steps and reject visit them
 * last to first, so changes are taken back in the opposite order to how they were made.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Actions
{
	public class ListAction : List<IAction>, IAction
	{
		#region Properties

		public IEditable Editable
		{
			// Only the first child's editable is reported; children that touch other editables are
			// not reflected here.
			get { return Count > 0 ? base[0].Editable : null; }
		}

		public virtual ActionKind Kind
		{
			get { return ActionKind.None; }
		}

		public DateTime ExecTime { get; protected set; }

		public TimeSpan ExecTimeAgo
		{
			get { return DateTime.Now - ExecTime; }
		}

		#endregion

		#region Constructors

		public ListAction()
			: base(5)
		{
		}

		#endregion

		#region IAction Members

		public bool AcceptSequence(ISequence inSequence)
		{
			var success = true;

			for (var i = 0; i < this.Count; ++i)
			{
				// The non-short-circuit &= lets every child run even after one fails; the result
				// is true only when all return true, and true for an empty list.
				success &= base[i].AcceptSequence(inSequence);
			}

			return success;
		}

		public bool RejectSequence(ISequence inSequence)
		{
			var success = true;

			for (var i = this.Count - 1; i >= 0; --i)
			{
				success &= base[i].RejectSequence(inSequence);
			}

			return success;
		}

		public bool BeforeExecute(ISequence inSequence, object inParameter)
		{
			var success = true;

			for (var i = 0; i < this.Count; ++i)
			{
				success &= base[i].BeforeExecute(inSequence, inParameter);
			}

			return success;
		}

		public bool Execute(ISequence inSequence, object inParameter)
		{
			var success = true;

			for (var i = 0; i < this.Count; ++i)
			{
				success &= base[i].Execute(inSequence, inParameter);
			}

			return success;
		}

		public bool AfterExecute(ISequence inSequence, object inParameter)
		{
			var success = true;

			for (var i = 0; i < this.Count; ++i)
			{
				success &= base[i].AfterExecute(inSequence, inParameter);
			}

			return success;
		}

		public bool BeforeUnexecute(ISequence inSequence, object inParameter)
		{
			var success = true;

			for (var i = this.Count - 1; i >= 0; --i)
			{
				success &= base[i].BeforeUnexecute(inSequence, inParameter);
			}

			return success;
		}

		public bool Unexecute(ISequence inSequence, object inParameter)
		{
			var success = true;

			for (var i = this.Count - 1; i >= 0; --i)
			{
				success &= base[i].Unexecute(inSequence, inParameter);
			}

			return success;
		}

		public bool AfterUnexecute(ISequence inSequence, object inParameter)
		{
			var success = true;

			for (var i = this.Count - 1; i >= 0; --i)
			{
				success &= base[i].AfterUnexecute(inSequence, inParameter);
			}

			return success;
		}

		public void Release()
		{
			for (var i = 0; i < Count; ++i)
			{
				// Each child is released before the list is cleared, so no released action stays
				// in it.
				this[i].Release();
			}
			Clear();
		}

		#endregion
	}
}
