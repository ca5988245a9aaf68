using System;
using GalriVo.Base.Editables;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Actions
{
	/// <summary>
	/// Action.
	/// </summary>
	public abstract class Action : IAction
	{
		/// <summary>
		/// The kind of the action.
		/// </summary>
		/// <value>The kind.</value>
		public abstract ActionKind Kind { get; }

		/// <summary>
		/// The editable associated.
		/// </summary>
		/// <value>The editable.</value>
		public virtual IEditable Editable
		{
			get { return null; }
		}

		/// <summary>
		/// Execution time.
		/// </summary>
		/// <value>The execution time.</value>
		public DateTime ExecTime
		{
			get;
			protected set;
		}

		/// <summary>
		/// Ago of the execution time.
		/// </summary>
		/// <value>The execution time ago.</value>
		public TimeSpan ExecTimeAgo
		{
			// This uses local time, so a clock or time zone change between execution and reading
			// shifts the result.
			get { return (DateTime.Now - this.ExecTime); }
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected Action()
		{
			this.ExecTime = DateTime.Now;
		}

		/// <summary>
		/// Accepts the sequence containing this action.
		/// </summary>
		/// <returns>True if action accepts the sequence.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		public virtual bool AcceptSequence(ISequence inSequence)
		{
			// Accepting the sequence resets the time, so the time shown is when the sequence was
			// committed.
			this.ExecTime = DateTime.Now;
			return true;
		}

		/// <summary>
		/// Rejects the sequence containing this action.
		/// </summary>
		/// <returns>True if sequence is rejected by the action.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		public virtual bool RejectSequence(ISequence inSequence)
		{
			return true;
		}

		/// <summary>
		/// Call methods to execute the action.
		/// </summary>
		/// <returns>True if execution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		public bool BeforeExecute(ISequence inSequence, object inParameter)
		{
			// Validation runs first; when it fails, BeforeExecuteAction is never called.
			if (!CanExecuteAction(inSequence, inParameter))
				return false;

			return BeforeExecuteAction(inSequence, inParameter);
		}

		/// <summary>
		/// Execute the action.
		/// </summary>
		/// <returns>True if execution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		public bool Execute(ISequence inSequence, object inParameter)
		{
			// Execute
			if (!ExecuteAction(inSequence, inParameter))
				return false;

			// Modified date
			this.ExecTime = DateTime.Now;
			
			// Success
			return true;
		}

		/// <summary>
		/// After execution.
		/// </summary>
		/// <returns>True if has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		public bool AfterExecute(ISequence inSequence, object inParameter)
		{
			// Unlike Execute, this step leaves the execution time unchanged.
			return AfterExecuteAction(inSequence, inParameter);
		}

		/// <summary>
		/// Call methods to unexecute the action.
		/// </summary>
		/// <returns>True if unexecution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		public bool BeforeUnexecute(ISequence inSequence, object inParameter)
		{
			// The same Validate check guards undo, so subclasses must validate in a way that also
			// holds for the state before undo.
			if (!CanUnexecuteAction(inSequence, inParameter))
				return false;

			return BeforeUnexecuteAction(inSequence, inParameter);
		}

		/// <summary>
		/// Unexecute the action.
		/// </summary>
		/// <returns>True if unexecution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		public bool Unexecute(ISequence inSequence, object inParameter)
		{
			// Unexecute
			if (!UnexecuteAction(inSequence, inParameter))
				return false;

			// Modified date
			this.ExecTime = DateTime.Now;
			
			// Success
			return true;
		}

		/// <summary>
		/// After unexecution.
		/// </summary>
		/// <returns>True if has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		public bool AfterUnexecute(ISequence inSequence, object inParameter)
		{
			return AfterUnexecuteAction(inSequence, inParameter);
		}
		
		/// <summary>
		/// Validate this instance.
		/// </summary>
		/// <returns>True if action is validated.</returns>
		protected virtual bool Validate()
		{
			return true;
		}
		
		/// <summary>
		/// Check if an action can be executed.
		/// </summary>
		/// <returns>True if the action can be executed.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool CanExecuteAction(ISequence inSequence, object inParameter)
		{
			// By default execute and undo use the same Validate.
			return Validate();
		}

		/// <summary>
		/// Before execute the action
		/// </summary>
		/// <returns>True if pre execution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool BeforeExecuteAction(ISequence inSequence, object inParameter)
		{
			return true;
		}
		
		/// <summary>
		/// Execute the action.
		/// </summary>
		/// <returns>True if execution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool ExecuteAction(ISequence inSequence, object inParameter)
		{
			return true;
		}
		
		/// <summary>
		/// After execution.
		/// </summary>
		/// <returns>True if has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool AfterExecuteAction(ISequence inSequence, object inParameter)
		{
			return true;
		}
		
		/// <summary>
		/// Check if an action can be unexecuted.
		/// </summary>
		/// <returns>True if the action can be unexecuted.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool CanUnexecuteAction(ISequence inSequence, object inParameter)
		{
			// For add and remove actions this check fails on undo: after an add the object is in
			// the set, after a remove it is not.
			return Validate();
		}

		/// <summary>
		/// Before execute the action
		/// </summary>
		/// <returns>True if pre execution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool BeforeUnexecuteAction(ISequence inSequence, object inParameter)
		{
			return true;
		}
		
		/// <summary>
		/// Unexecute the action.
		/// </summary>
		/// <returns>True if unexecution has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool UnexecuteAction(ISequence inSequence, object inParameter)
		{
			return true;
		}
		
		/// <summary>
		/// After unexecution.
		/// </summary>
		/// <returns>True if has success.</returns>
		/// <param name="inSequence">The sequence containing this action.</param>
		/// <param name="inParameter">Optional parameter.</param>
		protected virtual bool AfterUnexecuteAction(ISequence inSequence, object inParameter)
		{
			return true;
		}

		/// <summary>
		/// Releases this instance.
		/// </summary>
		public abstract void Release();
	}
}
