/*
 * Applies a property change through a setter delegate, first recording it as an undoable action
 * when the element's undo/redo manager will accept one.
 */
using System.Collections.Generic;
using GalriVo.Base.Actions;
using GalriVo.Base.Elements;

namespace GalriVo.Base.Extensions;

public static class ElementExtensions
{
    public static void SetValueExt<TValue>(this IElement inElement, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate)
    {
        // Values that are equal by the default comparer record nothing and skip the setter, so
        // changes that alter nothing never enter the undo history.
        if (EqualityComparer<TValue>.Default.Equals(inValueBefore, inValueAfter))
        {
            return;
        }

        if (inElement.UndoRedoManager.CanPushAction())
        {
            SetPropertyValueAction<TValue> action = new(inElement, inValueBefore, inValueAfter, inDelegate);
            inElement.UndoRedoManager.PushAction(action);
        }

        // The setter runs whether or not an action was pushed.
        inDelegate.Invoke(inValueAfter);
    }
}
