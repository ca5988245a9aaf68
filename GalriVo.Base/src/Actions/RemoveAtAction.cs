/*
 * Records removing one list item so that the removal can be undone. The item is read when the
 * action is built, so the action has to be created before the item leaves the list. Execute
 * removes it at the index, undo or reject put the same item back there, and the optional callback
 * then reports the change.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Actions
{
	public class RemoveAtAction<T> : Action
	{
		readonly int removeAtIndix;
		T removeObject;

		IList<T> list;
		AfterModifyListDelegate<T> afterModifyListDelegate;

		public override ActionKind Kind
		{
			get { return ActionKind.Delete; }
		}

		public int RemoveAtIndix
		{
			get { return this.removeAtIndix; }
		}

		public T RemoveObject
		{
			get { return this.removeObject; }
		}

		public RemoveAtAction(IList<T> inList, int inRemoveAtIndix, AfterModifyListDelegate<T> inAfterModifyListDelegate)
		{
			this.list = inList;
			this.removeAtIndix = inRemoveAtIndix;
			// For a List<T> this indexer throws when the index is out of range, before Validate
			// ever runs.
			this.removeObject = inList[inRemoveAtIndix];
			this.afterModifyListDelegate = inAfterModifyListDelegate;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.Action_RemoveAtAction_Descr_F1, Editable);
		}

		protected override bool Validate()
		{
			if (this.list == null)
				return false;

			if (this.removeAtIndix > this.list.Count || this.removeAtIndix < 0)
				return false;

			return base.Validate();
		}

		protected override bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			this.list.RemoveAt(this.removeAtIndix);
			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.RemoveAt);

			return base.ExecuteAction(inSequence, inParameter);
		}

		protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			// Removing the last item leaves Count equal to the index, so the item is appended:
			// after removing c at index 2 from [a, b, c], undo sees Count 2 and adds c back.
			if (this.list.Count == this.removeAtIndix)
				this.list.Add(this.removeObject);
			else
				this.list.Insert(this.removeAtIndix, this.removeObject);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Insert);

			return base.UnexecuteAction(inSequence, inParameter);
		}

		public override bool RejectSequence(ISequence inSequence)
		{
			if (this.list.Count == this.removeAtIndix)
				this.list.Add(this.removeObject);
			else
				this.list.Insert(this.removeAtIndix, this.removeObject);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Insert);

			return base.RejectSequence(inSequence);
		}

		public override void Release()
		{
			this.removeObject = default(T);
			this.list = null;
			this.afterModifyListDelegate = null;
		}
	}
}
