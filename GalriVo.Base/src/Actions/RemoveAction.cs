using System.Collections.Generic;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Actions
{
	/// <summary>
	/// Remove action.
	/// </summary>
	public class RemoveAction<T> : Action
	{
		/// <summary>
		/// The kind of the action.
		/// </summary>
		/// <value>The kind.</value>
		public override ActionKind Kind
		{
			// Removal is reported as the Delete kind.
			get { return ActionKind.Delete; }
		}

		private T removeObject;
		/// <summary>
		/// The removed object.
		/// </summary>
		/// <value>The removed object.</value>
		public T RemoveObject
		{
			get { return this.removeObject; }
		}
		
		/// <summary>
		/// The collection of objects where an object is removed.
		/// </summary>
		private HashSet<T> set;
		
        AfterModifySetDelegate<T> afterModifySetDelegate = null;
		/// <summary>
		/// Initializes a new instance of the GalriVo.Base.Actions.RemoveAction class.
		/// </summary>
		/// <param name="inSet">The collection of objects where an object is removed.</param>
		/// <param name="inRemoveObject">The object removed into the collection.</param>
		/// <param name="inAfterModifySetDelegate">The delegate to call just after the modification.</param>
		public RemoveAction(HashSet<T> inSet, T inRemoveObject, AfterModifySetDelegate<T> inAfterModifySetDelegate)
		{
			set = inSet;
			removeObject = inRemoveObject;
            afterModifySetDelegate = inAfterModifySetDelegate;
		}
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="GalriVo.Base.Actions.RemoveAction"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="GalriVo.Base.Actions.RemoveAction"/>.</returns>
		public override string ToString()
		{
			return string.Format(Resources.Action_RemoveAction_Descr_F1, this.Editable);
		}

		/// <summary>
		/// Validate this instance.
		/// </summary>
		/// <returns>True if action is validated.</returns>
		protected override bool Validate()
		{
			if(this.set == null) return false;
			// Removing an object that is not in the set is refused.
			if(!this.set.Contains(this.removeObject)) return false;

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
			this.set.Remove(this.removeObject);
            // The callback runs after the removal, so it sees the new content.
            if(afterModifySetDelegate != null) afterModifySetDelegate(set, SetModificationType.Remove);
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
			// Undo puts the object back and reports an addition.
			this.set.Add(this.removeObject);
            if(afterModifySetDelegate != null) afterModifySetDelegate(set, SetModificationType.Add);
			return base.UnexecuteAction(inSequence, inParameter);
		}
		
		/// <summary>
		/// Rejects the sequence containing this action.
		/// </summary>
		/// <returns>True if sequence is rejected by the action.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		public override bool RejectSequence(ISequence inSequence)
		{
			// Rejecting the sequence undoes the removal, putting the object back.
			this.set.Add(this.removeObject);
            if(afterModifySetDelegate != null) afterModifySetDelegate(set, SetModificationType.Add);
			return base.RejectSequence(inSequence);
		}

		/// <summary>
		/// Release this instance.
		/// </summary>
		public override void Release()
		{
			// Only the reference is dropped; the shared set keeps its content, as in
			// AddAction.Release.
			this.set = null;
			this.removeObject = default(T);
            this.afterModifySetDelegate = null;
		}
	}
}
