using GalriVo.Base.Editables;
using GalriVo.Base.UndoRedo;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Actions
{
    /// <summary>
    /// Interface wich represent a pile of action.
    /// </summary>
    public interface ISequence : IList<IAction>, IUndoRedoStepDescription
    {
        /// <summary>
        /// The state of this pile.
        /// </summary>
        SequenceState State { get; set; }
        /// <summary>
        /// The command of this pile.
        /// </summary>
        Commands.ICommand Command { get; }
        /// <summary>
        /// The macro of this pile.
        /// </summary>
        Macros.IMacro Macro { get; }
        /// <summary>
        /// The list of editables affected by all of this pile's actions.
        /// </summary>
        ICollection<IEditable> Editables { get; }
        /// <summary>
        /// The indix in the undo redo stack
        /// </summary>
        int UndoRedoStackIndix { get; set; }
        /// <summary>
        /// The moment when action was executed in UTC.
        /// </summary>
        DateTime LastExecTime { get; }
        /// <summary>
        /// The time elapsed since action was executed.
        /// </summary>
        TimeSpan LastExecTimeAgo { get; }

        /// <summary>
        /// Attempts to accepts this pile.
        /// </summary>
        /// <returns>True if the sequence is accepted, otherwise false.</returns>
        bool Accept();

        /// <summary>
        /// Attempts to rejects this pile.
        /// </summary>
        /// <returns>True if the sequence is rejected, otherwise false.</returns>
        bool Reject();

        /// <summary>
        /// Attempts to executes the command of this pile.
        /// </summary>
        /// <param name="inParameter">Context of the execution.</param>
        /// <returns>True if command created actions, otherwise false.</returns>
        bool Execute(object inParameter);

        /// <summary>
        /// Attempts to unexecutes the command of this pile.
        /// </summary>
        /// <param name="inParameter">Context of the unexecution.</param>
        /// <returns>True if command created actions, otherwise false.</returns>
        bool Unexecute(object inParameter);

        /// <summary>
        /// Attempt to cancel the last action that was executed.
        /// </summary>
        /// <param name="inParameter">Parameter in proposed by the command</param>
        /// <param name="outAction">The cancel action or null if the pile doesn't contain actions</param>
        /// <returns>True if the command processes the action, otherwise false</returns>
        bool UnexecuteLastAction(object inParameter, out IAction outAction);

        /// <summary>
        /// Create a new action about setting PropertyValue.
        /// </summary>
        /// <typeparam name="T">The property type.</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inPropertyName">The name of the property.</param>
        /// <param name="inValueBefore">The previous value.</param>
        /// <param name="inValueAfter">The new value.</param>
        /// <param name="inDelegate">Delegate target when action is executed or unexecuted.</param>
        /// <returns>The wraper action about setting property.</returns>
        IAction CreateSetPropertyValueAction<T>(IEditable inEditable, string inPropertyName, T inValueBefore, T inValueAfter, SetPropertyValueDelegate<T> inDelegate);

        /// <summary>
        /// Create a new action about insert object in list.
        /// </summary>
        /// <typeparam name="TValue">The type of object to insert</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inList">The list to modify</param>
        /// <param name="inInsertIndix">The start indix where the object will inserted </param>
        /// <param name="inInsertedObject">The object to insert</param>
        /// <param name="inAfterModifyListDelegate">Delegate called after insert</param>
        /// <returns>The wraper action about inserted object.</returns>
        ///  <remarks>
        /// <para>if <paramref name="inInsertIndix"/> is equal to Count,
        /// <paramref name="inInsertedObject"/> is added to the end of <paramref name="inList"/>.</para>
        /// <para>Insert an object in the editable list.</para>
        /// </remarks>
        IAction CreateInsertAction<TValue>(IEditable inEditable, IList<TValue> inList, int inInsertIndix, TValue inInsertedObject, AfterModifyListDelegate<TValue> inAfterModifyListDelegate);

        /// <summary>
        /// Create a new action about remove object from list.
        /// </summary>
        /// <typeparam name="TValue">The type of object in the list</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inList">The list to modify</param>
        /// <param name="inRemoveAtIndix">The indix in the list where object will be removed</param>
        /// <param name="inAfterModifyListDelegate">Delegate called after remove.</param>
        /// <returns>The wraper action about removed object.</returns>
        IAction CreateRemoveAtAction<TValue>(IEditable inEditable, IList<TValue> inList, int inRemoveAtIndix, AfterModifyListDelegate<TValue> inAfterModifyListDelegate);

        /// <summary>
        /// Create a new action about remove range object from list.
        /// </summary>
        /// <typeparam name="TValue">The type of object in the list</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inList">The list to modify</param>
        /// <param name="inIndix">The indix in the list from which to start removing element</param>
        /// <param name="inCount">The number of objects in the list which will be removed</param>
        /// <param name="inAfterModifyListDelegate">Delegate called after remove.</param>
        /// <returns>The wraper action about removed objects.</returns>
        IAction CreateRemoveRangeAction<TValue>(IEditable inEditable, List<TValue> inList, int inIndix, int inCount, AfterModifyListDelegate<TValue> inAfterModifyListDelegate);

        /// <summary>
        /// Create a new action about add object in set.
        /// </summary>
        /// <typeparam name="TValue">The type of object to add</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inSet">The set to modify</param>
        /// <param name="inAddedObject">The object to add</param>
        /// <param name="inAfterModifySetDelegate">Delegate called after add</param>
        /// <returns>The wraper action about added object.</returns>
        IAction CreateAddAction<TValue>(IEditable inEditable, HashSet<TValue> inSet, TValue inAddedObject, AfterModifySetDelegate<TValue> inAfterModifySetDelegate);

        /// <summary>
        /// Create a new action about removing object from set.
        /// </summary>
        /// <typeparam name="TValue">The type of object in the set</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inSet">The set to modify</param>
        /// <param name="inRemovedObject">The object to remove</param>
        /// <param name="inAfterModifySetDelegate">Delegate called after remove.</param>
        /// <returns>The wraper action about removed object.</returns>
        IAction CreateRemoveAction<TValue>(IEditable inEditable, HashSet<TValue> inSet, TValue inRemovedObject, AfterModifySetDelegate<TValue> inAfterModifySetDelegate);

        /// <summary>
        /// Create a new action about the move of an object in the list.
        /// </summary>
        /// <typeparam name="TValue">The type of object in list</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inList">The list to modify</param>
        /// <param name="inBeforeShiftIndix">The indix before shifting</param>
        /// <param name="inAfterShiftIndix">The indix after shifting</param>
        /// <param name="inAfterModifyListDelegate">Delegate called after shift</param>
        /// <returns>The wraper action about shift object.</returns>
        IAction CreateShiftAction<TValue>(IEditable inEditable, IList<TValue> inList, int inBeforeShiftIndix, int inAfterShiftIndix, AfterModifyListDelegate<TValue> inAfterModifyListDelegate);

        /// <summary>
        /// Create a new action about reverse order of objects in the list.
        /// </summary>
        /// <typeparam name="TValue">The type of object in list</typeparam>
        /// <param name="inEditable">The editable object of this action.</param>
        /// <param name="inList">The list to modify</param>
        /// <param name="inAfterModifyListDelegate">Delegate called after reverse</param>
        /// <returns>The wraper action about change order of object.</returns>
        IAction CreateReverseAction<TValue>(IEditable inEditable, List<TValue> inList, AfterModifyListDelegate<TValue> inAfterModifyListDelegate);

        /// <summary>
        /// An action was undone.
        /// </summary>
        event UndoRedoActionEventHandler AfterUndoAction;

        /// <summary>
        /// An action was redone.
        /// </summary>
        event UndoRedoActionEventHandler AfterRedoAction;

        /// <summary>
        /// Release sequence ressources.
        /// </summary>
        void Release();
    }
}
