/*
 * Records and replays edits as sequences of actions, kept on three concurrent stacks: open
 * sequences still being recorded, closed sequences that can be undone, and undone sequences that
 * can be redone. A command calls StartSequence, then PushAction (optionally grouped between
 * OpenListAction and CloseListAction), then AcceptSequence to close it onto the undo stack or
 * RejectSequence to drop it. Undo, UndoTo, Redo and RedoTo move whole sequences between the undo
 * and redo stacks, unexecuting or executing each one. While a sequence is still open, Undo and
 * UndoTo unexecute its own actions instead. After each change the four availability flags are
 * recomputed, and each raises PropertyChanged only when its value flips.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;

using GalriVo.Base.Actions;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;

namespace GalriVo.Base.UndoRedo
{
    /// <summary>
    /// Manages the undo and redo stacks of command sequences.
    /// </summary>
    public sealed class UndoRedoManager : IUndoRedoManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Set for the length of an undo or redo; it makes CanUndo/CanRedo false when no sequence
        /// is open, and makes CanPushAction false.
        /// </summary>
        private bool undoInProcess;
        private bool redoInProcess;
        /// <summary>
        /// When not null, PushAction adds actions here instead of to the open sequence.
        /// CloseListAction later adds the whole list to the sequence as one action.
        /// </summary>
        private ListAction currentListAction;
        /// <summary>
        /// Open sequences; only the top one receives actions, and a nested StartSequence pushes a
        /// new one above the previous.
        /// </summary>
        private readonly ConcurrentStack<ISequence> currentSequences;
        /// <summary>
        /// Closed sequences, newest on top; each one's UndoRedoStackIndix is the stack count at the
        /// moment it was pushed.
        /// </summary>
        private readonly ConcurrentStack<ISequence> undoSequencesStack;
        /// <summary>
        /// Undone sequences, most recently undone on top, indexed the same way as the undo stack.
        /// </summary>
        private readonly ConcurrentStack<ISequence> redoSequencesStack;
        
        /// <summary>
        /// Returns the top open sequence, or null when none is open.
        /// </summary>
        public ISequence CurrentSequence
        {
            get 
            {
                if(currentSequences.TryPeek(out ISequence outSequence))
                {
                    return outSequence;
                }
                return null;
            }
        }
        
        /// <summary>
        /// Local instance of member "CanUndo". Use public accessor "CanUndo" for concurrency.
        /// </summary>
        private bool canUndo;
        
        public bool CanUndo
        {
            get
            {
                return this.canUndo;
            }
            // Notifies only on an actual change, so the frequent re-evaluations raise no redundant
            // PropertyChanged events.
            private set
            {
                if(this.canUndo == value)
                {
                    return;
                }
                
                this.canUndo = value;
                this.OnPropertyChanged(nameof(this.CanUndo));
            }
        }
        
        private void EvaluateCanUndo()
        {
            // With no open sequence, undo needs a non-empty undo stack and no undo or redo in
            // progress: for example, two stacked sequences and an idle manager give true, and the
            // same state during Undo gives false. With an open sequence, the flag copies
            // CanUndoCurrentSequence, so callers evaluate that one first.
            this.CanUndo = this.currentSequences.IsEmpty ?
                          !this.undoSequencesStack.IsEmpty && !this.undoInProcess && !this.redoInProcess
                          :
                          this.CanUndoCurrentSequence;
        }
        
        /// <summary>
        /// Local instance of member "CanRedo". Use public accessor "CanRedo" for concurrency.
        /// </summary>
        private bool canRedo;
        
        public bool CanRedo
        {
            get
            {
                return this.canRedo;
            }
            private set
            {
                if(this.canRedo == value)
                {
                    return;
                }
                
                this.canRedo = value;
                this.OnPropertyChanged(nameof(this.CanRedo));
            }
        }
        
        private void EvaluateCanRedo()
        {
            // CanRedoCurrentSequence is always false, so redo is never offered while a sequence is
            // open; Redo throws in that case.
            this.CanRedo = this.currentSequences.IsEmpty ? 
                           !this.redoSequencesStack.IsEmpty && !this.undoInProcess && !this.redoInProcess
                           :
                           this.CanRedoCurrentSequence;
        }
        
        /// <summary>
        /// Member describes the capacity of the UndoRedo System to perform a Undo action.
        /// </summary>
        private bool canUndoCurrentSequence;

        /// <summary>
        /// Gets a value indicating whether we [can undo current sequence].
        /// </summary>
        /// <value><c>true</c> if [can undo current sequence]; otherwise, <c>false</c>.</value>
        public bool CanUndoCurrentSequence
        {
            get { return this.canUndoCurrentSequence; }
            // Same change-only notification as CanUndo.
            private set
            {
                if (this.canUndoCurrentSequence == value)
                {
                    return;
                }
                
                this.canUndoCurrentSequence = value;
                this.OnPropertyChanged(nameof(this.CanUndoCurrentSequence));
            }
        }
        
        /// <summary>
        /// Evaluates the can undo current sequence.
        /// </summary>
        private void EvaluateCanUndoCurrentSequence()
        {
            // Undoing inside the open sequence needs a sequence, at least one recorded action, a
            // command not flagged DoNotSupportRealTimeUndoRedo, and no open list action. The list
            // action's gathered actions are not yet in the sequence.
            if (!this.currentSequences.TryPeek(out ISequence sequence))
            {
                this.CanUndoCurrentSequence = false;
                return;
            }
            if (sequence.Count == 0)
            {
                this.CanUndoCurrentSequence = false;
                return;
            }
            if (sequence.Command != null && 
                sequence.Command.Options.Contains(CommandOptions.DoNotSupportRealTimeUndoRedo))
            {
                this.CanUndoCurrentSequence = false;
                return;
            }
            if(this.currentListAction != null)
            {
                this.CanUndoCurrentSequence = false;
                return;
            }
            
            this.CanUndoCurrentSequence = true;
        }

        /// <summary>
        /// Member describes the capacity of the UndoRedo System to perform a Redo action.
        /// </summary>
        private bool canRedoCurrentSequence;
        
        /// <summary>
        /// Gets a value indicating whether we [can redo current sequence].
        /// </summary>
        /// <value><c>true</c> if [can redo current sequence]; otherwise, <c>false</c>.</value>
        public bool CanRedoCurrentSequence
        {
            get { return this.canRedoCurrentSequence; }
            private set
            {
                if (this.canRedoCurrentSequence == value)
                {
                    return;
                }
                
                this.canRedoCurrentSequence = value;
                this.OnPropertyChanged(nameof(this.CanRedoCurrentSequence));
            }
        }
        
        /// <summary>
        /// Evaluates the can redo current sequence.
        /// </summary>
        private void EvaluateCanRedoCurrentSequence()
        {
            // Redo within an open sequence is never offered, whatever the state.
            this.CanRedoCurrentSequence = false;
        }
        
        public IEnumerable<IUndoRedoStepDescription> UndoStepStack
        {
            get
            {
                // With no open sequence, the closed sequences themselves serve as step
                // descriptions, enumerated from the top (newest) down.
                if (this.currentSequences.IsEmpty)
                {
                        return this.undoSequencesStack;
                }
                return this.GetUndoStepStackCurrentSequence();
            } 
        }

        /// <summary>
        /// Lazily yields one description per action of the open sequence, from index 0 to Count-1;
        /// it reads the top sequence when enumerated, not when the property is read.
        /// </summary>
        private IEnumerable<IUndoRedoStepDescription> GetUndoStepStackCurrentSequence()
        {
            if (this.currentSequences.TryPeek(out ISequence outSequence))
            {
                for(int i = 0 ; i < outSequence.Count ; ++i)
                {
                    yield return new ActionStepDescription(outSequence, outSequence[i]);
                }
            }
        }

        /// <summary>
        /// Getter of RedoStepStack.
        /// </summary>
        /// <returns>Member.</returns>
        public IEnumerable<IUndoRedoStepDescription> RedoStepStack
        {
            get
            {
                return this.redoSequencesStack;
            }
        }
        
        /// <summary>
        /// Gets the undo sequence stack.
        /// </summary>
        public IEnumerable<ISequence> UndoSequenceStack
        {
            get 
            { 
                return this.undoSequencesStack; 
            }
        }
        
        /// <summary>
        /// Gets the redo sequence stack.
        /// </summary>
        public IEnumerable<ISequence> RedoSequenceStack
        {
            get
            {
                return this.redoSequencesStack;
            }
        }
        
        /// <summary>
        /// Flattens every undoable action: sequences from the top of the stack down, each in its
        /// own enumeration order.
        /// </summary>
        public IEnumerable<IAction> UndoStack
        {
            get 
            { 
                foreach (ISequence sequence in this.undoSequencesStack) 
                { 
                    foreach(IAction action in sequence)
                    {
                        yield return action;
                    }
                } 
            }
        }
        
        public IEnumerable<IAction> RedoStack 
        {
            get 
            { 
                foreach (ISequence sequence in this.redoSequencesStack) 
                { 
                    foreach(IAction action in sequence)
                    {
                        yield return action;
                    }
                } 
            }
        }
        
        public UndoRedoManager()
        {
            this.undoInProcess = false;
            this.redoInProcess = false;
            this.currentListAction = null;
            this.currentSequences = new ConcurrentStack<ISequence>();
            this.undoSequencesStack = new ConcurrentStack<ISequence>();
            this.redoSequencesStack = new ConcurrentStack<ISequence>();
        }
        
        /// <summary>
        /// Determines whether this instance [can be pushed an action].
        /// </summary>
        /// 
        /// <returns>true if this instance [can push an action]; otherwise, false.</returns>
        public bool CanPushAction()
        {
            if(this.currentSequences.TryPeek(out ISequence sequence))
            {
                // False when no sequence is open; PushAction itself does not consult this check.
                return sequence.State == SequenceState.Open && !(this.undoInProcess || this.redoInProcess);
            }
            return false;
        }
        
        /// <summary>
        /// Push an action in the current sequence.
        /// </summary>
        /// <param name="inAction">An action.</param>
        public void PushAction(IAction inAction)
        {
            // A null action is ignored. Without a list action or an open sequence, the action is
            // dropped.
            if(inAction == null)
            {
                return;
            }
            
            if(this.currentListAction != null)
            {
                this.currentListAction.Add(inAction);
            }
            else
            {
                if(!this.currentSequences.TryPeek(out ISequence outSequence))
                {
                    return;
                }
                outSequence.Add(inAction);
            }
            
            // The current-sequence flags are recomputed first because EvaluateCanUndo and
            // EvaluateCanRedo read them.
            this.EvaluateCanUndoCurrentSequence();
            this.EvaluateCanRedoCurrentSequence();
            this.EvaluateCanUndo();
            this.EvaluateCanRedo();
        }
        
        /// <summary>
        /// Push the sequence.
        /// </summary>
        /// <param name="inSequence">The in sequence.</param>
        public void PushSequence(ISequence inSequence)
        {
            if(inSequence == null)
            {
                return;
            }
            
            // Closing here adds the list action to the top open sequence, not to inSequence, or
            // drops it if no sequence is open.
            if(this.currentListAction != null)
            {
                this.CloseListAction();
            }
            
            // The index is the count before the push, so indices run 0, 1, 2… from the bottom: a
            // third sequence on top of two others gets index 2.
            inSequence.UndoRedoStackIndix = this.undoSequencesStack.Count;
            inSequence.State = SequenceState.Closed;
            this.undoSequencesStack.Push(inSequence);
            // A new closed sequence ends the redo history; each discarded sequence is released.
            // The loop re-checks IsEmpty because TryPop can fail when another thread pops first.
            while (!this.redoSequencesStack.IsEmpty)
            {
                if(this.redoSequencesStack.TryPop(out ISequence outSequence))
                {
                    outSequence.Release();
                }
            }

            this.EvaluateCanUndo();
            this.EvaluateCanRedo();
        }
        
        /// <summary>
        /// Starts the sequence.
        /// </summary>
        /// <param name="inCommand">The command.</param>
        public void StartSequence(ICommand inCommand, ICommandContext inContext)
        {
            // Reuses the context's sequence if it has one; otherwise a new one is built from the
            // command and the context's macro. It is pushed on top, so it becomes the current
            // sequence.
            this.currentSequences.Push(inContext.Sequence ?? new Sequence(inCommand, inContext.Macro));

            this.EvaluateCanUndoCurrentSequence();
            this.EvaluateCanRedoCurrentSequence();
            this.EvaluateCanUndo();
            this.EvaluateCanRedo();
        }
        
        /// <summary>
        /// Accepts the sequence.
        /// </summary>
        /// <param name="inCommand">The command.</param>
        public ISequence AcceptSequence(ICommand inCommand, ICommandContext inContext)
        {
            // Closing the list action before the pop lets its actions land in the sequence that is
            // about to be accepted.
            if(this.currentListAction != null)
            {
                this.CloseListAction();
            }
            
            if(this.currentSequences.TryPop(out ISequence sequence))
            {
                // A sequence with no actions is not stored in history, but it is still returned.
                // The result is null when no sequence was open.
                if(sequence.Count > 0)
                {
                    sequence.Accept();
                    this.PushSequence(sequence);
                }
                
                this.EvaluateCanUndoCurrentSequence();
                this.EvaluateCanRedoCurrentSequence();
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
            return sequence;
        }
        
        /// <summary>
        /// Rejects the sequence.
        /// </summary>
        /// <param name="inCommand">The command.</param>
        public ISequence RejectSequence(ICommand inCommand, ICommandContext inContext)
        {
            // Only a sequence with actions is rejected. It is never stored, and any open list
            // action stays open.
            if(this.currentSequences.TryPop(out ISequence sequence))
            {
                if(sequence.Count > 0)
                {
                    sequence.Reject();
                }
                
                this.EvaluateCanUndoCurrentSequence();
                this.EvaluateCanRedoCurrentSequence();
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
            return sequence;
        }
        
        /// <summary>
        /// Determines whether [is current sequence] [the specified command].
        /// </summary>
        /// <param name="inCommand">The command.</param>
        /// <returns></returns>
        public bool HaveStartedSequence(ICommand inCommand, out int outModifications)
        {
            outModifications = 0;
            
            if (this.currentSequences.IsEmpty)
            {
                return false;
            }
            if(!this.currentSequences.TryPeek(out ISequence sequence))
            {
                return false;
            }
            // The command is compared by reference against the top open sequence only; a matching
            // sequence lower in the stack gives false.
            if (sequence.Command != inCommand)
            {
                return false;
            }

            // For example, a top sequence of this command holding 4 actions yields true with
            // outModifications = 4.
            outModifications = sequence.Count;
            return true;
        }
        
        /// <summary>
        /// Opens the list action.
        /// </summary>
        public bool OpenListAction()
        {
            // Only one list action can be open at a time; a second open request is refused instead
            // of nested.
            if (this.currentListAction != null)
            {
                return false;
            }
            
            this.currentListAction = new ListAction();
            
            this.EvaluateCanUndoCurrentSequence();
            this.EvaluateCanRedoCurrentSequence();
            this.EvaluateCanUndo();
            this.EvaluateCanRedo();
            return true;
        }
        
        /// <summary>
        /// Closes the list action if the list action contains an element at least.
        /// </summary>
        /// <returns>true if the list action contains an element at least, false otherwise.</returns>
        public bool CloseListAction()
        {
            ListAction openListAction = this.currentListAction;
            
            if(openListAction == null)
            {
                return false;
            }
            
            // The field is cleared before PushAction so that the list is added to the open
            // sequence rather than into itself.
            this.currentListAction = null;
            
            bool clearedSomething = false;
            // An empty list action is discarded; the result is true only when something was
            // pushed.
            if(openListAction.Count > 0)
            {
                this.PushAction(openListAction);
                clearedSomething = true;
            }
            
            this.EvaluateCanUndoCurrentSequence();
            this.EvaluateCanRedoCurrentSequence();
            this.EvaluateCanUndo();
            this.EvaluateCanRedo();
            return clearedSomething;
        }
        
        /// <summary>
        /// Undo a certain number of actions
        /// </summary>
        /// <param name="inLevels">number of actions to undo</param>
        public void Undo(int inLevels)
        {
            try
            {
                // Raising the flag and re-evaluating first greys out undo and redo while the
                // operation runs; the finally block resets the flag even if an action throws.
                this.undoInProcess = true;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
                // While a sequence is open, levels count actions inside it, and the closed history
                // is left untouched.
                if (!this.currentSequences.IsEmpty)
                {
                    this.UndoCurrentSequences(inLevels);

                    this.EvaluateCanUndoCurrentSequence();
                    this.EvaluateCanRedoCurrentSequence();
                    this.EvaluateCanUndo();
                    this.EvaluateCanRedo();
                    return;
                }
                // inLevels of zero or less does nothing. With undo stack A, B, C (C on top) and an
                // empty redo stack, Undo(2) unexecutes C, then B. The redo stack then holds C with
                // index 0 and B with index 1, with B on top.
                for (int i = 1; i <= inLevels; ++i)
                {
                    if (this.undoSequencesStack.IsEmpty)
                    {
                        break;
                    }
                    
                    if (!this.undoSequencesStack.TryPop(out ISequence outSequence))
                    {
                        continue;
                    }
                    outSequence.Unexecute(null);

                    outSequence.UndoRedoStackIndix = this.redoSequencesStack.Count;
                    this.redoSequencesStack.Push(outSequence);
                }
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
            finally
            {
                this.undoInProcess = false;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
        }
        
        /// <summary>
        /// Undoes the specified in levels.
        /// </summary>
        /// <param name="inLevels">The in levels.</param>
        private void UndoCurrentSequences(int inLevels)
        {
            // Unexecutes up to inLevels of the sequence's last actions, stopping early once it is
            // empty; the unexecuted action returned is ignored.
            if (!this.currentSequences.TryPeek(out ISequence outSequence))
            {
                return;
            }
            for (int j = 1; j <= inLevels; j++)
            {
                if (outSequence.Count == 0)
                {
                    break;
                }

                outSequence.UnexecuteLastAction(null, out IAction unexecutedAction);
            }
        }
        
        /// <summary>
        /// Touch to the indix-th action
        /// applying all next actions that lead to actual state.
        /// </summary>
        /// <param name="inIndix"></param>
        public void UndoTo(int inIndix)
        {
            try
            {
                this.undoInProcess = true;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
                // While a sequence is open, inIndix is read as an action position within it, not
                // as a sequence index.
                if (!this.currentSequences.IsEmpty)
                {
                    this.UndoToCurrentSequences(inIndix);

                    this.EvaluateCanUndoCurrentSequence();
                    this.EvaluateCanRedoCurrentSequence();
                    this.EvaluateCanUndo();
                    this.EvaluateCanRedo();
                    return;
                }
                // Undoes down to and including the sequence whose index equals inIndix: with
                // indices 0–4 on the stack, UndoTo(2) undoes 4, 3 and 2. If no index matches, the
                // whole stack is undone.
                while (!this.undoSequencesStack.IsEmpty)
                {
                    if (!this.undoSequencesStack.TryPop(out ISequence outSequence))
                    {
                        continue;
                    }
                    // The old index is kept because the next lines overwrite it with the
                    // redo-stack position.
                    int IHmm = outSequence.UndoRedoStackIndix;
                    outSequence.Unexecute(null);
                    outSequence.UndoRedoStackIndix = this.redoSequencesStack.Count;
                    this.redoSequencesStack.Push(outSequence);
                    if (IHmm == inIndix)
                    {
                        break;
                    }
                }
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
            finally
            {
                this.undoInProcess = false;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
        }
        
        /// <summary>
        /// Undoes to.
        /// </summary>
        /// <param name="inIndix">The in indix.</param>
        private void UndoToCurrentSequences(int inIndix)
        {
            try
            {
                // This finally clears undoInProcess, so the flag is already false when UndoTo's
                // own re-evaluations run after this call.
                this.undoInProcess = true;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
                if (!this.currentSequences.TryPeek(out ISequence outSequence))
                {
                    return;
                }
                while (outSequence.Count > 0)
                {
                    IAction action = outSequence[outSequence.Count - 1];

                    if(action == null)
                    {
                        continue;
                    }

                    // The position is captured before UnexecuteLastAction shrinks Count. With 5
                    // actions, inIndix 2 undoes positions 4, 3 and 2, leaving 2 actions; a
                    // position that is never reached undoes all of them.
                    int innerSequenceUndoIndix = outSequence.Count - 1;
                    outSequence.UnexecuteLastAction(null, out _);

                    if (innerSequenceUndoIndix == inIndix)
                    {
                        return;
                    }
                }
            }
            finally
            {
                this.undoInProcess = false;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
        }

        /// <summary>
        /// Redo an action.
        /// </summary>
        /// <param name="inLevels">number of actions to redo</param>
        public void Redo(int inLevels)
        {
            try
            {
                this.redoInProcess = true;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
                // Redo is refused while a sequence is open; the exception still passes through the
                // finally block, which clears the flag.
                if (!this.currentSequences.IsEmpty)
                {
                    throw new NotSupportedException();
                }
                for (int i = 1; i <= inLevels; ++i)
                {
                    if (this.redoSequencesStack.IsEmpty)
                    {
                        break;
                    }
                    if (!this.redoSequencesStack.TryPop(out ISequence outSequence))
                    {
                        continue;
                    }
                    // Re-executes and re-indexes by the undo stack count. For example, with undo
                    // stack A and redo stack C, B (B on top), Redo(1) executes B, gives it index
                    // 1, and the undo stack becomes A, B.
                    outSequence.Execute(null);
                        
                    outSequence.UndoRedoStackIndix = this.undoSequencesStack.Count;
                    this.undoSequencesStack.Push(outSequence);
                }
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
            finally
            {
                this.redoInProcess = false;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
        }
        
        /// <summary>
        /// Redoes to.
        /// </summary>
        /// <param name="inIndix">The in indix.</param>
        public void RedoTo(int inIndix)
        {
            try
            {
                this.redoInProcess = true;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
                // Redoes from the top down to and including the sequence whose index, as given by
                // Undo, equals inIndix. With C at 0 and B at 1 on top, RedoTo(0) redoes B and then
                // C; with no match, everything is redone.
                while (!this.redoSequencesStack.IsEmpty)
                {
                    if (!this.redoSequencesStack.TryPop(out ISequence outSequence))
                    {
                        continue;
                    }
                    int IHmm = outSequence.UndoRedoStackIndix;
                    outSequence.Execute(null);
                    outSequence.UndoRedoStackIndix = this.undoSequencesStack.Count;
                    this.undoSequencesStack.Push(outSequence);
                    if (IHmm == inIndix)
                    {
                        break;
                    }
                }
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
            finally
            {
                this.redoInProcess = false;
                this.EvaluateCanUndo();
                this.EvaluateCanRedo();
            }
        }
        
        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            // Each action in an open list action is released before the list is dropped.
            if (this.currentListAction != null)
            {
                for (int i = 0; i < this.currentListAction.Count; i++)
                {
                    this.currentListAction[i].Release();
                }
                this.currentListAction.Clear();
                this.currentListAction = null;
            }

            // The open, undo and redo stacks are drained in that order, releasing every sequence;
            // afterwards all four flags evaluate to false.
            while (!this.currentSequences.IsEmpty)
            {
                if(this.currentSequences.TryPop(out ISequence outSequence))
                {
                    outSequence.Release();
                }
            }

            while (!this.undoSequencesStack.IsEmpty)
            {
                if(this.undoSequencesStack.TryPop(out ISequence outSequence))
                {
                    outSequence.Release();
                }
            }
            while (!this.redoSequencesStack.IsEmpty)
            {
                if(this.redoSequencesStack.TryPop(out ISequence outSequence))
                {
                    outSequence.Release();
                }
            }
            this.EvaluateCanUndoCurrentSequence();
            this.EvaluateCanRedoCurrentSequence();
            this.EvaluateCanUndo();
            this.EvaluateCanRedo();

            ApplicationContext.Current.GarbageCollectorHelper.Collect(true);
        }
        
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        /// <param name="inPropertyName">Name of the in property.</param>
        private void OnPropertyChanged(string inPropertyName)
        {
            // The null-conditional call lets this run with no subscribers; handlers are invoked
            // synchronously on the calling thread.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }
    }
}
