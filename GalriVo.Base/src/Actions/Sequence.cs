/*
 * Groups the actions recorded for one command, and optionally a macro, into a unit that runs
 * forward or backward as a whole. Execute calls every action's before, main and after steps in
 * list order, and Unexecute runs the same three steps in reverse order, so the latest change is
 * undone first. After either pass, each distinct editable touched by the actions is told once, and
 * per-action AfterRedoAction or AfterUndoAction events fire from the after step. Accept and Reject
 * close the sequence by dropping the macro, and the Create methods build the concrete action for
 * each kind of change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalriVo.Base.Commands;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Actions
{
	public class Sequence : List<IAction>, ISequence, IUndoRedoStepDescription
	{
		/// <summary>
		/// Starts as Recording in both constructors; this class only stores it, through the virtual
		/// State property.
		/// </summary>
		protected SequenceState state;

		ICommand command;
		IMacro macro;

		public ICommand ExecCommand
		{
			get { return Command; }
		}

		public string StepTitle
		{
			get { return Command.Title; }
		}

		public DateTime LastExec
		{
			get { return LastExecTime; }
		}

		public TimeSpan LastExecAgo
		{
			get { return LastExecTimeAgo; }
		}

		public int StepIndix
		{
			get { return UndoRedoStackIndix; }
		}

		public virtual SequenceState State
		{
			get { return this.state; }
			set { this.state = value; }
		}

		public ICommand Command
		{
			get { return this.command; }
		}

		public IMacro Macro
		{
			get { return this.macro; }
		}

		public ICollection<IEditable> Editables
		{
			get
			{
				// Compared by reference, so an editable touched by several actions appears once,
				// while two distinct instances that compare equal are both kept. Actions with no
				// editable are skipped.
				var editables =  new HashSet<IEditable>(ReferenceEqualityComparer<IEditable>.Instance);
				for (var i = 0; i < this.Count; ++i)
				{
					var editable = base[i].Editable;
					if (editable != null)
						editables.Add(editable);
				}
				return editables;
			}
		}

		#region Implement IUndoRedoStepDescription

		public string Title { get { return ToString(); } }

		public int UndoRedoStackIndix { get; set; }

		/// <summary>
		/// Shown one-based: stack index 2 gives "[3]", and the initial -1 gives "[0]".
		/// </summary>
		public string UndoRedoStackIndixStr { get { return string.Format("[{0}]", UndoRedoStackIndix + 1); } }

		public DateTime LastExecTime
		{
			// Uses the last action's time; an empty sequence reports the current time, which makes
			// LastExecTimeAgo about zero.
			get { return this.Count > 0 ? base[this.Count - 1].ExecTime : DateTime.Now; }
		}

		public TimeSpan LastExecTimeAgo
		{
			get { return DateTime.Now - LastExecTime; }
		}

		#endregion

		#region Constructors

		public Sequence(ICommand inCommand)
			: base(3)
		{
			this.state = SequenceState.Recording;
			this.command = inCommand;
			this.macro = null;
			this.UndoRedoStackIndix = -1;
		}

		public Sequence(ICommand inCommand, IMacro inMacro)
			: base(3)
		{
			this.state = SequenceState.Recording;
			this.command = inCommand;
			this.macro = inMacro;
			this.UndoRedoStackIndix = -1;
		}

		#endregion

		public override string ToString()
		{
			// With stack index 0 and a command titled Paste this gives "[1] Paste"; with no
			// command it gives just "[1]".
			string str = UndoRedoStackIndixStr;
			if (this.command == null)
				return str;

			str += " ";
			str += this.command.Title;
			return str;
		}

		#region ISequence Members

		public bool Accept()
		{
			// The macro link is dropped before the actions are accepted or rejected, so afterwards
			// UnexecuteLastAction no longer trims macro actions.
			this.macro = null;
			return AcceptSequence();
		}

		public bool Reject()
		{
			this.macro = null;
			return RejectSequence();
		}

		public bool Execute(object inParameter)
		{
			var success = true;

			// Each step uses a non-short-circuit &=, so all three phases run and editables are
			// notified even when an earlier phase fails; the result is true only if all succeed.
			success &= BeforeExecuteActions(inParameter);
			success &= ExecuteActions(inParameter);
			success &= AfterExecuteActions(inParameter);
			NotifyModifiedEditables(true);

			return success;
		}

		public bool Unexecute(object inParameter)
		{
			var success = true;

			success &= BeforeUnexecuteActions(inParameter);
			success &= UnexecuteActions(inParameter);
			success &= AfterUnexecuteActions(inParameter);
			// Editables are notified with false, so they receive SequenceUnexecuted instead of
			// SequenceExecuted.
			NotifyModifiedEditables(false);

			return success;
		}

		public bool UnexecuteLastAction(object inParameter, out IAction outAction)
		{
			outAction = null;

			if (this.Count == 0)
				return false;

			var success = true;

			// Only the newest action is undone and removed from the sequence; its three undo steps
			// all run even if one fails, and the removed action is handed back to the caller.
			var lastActionIndex = this.Count - 1;
			outAction = base[lastActionIndex];
			success &= outAction.BeforeUnexecute(this, inParameter);
			success &= outAction.Unexecute(this, inParameter);
			success &= outAction.AfterUnexecute(this, inParameter);

			RemoveAt(lastActionIndex);

			// The macro's last recorded action is dropped as well; once Accept or Reject has
			// cleared the macro, nothing is removed there.
			if (this.macro != null && this.macro.Actions.Count > 0)
				this.macro.Actions.RemoveAt(this.macro.Actions.Count - 1);

			// Fires AfterUndoAction for this single action; unlike Unexecute, editables are not
			// notified here.
			OnAfterUndoAction(outAction);

			return success;
		}

		/// <summary>
		/// Virtual so that a subclass can build other action types; the base property action keeps
		/// the editable but not the property name.
		/// </summary>
		public virtual IAction CreateSetPropertyValueAction<T>(IEditable inEditable, string inPropertyName, T inValueBefore, T inValueAfter, SetPropertyValueDelegate<T> inDelegate)
		{
			return new SetPropertyValueAction<T>(inEditable, inValueBefore, inValueAfter, inDelegate);
		}

		public virtual IAction CreateInsertAction<TValue>(IEditable inEditable, IList<TValue> inList, int inInsertIndix, TValue inInsertedObject, AfterModifyListDelegate<TValue> inAfterModifyListDelegate)
		{
			return new InsertAction<TValue>(inList, inInsertIndix, inInsertedObject, inAfterModifyListDelegate);
		}

		public virtual IAction CreateRemoveAtAction<TValue>(IEditable inEditable, IList<TValue> inList, int inRemoveAtIndix, AfterModifyListDelegate<TValue> inAfterModifyListDelegate)
		{
			return new RemoveAtAction<TValue>(inList, inRemoveAtIndix, inAfterModifyListDelegate);
		}

		public virtual IAction CreateRemoveRangeAction<TValue>(IEditable inEditable, List<TValue> inList, int inIndix, int inCount, AfterModifyListDelegate<TValue> inAfterModifyListDelegate)
		{
			return new RemoveRangeAction<TValue>(inList, inIndix, inCount, inAfterModifyListDelegate);
		}

		public virtual IAction CreateAddAction<TValue>(IEditable inEditable, HashSet<TValue> inSet, TValue inAddedObject, AfterModifySetDelegate<TValue> inAfterModifySetDelegate)
		{
			return new AddAction<TValue>(inSet, inAddedObject, inAfterModifySetDelegate);
		}

		public virtual IAction CreateRemoveAction<TValue>(IEditable inEditable, HashSet<TValue> inSet, TValue inRemovedObject, AfterModifySetDelegate<TValue> inAfterModifySetDelegate)
		{
			return new RemoveAction<TValue>(inSet, inRemovedObject, inAfterModifySetDelegate);
		}

		public virtual IAction CreateShiftAction<TValue>(IEditable inEditable, IList<TValue> inList, int inBeforeShiftIndix, int inAfterShiftIndix, AfterModifyListDelegate<TValue> inAfterModifyListDelegate)
		{
			return new ShiftAction<TValue>(inList, inBeforeShiftIndix, inAfterShiftIndix, inAfterModifyListDelegate);
		}

		public virtual IAction CreateReverseAction<TValue>(IEditable inEditable, List<TValue> inList, AfterModifyListDelegate<TValue> inAfterModifyListDelegate)
		{
			return new ReverseAction<TValue>(inList, inAfterModifyListDelegate);
		}

		#endregion

		public void Release()
		{
			// Drops the command and macro, releases every action and then empties the list;
			// afterwards Title shows only the stack index.
			this.command = null;
			this.macro = null;
			for (var i = 0; i < Count; ++i)
			{
				this[i].Release();
			}
			Clear();
		}

		protected virtual bool AcceptSequence()
		{
			var success = true;
			for (var i = 0; i < this.Count; ++i)
			{
				success &= this[i].AcceptSequence(this);
			}
			// Accepting notifies editables as an execution, while RejectSequence below undoes in
			// reverse order without notifying them.
			NotifyModifiedEditables(true);
			return success;
		}

		protected virtual bool RejectSequence()
		{
			var success = true;
			for (var i = this.Count - 1; i >= 0; --i)
			{
				success &= this[i].RejectSequence(this);
			}
			return success;
		}

		protected virtual bool BeforeExecuteActions(object inParameter)
		{
			var success = true;

			for (var i = 0; i < this.Count; ++i)
			{
				success &= this[i].BeforeExecute(this, inParameter);
			}

			return success;
		}

		protected virtual bool ExecuteActions(object inParameter)
		{
			var success = true;

			for (var i = 0; i < this.Count; ++i)
			{
				success &= this[i].Execute(this, inParameter);
			}

			return success;
		}

		protected virtual bool AfterExecuteActions(object inParameter)
		{
			var success = true;

			for (var i = 0; i < this.Count; ++i)
			{
				var action = this[i];
				success &= action.AfterExecute(this, inParameter);
				// The redo event fires after each action's after step, on the first run as well as
				// on a redo.
				OnAfterRedoAction(action);
			}

			return success;
		}

		protected virtual bool BeforeUnexecuteActions(object inParameter)
		{
			var success = true;

			for (var i = this.Count - 1; i >= 0; --i)
			{
				success &= this[i].BeforeUnexecute(this, inParameter);
			}

			return success;
		}

		protected virtual bool UnexecuteActions(object inParameter)
		{
			var success = true;

			for (var i = this.Count - 1; i >= 0; --i)
			{
				success &= this[i].Unexecute(this, inParameter);
			}

			return success;
		}

		protected virtual bool AfterUnexecuteActions(object inParameter)
		{
			var success = true;

			for (var i = this.Count - 1; i >= 0; --i)
			{
				var action = this[i];
				success &= action.AfterUnexecute(this, inParameter);
				// Raised for each action in reverse order, right after that action's after-undo
				// step.
				OnAfterUndoAction(action);
			}

			return success;
		}

		protected virtual void NotifyModifiedEditables(bool inExecute)
		{
			var editables = this.Editables;
			if (editables == null)
				return;

			if (inExecute)
			{
				foreach (var editable in editables)
					editable.SequenceExecuted(this);
			}
			else
			{
				foreach (var editable in editables)
					editable.SequenceUnexecuted(this);
			}
		}

		public event UndoRedoActionEventHandler AfterUndoAction;

		protected virtual void OnAfterUndoAction(IAction inAction)
		{
			// Handlers get this sequence as the sender and again in the args, together with the
			// action.
			AfterUndoAction?.Invoke(this, new UndoRedoActionEventArgs(this, inAction));
		}

		public event UndoRedoActionEventHandler AfterRedoAction;

		protected virtual void OnAfterRedoAction(IAction inAction)
		{
			AfterRedoAction?.Invoke(this, new UndoRedoActionEventArgs(this, inAction));
		}
	}
}
