using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Class that can be editable
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class ObjectInEditable : IObjectInEditable, IInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable, Types.ICloneable, IEqualisable, IEquatable<ObjectInEditable>
    {
        #region Fields

        /// <summary>
        /// GUID of type of ObjectInEditable.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("F6D2B202-7CB3-4FBC-9D71-865058C05EE4");

        /// <summary>
        /// TRUE if undo/redo is recording, FALSE otherwise.
        /// </summary>
        private bool undoRedoRecording;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Serialisation of instance.
        /// </summary>
        /// <param name="inWriter">inWriter.</param>
        /// <returns>Length or 0 if not used.</returns>
        public long Write(IWriter inWriter)
        {
            return WriteRaw(inWriter);
        }

        /// <summary>
        /// Raw serialisation of instance.
        /// </summary>
        /// <param name="inWriter">inWriter.</param>
        /// <returns>Length or 0 if not used.</returns>
        protected virtual long WriteRaw(IWriter inWriter)
        {
            return 0;
        }

        /// <summary>
        /// Deserialisation of instance.
        /// </summary>
        /// <param name="inReader">inReader.</param>
        public void Read(IReader inReader)
        {
            ReadRaw(inReader);
        }

        /// <summary>
        /// Raw deserialisation of instance.
        /// </summary>
        /// <param name="inReader">inReader.</param>
        protected virtual void ReadRaw(IReader inReader)
        {
        }

        /// <summary>
        /// Called after reading is complete.
        /// </summary>
        /// <param name="inReader">inReader.</param>
        public virtual void AfterRead(IReader inReader)
        {
        }

        /// <summary>
        /// Recording allows UndoRedoManager events to be fired.
        /// </summary>
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual bool UndoRedoRecording
        {
            // Recording is on only when three things hold together: the local flag is set, no
            // deserialization is running, and the owning editable (if any) is recording too. A
            // child therefore inherits a "not recording" state from its editable, but can never
            // turn recording on while its editable has it off.
            get
            {
                // If recording is disabled, return FALSE
                if (undoRedoRecording == false)
                {
                    return false;
                }

                // If currently deserializing, return FALSE
                if (DeserializationInProcess == true)
                {
                    return false;
                }

                // An object with no editable falls through to TRUE, so only the local flag and the
                // deserialization state decide.
                if (this.editable != null && this.editable.UndoRedoRecording == false)
                {
                    return false;
                }


                return true;
            }
            // The setter stores only the local flag. The getter may still return FALSE because of
            // deserialization or the owning editable.
            protected set
            {
                undoRedoRecording = value;
            }
        }
        #endregion

        #region UndoRedo

        /// <summary>
        /// Current UndoRedoManger
        /// </summary>
        public virtual IUndoRedoManager UndoRedoManager
        {
            get
            {
                // The owning editable's manager wins. The application-wide manager is used when
                // there is no editable or its manager is null.
                IUndoRedoManager manager = null;
                if (this.Editable != null)
                    manager = this.Editable.UndoRedoManager;

                return manager ?? Context.ApplicationContext.Current.UndoRedoManager;
            }
        }

        /// <summary>
        /// Called before any execution of commands.
        /// </summary>
        /// <param name="inContext">Execution context.</param>
        /// <returns>Command returns.</returns>
        public virtual CommandReturns BeforeInvoke(ICommandContext inContext)
        {
            // These hooks pass straight through to the owning editable, so a detached object
            // always answers Ok and cannot veto a command.
            if (this.Editable != null)
                return this.Editable.BeforeInvoke(inContext);

            return CommandReturns.Ok;
        }
        /// <summary>
        /// Called before sequence close.
        /// </summary>
        /// <param name="inContext">Current ICommandContex.</param>
        public virtual CommandReturns BeforeCloseSequence(ICommandContext inContext)
        {
            if (this.Editable != null)
                return this.Editable.BeforeCloseSequence(inContext);

            return CommandReturns.Ok;
        }
        /// <summary>
        /// Called after sequence close.
        /// </summary>
        /// <param name="inContext">Current ICommandContex.</param>
        /// <param name="inCurrentCommandReturn">Command return of command that was just closed.</param>
        /// <param name="inSequence">Sequence.</param>
        public virtual CommandReturns AfterCloseSequence(ICommandContext inContext, CommandReturns inCurrentCommandReturn, ISequence inSequence)
        {
            if (this.Editable != null)
                return this.Editable.AfterCloseSequence(inContext, inCurrentCommandReturn, inSequence);

            return CommandReturns.Ok;
        }
        /// <summary>
        /// Called after execution has finished.
        /// </summary>
        /// <param name="inContext">Execution context.</param>
        public virtual void AfterExecute(ICommandContext inContext)
        {
        }

        #endregion

        #region Protected Setter

        /// <summary>
        /// Safely set property handling undo redo.
        /// </summary>
        /// <typeparam name="TValue">Set value type.</typeparam>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetValue<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            // Equality uses the type's default comparer. A value that compares equal to the
            // current one goes through the same path as every other setter, and that path decides
            // whether to skip the change.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, EqualityComparer<TValue>.Default, inMemberName, true);
        }

        /// <summary>
        /// Safely set reference property handling undo redo.
        /// </summary>
        /// <typeparam name="TValue">Set value type.</typeparam>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetReference<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inMemberName) where TValue : class
        {
            // Identity comparison: assigning a different instance that is Equals-equal still
            // counts as a change. Unlike SetValue, the member name must be passed explicitly
            // because there is no CallerMemberName.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, ReferenceEqualityComparer<TValue>.Instance, inMemberName, true);
        }

        /// <summary>
        /// Safely set double property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetDouble(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            // Doubles go through a tolerance-aware comparer, so tiny floating-point differences
            // can be treated as "no change". The angle, length and temperature variants below
            // differ only in which comparer they use.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.Double, inMemberName, true);
        }

        /// <summary>
        /// Safely set angle property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetAngle(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.AngleRadian, inMemberName, true);
        }

        /// <summary>
        /// Safely set length property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetLength(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.Length, inMemberName, true);
        }

        /// <summary>
        /// Safely set temperature property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetTemperature(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.Temperature, inMemberName, true);
        }

        /// <summary>
        /// Safely set dateTime property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetDateTime(DateTime inValueBefore, DateTime inValueAfter, SetPropertyValueDelegate<DateTime> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DateTimeEqualityComparer.Instance, inMemberName, true);
        }

        /// <summary>
        /// Safely set dateTimeOffset property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetDateTimeOffset(DateTimeOffset inValueBefore, DateTimeOffset inValueAfter, SetPropertyValueDelegate<DateTimeOffset> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DateTimeOffsetEqualityComparer.Instance, inMemberName, true);
        }

        /// <summary>
        /// Safely set timeSpan property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetTimeSpan(TimeSpan inValueBefore, TimeSpan inValueAfter, SetPropertyValueDelegate<TimeSpan> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, TimeSpanEqualityComparer.Instance, inMemberName, true);
        }

        /// <summary>
        /// Safely set color property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetColor(Color inValueBefore, Color inValueAfter, SetPropertyValueDelegate<Color> inDelegate, string inMemberName)
        {
            // Color, Point and Frame setters take the member name explicitly because they have no
            // CallerMemberName.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, ColorEqualityComparer.Instance, inMemberName, true);
        }

        /// <summary>
        /// Safely set point property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetPoint(Point inValueBefore, Point inValueAfter, SetPropertyValueDelegate<Point> inDelegate, string inMemberName)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, PointEqualityComparer.Instance, inMemberName, true);
        }

        /// <summary>
        /// Safely set frame property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetFrame(Frame inValueBefore, Frame inValueAfter, SetPropertyValueDelegate<Frame> inDelegate, string inMemberName)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, FrameEqualityComparer.Instance, inMemberName, true);
        }

        /// <summary>
        /// Safely set editable property handling undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetEditable(IEditable inValueBefore, IEditable inValueAfter, SetPropertyValueDelegate<IEditable> inDelegate, [CallerMemberName] string inMemberName = "")
        {
            // Editable links are compared by reference, never by value equality.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, ReferenceEqualityComparer<IEditable>.Instance, inMemberName, true);
        }
        /// <summary>
        /// Safely set editable property handling nothing, let caller manage undo redo.
        /// </summary>
        /// <param name="inValueBefore">Value before the change.</param>
        /// <param name="inValueAfter">Value after the change.</param>
        /// <param name="inDelegate">Setter.</param>
        /// <param name="inMemberName">Underlying caller.</param>
        protected virtual void SetEditable(IEditable inValueBefore, IEditable inValueAfter, SetPropertyValueDelegate<IEditable> inDelegate, string inMemberName, bool inManageUndoRedo)
        {
            // Passing inManageUndoRedo as FALSE leaves recording of the change to the caller.
            // ReplacingInfos forwards its own flag down to this kind of setter.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, ReferenceEqualityComparer<IEditable>.Instance, inMemberName, inManageUndoRedo);
        }

        #endregion

        #region INotifyPropertyChanged Overrides
        /// <summary>
        /// Called before property change.
        /// </summary>
        /// <param name="inPropertyName">Changing property name.</param>
        public virtual void BeforeValueChanged(string inPropertyName)
        {
        }
        /// <summary>
        /// Called after a property change.
        /// </summary>
        /// <param name="inPropertyName">Changed property name.</param>
        public virtual void AfterValueChanged(string inPropertyName)
        {
        }
        #endregion

        #region Serialization support

        /// <summary>
        /// Flag that is set to TRUE if serialization is in process.
        /// </summary>
        protected bool SerializationInProcess { get; private set; }

        /// <summary>
        /// Flag that is set to TRUE if deserializations is in process.
        /// </summary>
        protected bool DeserializationInProcess { get; private set; }

        #endregion

        #region IObjectInEditable Members
        /// <summary>
        /// Get/set editable property.
        /// </summary>
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public IEditable Editable
        {
            // The getter reads the backing field directly. Any change to this property must go
            // through SetEditable so that undo and notification apply.
            get { return editable; }
            // The plain property setter always asks for undo/redo management. Use the two-argument
            // SetEditable to skip it.
            set { SetEditable(value, true); }
        }

        /// <summary>
        /// Set editable property.
        /// </summary>
        public void SetEditable(IEditable inValue, bool inManageUndoRedo)
        {
            // The old value is read from the field at call time. The delegate is what the undo
            // machinery can replay, so it must both assign the field and raise the notification.
            this.SetEditable(editable, inValue,
                v =>
                {
                    editable = v;
                    // Raised from inside the delegate, so replaying the delegate during undo or
                    // redo notifies bindings as well.
                    OnPropertyChanged(nameof(Editable));
                },
                nameof(Editable), inManageUndoRedo);
        }


        /// <summary>
        /// Editable.
        /// </summary>
        private IEditable editable;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected ObjectInEditable()
        {
            // Recording starts enabled. Parameters stays null until the first GetParameters call
            // builds it.
            this.undoRedoRecording = true;
            SerializationInProcess = false;
            DeserializationInProcess = false;
            this.Parameters = null;
            this.editable = null;
        }

        /// <summary>
        /// Constructor with IInEditable.
        /// </summary>
        /// <param name="inEditable">Editable.</param>
        protected ObjectInEditable(IEditable inEditable)
        {
            this.undoRedoRecording = true;
            SerializationInProcess = false;
            DeserializationInProcess = false;
            this.Parameters = null;
            this.editable = inEditable;
        }
        /// <summary>
        /// Constructor with reader. The base writes nothing (see WriteRaw), so nothing is read
        /// here; subclasses read their own fields.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected ObjectInEditable(IReader inReader)
            : this()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        protected ObjectInEditable(ObjectInEditable inObjectInEditable)
        {
            this.undoRedoRecording = true;
            SerializationInProcess = false;
            DeserializationInProcess = false;
            this.Parameters = null;
            // The copy shares the source's editable by reference. The parameter cache is not
            // copied and is rebuilt on demand.
            this.editable = inObjectInEditable.editable;
        }

        #endregion

        #region IEquatable<IObjectInEditable> Members
        /// <summary>
        /// Returns TRUE if two instances are equals.
        /// </summary>
        /// <param name="inOther">Other value.</param>
        /// <returns>TRUE or FALSE.</returns>
        public abstract bool Equalise(object inOther);
        #endregion

        #region Object overrides

        /// <summary>
        /// Returns TRUE if obj and instance are the same, FALSE otherwise.
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <returns>TRUE or FALSE</returns>
        public override bool Equals(object obj)
        {
            // Routes to the typed Equals, so any non-ObjectInEditable argument, including null,
            // yields FALSE.
            return Equals(obj as ObjectInEditable);
        }

        /// <summary>
        /// Get hashcode based on default ObjectInEditable hashcode.
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // The hash is identity-based, so it stays stable while properties change and instances
            // can be hash keys.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region ITitleProvider Members
        /// <summary>
        /// Get element title.
        /// </summary>
        /// <returns>Title.</returns>
        public virtual string GetTitle()
        {
            // The title chains up through the owning editables, giving text such as "Parent |
            // Child" with one level per owner.
            if (this.Editable != null)
              return this.Editable.GetTitle() + " | " + this.ToString();

            return this.ToString();
        }
        #endregion
        #region IDescriptionProvider Members

        /// <summary>
        /// Get description.
        /// </summary>
        /// <returns>Description.</returns>
        public virtual string GetDescription()
        {
            if(this.Editable != null)
                return this.Editable.GetDescription() + " | " + this.ToString();

            return this.ToString();
        }

        #endregion

        #region ITreeText Members
        
        /// <summary>
        /// Get tree text.
        /// </summary>
        /// <returns>Tree text.</returns>
        public virtual string GetTreeText()
        {
            return GetDescription();
        }

        #endregion

        #region Serialization Event Handlers

        /// <summary>
        /// Called before start of serialization.
        /// </summary>
        /// <param name="inContext">Context.</param>
        [OnSerializing]
        private void OnSerializingMethod(StreamingContext inContext)
        {
            // The private attribute-marked handlers forward to protected virtuals so subclasses
            // can extend serialization callbacks. Overrides must call base, or the in-process
            // flags will never change.
            this.OnSerializing(inContext);
        }
        /// <summary>
        /// Called during end of serialization.
        /// </summary>
        /// <param name="inContext">Context.</param>
        [OnSerialized]
        private void OnSerializedMethod(StreamingContext inContext)
        {
            this.OnSerialized(inContext);
        }
        /// <summary>
        /// Called before start of deserialization.
        /// </summary>
        /// <param name="inContext">Context.</param>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext inContext)
        {
            this.OnDeserializing(inContext);
        }
        /// <summary>
        /// Called during end of deserialization.
        /// </summary>
        /// <param name="inContext">Context.</param>
        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext inContext)
        {
            this.OnDeserialized(inContext);
        }
        #endregion

        #region Virtual Serialization Event Handlers

        /// <summary>
        /// Redefinable virtual OnSerializing.
        /// </summary>
        /// <param name="inContext">Context.</param>
        protected virtual void OnSerializing(StreamingContext inContext)
        {
            // This flag covers only the window between the serializer's OnSerializing and
            // OnSerialized callbacks.
            SerializationInProcess = true;
        }
        /// <summary>
        /// Redefinable virtual OnSerialized.
        /// </summary>
        /// <param name="inContext">Context.</param>
        protected virtual void OnSerialized(StreamingContext inContext)
        {
            SerializationInProcess = false;
        }
        /// <summary>
        /// Redefinable virtual OnDeserializing.
        /// </summary>
        /// <param name="inContext">Context.</param>
        protected virtual void OnDeserializing(StreamingContext inContext)
        {
            // While this flag is TRUE, UndoRedoRecording reports FALSE whatever the local flag
            // says. It is cleared in OnDeserialized.
            DeserializationInProcess = true;
            // The local flag is forced back on here. Deserialization may skip constructors, so the
            // field would otherwise stay at its default FALSE.
            this.undoRedoRecording = true;
        }
        /// <summary>
        /// Redefinable virtual OnDeserialized.
        /// </summary>
        /// <param name="inContext">Context.</param>
        protected virtual void OnDeserialized(StreamingContext inContext)
        {
            DeserializationInProcess = false;
        }
        #endregion

        #region IViewProvider Members

        /// <summary>
        /// Create a View.
        /// </summary>
        /// <param name="inOptions">Creation options.</param>
        /// <returns>View.</returns>
        public virtual IView CreateView(ViewCreationOptions inOptions)
        {
            // The view is chosen by the runtime type, so subclasses get their own view without
            // overriding this method.
            return Context.ApplicationContext.Current.ViewFactory.CreateViewInstance(this.GetType(), inOptions);
        }

        #endregion

        #region IViewModelProvider Members

        /// <summary>
        /// Create a View model.
        /// </summary>
        /// <param name="inContext">Parent command context.</param>
        /// <param name="inOptions">Creation options.</param>
        /// <returns>View module.</returns>
        public virtual IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return null;
        }

        #endregion

        #region IValidatable Members

        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <returns>Validation results.</returns>
        public virtual IEnumerable<ValidationResult> Validate()
        {
            return this.ValidateExt();
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Called when a property value change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called to fire PropertyChanged.
        /// </summary>
        /// <param name="inPropertyName">Changed property name.</param>
        protected virtual void OnPropertyChanged(string inPropertyName)
        {
            // The handler is read once through ?., so unsubscribing on another thread between the
            // check and the call does not throw.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }

        #endregion

        #region IEquatable<ObjectInEditable> Members

        /// <summary>
        /// Return TRUE if obj and instance are the same, FALSE otherwise.
        /// </summary>
        /// <param name="other">ObjectInEditable</param>
        /// <returns>TRUE or FALSE.</returns>
        public bool Equals(ObjectInEditable other)
        {
            if (other == null)
                return false;

           return true;
        }

        #endregion

        #region KnownTypes

        #region Inheritance Support

        /// <summary>
        /// Get Current application context Known class factory.
        /// </summary>
        /// <returns>Known types.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Known types for DataContract serialization come from the factory of the current
            // application context at the time the serializer asks for them. That context must
            // therefore be set up before any serialization.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        } 
        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Get unique identifier of this instance type.
        /// </summary>
        /// <returns>Instance type unique identifier.</returns>
        public abstract Guid GetTypeIdentifier();

        /// <summary>
        /// Create a new instance of this object (provide activator).
        /// </summary>
        /// <returns>New instance of this type.</returns>
        public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();

        /// <summary>
        /// Initialise WithRW reader.
        /// </summary>
        /// <returns>Reader.</returns>
        public virtual InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The default reader activator always returns null.
            return reader => null;
        }
        /// <summary>
        /// Get known types.
        /// </summary>
        /// <returns>Known types.</returns>
        public virtual Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ObjectInEditable) };
        }

        #endregion

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Cloned instance.</returns>
        public abstract object Clone();

        /// <summary>
        /// Clone an IObjectInEditable by setting an editable.
        /// </summary>
        /// <param name="inEditable">Editable.</param>
        /// <returns>Cloned instance.</returns>
        public virtual IInEditable Clone(IEditable inEditable)
        {
            // The clone must implement IInEditable or this cast throws. The editable is then
            // assigned through the property, which goes through the undo-managed SetEditable.
            IInEditable instance = (IInEditable)Clone();
            instance.Editable = inEditable;
            return instance;
        }

        #endregion

        #region Units

        /// <summary>
        /// Apply current configuration to this instance.
        /// </summary>
        /// <param name="inConfiguration">Configuration.</param>
        public virtual bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            return true;
        }
        /// <summary>
        /// Apply current configuration to this raw instance.
        /// </summary>
        /// <param name="inConfiguration">Configuration.</param>
        public virtual bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            return true;
        }
        #endregion


        #region IParametersContainer Members

        /// <summary>
        /// Get type tree. Only IParameterTypes with IsBrowsable at TRUE will be visible and creatable.
        /// </summary>
        /// <returns>Types.</returns>
        public virtual IParameterTypeTree GetParameterTypeTree()
        {
            // The tree is built from the runtime type, not from the declared type.
            return GetType().GetParameterTypeTree();
        }

        /// <summary>
        /// Parameters cache for GetParameters.
        /// Buffer than will buffer and keep all the parameters intance of the object.
        /// </summary>
        protected List<IParameter> Parameters;

        /// <summary>
        /// Get parameters.
        /// </summary>
        /// <returns>Parameters.</returns>
        public virtual IList<IParameter> GetParameters()
        {
            // The parameter list is generated once and cached. Later calls return the same
            // instance until Parameters is set back to null.
            if (this.Parameters == null)
                this.Parameters = this.GenerateParameters(ParameterTypeFilters.None);

            return this.Parameters;
        }

        /// <summary>
        /// Register events.
        /// </summary>
        public void RegisterParametersEvent()
        {
            // Both register and unregister walk the cached list. If the cache is replaced between
            // the two calls, the old parameters keep their handlers.
            foreach (IParameter parameter in this.GetParameters())
            {
                parameter.ParameterValueChanged += ParameterValueChangedMethod;
            }
        }

        /// <summary>
        /// Unregister events.
        /// </summary>
        public void UnregisterParametersEvent()
        {
            foreach (IParameter parameter in this.GetParameters())
            {
                parameter.ParameterValueChanged -= ParameterValueChangedMethod;
            }
        }

        /// <summary>
        /// Called when when a parameter value has changed.
        /// </summary>
        public event ParameterValueChangedEventHandler ParameterValueChanged;

        /// <summary>
        /// Avoid precedent event to be sent and transform it in new object.
        /// </summary>
        private void ParameterValueChangedMethod(IParameter inSender, ParameterValueChangedEventArgs inE)
        {
            // The parameter event is forwarded first. A PropertyChanged is raised afterwards only
            // when the names differ.
            ParameterValueChanged?.Invoke(inSender, inE);

            IParameterTypePath path = inE.Parameter.Path;

            string name = path.GeneratedPropertyName;

            //if changed property name is the same as generatedpropertyname :
            //changed event should have been trigger before, not need to notify a new one.
            //if not we need to notify the property name to make a binding. 
            if (string.Equals(name, path.Property.Name))
                return;

            OnPropertyChanged(name);
        }

        #endregion

    }
}
