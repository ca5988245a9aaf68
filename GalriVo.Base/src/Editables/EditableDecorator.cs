/*
 * Lets a wrapper stand in for an IEditable wherever one is expected, while keeping a key/value
 * context of its own. Nearly every member reads from or calls DecoratedEditable. The
 * DecoratedEditable setter is the one place that links the two objects: it sets the inner object's
 * Decorator to this wrapper and subscribes to its PropertyChanged and EditableModified events, so
 * both events are raised again from the wrapper. Wrappers can be nested through the same link,
 * since an outer wrapper sets the Decorator of the one it wraps. The wrapper cannot be written to
 * a stream itself, so only the wrapped object should be serialized. EditableModifiedEventArgs
 * carries the sequence for the re-raised modification event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Core;
using GalriVo.Base.Documents;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UndoRedo;

using GalriVo.Core.Types;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Passes every IEditable member on to DecoratedEditable. Only the context dictionary, the
    /// Decorator link and the re-raised events are kept by the wrapper itself. Members called while
    /// DecoratedEditable is null throw.
    /// </summary>
    public class EditableDecorator<TDecoratedEditable> : IEditableDecorator, IEnumerable<KeyValuePair<string, object>>
        where TDecoratedEditable : class, IEditable
    {
        /// <summary>
        /// Points to the wrapper around this one, if there is one. An EditableDecorator that takes
        /// this object as its DecoratedEditable sets it, and sets it back to null when it swaps
        /// this object out.
        /// </summary>
        private IEditableDecorator decorator;
        /// <summary>
        /// Change this only through the DecoratedEditable setter. Assigning the field directly
        /// would leave the event subscriptions and the inner Decorator link pointing at the
        /// previous object.
        /// </summary>
        private TDecoratedEditable decoratedEditable;
        /// <summary>
        /// Per-wrapper key/value store. It is not shared with the wrapped object and is not
        /// serialized.
        /// </summary>
        protected readonly DynamicDictionary ContextDictionary;
        
        /// <summary>
        /// Returns the dictionary instance itself, typed as object, so a caller that casts it back
        /// can change this wrapper's entries directly.
        /// </summary>
        public object Context
        {
            get { return ContextDictionary; }
        }

        /// <summary>
        /// Counts only this wrapper's own entries. Entries held by the wrapped object's context are
        /// not included.
        /// </summary>
        public int ContextCount()
        {
            return ContextDictionary.Count;
        }

        /// <summary>
        /// The lookup runs against this wrapper's store only. The wrapped object's context is never
        /// consulted, even though every other IEditable member goes to the wrapped object.
        /// </summary>
        public T ContextGet<T>(string inKey)
        {
            return ContextDictionary.Get<T>(inKey);
        }

        /// <summary>
        /// Searches by type rather than key, and only within this wrapper's own entries.
        /// </summary>
        public T ContextFind<T>()
        {
            return ContextDictionary.Find<T>();
        }

        /// <summary>
        /// Entries added here stay with the wrapper. If DecoratedEditable is replaced, they remain
        /// with the wrapper rather than moving to the new object.
        /// </summary>
        public void ContextAdd(string inKey, object inObject)
        {
            ContextDictionary.Add(inKey, inObject);
        }

        /// <summary>
        /// Both the key and the object are passed on to DynamicDictionary unchanged.
        /// </summary>
        public void ContextRemove(string inKey, object inObject)
        {
            ContextDictionary.Remove(inKey, inObject);
        }

        /// <summary>
        /// Enumerating a wrapper yields its context entries, not the sub items or parameters of the
        /// wrapped object.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return ContextDictionary.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator reuses the generic one, so both enumerate the same context
        /// entries.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Units are applied to the wrapped object's parameters. The wrapper has no parameters of
        /// its own.
        /// </summary>
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            return DecoratedEditable.ApplyUnits(inConfiguration);
        }

        public bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            return DecoratedEditable.ApplyUnitsRaw(inConfiguration);
        }

        public IParameterTypeTree GetParameterTypeTree()
        {
            return DecoratedEditable.GetParameterTypeTree();
        }

        /// <summary>
        /// The list comes straight from the wrapped object, so the parameters belong to that
        /// object, not to the wrapper.
        /// </summary>
        public IList<IParameter> GetParameters()
        {
            return DecoratedEditable.GetParameters();
        }

        public int BackReferencesCount
        {
            get { return DecoratedEditable.BackReferencesCount; }
        }

        /// <summary>
        /// Back references are stored and numbered by the wrapped object. The inId values are the
        /// ones that object uses.
        /// </summary>
        public BackReference GetBackReference(int inId)
        {
            return DecoratedEditable.GetBackReference(inId);
        }

        /// <summary>
        /// inManageUndoRedo is passed through unchanged, so the choice of recording an undo step is
        /// left to the wrapped object.
        /// </summary>
        public bool SetBackReference(BackReference inBackReference, bool inManageUndoRedo)
        {
            return DecoratedEditable.SetBackReference(inBackReference, inManageUndoRedo);
        }

        public bool SetBackReferenceRaw(BackReference inBackReference)
        {
            return DecoratedEditable.SetBackReferenceRaw(inBackReference);
        }

        public bool UnsetBackReference(BackReference inBackReference, bool inManageUndoRedo)
        {
            return DecoratedEditable.UnsetBackReference(inBackReference, inManageUndoRedo);
        }

        public bool UnsetBackReferenceRaw(BackReference inBackReference)
        {
            return DecoratedEditable.UnsetBackReferenceRaw(inBackReference);
        }

        /// <summary>
        /// Unreference acts on the wrapped object. The wrapper's own Decorator link and context
        /// entries are left as they are.
        /// </summary>
        public void Unreference(bool inManageUndoRedo)
        {
            DecoratedEditable.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Every Save overload calls the wrapped object's Save, so this wrapper's own Write, which
        /// throws, is not reached by these calls. Context entries are not part of what is saved.
        /// </summary>
        public bool Save(Stream inStream, SerializerType inSerializerType)
        {
            return DecoratedEditable.Save(inStream, inSerializerType);
        }

        public bool Save(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return DecoratedEditable.Save(inStream, inSerializerType, inCancellationToken, inProgress);
        }

        public bool Save(Stream inStream, SerializerType inSerializerType, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return DecoratedEditable.Save(inStream, inSerializerType, inOptions, inCancellationToken, inProgress);
        }

        public bool Save(Stream inStream, IBinaryWriterSocket inSocket, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return DecoratedEditable.Save(inStream, inSocket, inOptions, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Reference change notifications arriving at the wrapper are handed to the wrapped object,
        /// and any event it raises in response comes back through the subscriptions made in the
        /// DecoratedEditable setter.
        /// </summary>
        public void OnReferenceChanged(IReference inReference, string inPropertyName, PropertyModifications inModifications)
        {
            DecoratedEditable.OnReferenceChanged(inReference, inPropertyName, inModifications);
        }

        public void OnReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications)
        {
            DecoratedEditable.OnReferenceableChanged(inDeepPropertyChange, inModifications);
        }

        /// <summary>
        /// The PropertyModifications value returned here is the wrapped object's own result.
        /// </summary>
        public PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            return DecoratedEditable.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        public bool IsPropertyChanged(DeepPropertyChange inDeepPropertyChange, string inPropertyName)
        {
            return DecoratedEditable.IsPropertyChanged(inDeepPropertyChange, inPropertyName);
        }

        /// <summary>
        /// Registering and unregistering parameter events both act on the object wrapped at the
        /// time of the call, so a swap between the two calls leaves the first object still
        /// registered.
        /// </summary>
        public void RegisterParametersEvent()
        {
            DecoratedEditable.RegisterParametersEvent();
        }

        public void UnregisterParametersEvent()
        {
            DecoratedEditable.UnregisterParametersEvent();
        }

        /// <summary>
        /// Handlers attach to the object wrapped at the time of add. Replacing DecoratedEditable
        /// later does not move them, so remove after a swap misses them.
        /// </summary>
        public event ParameterValueChangedEventHandler ParameterValueChanged
        {
            // Unlike PropertyChanged and EditableModified, this event is not re-raised. Handlers
            // are stored on the wrapped object itself.
            add { DecoratedEditable.ParameterValueChanged += value; }
            remove { DecoratedEditable.ParameterValueChanged -= value; }
        }

        public IView CreateView(ViewCreationOptions inOptions)
        {
            // The view and view model are built by the wrapped object, which receives the options
            // and command context exactly as given here.
            return DecoratedEditable.CreateView(inOptions);
        }

        public IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return DecoratedEditable.CreateViewModel(inContext, inOptions);
        }

        /// <summary>
        /// Undo state is read from the wrapped object. The wrapper keeps no undo manager of its
        /// own.
        /// </summary>
        public bool UndoRedoRecording
        {
            get { return DecoratedEditable.UndoRedoRecording; }
        }

        public IUndoRedoManager UndoRedoManager
        {
            get { return DecoratedEditable.UndoRedoManager; }
        }

        /// <summary>
        /// The command hooks pass their arguments and return values through unchanged.
        /// </summary>
        public CommandReturns BeforeInvoke(ICommandContext inContext)
        {
            return DecoratedEditable.BeforeInvoke(inContext);
        }

        public CommandReturns BeforeCloseSequence(ICommandContext inContext)
        {
            return DecoratedEditable.BeforeCloseSequence(inContext);
        }

        public CommandReturns AfterCloseSequence(ICommandContext inContext, CommandReturns inCurrentCommandReturn, ISequence inSequence)
        {
            return DecoratedEditable.AfterCloseSequence(inContext, inCurrentCommandReturn, inSequence);
        }

        /// <summary>
        /// AfterExecute is the only virtual command hook, so it is the one a subclass can override
        /// to add steps after execution.
        /// </summary>
        public virtual void AfterExecute(ICommandContext inContext)
        {
            DecoratedEditable.AfterExecute(inContext);
        }

        public void BeforeValueChanged(string inPropertyName)
        {
            DecoratedEditable.BeforeValueChanged(inPropertyName);
        }

        public void AfterValueChanged(string inPropertyName)
        {
            DecoratedEditable.AfterValueChanged(inPropertyName);
        }

        /// <summary>
        /// The validation results are the wrapped object's own. The wrapper adds no checks of its
        /// own.
        /// </summary>
        public IEnumerable<ValidationResult> Validate()
        {
            return DecoratedEditable.Validate();
        }

        /// <summary>
        /// Returns the wrapped object's clone itself, not a new EditableDecorator around it.
        /// </summary>
        public object Clone()
        {
            return DecoratedEditable.Clone();
        }

        /// <summary>
        /// As with Clone, the copy comes from the wrapped object. No wrapper is built around it
        /// here.
        /// </summary>
        public object Copy(CopyingInfos inInfos)
        {
            return DecoratedEditable.Copy(inInfos);
        }

        /// <summary>
        /// inOther is passed as given. If it is itself a wrapper, the wrapped object receives that
        /// wrapper, not its DecoratedEditable.
        /// </summary>
        public bool Replace(object inOther, ReplacingInfos inInfos)
        {
            return DecoratedEditable.Replace(inOther, inInfos);
        }

        public bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            return DecoratedEditable.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <summary>
        /// Comparison and equalising are done by the wrapped object against inOther as given, so
        /// the wrapper's context entries never take part.
        /// </summary>
        public bool IsSimilar(object inOther)
        {
            return DecoratedEditable.IsSimilar(inOther);
        }

        public bool Equalise(object inOther)
        {
            return DecoratedEditable.Equalise(inOther);
        }

        /// <summary>
        /// Every display text and resource name comes from the wrapped object. Two wrappers around
        /// the same object show identical text.
        /// </summary>
        public string Title
        {
            get { return DecoratedEditable.Title; }
        }

        public string ToolTip
        {
            get { return DecoratedEditable.ToolTip; }
        }

        public string Descr
        {
            get { return DecoratedEditable.Descr; }
        }

        public string ImageResourceName
        {
            get { return DecoratedEditable.ImageResourceName; }
        }

        public string IcoResourceName
        {
            get { return DecoratedEditable.IcoResourceName; }
        }

        public string PngResourceName
        {
            get { return DecoratedEditable.PngResourceName; }
        }

        public Assembly ResourceAssembly
        {
            get { return DecoratedEditable.ResourceAssembly;  }
        }

        /// <summary>
        /// Document, the name and description, and the flags are all stored on the wrapped object;
        /// the wrapper holds no copy of them.
        /// </summary>
        public IDocument Document
        {
            get { return DecoratedEditable.Document; }
            set { DecoratedEditable.Document = value; }
        }

        /// <summary>
        /// Each SetDocument variant, raw or recursive, works on the wrapped object, which also
        /// decides what "recursively" covers.
        /// </summary>
        public void SetDocument(IDocument inValue, bool inManageUndoRedo)
        {
            DecoratedEditable.SetDocument(inValue, inManageUndoRedo);
        }

        public void SetDocumentRaw(IDocument inValue)
        {
            DecoratedEditable.SetDocumentRaw(inValue);
        }

        public void SetDocumentRecursively(IDocument inValue, bool inManageUndoRedo)
        {
            DecoratedEditable.SetDocumentRecursively(inValue, inManageUndoRedo);
        }

        public void SetDocumentRecursivelyRaw(IDocument inValue)
        {
            DecoratedEditable.SetDocumentRecursivelyRaw(inValue);
        }

        /// <summary>
        /// Setting the user name through the wrapper changes it on the wrapped object. The new name
        /// is then visible through every other wrapper around that same object.
        /// </summary>
        public string UserName
        {
            get { return DecoratedEditable.UserName; }
            set { DecoratedEditable.UserName = value; }
        }

        public void SetUserName(string inValue, bool inManageUndoRedo)
        {
            DecoratedEditable.SetUserName(inValue, inManageUndoRedo);
        }

        public void SetUserNameRaw(string inValue)
        {
            DecoratedEditable.SetUserNameRaw(inValue);
        }

        public string UserDescr
        {
            get { return DecoratedEditable.UserDescr; }
            set { DecoratedEditable.UserDescr = value; }
        }

        public void SetUserDescr(string inValue, bool inManageUndoRedo)
        {
            DecoratedEditable.SetUserDescr(inValue, inManageUndoRedo);
        }

        public void SetUserDescrRaw(string inValue)
        {
            DecoratedEditable.SetUserDescrRaw(inValue);
        }

        public object InstanceReference
        {
            get { return DecoratedEditable.InstanceReference; }
        }

        /// <summary>
        /// These UI flags live on the wrapped object, so selecting or expanding through one wrapper
        /// shows up in any other wrapper around that object.
        /// </summary>
        public bool IsSelected
        {
            get { return DecoratedEditable.IsSelected; }
            set { DecoratedEditable.IsSelected = value; }
        }

        public bool IsExpanded
        {
            get { return DecoratedEditable.IsExpanded; }
            set { DecoratedEditable.IsExpanded = value; }
        }

        public bool IsEditable
        {
            get { return DecoratedEditable.IsEditable; }
            set { DecoratedEditable.IsEditable = value; }
        }

        public bool IsEdited
        {
            get { return DecoratedEditable.IsEdited; }
            set { DecoratedEditable.IsEdited = value; }
        }

        public bool IsValid
        {
            get { return DecoratedEditable.IsValid; }
            set { DecoratedEditable.IsValid = value; }
        }

        public bool IsReadOnly
        {
            get { return DecoratedEditable.IsReadOnly; }
            set { DecoratedEditable.IsReadOnly = value; }
        }

        /// <summary>
        /// The sub items and referenced items are those of the wrapped object, and they are
        /// returned without wrappers around them.
        /// </summary>
        public IEnumerable<IEditable> SubItems
        {
            get { return DecoratedEditable.SubItems; }
        }

        public IEnumerable<IEditable> ReferencedItems
        {
            get { return DecoratedEditable.ReferencedItems; }
        }

        /// <summary>
        /// SerializableEditable builds its Refs list from this call. A root wrapped in a decorator
        /// therefore contributes the references of the inner object.
        /// </summary>
        public HashSet<IEditable> GetReferencedItemsRecursively()
        {
            return DecoratedEditable.GetReferencedItemsRecursively();
        }

        public IEnumerable<ByReference> ByReferenceItems
        {
            get { return DecoratedEditable.ByReferenceItems; }
        }

        /// <summary>
        /// This overload adds into the set the caller supplies. The one below returns the set
        /// produced by the wrapped object.
        /// </summary>
        public void GetDependantObjects(HashSet<IEditable> inSet)
        {
            DecoratedEditable.GetDependantObjects(inSet);
        }

        public HashSet<IEditable> GetDependantObjects()
        {
            return DecoratedEditable.GetDependantObjects();
        }

        /// <summary>
        /// The Can checks and the command actions all run on the wrapped object. A subclass can
        /// still override only AfterExecute and the text getters.
        /// </summary>
        public bool CanEdit()
        {
            return DecoratedEditable.CanEdit();
        }

        public CommandReturns Edit(ICommandContext inContext)
        {
            return DecoratedEditable.Edit(inContext);
        }

        public CommandReturns Add(ICommandContext inContext)
        {
            return DecoratedEditable.Add(inContext);
        }

        public bool CanDelete()
        {
            return DecoratedEditable.CanDelete();
        }

        public CommandReturns Delete(ICommandContext inContext)
        {
            return DecoratedEditable.Delete(inContext);
        }

        /// <summary>
        /// Sequence notifications go to the wrapped object. Any modification event it raises as a
        /// result is re-raised by this wrapper through DecoratedEditableOnEditableModified.
        /// </summary>
        public void SequenceExecuted(ISequence inSequence)
        {
            DecoratedEditable.SequenceExecuted(inSequence);
        }

        public void SequenceUnexecuted(ISequence inSequence)
        {
            DecoratedEditable.SequenceUnexecuted(inSequence);
        }

        /// <summary>
        /// Re-raised from the wrapped object with that object as sender, not this wrapper.
        /// </summary>
        public event EditableModifiedEventHandler EditableModified;

        /// <summary>
        /// Only the sequence is carried over, in a new args object built for each re-raise. An
        /// override that does not call the base stops the event from reaching this wrapper's
        /// handlers.
        /// </summary>
        protected virtual void OnEditableModified(ISequence inSequence)
        {
            // The sender is DecoratedEditable, so handlers see the inner object.
            EditableModified?.Invoke(DecoratedEditable, new EditableModifiedEventArgs(inSequence));
        }

        /// <summary>
        /// The inner sender and args object are ignored. This handler is attached and detached only
        /// in the DecoratedEditable setter.
        /// </summary>
        private void DecoratedEditableOnEditableModified(IEditable inSender, EditableModifiedEventArgs inEditableModifiedEventArgs)
        {
            OnEditableModified(inEditableModifiedEventArgs.Sequence);
        }

        /// <summary>
        /// Raises PropertyChanged on this wrapper whenever it is set, even if the value is the
        /// same.
        /// </summary>
        public IEditableDecorator Decorator
        {
            get { return decorator; }
            set
            {
                decorator = value;
                // Data is passed as the modification kind, but OnPropertyChanged drops it before
                // raising the event.
                OnPropertyChanged("Decorator", PropertyModifications.Data);
            }
        }

        /// <summary>
        /// Raised for this wrapper's own Decorator changes and again for each property change of
        /// the wrapped object. Handlers can tell the two apart only by the property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string inPropertyName, PropertyModifications inModifications)
        {
            // inModifications is not passed to handlers; the standard event carries only the
            // property name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }

        private void DecoratedEditableOnPropertyChanged(object inSender, PropertyChangedEventArgs inPropertyChangedEventArgs)
        {
            // Inner property changes are re-raised with this wrapper as sender and
            // PropertyModifications.Unknown, since the real modification kind is not available
            // here.
            OnPropertyChanged(inPropertyChangedEventArgs.PropertyName, PropertyModifications.Unknown);
        }

        /// <summary>
        /// An empty identifier and factory delegates that return null mean the wrapper cannot be
        /// created by the readers. Callers should serialize DecoratedEditable instead.
        /// </summary>
        public Guid GetTypeIdentifier()
        {
            return Guid.Empty;
        }

        /// <summary>
        /// The delegate returns null, because default of this class type is null.
        /// </summary>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => default(EditableDecorator<TDecoratedEditable>);
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => default(EditableDecorator<TDecoratedEditable>);
        }

        /// <summary>
        /// Lists no known types, which matches the empty type identifier above.
        /// </summary>
        public Type[] GetKnownTypes()
        {
            return new Type[] { };
        }

        /// <summary>
        /// Write, Read and AfterRead always throw. SerializableEditable would reach Write when a
        /// wrapper sits in its Refs or Root.
        /// </summary>
        public virtual long Write(IWriter inWriter)
        {
            throw new InvalidOperationException("EditableDecorator can not be writen");
        }

        public virtual void Read(IReader inReader)
        {
            throw new InvalidOperationException("EditableDecorator can not be read");
        }

        /// <summary>
        /// Unlike Write and Read, AfterRead is not virtual, so subclasses cannot make it succeed.
        /// </summary>
        public void AfterRead(IReader inReader)
        {
            throw new InvalidOperationException("EditableDecorator can not be read");
        }

        public TDecoratedEditable DecoratedEditable
        {
            get { return decoratedEditable; }
            // Unhooks the old object, clearing its back link and both event subscriptions, before
            // hooking the new one. Without this the old object would keep raising events through
            // this wrapper and would still point at it as its Decorator.
            set
            {
                if (decoratedEditable != null)
                {
                    decoratedEditable.PropertyChanged -= DecoratedEditableOnPropertyChanged;
                    decoratedEditable.EditableModified -= DecoratedEditableOnEditableModified;
                    // Runs after the unsubscribing above, so the property change the old object
                    // raises for its Decorator is not re-raised by this wrapper. For example,
                    // swapping A for B unhooks A, clears A's link, stores B, links B to this
                    // wrapper, and only then subscribes to B.
                    decoratedEditable.Decorator = null;    
                }

                decoratedEditable = value;

                if (decoratedEditable != null)
                {
                    // The back link is set before subscribing, so the PropertyChanged the inner
                    // object raises for its Decorator change is not re-raised here.
                    decoratedEditable.Decorator = this;
                    decoratedEditable.PropertyChanged += DecoratedEditableOnPropertyChanged;
                    decoratedEditable.EditableModified += DecoratedEditableOnEditableModified;
                }
            }
        }

        /// <summary>
        /// Returns the field, so reading through the interface gives null when nothing is wrapped
        /// instead of throwing.
        /// </summary>
        IEditable IEditableDecorator.DecoratedEditable
        {
            get { return decoratedEditable; }
        }

        /// <summary>
        /// Setting null skips all hooking. ContextDictionary is assigned after DecoratedEditable,
        /// so nothing called while setting the wrapped object may use it.
        /// </summary>
        public EditableDecorator()
        {
            DecoratedEditable = default(TDecoratedEditable);
            ContextDictionary = new DynamicDictionary();
        }

        public EditableDecorator(TDecoratedEditable inDecoratedEditable)
        {
            // Hooking happens here before ContextDictionary exists. A subclass member reached
            // while the wrapped object's Decorator is being set must not touch the context.
            DecoratedEditable = inDecoratedEditable;
            ContextDictionary = new DynamicDictionary();
        }

        /// <summary>
        /// Uses the field directly; throws when no object is wrapped.
        /// </summary>
        public virtual string GetTitle()
        {
            return decoratedEditable.GetTitle();
        }

        public virtual string GetDescription()
        {
            return decoratedEditable.GetDescription();
        }

        public virtual string GetTreeText()
        {
            // Like GetTitle and GetDescription, this is virtual, so a subclass can show different
            // tree text while everything else still comes from the wrapped object.
            return decoratedEditable.GetTreeText();
        }
    }

    /// <summary>
    /// Carries the sequence that caused the modification. OnEditableModified builds a new instance
    /// each time it re-raises the event.
    /// </summary>
    public class EditableModifiedEventArgs : EventArgs
    {
        public readonly ISequence Sequence;

        public EditableModifiedEventArgs(ISequence inSequence)
        {
            Sequence = inSequence;
        }
    }
}
