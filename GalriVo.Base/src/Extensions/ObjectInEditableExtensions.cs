/*
 * Property-setter and validation helpers for editable objects. SetValueExt does nothing for equal
 * values. Otherwise it raises the before-change hook, records an undo/redo action when recording
 * is on and the manager accepts one, applies the new value through the delegate, then raises the
 * after-change hook. ValidateExt runs each parameter's validation and streams the results lazily.
 */
#region

using System.Collections.Generic;
using GalriVo.Base.Actions;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Validation;

#endregion

namespace GalriVo.Base.Extensions
{
    public static class ObjectInEditableExtensions
    {
        public static void SetValueExt<TValue>(this IInEditable inObjectInEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, IEqualityComparer<TValue> inComparer, string inPropertyName, bool inManageUndoRedo)
        {
            if (inComparer.Equals(inValueBefore, inValueAfter))
            {
                return;
            }
            // The before hook runs ahead of recording and the setter, and the after hook runs only
            // after the delegate has applied the value.
            inObjectInEditable.BeforeValueChanged(inPropertyName);
            if (inManageUndoRedo && inObjectInEditable.UndoRedoRecording)
            {
                var undoRedoManager = inObjectInEditable.UndoRedoManager;
                if (undoRedoManager != null && undoRedoManager.CanPushAction())
                {
                    IAction undoRedoAction = null;
                    // The current sequence builds the action when an editable exists.
                    // SetPropertyValueAction is the fallback when there is no editable or the
                    // sequence returns null.
                    if (inObjectInEditable.Editable != null)
                    {
                        undoRedoAction = undoRedoManager.CurrentSequence.CreateSetPropertyValueAction(inObjectInEditable.Editable, inPropertyName, inValueBefore, inValueAfter, inDelegate);
                    }
                    if (undoRedoAction == null)
                    {
                        undoRedoAction = new SetPropertyValueAction<TValue>(inObjectInEditable.Editable, inValueBefore, inValueAfter, inDelegate);
                    }
                    undoRedoManager.PushAction(undoRedoAction);
                }
            }
            inDelegate.Invoke(inValueAfter);
            inObjectInEditable.AfterValueChanged(inPropertyName);
        }


        public static IEnumerable<ValidationResult> ValidateExt(this IObjectInEditable inObjectInEditable)
        {
            IEnumerable<IParameter> parameters = inObjectInEditable.GetParameters();
            // As an iterator, this validates only while the result is enumerated, one parameter at
            // a time.
            foreach (IParameter parameter in parameters)
            {
                parameter.Validate();
                foreach (ValidationResult validationResult in parameter.ValidationResults)
                {
                    yield return validationResult;
                }
            }
            yield break;
        }
    }
}
