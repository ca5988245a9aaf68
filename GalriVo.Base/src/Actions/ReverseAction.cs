/*
 * Records an in-place reversal of a List<T>. Reversal is its own inverse, so execute, undo and
 * reject all call the same Reverse and report it to the optional callback with the same
 * modification type.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Actions
{
	public class ReverseAction<T> : Action
	{
		List<T> list;
		AfterModifyListDelegate<T> afterModifyListDelegate;

		public override ActionKind Kind
		{
			get { return ActionKind.Reverse; }
		}

		public ReverseAction(List<T> inList, AfterModifyListDelegate<T> inAfterModifyListDelegate)
		{
			this.list = inList;
			this.afterModifyListDelegate = inAfterModifyListDelegate;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.Action_ReverseAction_Descr_F1, Editable);
		}

		protected override bool Validate()
		{
			if (this.list == null)
				return false;

			// An empty list is refused; reversing it would change nothing.
			if (this.list.Count == 0)
				return false;

			return base.Validate();
		}

		protected override bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			// The field is declared as List<T>, so this is the in-place List<T>.Reverse and not a
			// LINQ reversal that returns a new sequence.
			this.list.Reverse();
			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Reverse);

			return base.ExecuteAction(inSequence, inParameter);
		}

		protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			this.list.Reverse();
			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Reverse);

			return base.UnexecuteAction(inSequence, inParameter);
		}

		public override bool RejectSequence(ISequence inSequence)
		{
			this.list.Reverse();
			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Reverse);

			return base.RejectSequence(inSequence);
		}

		public override void Release()
		{
			this.list = null;
			this.afterModifyListDelegate = null;
		}
	}
}
