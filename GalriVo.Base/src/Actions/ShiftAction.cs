/*
 * Records moving one list item from one index to another. Execute takes the item out and then
 * inserts it at the target index of the shortened list, so the target is the item's position in
 * the final list. Undo and reject make the opposite move and report it with the same modification
 * type.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Actions
{
	public class ShiftAction<T> : Action
	{
		readonly int beforeShiftIndix;
		readonly int afterShiftIndix;

		IList<T> list;
		AfterModifyListDelegate<T> afterModifyListDelegate;

		public override ActionKind Kind
		{
			get { return ActionKind.Shift; }
		}

		public int BeforeShiftIndix
		{
			get { return this.beforeShiftIndix; }
		}

		public int AfterShiftIndix
		{
			get { return this.afterShiftIndix; }
		}

		public ShiftAction(IList<T> inList, int inBeforeShiftIndix, int inAfterShiftIndix, AfterModifyListDelegate<T> inAfterModifyListDelegate)
		{
			this.list = inList;
			this.beforeShiftIndix = inBeforeShiftIndix;
			this.afterShiftIndix = inAfterShiftIndix;
			this.afterModifyListDelegate = inAfterModifyListDelegate;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.Action_ShiftAction_Descr_F1, Editable);
		}

		protected override bool Validate()
		{
			if (this.list == null)
				return false;

			if (this.beforeShiftIndix > this.list.Count || this.beforeShiftIndix < 0)
				return false;

			if (this.afterShiftIndix > this.list.Count || this.afterShiftIndix < 0)
				return false;

			return base.Validate();
		}

		protected override bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			T item = this.list[this.beforeShiftIndix];
			this.list.RemoveAt(this.beforeShiftIndix);

			// Moving index 1 to 3 in [a, b, c, d]: after removal Count is 3, equal to the target,
			// so b is appended, giving [a, c, d, b].
			if (this.afterShiftIndix == this.list.Count)
				this.list.Add(item);
			else
				this.list.Insert(this.afterShiftIndix, item);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Shift);
			return base.ExecuteAction(inSequence, inParameter);
		}

		protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			// Undo reads b at index 3, removes it to get [a, c, d], and inserts it at 1, giving
			// [a, b, c, d] again.
			T item = this.list[this.afterShiftIndix];
			this.list.RemoveAt(this.afterShiftIndix);

			if (this.beforeShiftIndix == this.list.Count)
				this.list.Add(item);
			else
				this.list.Insert(this.beforeShiftIndix, item);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Shift);
			return base.UnexecuteAction(inSequence, inParameter);
		}

		public override bool RejectSequence(ISequence inSequence)
		{
			T item = this.list[this.afterShiftIndix];
			this.list.RemoveAt(this.afterShiftIndix);

			if (this.beforeShiftIndix == this.list.Count)
				this.list.Add(item);
			else
				this.list.Insert(this.beforeShiftIndix, item);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Shift);
			return base.RejectSequence(inSequence);
		}

		public override void Release()
		{
			// Only references are dropped; the indices are readonly and stay readable.
			this.list = null;
			this.afterModifyListDelegate = null;
		}
	}
}
