/*
 * Records a property change as a before value, an after value and a setter delegate. Execute
 * passes the after value to the delegate, while undo and reject pass the before value: changing 3
 * to 5 calls the setter with 5, then with 3 on undo.
 */
using System;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Actions
{
	public class SetPropertyValueAction<TValue> : Action
	{
		readonly IEditable editable;
		TValue valueBefore;
		TValue valueAfter;

		SetPropertyValueDelegate<TValue> setPropertyValueDelegate;

		#region Properties

		/// <summary>
		/// Returns the editable passed to the constructor, which Sequence.Editables collects to
		/// decide which editables to notify.
		/// </summary>
		public override IEditable Editable
		{
			get { return this.editable; }
		}

		public override ActionKind Kind
		{
			get { return ActionKind.Modification; }
		}

		public TValue ValueBefore
		{
			get { return this.valueBefore; }
		}

		public TValue ValueAfter
		{
			get { return this.valueAfter; }
		}

		#endregion
		#region Constructors

		public SetPropertyValueAction(IEditable inEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inSetPropertyValueDelegate)
		{
			this.editable = inEditable;
			this.valueBefore = inValueBefore;
			this.valueAfter = inValueAfter;
			this.setPropertyValueDelegate = inSetPropertyValueDelegate;
		}

		#endregion

		public override string ToString()
		{
			return string.Format(Properties.Resources.Action_SetPropertyValueAction_Descr_F1, this.editable);
		}

        protected override bool Validate()
        {
			// A missing setter fails validation; every step calls it with no null check.
			if (this.setPropertyValueDelegate == null)
				return false;
			
			return base.Validate();
		}

		protected override bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			this.setPropertyValueDelegate(this.valueAfter);

			return base.ExecuteAction(inSequence, inParameter);
		}

		protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			this.setPropertyValueDelegate(this.valueBefore);

			return base.UnexecuteAction(inSequence, inParameter);
		}

		public override bool RejectSequence(ISequence inSequence)
		{
			this.setPropertyValueDelegate(this.valueBefore);

			return base.RejectSequence(inSequence);
		}

		public override void Release()
		{
			// Clears the before value and the setter; the editable is readonly and stays.
			this.valueBefore = default(TValue);
			this.setPropertyValueDelegate = null;
		}
	}
}
