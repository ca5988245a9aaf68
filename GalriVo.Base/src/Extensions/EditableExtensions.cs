using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using GalriVo.Base.Actions;
using GalriVo.Base.Comparers;
using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Context;
using GalriVo.Core.Logs;


namespace GalriVo.Base.Extensions
{
    public static class EditableExtensions
    {
        public const string FilterByTypeKey = "FilterByType";

        /// <summary>
        /// Wraps the editable in a new decorator and records the filter type on it, so each call
        /// yields a separate decorator.
        /// </summary>
        public static EditableDecorator<TDecoratedEditable> AddFilterByType<TDecoratedEditable>(this TDecoratedEditable inDecoratedEditable, Type inTypeToFilter) where TDecoratedEditable : class, IEditable, IFilterable
        {
            var decorator = new EditableDecorator<TDecoratedEditable>(inDecoratedEditable);
            return AddFilterByType(decorator, inTypeToFilter);
        }

        /// <summary>
        /// Adds the filter type to a decorator that already exists and returns that same instance,
        /// so calls can be chained on one decorator.
        /// </summary>
        public static EditableDecorator<TDecoratedEditable> AddFilterByType<TDecoratedEditable>(this EditableDecorator<TDecoratedEditable> inDecorator, Type inTypeToFilter) where TDecoratedEditable : class, IEditable, IFilterable
        {
            // The type is stored under FilterByTypeKey, so a reader has to look it up with that
            // same key.
            inDecorator.ContextAdd(FilterByTypeKey, inTypeToFilter);
            return inDecorator;
        }

