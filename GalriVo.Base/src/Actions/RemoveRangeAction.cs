/*
 * Records removing a contiguous run of items from a List<T> and restores them on undo or reject.
 * The items are copied at construction, so the action has to be built before the run is removed.
 * Execute calls RemoveRange, and undo reinserts the copies one by one in their old order.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Actions
{
	public class RemoveRangeAction<T> : Action
	{
		readonly int indix;
		readonly int count;
		readonly T[] removeObjects;

		List<T> list;
		AfterModifyListDelegate<T> afterModifyListDelegate;

		public override ActionKind Kind
		{
			get { return ActionKind.Delete; }
		}

		public int Indix
		{
			get { return this.indix; }
		}

		public int Count
		{
			get { return this.count; }
		}

		public T[] RemoveObjects
		{
			get { return this.removeObjects; }
		}

		public RemoveRangeAction(List<T> inList, int inIndix, int inCount, AfterModifyListDelegate<T> inAfterModifyListDelegate)
		{
			this.list = inList;
			this.indix = inIndix;
			this.count = inCount;
			// The copy is clamped to the items that exist: with 5 items, index 3 and count 4 it
			// holds 2 items, and a negative difference gives an empty array.
			var removeCount = Math.Min(inCount, inList.Count - inIndix);
			this.removeObjects = new T[removeCount > 0 ? removeCount : 0];

			var i = inIndix;
			var j = 0;
			while (j < this.removeObjects.Length)
			{
				this.removeObjects[j] = inList[i];
				++i;
				++j;
			}

			this.afterModifyListDelegate = inAfterModifyListDelegate;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.Action_RemoveRangeAction_Descr_F1, Editable);
		}

		protected override bool Validate()
		{
			if (this.list == null)
				return false;

			if (this.indix > this.list.Count || this.indix < 0)
				return false;

			// Count must be from 1 up to the list length; zero would remove nothing and is
			// refused.
			if (this.count <= 0 || this.count > this.list.Count)
				return false;

			return base.Validate();
		}

		/// <summary>
		/// In the example above, 4 exceeds 5 - 3 = 2, so a clamped range never reaches RemoveRange.
		/// </summary>
		protected override bool CanExecuteAction(ISequence inSequence, object inParameter)
		{
			// Undo validates the shortened list, so only execute needs the whole range present.
			if (this.list != null && this.count > this.list.Count - this.indix)
				return false;

			return base.CanExecuteAction(inSequence, inParameter);
		}

		protected override bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			this.list.RemoveRange(this.indix, this.count);
			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.RemoveRange);

			return base.ExecuteAction(inSequence, inParameter);
		}

		protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			// Inserting each copy at index + i rebuilds the order: removing b, c at 1 from [a, b,
			// c, d, e] and undoing inserts b at 1, then c at 2. A run taken from the tail is
			// appended instead.
			if (this.list.Count == this.indix)
				for (var i = 0; i < this.removeObjects.Length; ++i)
					this.list.Add(this.removeObjects[i]);
			else
				for (var i = 0; i < this.removeObjects.Length; ++i)
					this.list.Insert(this.indix + i, this.removeObjects[i]);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.InsertRange);
			return base.UnexecuteAction(inSequence, inParameter);
		}

		public override bool RejectSequence(ISequence inSequence)
		{
			if (this.list.Count == this.indix)
				for (var i = 0; i < this.removeObjects.Length; ++i)
					this.list.Add(this.removeObjects[i]);
			else
				for (var i = 0; i < this.removeObjects.Length; ++i)
					this.list.Insert(this.indix + i, this.removeObjects[i]);

			this.afterModifyListDelegate?.Invoke(this.list, ListModificationType.InsertRange);
			return base.RejectSequence(inSequence);
		}

		public override void Release()
		{
			// The array keeps its length but its entries are reset, so RemoveObjects afterwards
			// returns default values.
			this.list = null;
			this.afterModifyListDelegate = null;
			for (var i = 0; i < this.removeObjects.Length; ++i)
				this.removeObjects[i] = default(T);
		}
	}
}
