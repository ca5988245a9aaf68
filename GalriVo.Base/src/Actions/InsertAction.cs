/*
 * Records inserting one item into a list at an index. Execute inserts it, appending when the index
 * equals Count, and undo or reject remove whatever sits at that index again; after each change the
 * optional callback reports it.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Actions
{
	public class InsertAction<T> : Action
	{
		T insertedObject;
		readonly int insertIndix;

		IList<T> list;
		AfterModifyListDelegate<T> afterModifyListDelegate;

		public override ActionKind Kind
		{
			get { return ActionKind.Add; }
		}

		public T InsertedObject
		{
			get { return this.insertedObject; }
		}

		public int InsertIndix
		{
			get { return this.insertIndix; }
		}

		public InsertAction(IList<T> inList, int inInsertIndix, T inInsertedObject, AfterModifyListDelegate<T> inAfterModifyListDelegate)
		{
			this.list = inList;
			this.insertIndix = inInsertIndix;
			this.insertedObject = inInsertedObject;
			this.afterModifyListDelegate = inAfterModifyListDelegate;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.Action_InsertAction_Descr_F1, Editable);
		}

		protected override bool Validate()
		{
			if (this.list == null)
				return false;

			// Valid indices run from 0 to Count inclusive, where Count means append, so a list of
			// 3 accepts index 3 and refuses 4.
			if (this.insertIndix > this.list.Count || this.insertIndix < 0)
				return false;

			return base.Validate();
		}

		protected override bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			if (this.list.Count == this.insertIndix)
				this.list.Add(this.insertedObject);
			else
				this.list.Insert(this.insertIndix, this.insertedObject);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.Insert);
			return base.ExecuteAction(inSequence, inParameter);
		}

		protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			// Removing by index depends on the list having the same layout as right after execute,
			// with the inserted item still at this index.
			this.list.RemoveAt(this.insertIndix);
			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.RemoveAt);
			return base.UnexecuteAction(inSequence, inParameter);
		}

		public override bool RejectSequence(ISequence inSequence)
		{
			this.list.RemoveAt(this.insertIndix);
			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.RemoveAt);
			return base.RejectSequence(inSequence);
		}

		public override void Release()
		{
			// Drops the item, list and callback; the index is readonly and stays.
			this.insertedObject = default(T);
			this.list = null;
			this.afterModifyListDelegate = null;
		}
	}
}