        /// <summary>
        /// Every SetExt and SetReferencesExt call shares this lock. The list and set operations
        /// further down each use a lock of their own, so a value set and, for example, an insert do
        /// not block each other.
        /// </summary>
        private static readonly object SetExtThreadLock = new object();
        /// <summary>
        /// Passing true for by-reference makes SetExt set back references on the items themselves
        /// rather than going through IReference wrappers. The reference-list comparer decides
        /// whether anything has changed at all.
        /// </summary>
        public static void SetByReferencesExt<TValue>(this IEditable inEditable, List<TValue> inValueBefore, List<TValue> inValueAfter, SetPropertyValueDelegate<List<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TValue :class, IReferenceable
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceListEqualityComparer<TValue>.References, inPropertyName, true, inNotifications, inManageUndoRedo);}
        public static void SetByReferencesExt<TValue>(this IEditable inEditable, HashSet<TValue> inValueBefore, HashSet<TValue> inValueAfter, SetPropertyValueDelegate<HashSet<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TValue :class, IReferenceable
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceHashSetEqualityComparer<TValue>.References, inPropertyName, true, inNotifications, inManageUndoRedo);}
        public static void SetByReferencesExt<TValue>(this IEditable inEditable, ObservableCollection<TValue> inValueBefore, ObservableCollection<TValue> inValueAfter, SetPropertyValueDelegate<ObservableCollection<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TValue :class, IReferenceable
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceListEqualityComparer<TValue>.References, inPropertyName, true, inNotifications, inManageUndoRedo);}
        /// <summary>
        /// Nested lists are compared with the list-of-lists comparer. Back references are set on
        /// items up to two levels deep, which covers the inner lists.
        /// </summary>
        public static void SetByReferencesExt<TValue>(this IEditable inEditable, List<List<TValue>> inValueBefore, List<List<TValue>> inValueAfter, SetPropertyValueDelegate<List<List<TValue>>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TValue :class, IReferenceable
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceListListEqualityComparer<TValue>.References, inPropertyName, true, inNotifications, inManageUndoRedo);}
        public static void SetByReferenceExt<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TValue :class, IReferenceable
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceEqualityComparer<TValue>.Instance, inPropertyName, true, inNotifications, inManageUndoRedo);}
        /// <summary>
        /// Here the value is an IReference wrapper, so by-reference is false. The back references
        /// come from the wrapper's ReferencedItems and not from the value itself.
        /// </summary>
        public static void SetReferenceExt<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TValue :class, IReference
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceEqualityComparer<TValue>.Instance, inPropertyName, false, inNotifications, inManageUndoRedo);}
        /// <summary>
        /// This mirrors SetExt, but for a list of IReference wrappers. Each wrapper in the new list
        /// gets its property name and notifications before the back references are updated.
        /// </summary>
        public static void SetReferencesExt<TValue>(this IEditable inEditable, List<TValue> inValueBefore, List<TValue> inValueAfter, SetPropertyValueDelegate<List<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TValue :class, IReference
        {
            // An unchanged list returns here before the lock, with no undo step, no notification
            // and no modified flag.
            if (ReferenceListEqualityComparer<TValue>.References.Equals(inValueBefore, inValueAfter)){return;}

            // Changement de valeur
            lock (SetExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only when this call opened the list action, and only then is the
                // list action closed below. That keeps nested calls from closing an outer list
                // action.
                var bIsFirstActionInDocument = false;
                // With undo recording off, or inManageUndoRedo false, the change is applied but
                // nothing goes on the undo stack.
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // als het object nog niet gewijzigd was, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inEditable.Document != null && !inEditable.Document.IsModified)
                        {
                            // The first change to an unmodified document is wrapped in a list
                            // action, so undoing it also undoes every indirect change made under
                            // it, such as back references.
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }
                        // Push naar Undo/Redo Manager
                        var action = undoRedoManager.CurrentSequence.CreateSetPropertyValueAction(inEditable, inPropertyName, inValueBefore, inValueAfter, inDelegate);
                        // The action is pushed before the value changes, so any actions pushed by
                        // the back-reference updates below land inside the open list action after
                        // it.
                        undoRedoManager.PushAction(action);
                    }
                }

                // nieuwe waarde aanpassen
                if (inValueAfter != null)for (var i = 0; i < inValueAfter.Count; i++){
                    // PropertyName and ReferenceModifications must be written before
                    // ModifyBackReferences runs, because that method reads them from each item to
                    // build the back reference.
                    var referencingItem = inValueAfter[i];
                    referencingItem.PropertyName = inPropertyName;
                    referencingItem.ReferenceModifications = inNotifications;
                }

                // backreferences aanpassen
                ModifyBackReferences(inEditable, inValueBefore, inValueAfter, inManageUndoRedo);

                // flag aanpassen
                if (inEditable.Document != null && !inEditable.Document.IsModified){inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Waarde in property zetten (niet langer achter lock om deadlocks met WPF threads te voorkomen)
            inDelegate(inValueAfter);

            // Wijzigingen publiceren na set
            inEditable.AfterValueChanged(inPropertyName);
        }

        /// <summary>
        /// Addresses are handled like plain values, with PropertyModifications.None and no back
        /// references on the items themselves.
        /// </summary>
        public static void SetAddressExt<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo) where TValue : class, IReferenceable
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceEqualityComparer<TValue>.Instance, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}
        public static void SetAddressesExt<TValue>(this IEditable inEditable, List<TValue> inValueBefore, List<TValue> inValueAfter, SetPropertyValueDelegate<List<TValue>> inDelegate, string inPropertyName, bool inManageUndoRedo) where TValue : class, IReferenceable
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceListEqualityComparer<TValue>.References, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}
        public static void SetAddressesListExt<TValue>(this IEditable inEditable, List<List<TValue>> inValueBefore, List<List<TValue>> inValueAfter, SetPropertyValueDelegate<List<List<TValue>>> inDelegate, string inPropertyName, bool inManageUndoRedo) where TValue : class, IReferenceable
        {
            SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, ReferenceListListEqualityComparer<TValue>.References, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);
        }

        /// <summary>
        /// This overload leaves both the equality test and the notification kind to the caller.
        /// </summary>
        public static void SetValueExt<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate,IEqualityComparer<TValue> inComparer,  string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, inComparer, inPropertyName, false, inNotifications, inManageUndoRedo);}

        /// <summary>
        /// Without a notification argument this overload uses PropertyModifications.Unknown, while
        /// the address setters use None.
        /// </summary>
        public static void SetValueExt<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate,IEqualityComparer<TValue> inComparer,  string inPropertyName, bool inManageUndoRedo)
        {SetExt(inEditable, inValueBefore, inValueAfter, inDelegate, inComparer, inPropertyName, false, PropertyModifications.Unknown, inManageUndoRedo);}

        /// <summary>
        /// This is the shared core of every single-value setter. It compares, records undo, relinks
        /// ownership and back references, marks the document modified, then calls the setter and
        /// notifies listeners, all in that order.
        /// </summary>
        private static void SetExt<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, IEqualityComparer<TValue> inComparer, string inPropertyName,bool inSetByReference, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // Equal values according to inComparer return before any side effect, so a no-op set
            // leaves no undo step and the document is not marked modified.
            if (inComparer.Equals(inValueBefore, inValueAfter))
            {
                // Geen Wijiging
                return;
            }
            
            // Changement de valeur
            lock (SetExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action, so only this call closes
                // it.
                bool bIsFirstActionInDocument = false;
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // !!!!!!! Als de ReferenceUndoRedo manager hier er eenmaal ingestopt is dan kan het object niet meer hergebruikt worden voor een andere Document
                        bool bListWrapPreRequisiteIsRelevantForAction = false;
                        // A plain value that is an IReference on either side changes back
                        // references on other objects. That change has to sit inside a list action
                        // so that it can be undone with it.
                        if (!inSetByReference)
                        {
                            bListWrapPreRequisiteIsRelevantForAction = inValueBefore is IReference || inValueAfter is IReference;
                        }

                        // als het object dit een reference bevat, nu nog niet gewijzigd was, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inSetByReference || bListWrapPreRequisiteIsRelevantForAction  || (inEditable.Document != null && !inEditable.Document.IsModified))
                        {
                            // A list action is opened for every by-reference set, for every set
                            // that touches an IReference, and for the first change to an
                            // unmodified document.
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Push to Undo/Redo Manager
                        var action = undoRedoManager.CurrentSequence.CreateSetPropertyValueAction(inEditable, inPropertyName, inValueBefore, inValueAfter, inDelegate);
                        // The property action goes onto the stack before the back-reference
                        // actions that follow, so an undo that walks the stack in reverse undoes
                        // those first.
                        undoRedoManager.PushAction(action);
                    }
                }

                // gewone waarde oude waarde aanpassen (dit zou moeten in de SetValueDelegate zitten)
                var editableModifiersBefore = inValueBefore as IInEditable;
                // The old value stops pointing at this editable. EnumerateObjectInEditable relies
                // on this link and skips objects whose Editable is a different object.
                if (editableModifiersBefore != null)editableModifiersBefore.Editable = null;

                // gewone waarde nieuwe waarde aanpassen (dit zou moeten in de SetValueDelegate zitten)
                var editableModifiersAfter = inValueAfter as IInEditable;
                // The new value is owned by this editable. When it is an IObjectInEditable, this
                // makes it show up in EnumerateObjectInEditable and ValidateExt.
                if (editableModifiersAfter != null)editableModifiersAfter.Editable = inEditable;

                // Value is a Reference Object
                var referenceAfter = inValueAfter as IReference;
                if (referenceAfter != null)
                {
                    // These are set before the back-reference update below, which reads
                    // PropertyName and ReferenceModifications from the wrapper itself.
                    referenceAfter.PropertyName = inPropertyName;
                    referenceAfter.ReferenceModifications = inNotifications;
                }

                // Back reference modifique
                if (inSetByReference) ModifyBackReferences(inEditable, inValueBefore, inValueAfter, inPropertyName, inNotifications, inManageUndoRedo);
                else ModifyBackReferences(inEditable, inValueBefore as IReference, inValueAfter as IReference, inManageUndoRedo);

                // flag aanpassen
                if (inEditable.Document != null && !inEditable.Document.IsModified)
                {inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument)
                {undoRedoManager.CloseListAction();}
            }

            // Value aanpassen (niet langer achter lock om deadlocks met WPF threads te voorkomen)
            inDelegate(inValueAfter);

            // Publiceer wijziging
            inEditable.AfterValueChanged(inPropertyName);
        }

        /// <summary>
        /// Accepts one editable, an enumerable of editables, or an enumerable of enumerables of
        /// editables. Anything nested deeper than two levels is not visited, and elements that are
        /// not editables are skipped.
        /// </summary>
        public static void ModifyBackReferences<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // Back reference van value before verwijderen
            if (inValueBefore != null)
            {
                // een single editable of een lijst met editable
                var editableBefore = inValueBefore as IEditable;
                // An editable value is handled on its own and is never also enumerated, even if it
                // implements IEnumerable as well.
                if (editableBefore != null)editableBefore.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                else
                {
                    var enumerableBefore = inValueBefore as System.Collections.IEnumerable;
                    if (enumerableBefore != null)
                    {
                        foreach (object subbefore in enumerableBefore)
                        {
                            editableBefore = subbefore as IEditable;
                            if (editableBefore != null)editableBefore.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                            else
                            {
                                var enumerableSubBefore = subbefore as System.Collections.IEnumerable;
                                if (enumerableSubBefore != null)
                                {
                                    foreach (object subsubbefore in enumerableSubBefore)
                                    {
                                        editableBefore = subsubbefore as IEditable;
                                        if (editableBefore != null)editableBefore.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Back reference van value after aanpassen
            if (inValueAfter != null)
            {
                // een single editable of een lijst met editables
                var editableAfter = inValueAfter as IEditable;
                // Removal has already run above, so an object in both the old and the new value
                // ends up with a back reference.
                if (editableAfter != null)editableAfter.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                else
                {
                    var enumerableAfter = inValueAfter as System.Collections.IEnumerable;
                    if (enumerableAfter != null)
                    {
                        foreach (object subafter in enumerableAfter)
                        {
                            editableAfter = subafter as IEditable;
                            if (editableAfter != null)editableAfter.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                            else
                            {
                                var enumerableSubAfter = subafter as System.Collections.IEnumerable;
                                if (enumerableSubAfter != null)
                                {
                                    foreach (object subsubbefore in enumerableSubAfter)
                                    {
                                        editableAfter = subsubbefore as IEditable;
                                        if (editableAfter != null)editableAfter.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Builds each back reference from the PropertyName and ReferenceModifications stored on
        /// the wrapper, not from a property name passed in.
        /// </summary>
        private static void ModifyBackReferences(this IEditable inEditable, IReference inValueBefore, IReference inValueAfter, bool inManageUndoRedo)
        {
            // Back reference van value before verwijderen
            if (inValueBefore != null)
            {
                // A foreach cast to IEditable throws if ReferencedItems holds anything that is not
                // an IEditable.
                foreach (IEditable rEditable in inValueBefore.ReferencedItems)
                {
                    rEditable.UnsetBackReference(new BackReference(inEditable, inValueBefore.PropertyName, inValueBefore.ReferenceModifications), inManageUndoRedo);
                }
            }

            // Back reference van value after aanpassen
            if (inValueAfter != null)
            {
                foreach (IEditable rEditable in inValueAfter.ReferencedItems)
                {
                    rEditable.SetBackReference(new BackReference(inEditable, inValueAfter.PropertyName, inValueAfter.ReferenceModifications), inManageUndoRedo);
                }
            }
        }


        /// <summary>
        /// Same as the wrapper overload, but calls the Raw back-reference methods, which take no
        /// undo flag.
        /// </summary>
        public static void ModifyBackReferencesRaw(this IEditable inEditable, IReference inValueBefore, IReference inValueAfter)
        {
            // Back reference van value before verwijderen
            if (inValueBefore != null)
            {
                foreach (IEditable rEditable in inValueBefore.ReferencedItems)
                {
                    rEditable.UnsetBackReferenceRaw(new BackReference(inEditable, inValueBefore.PropertyName, inValueBefore.ReferenceModifications));
                }
            }

            // Back reference van value after aanpassen
            if (inValueAfter != null)
            {
                foreach (IEditable rEditable in inValueAfter.ReferencedItems)
                {
                    rEditable.SetBackReferenceRaw(new BackReference(inEditable, inValueAfter.PropertyName, inValueAfter.ReferenceModifications));
                }
            }
        }
        /// <summary>
        /// The list form of the wrapper overload. It reads PropertyName and ReferenceModifications
        /// from each element, so those have to be set before this runs.
        /// </summary>
        private static void ModifyBackReferences<TValue>(this IEditable inEditable, IList<TValue> inValueBefore, IList<TValue> inValueAfter, bool inManageUndoRedo) where TValue : class, IReference
        {
            // Back reference van value before verwijderen
            if (inValueBefore != null)
                for (var i = 0; i < inValueBefore.Count; i++)
                {
                    // A null element in a non-null list throws here.
                    var before = inValueBefore[i];
                    foreach (var rEditable in before.ReferencedItems)rEditable.UnsetBackReference(new BackReference(inEditable, before.PropertyName, before.ReferenceModifications), inManageUndoRedo);
                }

            // Back reference van value after aanpassen
            if (inValueAfter != null)
                for (var i = 0; i < inValueAfter.Count; i++)
                {
                    var after = inValueAfter[i];
                    foreach (var rEditable in after.ReferencedItems)rEditable.SetBackReference(new BackReference(inEditable, after.PropertyName, after.ReferenceModifications), inManageUndoRedo);
                }
        }
        
        /// <summary>
        /// The Raw list form, which takes no undo flag.
        /// </summary>
        public static void ModifyBackReferencesRaw<TValue>(this IEditable inEditable, IList<TValue> inValueBefore, IList<TValue> inValueAfter) where TValue : class, IReference
        {
            // Back reference van value before verwijderen
            if (inValueBefore != null)
                for (var i = 0; i < inValueBefore.Count; i++)
                {
                    var before = inValueBefore[i];
                    foreach (var rEditable in before.ReferencedItems)rEditable.UnsetBackReferenceRaw(new BackReference(inEditable, before.PropertyName, before.ReferenceModifications));
                }

            // Back reference van value after aanpassen
            if (inValueAfter != null)
                for (var i = 0; i < inValueAfter.Count; i++)
                {
                    var after = inValueAfter[i];
                    foreach (var rEditable in after.ReferencedItems)rEditable.SetBackReferenceRaw(new BackReference(inEditable, after.PropertyName, after.ReferenceModifications));
                }
        }

        /// <summary>
        /// The Raw counterpart of the by-reference overload above, with the same two-level nesting
        /// limit.
        /// </summary>
        public static void ModifyBackReferencesRaw<TValue>(this IEditable inEditable, TValue inValueBefore, TValue inValueAfter, string inPropertyName, PropertyModifications inNotifications)
        {
            // Back reference van value before verwijderen
            if (inValueBefore != null)
            {
                // een single editable of een lijst met editable
                var editableBefore = inValueBefore as IEditable;
                if (editableBefore != null)editableBefore.UnsetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                else
                {
                    var enumerableBefore = inValueBefore as System.Collections.IEnumerable;
                    if (enumerableBefore != null)
                    {
                        foreach (object subbefore in enumerableBefore)
                        {
                            editableBefore = subbefore as IEditable;
                            if (editableBefore != null)editableBefore.UnsetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                            else
                            {
                                var enumerableSubBefore = subbefore as System.Collections.IEnumerable;
                                if (enumerableSubBefore != null)
                                {
                                    foreach (object subsubbefore in enumerableSubBefore)
                                    {
                                        editableBefore = subsubbefore as IEditable;
                                        if (editableBefore != null)editableBefore.UnsetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Back reference van value after aanpassen
            if (inValueAfter != null)
            {
                // een single editable of een lijst met editables
                var editableAfter = inValueAfter as IEditable;
                if (editableAfter != null)editableAfter.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                else
                {
                    var enumerableAfter = inValueAfter as System.Collections.IEnumerable;
                    if (enumerableAfter != null)
                    {
                        foreach (object subafter in enumerableAfter)
                        {
                            editableAfter = subafter as IEditable;
                            if (editableAfter != null)editableAfter.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                            else
                            {
                                var enumerableSubAfter = subafter as System.Collections.IEnumerable;
                                if (enumerableSubAfter != null)
                                {
                                    foreach (object subsubafter in enumerableSubAfter)
                                    {
                                        editableAfter = subsubafter as IEditable;
                                        if (editableAfter != null)editableAfter.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only adds back references and never removes any. It goes down at most two levels of
        /// enumerables.
        /// </summary>
        public static void SetBackReferencesRaw<TValue>(this IEditable inEditable, TValue inValueAfter, string inPropertyName, PropertyModifications inNotifications)
        {
            // Back reference van value after aanpassen
            if (inValueAfter != null)
            {
                // een single editable of een lijst met editables
                var editableAfter = inValueAfter as IEditable;
                if (editableAfter != null)editableAfter.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                else
                {
                    var enumerableAfter = inValueAfter as System.Collections.IEnumerable;
                    if (enumerableAfter != null)
                    {
                        foreach (object subafter in enumerableAfter)
                        {
                            editableAfter = subafter as IEditable;
                            if (editableAfter != null)editableAfter.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                            else
                            {
                                var enumerableSubAfter = subafter as System.Collections.IEnumerable;
                                if (enumerableSubAfter != null)
                                {
                                    foreach (object subsubafter in enumerableSubAfter)
                                    {
                                        editableAfter = subsubafter as IEditable;
                                        if (editableAfter != null)editableAfter.SetBackReferenceRaw(new BackReference(inEditable, inPropertyName, inNotifications));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts share this lock with nothing else.
        /// </summary>
        private static readonly object InsertExtThreadLock = new object();

        /// <summary>
        /// A plain insert uses PropertyModifications.None.
        /// </summary>
        public static void InsertExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inInsertIndix, TValue inInsertedObject, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {InsertExt(inEditable, inList, inInsertIndix, inInsertedObject, inDelegate, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}

        public static void InsertByReferenceExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inInsertIndix, TValue inInsertedObject, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {InsertExt(inEditable, inList, inInsertIndix, inInsertedObject, inDelegate, inPropertyName, true, inNotifications, inManageUndoRedo);}
        private static void InsertExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inInsertIndix, TValue inInsertedObject, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inSetByReference,PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // buiten de lijst?
            if (inInsertIndix < 0 || inInsertIndix > inList.Count){return;}

            // aanpassing
            lock (InsertExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action.
                var bIsFirstActionInDocument = false;
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // !!!!!!! Als de ReferenceUndoRedo manager hier er eenmaal ingestopt is dan kan het object niet meer hergebruikt worden voor een andere Document
                        var bListWrapPreRequisiteIsRelevantForAction = false;
                        if (!inSetByReference)
                        {
                            // Inserting an IReference also changes back references on the objects
                            // it refers to, so the insert is wrapped in a list action.
                            bListWrapPreRequisiteIsRelevantForAction = inInsertedObject is IReference;
                        }

                        // als het object dit een reference bevat, nu nog niet gewijzigd was, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inSetByReference || bListWrapPreRequisiteIsRelevantForAction || (inEditable.Document != null && !inEditable.Document.IsModified))
                        {
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Action
                        var action = undoRedoManager.CurrentSequence.CreateInsertAction(inEditable, inList, inInsertIndix, inInsertedObject, inDelegate);
                        undoRedoManager.PushAction(action);
                    }
                }

                // gewone waarde aanpassen (dit zou moeten in de insert zitten)
                var editableModifiers = inInsertedObject as IInEditable;
                // The inserted object is owned by this editable before it goes into the list.
                if (editableModifiers != null)editableModifiers.Editable = inEditable;

                // Back reference aanpassen
                if (inSetByReference){
                    // In by-reference mode the object, or each element one level into it, gets a
                    // back reference. Unlike the setters, this goes only one level deep.
                    var editable = inInsertedObject as IEditable;
                    if (editable != null)editable.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                    else
                    {
                        // Ienumerable check, kan ook met object
                        var enumerable = inInsertedObject as System.Collections.IEnumerable;
                        if (enumerable != null)
                        {
                            foreach (var sub in enumerable)
                            {
                                editable = sub as IEditable;
                                if (editable != null)editable.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                            }
                        }
                    }
                }
                else
                {
                    var rEditable = inInsertedObject as IReference;
                    if (rEditable != null)
                    {
                        // The wrapper gets its property name and notifications, and then each
                        // referenced item gets its back reference.
                        rEditable.PropertyName = inPropertyName;
                        rEditable.ReferenceModifications = inNotifications;

                        foreach (var re in rEditable.ReferencedItems){re.SetBackReference(new BackReference(inEditable, inPropertyName, rEditable.ReferenceModifications), inManageUndoRedo);}
                    }
                }

                // wijzigen
                if (inInsertIndix == inList.Count){inList.Add(inInsertedObject);}
                else{inList.Insert(inInsertIndix, inInsertedObject);}

                // flag aanpassen
                if (inEditable.Document != null && !inEditable.Document.IsModified)
                {inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Wijzigingen publiceren na insertion
            if (inDelegate != null)inDelegate(inList, ListModificationType.Insert);

            // Publiceer wijziging
            inEditable.AfterValueChanged(inPropertyName);
        }

        
        /// <summary>
        /// Set additions share this lock with nothing else.
        /// </summary>
        private static readonly object AddExtThreadLock = new object();

        public static void AddExt<TValue>(this IEditable inEditable, HashSet<TValue> inSet, TValue inAdddedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {AddExt(inEditable, inSet, inAdddedObject, inDelegate, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}

        public static void AddByReferenceExt<TValue>(this IEditable inEditable, HashSet<TValue> inSet, TValue inAddedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName,PropertyModifications inNotifications, bool inManageUndoRedo)
        {AddExt(inEditable, inSet, inAddedObject, inDelegate, inPropertyName, true, inNotifications, inManageUndoRedo);}
        
        /// <summary>
        /// Same flow as InsertExt, but for a HashSet.
        /// </summary>
        private static void AddExt<TValue>(this IEditable inEditable, HashSet<TValue> inSet, TValue inAdddedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, bool inSetByReference, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // bestaat het object al in set?
            if (inSet.Contains(inAdddedObject)){return;}

            // aanpassing
            lock (AddExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action.
                var bIsFirstActionInDocument = false;
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // !!!!!!! Als de ReferenceUndoRedo manager hier er eenmaal ingestopt is dan kan het object niet meer hergebruikt worden voor een andere Document
                        var bListWrapPreRequisiteIsRelevantForAction = false;
                        if (!inSetByReference)
                        {
                            bListWrapPreRequisiteIsRelevantForAction = inAdddedObject is IReference;
                        }

                        // als het object dit een reference bevat, nu nog niet gewijzigd was, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inSetByReference || bListWrapPreRequisiteIsRelevantForAction || (inEditable.Document != null && !inEditable.Document.IsModified))
                        {
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Action
                        var action = undoRedoManager.CurrentSequence.CreateAddAction(inEditable, inSet, inAdddedObject, inDelegate);
                        undoRedoManager.PushAction(action);
                    }
                }

                // gewone waarde aanpassen (dit zou moeten in de insert zitten)
                var editableModifiers = inAdddedObject as IInEditable;
                // Ownership and back references are set before the object is added to the set.
                if (editableModifiers != null)editableModifiers.Editable = inEditable;

                // Back reference aanpassen
                if (inSetByReference){
                    var rEditable = inAdddedObject as IEditable;
                    if (rEditable != null)rEditable.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                    else
                    {
                        // Ienumerable check, kan ook met object
                        var enumerble = inAdddedObject as System.Collections.IEnumerable;
                        if (enumerble != null)
                        {
                            foreach (var sub in enumerble)
                            {
                                rEditable = sub as IEditable;
                                if (rEditable != null)rEditable.SetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                            }
                        }
                    }
                }
                else
                {
                    var rEditable = inAdddedObject as IReference;
                    if (rEditable != null)
                    {
                        rEditable.PropertyName = inPropertyName;
                        rEditable.ReferenceModifications = inNotifications;

                        foreach (var re in rEditable.ReferencedItems){re.SetBackReference(new BackReference(inEditable, inPropertyName, rEditable.ReferenceModifications), inManageUndoRedo);}
                    }
                }

                // wijzigen
                inSet.Add(inAdddedObject);

                // flag aanpassen
                if (inEditable.Document != null && !inEditable.Document.IsModified){inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Wijzigingen publiceren na insertion
            if (inDelegate != null)inDelegate(inSet, SetModificationType.Add);

            // Publiceer wijziging
            inEditable.AfterValueChanged(inPropertyName);
        }
        
        /// <summary>
        /// Removals by index share this lock with nothing else.
        /// </summary>
        private static readonly object RemoveAtExtThreadLock = new object();

        public static void RemoveAtExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inRemoveAtIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {RemoveAtExt(inEditable, inList, inRemoveAtIndix, inDelegate, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}

        public static void RemoveRangeExt<TValue>(this IEditable inEditable, List<TValue> inList, int inIndix, int inCount, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {RemoveRangeExt(inEditable, inList, inIndix, inCount, inDelegate, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}

        public static void RemoveAtByReferenceExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inRemoveAtIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {RemoveAtExt(inEditable, inList, inRemoveAtIndix, inDelegate, inPropertyName, true, inNotifications, inManageUndoRedo);}

        /// <summary>
        /// The element is read before the undo action is recorded or the list changes, so that its
        /// ownership and back references can be taken down.
        /// </summary>
        private static void RemoveAtExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inRemoveAtIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inSetByReference, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // buiten lijst
            if (inRemoveAtIndix < 0 || inRemoveAtIndix >= inList.Count){return;}

            // aanpassing
            lock (RemoveAtExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action.
                var bIsFirstActionInDocument = false;
                // The old value is captured before the undo action is created and before the
                // removal.
                var oOldValue = inList[inRemoveAtIndix];
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // !!!!!!! Als de ReferenceUndoRedo manager hier er eenmaal ingestopt is dan kan het object niet meer hergebruikt worden voor een andere Document
                        var bListWrapPreRequisiteIsRelevantForAction = false;
                        if (!inSetByReference)
                        {
                            // Removing an IReference also removes back references on the objects
                            // it refers to, so the removal is wrapped in a list action.
                            bListWrapPreRequisiteIsRelevantForAction = oOldValue is IReference;
                        }

                        // als het object dit een reference bevat, nu nog niet gewijzigd was, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inSetByReference || bListWrapPreRequisiteIsRelevantForAction || (inEditable.Document != null && !inEditable.Document.IsModified))
                        {
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Action
                        var action = undoRedoManager.CurrentSequence.CreateRemoveAtAction(inEditable, inList, inRemoveAtIndix, inDelegate);
                        undoRedoManager.PushAction(action);
                    }
                }

                // gewone waarde aanpassen (dit zou moeten in de insert zitten)
                var editableModifiers = oOldValue as IInEditable;
                // The removed element no longer points back at this editable.
                if (editableModifiers != null)editableModifiers.Editable = null;

                // Back reference aanpassen
                if (inSetByReference){
                    // In by-reference mode the element, or each element one level into it, loses
                    // its back reference.
                    var rEditable = oOldValue as IEditable;
                    if (rEditable != null)rEditable.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                    else
                    {
                        // Ienumerable check, kan ook met object
                        var enumerble = oOldValue as System.Collections.IEnumerable;
                        if (enumerble != null)
                        {
                            foreach (var sub in enumerble)
                            {
                                rEditable = sub as IEditable;
                                if (rEditable != null)rEditable.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                            }
                        }
                    }
                }
                else
                {
                    var rEditable = oOldValue as IReference;
                    // The back reference is built from inPropertyName, not from the wrapper's
                    // stored PropertyName. Only ReferenceModifications comes from the wrapper.
                    if (rEditable != null)foreach (var re in rEditable.ReferencedItems){re.UnsetBackReference(new BackReference(inEditable, inPropertyName, rEditable.ReferenceModifications), inManageUndoRedo);}
                }

                // wijzigen
                inList.RemoveAt(inRemoveAtIndix);

                // flag aanpassen
                if (inEditable.Document != null && !inEditable.Document.IsModified){inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Wijzigingen publiceren na insertion
            if (inDelegate != null)inDelegate(inList, ListModificationType.RemoveAt);

            // Publiceer wijziging
            inEditable.AfterValueChanged(inPropertyName);
        }

        /// <summary>
        /// Shifts share this lock with nothing else.
        /// </summary>
        private static readonly object ShiftExtThreadLock = new object();

        public static void ShiftExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inBeforeShiftIndix, int inAfterShiftIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {ShiftExt(inEditable, inList, inBeforeShiftIndix, inAfterShiftIndix, inDelegate, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}

        public static void ShiftByReferenceExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inBeforeShiftIndix, int inAfterShiftIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {ShiftExt(inEditable, inList, inBeforeShiftIndix, inAfterShiftIndix, inDelegate, inPropertyName, true, inNotifications, inManageUndoRedo);}

        /// <summary>
        /// Moves one element within the list. Ownership and back references stay as they are, so no
        /// list action is forced here apart from the first change to the document.
        /// </summary>
        private static void ShiftExt<TValue>(this IEditable inEditable, IList<TValue> inList, int inBeforeShiftIndix, int inAfterShiftIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inSetByReference, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // buiten lijst cooldinaten
            if (inBeforeShiftIndix < 0 || inBeforeShiftIndix >= inList.Count){return;}
            // inAfterShiftIndix is the element's final position. For [A,B,C,D], shifting 0 to 3
            // gives [B,C,D,A], and shifting 3 to 0 gives [D,A,B,C].
            if (inAfterShiftIndix < 0 || inAfterShiftIndix >= inList.Count){return;}

            // aanpassing
            lock (ShiftExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action.
                var bIsFirstActionInDocument = false;
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // Actie aanmaken
                        if (inEditable.Document != null && !inEditable.Document.IsModified)
                        {
                            // A list action is opened only for the first change to an unmodified
                            // document.
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Action
                        var action = undoRedoManager.CurrentSequence.CreateShiftAction(inEditable, inList, inBeforeShiftIndix, inAfterShiftIndix, inDelegate);
                        undoRedoManager.PushAction(action);
                    }
                }

                // object wijzigen
                var toShiftObject = inList[inBeforeShiftIndix];
                // After the removal Count is one lower. A target equal to that new Count, such as
                // 3 in a list of 4, appends instead of inserting.
                inList.RemoveAt(inBeforeShiftIndix);
                if (inAfterShiftIndix == inList.Count){inList.Add(toShiftObject);}
                else{inList.Insert(inAfterShiftIndix, toShiftObject);}

                // flag wijzigen
                if (inEditable.Document != null && !inEditable.Document.IsModified)
                {inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Wijzigingen publiceren na insertion
            if (inDelegate != null)inDelegate(inList, ListModificationType.Shift);

            // Publiceer wijziging 
            inEditable.AfterValueChanged(inPropertyName);
        }
        
        /// <summary>
        /// Reversals share this lock with nothing else.
        /// </summary>
        private static readonly object ReverseExtThreadLock = new object();

        public static void ReverseExt<TValue>(this IEditable inEditable, List<TValue> inList, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {ReverseExt(inEditable, inList, inDelegate, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}

        public static void ReverseByReferenceExt<TValue>(this IEditable inEditable, List<TValue> inList, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {ReverseExt(inEditable, inList, inDelegate, inPropertyName, true, inNotifications, inManageUndoRedo);}

        /// <summary>
        /// Reverses the whole list in place. Ownership and back references do not change.
        /// </summary>
        private static void ReverseExt<TValue>(this IEditable inEditable, List<TValue> inList, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inSetByReference, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // An empty list returns without doing anything. A list with a single element still
            // records an undo step and marks the document modified.
            if (inList.Count == 0){return;}

            // aanpassing
            lock (ReverseExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action.
                var bIsFirstActionInDocument = false;
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // als het object dit voordien niet gewijzigd, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inEditable.Document != null && !inEditable.Document.IsModified)
                        {
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Action
                        var action = undoRedoManager.CurrentSequence.CreateReverseAction(inEditable, inList, inDelegate);
                        undoRedoManager.PushAction(action);
                    }
                }

                // object wijzigen
                inList.Reverse();

                // flag aanpassen
                if (inEditable.Document != null && !inEditable.Document.IsModified)
                {inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Wijzigingen publiceren na insertion
            if (inDelegate != null)inDelegate(inList, ListModificationType.Reverse);

            // Publiceer wijziging
            inEditable.AfterValueChanged(inPropertyName);
        }

        /// <summary>
        /// Range removals share this lock with nothing else.
        /// </summary>
        private static readonly object RemoveRangeExtThreadLock = new object();

        public static void RemoveRangeByReferenceExt<TValue>(this IEditable inEditable, List<TValue> inList, int inIndix, int inCount, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {RemoveRangeExt(inEditable, inList, inIndix, inCount, inDelegate, inPropertyName, true, inNotifications, inManageUndoRedo);}

        /// <summary>
        /// Removes inCount elements starting at inIndix, and first clears ownership and back
        /// references on each of them.
        /// </summary>
        private static void RemoveRangeExt<TValue>(this IEditable inEditable, List<TValue> inList, int inIndix, int inCount, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inSetByReference, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // buiten de lijst cooerdinaten
            if (inIndix < 0 || inIndix >= inList.Count || inCount == 0 || inIndix + inCount > inList.Count){return;}

            // aanpassing
            lock (RemoveRangeExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action.
                var bIsFirstActionInDocument = false;
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // !!!!!!! Als de ReferenceUndoRedo manager hier er eenmaal ingestopt is dan kan het object niet meer hergebruikt worden voor een andere Document
                        var bListWrapPreRequisiteIsRelevantForAction = false;
                        if (!inSetByReference)
                        {
                            // One IReference anywhere in the range is enough to need a list
                            // action, so the scan stops at the first one.
                            for (var i = inIndix; i < inIndix + inCount; i++)
                            {
                                bListWrapPreRequisiteIsRelevantForAction = inList[i] is IReference;
                                if (bListWrapPreRequisiteIsRelevantForAction){break;}
                            }
                        }

                        // als het object dit een reference bevat, nu nog niet gewijzigd was, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inSetByReference || bListWrapPreRequisiteIsRelevantForAction || (inEditable.Document != null && !inEditable.Document.IsModified))
                        {
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Action
                        var action = undoRedoManager.CurrentSequence.CreateRemoveRangeAction(inEditable, inList, inIndix, inCount, inDelegate);
                        undoRedoManager.PushAction(action);

                    }
                }

                // referenties bijwerken
                for (var i = inIndix; i < inIndix + inCount; i++)
                {
                    var oldValue = inList[i];

                    // gewone waarde aanpassen (dit zou moeten in de insert zitten)
                    var editableModifiers = oldValue as IInEditable;
                    if (editableModifiers != null)editableModifiers.Editable = null;

                    if (inSetByReference){
                        var rEditable = oldValue as IEditable;
                        if (rEditable != null)rEditable.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications),inManageUndoRedo);
                        else
                        {
                            // Ienumerable check, kan ook met object
                            var enumerable = oldValue as System.Collections.IEnumerable;
                            if (enumerable != null)
                            {
                                foreach (var sub in enumerable)
                                {
                                    rEditable = sub as IEditable;
                                    if (rEditable != null)rEditable.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                                }
                            }
                        }
                    }
                    else
                    {
                        var rEditable = oldValue as IReference;
                        if (rEditable != null)foreach (var re in rEditable.ReferencedItems){re.UnsetBackReference(new BackReference(inEditable, inPropertyName, rEditable.ReferenceModifications), inManageUndoRedo);}
                    }
                }

                // wijzigen uitvoeren na aanpassen address
                inList.RemoveRange(inIndix, inCount);

                // flag wijzigen
                if (inEditable.Document != null && !inEditable.Document.IsModified)
                {inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Wijzigingen publiceren na insertion
            if (inDelegate != null)inDelegate(inList, ListModificationType.RemoveRange);

            // Publiceer wijziging 
            inEditable.AfterValueChanged(inPropertyName);
        }

        /// <summary>
        /// Set removals share this lock with nothing else.
        /// </summary>
        private static readonly object RemoveExtThreadLock = new object();
        
        public static void RemoveExt<TValue>(this IEditable inEditable, HashSet<TValue> inSet, TValue inRemovedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {RemoveExt(inEditable, inSet, inRemovedObject, inDelegate, inPropertyName, false, PropertyModifications.None, inManageUndoRedo);}

        public static void RemoveByReferenceExt<TValue>(this IEditable inEditable, HashSet<TValue> inSet, TValue inRemovedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {RemoveExt(inEditable, inSet, inRemovedObject, inDelegate, inPropertyName, true, inNotifications, inManageUndoRedo);}

        /// <summary>
        /// Mirrors AddExt: it unlinks ownership and back references, then removes the object from
        /// the set.
        /// </summary>
        private static void RemoveExt<TValue>(this IEditable inEditable, HashSet<TValue> inSet, TValue inRemovedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, bool inSetByReference, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // bestaat het object in set?
            if (!inSet.Contains(inRemovedObject)){return;}

            // aanpassing
            lock (RemoveExtThreadLock)
            {
                // Tijdens een save operatie, wordt de OnPropertyChanged niet geraised wat resulteert in oudere data wanneer de view terug geopend wordt
                inEditable.BeforeValueChanged(inPropertyName);

                // Undo/Reod
                IUndoRedoManager undoRedoManager = null;
                // This is true only if this call opened the list action.
                var bIsFirstActionInDocument = false;
                if (inManageUndoRedo && inEditable.UndoRedoRecording)
                {
                    undoRedoManager = inEditable.UndoRedoManager;
                    if (undoRedoManager != null && undoRedoManager.CanPushAction())
                    {
                        // !!!!!!! Als de ReferenceUndoRedo manager hier er eenmaal ingestopt is dan kan het object niet meer hergebruikt worden voor een andere Document
                        var bListWrapPreRequisiteIsRelevantForAction = false;
                        if (!inSetByReference)
                        {
                            bListWrapPreRequisiteIsRelevantForAction = inRemovedObject is IReference;
                        }

                        // als het object dit een reference bevat, nu nog niet gewijzigd was, en dus om het eerste is, eerst een lijstactie aanmaken en openen
                        // om de wijziging aan het object inclusief alle indirecte wijzigingen te kunnen terugdraaien
                        if (inSetByReference || bListWrapPreRequisiteIsRelevantForAction || (inEditable.Document != null && !inEditable.Document.IsModified))
                        {
                            bIsFirstActionInDocument = undoRedoManager.OpenListAction();
                        }

                        // Action
                        var action = undoRedoManager.CurrentSequence.CreateRemoveAction(inEditable, inSet, inRemovedObject, inDelegate);
                        undoRedoManager.PushAction(action);
                    }
                }

                // gewone waarde aanpassen (dit zou moeten in de insert zitten)
                var editableModifiers = inRemovedObject as IInEditable;
                // The removed object no longer points back at this editable.
                if (editableModifiers != null)editableModifiers.Editable = null;

                // Back reference aanpassen
                if (inSetByReference){
                    var editable = inRemovedObject as IEditable;
                    if (editable != null)editable.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                    else
                    {
                        // Ienumerable check, kan ook met object
                        var enumerable = inRemovedObject as System.Collections.IEnumerable;
                        if (enumerable != null)
                        {
                            foreach (var sub in enumerable)
                            {
                                editable = sub as IEditable;
                                if (editable != null)editable.UnsetBackReference(new BackReference(inEditable, inPropertyName, inNotifications), inManageUndoRedo);
                            }
                        }
                    }
                }
                else
                {
                    var rEditable = inRemovedObject as IReference;
                    if (rEditable != null)foreach (var re in rEditable.ReferencedItems){re.UnsetBackReference(new BackReference(inEditable, inPropertyName, rEditable.ReferenceModifications), inManageUndoRedo);}
                }

                // wijzigen
                inSet.Remove(inRemovedObject);

                // flag wijzigen
                if (inEditable.Document != null && !inEditable.Document.IsModified){inEditable.Document.IsModified = true;}

                // lijstactie wegschrijven op undoredostack, de actie was eerst aangemaakt en geopend bij de eerste wijziging van het object
                if (bIsFirstActionInDocument){undoRedoManager.CloseListAction();}
            }

            // Wijzigingen publiceren na insertion
            if (inDelegate != null)inDelegate(inSet, SetModificationType.Remove);

            // Publiceer wijziging 
            inEditable.AfterValueChanged(inPropertyName);
        }

 
        /// <summary>
        /// Creates and attaches an view of the specified view model, with no view creation options
        /// </summary>
        public static CommandReturns Edit(this ICommandContext inContext) => inContext.Edit(ViewCreationOptions.None);

        /// <summary>
        /// Creates and attaches an view of the specified view model
        /// </summary>
        public static CommandReturns Edit(this ICommandContext inContext, ViewCreationOptions inViewCreationOptions)
        {
            // Pauzeren van de sequence wanneer een view geopend wordt
            var sequence = inContext.Sequence;
            // The sequence is paused while the view is open. The finally block below always sets
            // it back to Recording, even if it was in some other state before.
            if (sequence != null)sequence.State = SequenceState.Pause;

            try
            {
                // Gekoppeld Object
                var viewModel = inContext.ViewModel;
                // Having no view model returns None, but the sequence is still resumed by the
                // finally block.
                if (viewModel == null){return CommandReturns.None;}

                // View creëren
                var view = ApplicationContext.Current.ViewFactory.CreateViewInstance(viewModel.GetType().GetObjectType(), inViewCreationOptions);
                if (view == null){return CommandReturns.None;}
                // A view model that refuses the view returns Cancel, and NextView is left
                // unchanged.
                if (!viewModel.AttachView(view)){return CommandReturns.Cancel;}

                // Volgende view instellen
                inContext.NextView = view;
                // NextView is set only when a view was created and attached.
                return view.Result;

            }
            catch (Exception exception)
            {
                // The exception is logged and then rethrown, and the finally block still resumes
                // the sequence.
                Command.Log("Edit", string.Format("Exception during {0}.{1} : {2}", nameof(EditableExtensions), nameof(Edit), exception), LogType.Error);
                throw;
            }
            finally
            {
                // Hervatten van de sequence na het openen van de view
                if(sequence != null)sequence.State = SequenceState.Recording;
            }
        }

        /// <summary>
        /// Creates and attaches an view of the specified view model
        /// </summary>
        public static CommandReturns Edit(this IEditable inEditable, ICommandContext inContext, ViewCreationOptions inViewCreationOptions)
        {
            // Pauzeren van de sequence wanneer een view geopend wordt
            var sequence = inContext.Sequence;
            // Same flow as the overload above, but the editable creates the view itself.
            if (sequence != null)sequence.State = SequenceState.Pause;

            try
            {
                // Gekoppeld Object
                var viewModel = inContext.ViewModel;
                if (viewModel == null){return CommandReturns.None;}

                // View creëren
                var view = inEditable.CreateView(inViewCreationOptions);
                if (view == null){return CommandReturns.None;}
                if (!viewModel.AttachView(view)){return CommandReturns.Cancel;}

                // Volgende view instellen
                inContext.NextView = view;
                return view.Result;

            }
            catch (Exception exception)
            {
                Command.Log("Edit", string.Format("Exception during {0}.{1} : {2}", nameof(EditableExtensions), nameof(Edit), exception), LogType.Error);
                throw;
            }
            finally
            {
                // Hervatten van de sequence na het openen van de view
                if (sequence != null)sequence.State = SequenceState.Recording;
            }
        }

        /// <summary>
        /// Returns the single element of an enumerable parameter, or the parameter itself when it
        /// is not enumerable. The result is null when the enumerable holds more than one non-null
        /// element, or when the result is not a T.
        /// </summary>
        public static T GetFromParameter<T>(this object inParameter) where T : class
        {
            if (inParameter == null){return null;}

            object parameter = null;
            var enumerable = inParameter as IEnumerable;
            if (enumerable != null)
                foreach (var obj in enumerable)
                {
                    // A second non-null element makes the result null. Null elements do not count,
                    // so [null, x] yields x.
                    if (parameter != null){return null;}
                    parameter = obj;
                }

            // An empty enumerable, or one holding only nulls, falls back to the parameter itself,
            // so an empty list of type T is returned as that list. A string is an IEnumerable of
            // chars, so it goes through this same loop.
            if (parameter == null) parameter = inParameter;

            return parameter as T;
        }

        /// <summary>
        /// This is a lazy iterator. Nothing is validated until the caller enumerates the result,
        /// and stopping early skips the remaining validations.
        /// </summary>
        public static IEnumerable<ValidationResult> ValidateExt(this IEditable inEditable)
        {
            // Valideer eigen parameters
            var parameters = inEditable.GetParameters();
            foreach (var p in parameters)
            {
                // Validate runs on each parameter first, then its results are read, so only
                // results that are current are yielded.
                p.Validate();
                foreach (var r in p.ValidationResults){yield return r;}
            }

            // Valideer IObjects in editable
            var editables = inEditable.EnumerateObjectInEditable();
            // Only objects that are owned by this editable are validated here.
            foreach (var e in editables)
            {
                foreach (var validation in e.Validate())
                {
                    yield return validation;
                }
            }
        }

        /// <summary>
        /// Enumerates all the IObjectInEditable properties of an Editable
        /// </summary>
        public static IEnumerable<IObjectInEditable> EnumerateObjectInEditable(this IEditable inEditable)
        {
            // Validate Objects in Editable
            var type = inEditable.GetType().GetTypeInfo();
            // Properties are read through reflection every time this runs. Each getter is called,
            // so it runs on every enumeration.
            foreach (var prop in type.GetProperties(true))
            {
                // Het eventuele object onderzoeken
                var iproptype = prop.PropertyType.GetTypeInfo();
                // The test uses ImplementedInterfaces, which does not list an interface type
                // itself. A property declared exactly as IObjectInEditable is therefore skipped.
                if (!iproptype.ImplementedInterfaces.Contains(typeof(IObjectInEditable)))continue;
                var val = prop.GetValue(inEditable) as IObjectInEditable;
                // Null values are skipped, and so are objects whose Editable is a different
                // object, which keeps shared objects from being counted under the wrong owner.
                if (val == null || !ReferenceEquals(val.Editable, inEditable))continue;

                yield return val;
            }
        }
    }
}
