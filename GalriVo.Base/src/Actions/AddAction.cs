using System.Collections.Generic;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Actions
{
	/// <summary>
	/// Add action.
	/// </summary>
	public class AddAction<T> : Action
	{
		/// <summary>
		/// The kind of the action.
		/// </summary>
		/// <value>The kind.</value>
		public override ActionKind Kind
		{
			get { return ActionKind.Add; }
		}

		private T addedObject;
		/// <summary>
		/// The added object.
		/// </summary>
		/// <value>The added object.</value>
		public T AddedObject
		{
			get { return this.addedObject; }
		}
		
		/// <summary>
		/// The collection of objects where an object is added.
		/// </summary>
		private HashSet<T> set;
		
        AfterModifySetDelegate<T> afterModifySetDelegate = null;
		/// <summary>
		/// Initializes a new instance of the GalriVo.Base.Actions.AddAction class.
		/// </summary>
		/// <param name="inSet">The collection of objects where an object is added.</param>
		/// <param name="inAddedObject">The object added into the collection.</param>
		/// <param name="inAfterModifySetDelegate">The delegate to call just after the modification.</param>
		public AddAction(HashSet<T> inSet, T inAddedObject, AfterModifySetDelegate<T> inAfterModifySetDelegate)
		{
			set = inSet;
			addedObject = inAddedObject;
            afterModifySetDelegate = inAfterModifySetDelegate;
		}
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="GalriVo.Base.Actions.AddAction"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="GalriVo.Base.Actions.AddAction"/>.</returns>
		public override string ToString()
		{
			// Editable is null unless a subclass overrides it, so the description is formatted
			// with null.
			return string.Format(Resources.Action_AddAction_Descr_F1, this.Editable);
		}

		/// <summary>
		/// Validate this instance.
		/// </summary>
		/// <returns>True if action is validated.</returns>
		protected override bool Validate()
		{
			if(this.set == null) return false;
			// Adding an object already in the set is refused, so undo never removes an object that
			// was there before.
			if(this.set.Contains(this.addedObject)) return false;

			return base.Validate();
		}

		/// <summary>
		/// Execute the action.
		/// </summary>
		/// <returns>True if execution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected override bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			this.set.Add(this.addedObject);
            // The callback runs after the set has changed, so it sees the new content.
            if(afterModifySetDelegate != null) afterModifySetDelegate(set, SetModificationType.Add);
			return base.ExecuteAction(inSequence, inParameter);
		}
		
		/// <summary>
		/// Unexecute the action.
		/// </summary>
		/// <returns>True if unexecution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected override bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			// Undo removes the object and reports a removal.
			this.set.Remove(this.addedObject);
            if(afterModifySetDelegate != null) afterModifySetDelegate(set, SetModificationType.Remove);
			return base.UnexecuteAction(inSequence, inParameter);
		}
		
		/// <summary>
		/// Rejects the sequence containing this action.
		/// </summary>
		/// <returns>True if sequence is rejected by the action.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		public override bool RejectSequence(ISequence inSequence)
		{
			// Rejecting the sequence undoes the add as well, so the object leaves the set.
			this.set.Remove(this.addedObject);
            if(afterModifySetDelegate != null) afterModifySetDelegate(set, SetModificationType.Remove);
			return base.RejectSequence(inSequence);
		}

		/// <summary>
		/// Release this instance.
		/// </summary>
		public override void Release()
		{
			// Only the reference is dropped; the shared set keeps its content.
			this.set = null;
			this.addedObject = default(T);
            this.afterModifySetDelegate = null;
		}
	}
}
