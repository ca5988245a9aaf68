/*
 * Abstract base for objects that users edit in a document: it holds a user name, a description and
 * a set of UI and state flags, and routes most property writes through undo-aware setter helpers
 * that pick an equality comparer for each kind of value. Each change raises PropertyChanged and is
 * then pushed outward through the back-reference list to the objects that point at this one.
 * Persistence runs along two paths: IWriter/IReader with WriteRaw/ReadRaw and the reader
 * constructor, and the data contract serializer, whose callbacks toggle DeserializationInProcess
 * so that UndoRedoRecording reads false while an instance is being filled. The owning document
 * supplies the undo manager and command hooks, and the parameter list is built lazily and cached.
 */
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Macros;
using GalriVo.Base.Attributes;
using GalriVo.Base.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Extensions;
using GalriVo.Core.Types;
using GalriVo.Base.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.IO;
using System.Xml.Serialization;
using GalriVo.Base.Commands;
using System.Collections.ObjectModel;
using GalriVo.Base.Actions;

namespace GalriVo.Base.Editables
{
	/// <summary>
	/// The KnownType attribute names the private static GetKnownType, so the data contract
	/// serializer accepts every type the application's known-object factory returns wherever an
	/// Editable is expected. Only the members marked DataMember (UN and UD) travel through that
	/// serializer.
	/// </summary>
	[DataContract]
    [KnownType("GetKnownType")]
	public abstract class Editable : IEditable, IParametersContainer, INotifyPropertyChanged, IViewProvider, IViewModelProvider, IUndoable, IValidatable, Types.ICloneable, IEqualisable, ISimilar, ICopyable, IReplaceable, IDisplayable, IWritable, IKnownObject, IReadable, IUnitDependent, ITitleProvider, IDescriptionProvider, IEquatable<Editable>
	{
		#region Private Variables

		/// <summary>
		/// Raw recording flag. Every constructor and OnDeserializing set it to true, and the
		/// UndoRedoRecording property combines it with DeserializationInProcess rather than
		/// returning it directly.
		/// </summary>
		private bool undoRedoRecording;
        /// <summary>
        /// Owning document. When it is null, UndoRedoManager falls back to the application-wide
        /// manager, and BeforeInvoke/AfterExecute skip forwarding.
        /// </summary>
        private IDocument document;
        protected string userName; // Name of the object set by the user
        protected string userDescr; //Description of the object set by the user
        protected bool isSelected; //Information that object is selected (or not)
        protected bool isExpanded; //Information that sub objects are displayed on the GUI.
        protected bool isEditable; //Information that object is editable.
        protected bool isEdited; //Information that object is edited (added or modified).
        protected bool isValid; //Information that the object is valid
        protected bool isReadOnly; //Information that the object is read only
        private IEditableDecorator decorator;
        #endregion Private Variables

        #region Protected Variables
        /// <summary>
        /// Cache filled on the first GetParameters call and reused after that. Every constructor
        /// resets it to null, so a copy builds its own list instead of sharing the source's
        /// parameters.
        /// </summary>
        protected List<IParameter> Parameters; //Available parameters for the serialization/deserialization and generation of a view
        /// <summary>
        /// Links from objects that refer to this one, each with a notification mask. It stays null
        /// until the first SetBackReference/SetBackReferenceRaw. OnReferenceableChanged and
        /// DependantObjects walk it to reach those objects.
        /// </summary>
        protected List<BackReference> BackReferenceCollection;
        #endregion

        #region Abstract/Virtual methods
        #region Clone/Copy methods
        public abstract object Clone();
        public abstract object Copy(CopyingInfos inInfos);
        #endregion
        #region Id methods
        /// <summary>
        /// Subclasses supply a type identifier and two creation delegates, one of which builds an
        /// instance from a reader. These are the members the IKnownObject contract asks for.
        /// </summary>
        public abstract Guid GetTypeIdentifier();
        public abstract InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate();
        public abstract InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate();
        #endregion
        #region Serializers Methods

        #region Write methods
        /// <summary>
        ///     Write the Editable to a Binary Writer.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            // Public entry point. Subclasses extend the stream by overriding WriteRaw, not this
            // method, and the returned long is whatever WriteRaw adds up.
            return WriteRaw(inWriter);
        }

        /// <summary>
        ///     Write the Editable to a Binary Writer.
        /// </summary>
        protected virtual long WriteRaw(IWriter inWriter)
        {
            // UserName is written before UserDescr under these exact keys. ReadRaw and the reader
            // constructor read the same keys in the same order, so a subclass override should call
            // this base first and mirror the order in its own ReadRaw.
            long result = inWriter.WriteString("UserName", ref userName);
            result += inWriter.WriteString("UserDescr", ref userDescr);

            // The result is the sum of the two values returned by the writer calls. Overrides add
            // their own writes to it.
            return result;
        }
        #endregion

        #region Read methods
        public void Read(IReader inReader)
		{
            // Reading only fills fields through ReadRaw. The AfterRead hook is a separate call
            // that this method does not make.
            ReadRaw(inReader);
        }

        protected virtual void ReadRaw(IReader inReader)
        {
            // The fields are assigned directly instead of through SetUserName/SetUserDescr, so
            // loading records no undo entry and raises no PropertyChanged.
            userName = inReader.ReadString("UserName");
            userDescr = inReader.ReadString("UserDescr");
        }

        /// <summary>
        /// Empty hook for subclasses. Nothing in this class calls it.
        /// </summary>
        public virtual void AfterRead(IReader inReader)
        {
        }
		#endregion

		#region Save Load methods
		public virtual bool Save(Stream inStream, SerializerType inSerializerType)
		{
            // The shorter Save overloads fill in CancellationToken.None, a null progress reporter
            // and WriterOptions.None, then reach the five-argument version.
            return Save(inStream, inSerializerType, CancellationToken.None, null);
		}
        public virtual bool Save(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Save(inStream, inSerializerType, WriterOptions.None, inCancellationToken, inProgress);
        }
        public virtual bool Save(Stream inStream, SerializerType inSerializerType, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Saving wraps this object in a SerializableEditable and returns that wrapper's
			// result. The wrapper does the stream work, and this class only provides
			// Write/WriteRaw.
			SerializableEditable sfEditable = new SerializableEditable(this);
            return sfEditable.Save(inStream, inSerializerType, inOptions, inCancellationToken, inProgress);
		}
        /// <summary>
        /// Same wrapper path as above, but the output goes through a binary writer socket instead
        /// of a serializer type.
        /// </summary>
        public virtual bool Save(Stream inStream, IBinaryWriterSocket inSocket, WriterOptions inOptions, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            SerializableEditable sfEditable = new SerializableEditable(this);
            return sfEditable.Save(inStream, inSocket, inOptions, inCancellationToken, inProgress);
        }
        public static TEditable Load<TEditable>(Stream inStream, SerializerType inSerializerType) where TEditable : class, IEditable
		{
            // The result is cast with `as`, so a stream whose root object is not a TEditable
            // yields null rather than an exception.
            return Load(inStream, inSerializerType) as TEditable;
        }
        public static TEditable Load<TEditable>(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) where TEditable : class, IEditable
        {
            return Load(inStream, inSerializerType, inCancellationToken, inProgress) as TEditable;
        }
        public static IEditable Load(Stream inStream, SerializerType inSerializerType)
		{
            return Load(inStream, inSerializerType, CancellationToken.None, null);
        }
		public static IEditable Load(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
            // All Load overloads end here. Loading is static because no instance exists yet, and
            // SerializableEditable decides which concrete type to build.
            return SerializableEditable.Load(inStream, inSerializerType, inCancellationToken, inProgress);
        }
        public static IFileHeader LoadHeader<TEditable>(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) where TEditable : class, IEditable
        {
            // The type parameter takes no part in the call, so this returns the same header as the
            // non-generic overload.
            return LoadHeader(inStream, inSerializerType, inCancellationToken, inProgress);
        }
        public static IFileHeader LoadHeader(Stream inStream, SerializerType inSerializerType)
        {
            return LoadHeader(inStream, inSerializerType, CancellationToken.None, null);
        }
        public static IFileHeader LoadHeader(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return SerializableEditable.LoadHeader(inStream, inSerializerType, inCancellationToken, inProgress);
        }
        #endregion
        #endregion
        #endregion
        #region IUndoable Methods

        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public virtual bool UndoRedoRecording
        {
            // The raw flag is forced to read false while DeserializationInProcess is set. Values
            // pushed into an object during data contract deserialization therefore do not count as
            // recorded edits, even though OnDeserializing sets the raw flag to true.
            get { return undoRedoRecording && !DeserializationInProcess; }
            // Subclasses can switch recording off or on. Outside code can only read the combined
            // value.
            protected set { undoRedoRecording = value; }
        }

        public virtual IUndoRedoManager UndoRedoManager
        {
            get
            {
                // An object that is not yet attached to a document records into the
                // application-wide undo manager, so moving it into a document changes where later
                // edits are recorded.
                if (document == null)
                {
                    return ApplicationContext.Current.UndoRedoManager;
                }
                else
                {
                    return document.UndoRedoManager;
                }
            }
        }
        public virtual CommandReturns BeforeInvoke(ICommandContext inContext)
        {
            // The document's own BeforeInvoke runs first, but its result is not passed on. This
            // base version always answers Ok.
            if (document != null)
            {
                document.BeforeInvoke(inContext);
            }

            return CommandReturns.Ok;
        }
        public virtual CommandReturns BeforeCloseSequence(ICommandContext inContext)
        {
            // Default sequence hooks accept every sequence. Overrides can return another
            // CommandReturns to change how the sequence is handled.
            return CommandReturns.Ok;
        }
        public virtual CommandReturns AfterCloseSequence(ICommandContext inContext, CommandReturns inCurrentCommandReturn, ISequence inSequence)
        {
            return CommandReturns.Ok;
        }
        public virtual void AfterExecute(ICommandContext inContext)
        {
            // Mirrors BeforeInvoke: the document, when there is one, is told after each command
            // execution.
            if (document != null)
            {
                document.AfterExecute(inContext);
            }
        }
        public void SequenceExecuted(ISequence inSequence)
        {
            // Executing and unexecuting a sequence both raise EditableModified with that sequence,
            // so listeners react the same way to redo and undo.
            OnEditableModified(inSequence);
        }
        public void SequenceUnexecuted(ISequence inSequence)
        {
            OnEditableModified(inSequence);
        }
        protected virtual void SetValue<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            // Generic setter. The before/after pair, the store delegate and the property name go
            // to SetValueExt together with EqualityComparer<TValue>.Default, which decides whether
            // the two values count as the same. inManageUndoRedo chooses whether the change is
            // recorded.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, EqualityComparer<TValue>.Default, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetDocument<TValue>(TValue inValueBefore, TValue inValueAfter, bool inManageUndoRedo)
            where TValue : class, IDocument
        {
            // The document is compared by reference, so swapping in a different document that is
            // equal by value still counts as a change. The delegate stores the field and raises
            // Document with PropertyModifications.Document, so back references see the move.
            this.SetValueExt(inValueBefore, inValueAfter, v => { document = v; OnPropertyChanged("Document", PropertyModifications.Document); }, ReferenceEqualityComparer<TValue>.Instance, "Document", inManageUndoRedo);
        }
        protected virtual void SetReference<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
            where TValue : class, IReference
        {
            // The reference setters differ from SetValue in carrying a PropertyModifications mask,
            // which is passed on to the extension that performs the change. The overloads below
            // differ only in the collection shape they accept: single value, List, HashSet,
            // ObservableCollection, or list of lists.
            this.SetReferenceExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void SetReferences<TValue>(List<TValue> inValueBefore, List<TValue> inValueAfter, SetPropertyValueDelegate<List<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
            where TValue : class, IReference
        {
            this.SetReferencesExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void SetByReference<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            this.SetByReferenceExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void SetByReferences<TValue>(List<TValue> inValueBefore, List<TValue> inValueAfter, SetPropertyValueDelegate<List<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            this.SetByReferencesExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void SetByReferences<TValue>(HashSet<TValue> inValueBefore, HashSet<TValue> inValueAfter, SetPropertyValueDelegate<HashSet<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            this.SetByReferencesExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void SetByReferences<TValue>(ObservableCollection<TValue> inValueBefore, ObservableCollection<TValue> inValueAfter, SetPropertyValueDelegate<ObservableCollection<TValue>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            this.SetByReferencesExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void SetByReferences<TValue>(List<List<TValue>> inValueBefore, List<List<TValue>> inValueAfter, SetPropertyValueDelegate<List<List<TValue>>> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            this.SetByReferencesExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void InsertByReference<TValue>(IList<TValue> inList, int inInsertIndix, TValue inInsertedObject, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            // The by-reference list and set edits take an AfterModifyListDelegate or
            // AfterModifySetDelegate plus a notification mask. They hand the index or element
            // through unchanged, so index range checks rest with the extension methods.
            this.InsertByReferenceExt(inList, inInsertIndix, inInsertedObject, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void AddByReference<TValue>(HashSet<TValue> inSet, TValue inAddedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            this.AddByReferenceExt(inSet, inAddedObject, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void RemoveAtByReference<TValue>(IList<TValue> inList, int inRemoveAtIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            this.RemoveAtByReferenceExt(inList, inRemoveAtIndix, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void RemoveRangeByReference<TValue>(List<TValue> inList, int inIndix, int inCount, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            this.RemoveRangeByReferenceExt(inList, inIndix, inCount, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void RemoveByReference<TValue>(HashSet<TValue> inSet, TValue inRemovedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo)
        {
            this.RemoveByReferenceExt(inSet, inRemovedObject, inDelegate, inPropertyName, inNotifications, inManageUndoRedo);
        }
        protected virtual void SetAddress<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            // The address setters take no notification mask, unlike the by-reference setters
            // above. Otherwise they pass the same arguments to their extensions.
            this.SetAddressExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetAddresses<TValue>(List<TValue> inValueBefore, List<TValue> inValueAfter, SetPropertyValueDelegate<List<TValue>> inDelegate, string inPropertyName, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            this.SetAddressesExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetAddressesList<TValue>(List<List<TValue>> inValueBefore, List<List<TValue>> inValueAfter, SetPropertyValueDelegate<List<List<TValue>>> inDelegate, string inPropertyName, bool inManageUndoRedo)
            where TValue : class, IReferenceable
        {
            this.SetAddressesListExt(inValueBefore, inValueAfter, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetDouble(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            // SetDouble and the quantity setters below differ only in the comparer handed to
            // SetValueExt. Each uses the DoubleEqualityComparer instance for its kind of quantity,
            // so whether two doubles count as equal depends on which setter a property calls.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.Double, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetAngle(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            // Angles are compared with the AngleRadian comparer, so the values passed here are
            // expected in radians.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.AngleRadian, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetAngularSpeed(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.AngularSpeedRadiansPerSecond, inPropertyName, inManageUndoRedo);
        }
		protected virtual void SetLength(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.Length, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetLinearSpeed(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
			this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.LinearSpeed, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetVolume(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.Volume, inPropertyName, inManageUndoRedo);
        }

        /// <summary>
        /// SetVolume with undo/redo managed.
        /// </summary>
        protected void SetVolume(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName)
        {
            // Convenience overload: it always records undo by passing true for inManageUndoRedo.
            SetVolume(inValueBefore, inValueAfter, inDelegate, inPropertyName, true);
        }
        protected virtual void SetTemperature(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DoubleEqualityComparer.Temperature, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetDateTime(DateTime inValueBefore, DateTime inValueAfter, SetPropertyValueDelegate<DateTime> inDelegate, string inPropertyName, bool inManageUndoRedo) 
        {
            // Date, time, colour, point, vector, frame and path values each get a dedicated
            // comparer instance, following the same pattern as the double setters.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DateTimeEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetDateTimeOffset(DateTimeOffset inValueBefore, DateTimeOffset inValueAfter, SetPropertyValueDelegate<DateTimeOffset> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, DateTimeOffsetEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetTimeSpan(TimeSpan inValueBefore, TimeSpan inValueAfter, SetPropertyValueDelegate<TimeSpan> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, TimeSpanEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetColor(Color inValueBefore, Color inValueAfter, SetPropertyValueDelegate<Color> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, ColorEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetPoint(Point inValueBefore, Point inValueAfter, SetPropertyValueDelegate<Point> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, PointEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetVector2D(Vector2D inValueBefore, Vector2D inValueAfter, SetPropertyValueDelegate<Vector2D> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, Vector2DEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetFrame(Frame inValueBefore, Frame inValueAfter, SetPropertyValueDelegate<Frame> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, FrameEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetNullableFrame(Frame? inValueBefore, Frame? inValueAfter, SetPropertyValueDelegate<Frame?> inDelegate, string inPropertyName, bool inManageUndoRedo) 
        {
            // The nullable frame uses its own comparer, so null-to-value and value-to-null
            // transitions are judged by that comparer rather than by Frame's.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, NullableFrameEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void SetPath(String inValueBefore, String inValueAfter, SetPropertyValueDelegate<String> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            // Paths are strings, but they are compared with PathEqualityComparer instead of the
            // default string comparer used by SetValue.
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, PathEqualityComparer.Instance, inPropertyName, inManageUndoRedo);
        }
        protected virtual void Insert<TValue>(IList<TValue> inList, int inInsertIndix, TValue inInsertedObject, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            // The plain list and set edits mirror the by-reference ones without a notification
            // mask. SetBackReference and UnsetBackReference use Insert and RemoveAt on the
            // back-reference list.
            this.InsertExt(inList, inInsertIndix, inInsertedObject, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void Add<TValue>(HashSet<TValue> inSet, TValue inInsertedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.AddExt(inSet, inInsertedObject, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void RemoveAt<TValue>(IList<TValue> inList, int inRemoveAtIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.RemoveAtExt(inList, inRemoveAtIndix, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void RemoveRange<TValue>(List<TValue> inList, int inIndix, int inCount, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.RemoveRangeExt(inList, inIndix, inCount, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void Remove<TValue>(HashSet<TValue> inSet, TValue inRemovedObject, AfterModifySetDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.RemoveExt(inSet, inRemovedObject, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void Shift<TValue>(IList<TValue> inList, int inBeforeShiftIndix, int inAfterShiftIndix, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            // Shift moves an element from one index to another through the extension, so the move
            // can be recorded as one undoable step.
            this.ShiftExt(inList, inBeforeShiftIndix, inAfterShiftIndix, inDelegate, inPropertyName, inManageUndoRedo);
        }
        protected virtual void Reverse<TValue>(List<TValue> inList, AfterModifyListDelegate<TValue> inDelegate, string inPropertyName, bool inManageUndoRedo)
        {
            this.ReverseExt(inList, inDelegate, inPropertyName, inManageUndoRedo);
        }
        /// <summary>
        /// Empty hooks for subclasses. Nothing in this class calls them.
        /// </summary>
        public virtual void BeforeValueChanged(string inPropertyName)
        {
        }
        public virtual void AfterValueChanged(string inPropertyName)
        {
        }
        #endregion
        #region Information related methods
        public virtual String Title
		{
			// By default the title is ToString(), which returns userName, so an object without a
			// user name has a null title.
			get { return ToString(); }
		}
		public String ToolTip
		{
			get { return GetToolTip(); }
		}
		public virtual String Descr
		{
			get { return String.Empty; }
		}
		/// <summary>
		/// Read from the application theme on every access, so the icon names below follow a theme
		/// change without any cached state.
		/// </summary>
		public String IconsColor => ApplicationContext.Current.GetApplicationThemeIconColorString();
		public String ImageResourceName => GetImageResourceName();
        /// <summary>
        /// The file name is composed as base name, theme colour and extension. With the default
        /// base name and a colour string "C", the result is
        /// "GalriVo.Base.Images.underconstruction.C.ico".
        /// </summary>
        public String IcoResourceName => GetImageResourceName() + "." + IconsColor + ".ico";
        public String PngResourceName => GetImageResourceName() + "." + IconsColor + ".png";

        /// <summary>
        /// Resource lookups pair these names with the assembly from GetResourceAssembly, which by
        /// default is the assembly that declares IEditable.
        /// </summary>
        public Assembly ResourceAssembly => GetResourceAssembly();
        #endregion
        #region IDocumentOwner Methods
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public IDocument Document
        {
            get
            {
                return document;
            }
            set
            {
                // Assigning the property always records undo. Use SetDocument(value, false) or
                // SetDocumentRaw to avoid that.
                SetDocument(value, true);
            }
        }
        public void SetDocument(IDocument inValue, bool inManageUndoRedo)
        {
            // The current field is passed as the before value, so the generic helper can skip
            // unchanged documents and restore the old one on undo.
            this.SetDocument<IDocument>(document, inValue, inManageUndoRedo);
        }
        public void SetDocumentRaw(IDocument inValue)
        {
            // Raw setters bypass comparison, undo and PropertyChanged. They suit construction or
            // loading, when no listener should react.
            document = inValue;
        }
        public void SetDocumentRecursively(IDocument inValue, bool inManageUndoRedo)
        {
            // This object is updated before the traversal, and each reachable object gets its own
            // SetDocument call. With inManageUndoRedo true, that records one change per object.
            SetDocument(inValue, inManageUndoRedo);
            // The set contains every object reachable through ReferencedItems, transitively, with
            // this object removed. For example, if A refers to B and B refers to C, calling this
            // on A also moves B and C.
            HashSet<IEditable> hashSet = GetReferencedItemsRecursively();
            foreach (IEditable editable in hashSet)
            {
                editable.SetDocument(inValue, inManageUndoRedo);
            }
        }
        public void SetDocumentRecursivelyRaw(IDocument inValue)
        {
            // Same traversal as SetDocumentRecursively, but every assignment goes through
            // SetDocumentRaw, so nothing is recorded or notified.
            SetDocumentRaw(inValue);
            HashSet<IEditable> hashSet = GetReferencedItemsRecursively();
            foreach (IEditable editable in hashSet)
            {
                editable.SetDocumentRaw(inValue);
            }
        }
        #endregion

        #region IEditable Methods

        #region Serializable Properties
        /// <summary>
        /// Stored under the short data contract name "UN". With EmitDefaultValue false, a null user
        /// name is left out of the output entirely.
        /// </summary>
        [DataMember(Name = "UN", EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string UserName
		{
			get { return userName; }
			set
			{
                // Assigning the property records undo. SetUserName with false, or SetUserNameRaw,
                // changes it without recording.
                SetUserName(value, true);
            }
        }
        public void SetUserName(string inValue, bool inManageUndoRedo)
        {
            // The delegate runs only when SetValueExt applies the change. It stores the field and
            // raises UserName with the UserName modification flag, which also lets back references
            // whose mask contains that flag hear about it.
            this.SetValue(userName, inValue, v => { userName = v; OnPropertyChanged("UserName", PropertyModifications.UserName); }, "UserName", inManageUndoRedo);
        }
        public void SetUserNameRaw(string inValue)
        {
            userName = inValue;
        }

        /// <summary>
        /// Stored as "UD" and omitted when null, like UserName.
        /// </summary>
        [DataMember(Name = "UD", EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string UserDescr
		{
			get { return userDescr; }
			set
			{
                SetUserDescr(value, true);
			}
		}
        public void SetUserDescr(string inValue, bool inManageUndoRedo)
        {
            // Same pattern as SetUserName, but the notification carries the UserDescr modification
            // flag.
            this.SetValue(userDescr, inValue, v => { userDescr = v; OnPropertyChanged("UserDescr", PropertyModifications.UserDescr); }, "UserDescr", inManageUndoRedo);
        }
        public void SetUserDescrRaw(string inValue)
        {
            userDescr = inValue;
        }
        #endregion
        #region Non Serializable Properties

        public object InstanceReference => this;

        /// <summary>
        /// The selection and expansion flags bypass the undo helpers: they compare, store and
        /// notify directly with the Attribute flag. Selecting or expanding therefore never creates
        /// an undo entry.
        /// </summary>
        [BooleanParameterType(Name = "Editable_IsSelected", ResourceType = typeof(Base.Properties.Resources))]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				if (isSelected == value)
				{
					return;
				}
				isSelected = value;
                OnPropertyChanged("IsSelected", PropertyModifications.Attribute);
            }
		}

        [BooleanParameterType(Name = "Editable_IsExpanded", ResourceType = typeof(Base.Properties.Resources))]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsExpanded
		{
			get { return isExpanded; }
            set
			{
				if (isExpanded == value)
				{
					return;
				}
				isExpanded = value;
				OnPropertyChanged("IsExpanded", PropertyModifications.Attribute);
			}
		}
        /// <summary>
        /// Changes expansion without raising PropertyChanged, so bound views are not told.
        /// </summary>
        public void SetIsExpandedRaw(bool inValue)
        {
            isExpanded = inValue;
        }
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                // Unlike IsSelected and IsExpanded, editability goes through SetValue with undo
                // always on, so toggling it is an undoable edit.
                this.SetValue(isEditable, value, b => { isEditable = b; OnPropertyChanged("IsEditable", PropertyModifications.Attribute); }, "IsEditable", true);
            }
        }
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsEdited
        {
            get { return isEdited; }
            set
            {
                // The edited flag is set directly without undo. Equals ignores it, so marking an
                // object edited does not change its equality with a copy.
                if (isEdited == value)
                {
                    return;
                }
                isEdited = value;
                OnPropertyChanged("IsEdited", PropertyModifications.Attribute);
            }
        }
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsValid
        {
            get { return isValid; }
            set 
            {
                // The validity flag is recorded in undo on every assignment, through the same path
                // as IsEditable.
                this.SetValue(isValid, value, b => { isValid = b; OnPropertyChanged("IsValid", PropertyModifications.Attribute); }, "IsValid", true);
            }
        }
        [BooleanParameterType(Name = "Editable_IsReadOnly", ResourceType = typeof(Base.Properties.Resources))]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsReadOnly
		{
			get { return isReadOnly; }
			set
            {
                // The read-only flag is recorded in undo too. CanEdit and CanDelete read it.
                this.SetValue(isReadOnly, value, b => { isReadOnly = b; OnPropertyChanged("IsReadOnly", PropertyModifications.Attribute); }, "IsReadOnly", true);
            }
        }

        #endregion
        #region References
        public IEnumerable<IEditable> SubItems
        {
            get 
            {
                // Re-evaluated on each access, because GetSubItems may build a fresh sequence
                // every time.
                return GetSubItems();
            }
        }
        public IEnumerable<IEditable> ReferencedItems
        {
            get
            {
                return GetReferencedItems();
            }
        }
        /// <summary>
        /// Depth-first collection that uses a reference comparer, so cycles end and distinct but
        /// equal objects are both kept. This object is removed at the end even when a cycle leads
        /// back to it. For example, if A refers to B and B refers to A and C, the result for A is
        /// {B, C}.
        /// </summary>
        public HashSet<IEditable> GetReferencedItemsRecursively()
        {
            HashSet<IEditable> hashSet = new HashSet<IEditable>(new ReferenceEqualityComparer<IEditable>());
            GetRefs(hashSet, this);
            hashSet.Remove(this);
            return hashSet;
        }
        private static void GetRefs(HashSet<IEditable> inHashSet, IEditable inEditable)
        {
            // Add returns false for an object already seen, which stops revisiting. Recursion
            // depth grows with the length of the longest reference chain.
            if (inHashSet.Add(inEditable))
            {
                foreach (IEditable refEditable in inEditable.ReferencedItems)
                {
                    GetRefs(inHashSet, refEditable);
                }
            }
        }
        public IEnumerable<ByReference> ByReferenceItems
        {
            get
            {
                return GetByReferenceItems();
            }
        }
        #endregion
        #region BackReferences
        public void GetDependantObjects(HashSet<IEditable> inSet)
        {
            // Adds to the caller's set, so results from several roots can be gathered into one
            // set. An object with no back references leaves the set untouched.
            if (BackReferencesCount == 0)
            {
                return;
            }
            DependantObjects(this, this, inSet);
        }
        public HashSet<IEditable> GetDependantObjects()
        {
            // Returns null rather than an empty set when nothing refers to this object, so callers
            // must check for null.
            if (BackReferencesCount == 0)
            {
                return null;
            }
            HashSet<IEditable> hashSet = new HashSet<IEditable>(new ReferenceEqualityComparer<IEditable>());
            DependantObjects(this, this, hashSet);
            return hashSet;
        }
        /// <summary>
        /// Walks back references transitively, collecting objects that depend on inEditable. Links
        /// flagged Parent, LogicalReference or Container are skipped, as is the root itself. For
        /// example, if B refers to A through a plain link and C refers to B, the result for A is
        /// {B, C}. If A's parent also refers to A, that parent is not included.
        /// </summary>
        private static void DependantObjects(IEditable inRoot, IEditable inEditable, HashSet<IEditable> inSet)
        {
            int iCount = inEditable.BackReferencesCount;
            for (int i = 0; i < iCount; i++)
            {
                BackReference backRef = inEditable.GetBackReference(i);
                // Contains checks the link's notification mask. Any one of these three flags is
                // enough to skip the link, even when other flags are present.
                if (backRef.Notification.Contains(PropertyModifications.Parent))
                {
                    continue;
                }
                if (backRef.Notification.Contains(PropertyModifications.LogicalReference))
                {
                    continue;
                }
                if (backRef.Notification.Contains(PropertyModifications.Container))
                {
                    continue;
                }
                IEditable editable = backRef.Editable;
                // Reference comparison against the root keeps the starting object out of its own
                // result, even when a chain of back references leads back to it.
                if (editable == inRoot)
                {
                    continue;
                }
                // Only newly added objects are expanded further, so each dependant is walked once
                // and cycles among dependants end.
                if(inSet.Add(editable))
                {
                    DependantObjects(inRoot, editable, inSet);
                }
            }
        }
        #endregion
        #region Edit / Add / Delete methods
        public virtual bool CanEdit()
        {
            // By default, editing and deletion are allowed exactly when the object is not
            // read-only.
            return !IsReadOnly;
        }
        public virtual CommandReturns Edit(ICommandContext inContext)
        {
            // Forwards to the Edit overload that takes view creation options, passing None.
            return this.Edit(inContext, ViewCreationOptions.None);
        }
        public virtual CommandReturns Add(ICommandContext inContext)
        {
            // Add and Delete do nothing by default and report None. Subclasses override them to
            // act.
            return CommandReturns.None;
        }
        public virtual bool CanDelete()
        {
            return !IsReadOnly;
        }
        public virtual CommandReturns Delete(ICommandContext inContext)
        {
            return CommandReturns.None;
        }        
        #endregion
        #region Events
        public event EditableModifiedEventHandler EditableModified;
        protected virtual void OnEditableModified(ISequence inSequence)
        {
            // Raised after a sequence is executed or unexecuted, carrying that sequence so
            // handlers can inspect what changed.
            EditableModified?.Invoke(this, new EditableModifiedEventArgs(inSequence));
        }
        #endregion
        #region Editable Decorator
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public IEditableDecorator Decorator
        {
            get { return decorator; }
            set
            {
                // The decorator setter skips the change check and undo. Each assignment, even of
                // the same value, raises Decorator with the Data flag.
                decorator = value; 
                OnPropertyChanged("Decorator", PropertyModifications.Data);
            }
        }
        #endregion
        #endregion

        #region IViewModelProvider Methods
        public virtual IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
		{
			// Default: no view model. Callers must accept null from objects that do not override
			// this.
			return null;
		}
		#endregion
		#region IViewProvider Methods
		public virtual IView CreateView(ViewCreationOptions inOptions)
		{
			// The view type is resolved from the runtime type through GetObjectType, and the
			// application's view factory creates the instance.
			return ApplicationContext.Current.ViewFactory.CreateViewInstance(GetType().GetObjectType(), inOptions);
		}
		#endregion

		#region IValidatable Methods
		public virtual IEnumerable<ValidationResult> Validate()
		{
			// Validation goes through the ValidateExt extension on this object. Subclasses
			// override this to add their own rules.
			return this.ValidateExt();
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string inPropertyName, PropertyModifications inModifications)
		{
			// Every property notification leaves the object twice: once as the standard event for
			// bindings, and once as a DeepPropertyChange sent along the back references.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
            OnReferenceableChanged(new DeepPropertyChange(this, inPropertyName, inModifications), inModifications);
		}
		#endregion

		#region Reference Changed
		public virtual void OnReferenceChanged(IReference inReference, string inPropertyName, PropertyModifications inModifications)
		{
			// Same two-step notification as OnPropertyChanged, but public, so a referenced object
			// can make this one announce a change.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
            OnReferenceableChanged(new DeepPropertyChange(this, inPropertyName, inModifications), inModifications);
        }
        public virtual void OnReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications)
        {
            //Notify reference changed for back ref
            if (BackReferenceCollection == null || BackReferenceCollection.Count == 0)
            {
                // An object that nothing refers to ends propagation here.
                return;
            }
            for (int i = 0; i < BackReferenceCollection.Count; i++)
            {
                // A back reference already in the change chain is skipped. This keeps the
                // notification from circling forever when objects refer to each other.
                if(inDeepPropertyChange.IsNotified(BackReferenceCollection[i]))
                {
                    continue;
                }
                // The new change wraps the incoming one, so the chain grows by one link for each
                // hop and later IsNotified checks can see the full path.
                DeepPropertyChange backRefChanged = new DeepPropertyChange(BackReferenceCollection[i], inDeepPropertyChange);
                // The referring object decides which modifications it accepts through the link.
                // None means that branch of the propagation stops.
                PropertyModifications notifiedModifications = BackReferenceCollection[i].Editable.NotifyReferenceableChanged(backRefChanged, inModifications, BackReferenceCollection[i]);
                if (notifiedModifications != PropertyModifications.None)
                {
                    // Recursion continues through the referring object's own back references,
                    // carrying the possibly narrowed set of modifications.
                    BackReferenceCollection[i].Editable.OnReferenceableChanged(backRefChanged, notifiedModifications);
                }
            }
        }
        /// <summary>
        /// Logical references never forward changes. Other links forward the modifications only
        /// when the link's mask contains them. For example, a link whose mask holds UserName passes
        /// on a UserName change but not an IsSelected change, which carries the Attribute flag,
        /// unless Attribute is in the mask too.
        /// </summary>
        public virtual PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            if (inBackReference.Notification.Contains(PropertyModifications.LogicalReference))
            {
                return PropertyModifications.None;
            }
            if (!inBackReference.Notification.Contains(inModifications))
            {
                return PropertyModifications.None;
            }
            return inModifications;
        }
        public virtual bool IsPropertyChanged(DeepPropertyChange inDeepPropertyChange, string inPropertyName)
        {
            // Delegates to the change chain to ask whether this object's named property is among
            // the changes.
            return inDeepPropertyChange.IsPropertyChanged(this, inPropertyName);
        }
        #endregion
        #region Replacing Methods
        public virtual bool Replace(object inOther, ReplacingInfos inInfos)
        {
            Editable other = inOther as Editable;
            // The base class replaces nothing and reports false. Subclasses that support
            // replacement override this.
            return false;
        }
        public virtual bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Also false by default: no reference held by the base class can be swapped.
            return false;
        }
        #endregion

        #region Protected Serialization Members

        /// <summary>
        /// Set only by the data contract callbacks below, so these flags describe data contract
        /// runs, not IWriter/IReader runs.
        /// </summary>
        protected bool SerializationInProcess
        {
            get;
            private set;
        }

        protected bool DeserializationInProcess
		{
			get;
			private set;
		}

		[OnSerializing]
		private void OnSerializingMethod(StreamingContext inContext)
		{
			// The private attributed callbacks forward to protected virtual methods, so subclasses
			// can hook in without their own attributes. Overrides should call the base method, or
			// the progress flags will not change.
			OnSerializing(inContext);
		}

		[OnSerialized]
		private void OnSerializedMethod(StreamingContext inContext)
		{
			OnSerialized(inContext);
		}

		[OnDeserializing]
		private void OnDeserializingMethod(StreamingContext inContext)
		{
			OnDeserializing(inContext);
		}

		[OnDeserialized]
		private void OnDeserializedMethod(StreamingContext inContext)
		{
			OnDeserialized(inContext);
		}

		protected virtual void OnSerializing(StreamingContext inContext)
		{
			// Flag raised before the serializer reads the members and lowered in OnSerialized.
			SerializationInProcess = true;
		}

		protected virtual void OnSerialized(StreamingContext inContext)
		{
			SerializationInProcess = false;
		}

		protected virtual void OnDeserializing(StreamingContext inContext)
		{
			// The data contract serializer fills objects without running their constructors, so
			// fields would otherwise keep default values. This resets the raw recording flag and
			// the editable, edited and valid flags to the values the default constructor gives,
			// while DeserializationInProcess keeps UndoRedoRecording reading false until
			// OnDeserialized.
			DeserializationInProcess = true;
			undoRedoRecording = true;
            isEditable = true;
			isEdited = false;
			isValid = true;
		}

		protected virtual void OnDeserialized(StreamingContext inContext)
		{
			// Clearing this flag makes UndoRedoRecording follow the raw flag again.
			DeserializationInProcess = false;
        }
		#endregion

		#region Constructors
		/// <summary>
		/// Fresh object: no document, no name, editable and valid, not edited, selected, expanded
		/// or read-only, and no back references.
		/// </summary>
		protected Editable()
		{
			undoRedoRecording = true;
			SerializationInProcess = false;
			DeserializationInProcess = false;
            Parameters = null;

            //IDocumentOwner Properties init
            document = null;

            //IEditable Properties Init
            userName = null;
			userDescr = null;
			isSelected = false;
			isExpanded = false;
			isEditable = true;
			isEdited = false;
			isValid = true;
			isReadOnly = false;

			//IReferenceable Properties Init
			BackReferenceCollection = null;
        }
        protected Editable(IReader inReader)
		{
			undoRedoRecording = true;
			SerializationInProcess = false;
			DeserializationInProcess = false;
            Parameters = null;

            //IDocumentOwner Properties init
            document = null;

            //IEditable Properties Init
            userName = inReader.ReadString("UserName");
			userDescr = inReader.ReadString("UserDescr");
			isSelected = false;
			isExpanded = false;
			isEditable = true;
			// Unlike the other constructors, this one marks the object as edited.
			isEdited = true; //Inform that the object has just been added.
			isValid = true;
			isReadOnly = false;

			//IReferenceable Properties Init
			BackReferenceCollection = null;
		}
		protected Editable(Editable inEditable, CopyingInfos inInfos)
		{
			undoRedoRecording = true;
			SerializationInProcess = false;
			DeserializationInProcess = false;
            Parameters = null;

            //IDocumentOwner Properties init
            document = inEditable.document;

            //IEditable Properties Init
            userName = inEditable.userName;
			userDescr = inEditable.userDescr;
			isSelected = inEditable.isSelected;
			isExpanded = inEditable.isExpanded;
			isEditable = inEditable.isEditable;
			isEdited = false;
			isValid = inEditable.isValid;
			isReadOnly = inEditable.isReadOnly;

			// A non-null CopyingInfos means a copy operation: the copy starts without back
			// references, because nothing refers to it yet.
			if (inInfos != null)
			{
				BackReferenceCollection = null;
				return;
			}
			// With null infos, the copy gets its own list holding the same BackReference entries,
			// so later additions to either list do not affect the other.
			BackReferenceCollection = inEditable.BackReferenceCollection != null ? new List<BackReference>(inEditable.BackReferenceCollection) : null; 
		}
		protected Editable(Editable inEditable, OccurrencingInfos inInfos)
		{
			undoRedoRecording = true;
			SerializationInProcess = false;
			DeserializationInProcess = false;
            Parameters = null;

            //IDocumentOwner Properties init
            document = inEditable.document;

            //IEditable Properties Init
            userName = inInfos.UserName;
			userDescr = inEditable.userDescr;
			isSelected = inEditable.isSelected;
			isExpanded = inEditable.isExpanded;
			isEditable = inEditable.isEditable;
			isEdited = false;
			isValid = inEditable.isValid;
			isReadOnly = inEditable.isReadOnly;

			//IReferenceable Properties Init
			BackReferenceCollection = null;
		}
		protected Editable(IDocument inDocument, IEditableMacroAction inMacroAction)
		{
			undoRedoRecording = true;
			SerializationInProcess = false;
			DeserializationInProcess = false;
            Parameters = null;

            //IDocumentOwner Properties init
            document = inDocument;

            //IEditable Properties Init
            userName = inMacroAction.EditableUserName;
			userDescr = inMacroAction.EditableUserDescr;
			isSelected = false;
			isExpanded = false;
			isEditable = true;
			isEdited = false;
			isValid = true;
			isReadOnly = false;

			//IReferenceable Properties Init
			BackReferenceCollection = null;
		}
		#endregion

		#region Object Members

		public override String ToString()
		{
			// Returns the user name unchanged, which may be null. Title, ToolTip and GetTitle
			// build on it by default.
			return userName;
		}

        public override bool Equals(object obj)
        {
            // Non-Editable arguments become null through `as`, and Equals(Editable) then returns
            // false.
            return Equals(obj as Editable);
        }
        public override int GetHashCode()
        {
            // The hash is the runtime identity hash, independent of the fields, so it stays fixed
            // while the name or flags change.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Protected Virtual Methods
        protected virtual String GetImageResourceName()
		{
			// Default image base name. IcoResourceName and PngResourceName append the theme colour
			// and extension to it.
			return "GalriVo.Base.Images.underconstruction";
		}
		protected virtual Assembly GetResourceAssembly()
		{
			return typeof(IEditable).GetTypeInfo().Assembly;
		}
		protected virtual String GetToolTip()
		{
			return ToString();
		}
		protected virtual IEnumerable<IEditable> GetSubItems()
		{
			// The base class has no sub-items and no referenced items.
			// GetReferencedItemsRecursively, SetDocumentRecursively and Unreference depend on
			// subclasses overriding GetReferencedItems.
			return Enumerable.Empty<IEditable>();
		}
		protected virtual IEnumerable<IEditable> GetReferencedItems()
		{
			yield break;
		}
		protected virtual IEnumerable<ByReference> GetByReferenceItems()
		{
			yield break;
		}
        #endregion
        #region IEditableInformationProvider Methods
		public virtual String GetTitle()
		{
			// By default the title, description and tree text all come from the user name, either
			// through ToString or directly.
			return Title;
		}
		public virtual String GetDescription()
        {
            return userName;
        }
        public virtual string GetTreeText()
        {
            return GetDescription();
        }
        #endregion

        #region ISimilar Methods
        /// <summary>
        /// Similarity compares only the user name and description, culture-sensitively. Selection,
        /// expansion and the other flags do not count.
        /// </summary>
        public virtual bool IsSimilar(object inOther)
		{
			Editable other = inOther as Editable;
			if (other == null)
			{
				return false;
			}
            // String.Equals treats two nulls as equal, so two unnamed objects pass this check.
            if (!String.Equals(userName, other.userName, StringComparison.CurrentCulture))
			{
				return false;
			}
			if (!String.Equals(userDescr, other.userDescr, StringComparison.CurrentCulture))
			{
				return false;
			}
			return true;
		}
        /// <summary>
        /// Two nulls are similar, a null and a non-null are not, and the same instance is similar
        /// to itself without calling IsSimilar.
        /// </summary>
        public static bool AreSimilar(ISimilar inObject1, ISimilar inObject2)
        {
            if (inObject1 == null && inObject2 == null)
            {
                return true;
            }
            if (inObject1 == null || inObject2 == null)
            {
                return false;
            }
            if (ReferenceEquals(inObject1, inObject2))
            {
                return true;
            }
            return inObject1.IsSimilar(inObject2);
        }
        /// <summary>
        /// Order matters: elements are compared pairwise by index. For example, [a, b] and [b, a]
        /// are not similar unless a and b are similar to each other.
        /// </summary>
        public static bool AreSimilar<TSimilar>(IList<TSimilar> inObject1, IList<TSimilar> inObject2)
            where TSimilar : class, ISimilar
        {
            if (inObject1 == null && inObject2 == null)
            {
                return true;
            }
            if (inObject1 == null || inObject2 == null)
            {
                return false;
            }
            if (ReferenceEquals(inObject1, inObject2))
            {
                return true;
            }
            if (inObject1.Count != inObject2.Count)
            {
                return false;
            }
            for (int i = 0; i < inObject1.Count; i++)
            {
                if (!AreSimilar(inObject1[i], inObject2[i]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Order-free check: after the counts match, every element of the first set must have some
        /// similar element in the second. Each element scans the whole second set, so the cost is
        /// the product of the two sizes.
        /// </summary>
        public static bool AreSimilar<TSimilar>(HashSet<TSimilar> inObject1, HashSet<TSimilar> inObject2)
            where TSimilar : class, ISimilar
        {
            if (inObject1 == null && inObject2 == null)
            {
                return true;
            }
            if (inObject1 == null || inObject2 == null)
            {
                return false;
            }
            if (ReferenceEquals(inObject1, inObject2))
            {
                return true;
            }
            if (inObject1.Count != inObject2.Count)
            {
                return false;
            }
            foreach (TSimilar similar in inObject1)
            {
                if (!inObject2.Any(o => AreSimilar(similar, o)))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Outer lists are compared by index. For inner lists, two nulls at the same index pass, a
        /// null paired with a list fails, and otherwise elements are compared pairwise.
        /// </summary>
        public static bool AreSimilar<TSimilar>(IList<List<TSimilar>> inObject1, IList<List<TSimilar>> inObject2)
            where TSimilar : class, ISimilar
        {
            if (inObject1 == null && inObject2 == null)
            {
                return true;
            }
            if (inObject1 == null || inObject2 == null)
            {
                return false;
            }
            if (ReferenceEquals(inObject1, inObject2))
            {
                return true;
            }
            if (inObject1.Count != inObject2.Count)
            {
                return false;
            }
            for (int i = 0; i < inObject1.Count; i++)
            {
                List<TSimilar> list1 = inObject1[i];
                List<TSimilar> list2 = inObject2[i];
                if (list1 != null || list2 != null)
                {
                    if (list1 == null || list2 == null)
                    {
                        return false;
                    }
                    if (ReferenceEquals(list1, list2))
                    {
                        continue;
                    }
                    if (list1.Count != list2.Count)
                    {
                        return false;
                    }
                    for (int j = 0; j < list1.Count; j++)
                    {
                        if (!AreSimilar(list1[j], list2[j]))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Referenceable objects are similar when the identifiers they create are equal under
        /// object.Equals, not when their fields match.
        /// </summary>
        public static bool ReferenceSimilar<TSimilar>(TSimilar inObject1, TSimilar inObject2)
            where TSimilar : class, IReferenceable
        {
            if (inObject1 == null && inObject2 == null)
            {
                return true;
            }
            if (inObject1 == null || inObject2 == null)
            {
                return false;
            }
            if (ReferenceEquals(inObject1, inObject2))
            {
                return true;
            }
            IReferenceableIdentifier id1 = inObject1.CreateIdentifier();
            IReferenceableIdentifier id2 = inObject2.CreateIdentifier();
            return object.Equals(id1, id2);
        }
        /// <summary>
        /// Returns the first match in enumeration order, or null when none is found. For an
        /// unordered collection, which of several similar elements comes back is not fixed.
        /// </summary>
        public static TSimilar FindSimilar<TSimilar>(ICollection<TSimilar> inCollection, TSimilar inReference)
            where TSimilar : class, ISimilar
        {
            foreach (TSimilar similar in inCollection)
            {
                if (AreSimilar(similar, inReference))
                {
                    return similar;
                }
            }
            return null;
        }
        #endregion

        #region IEquatable<IEditable> Members
		/// <summary>
		/// Value equality over the user name, description and all flags except isEdited.
		/// </summary>
		public bool Equals(Editable other)
		{
            if (other == null)
            {
                return false;
            }
            if (!String.Equals(userName, other.userName, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (!String.Equals(userDescr, other.userDescr, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (isSelected != other.isSelected)
            {
                return false;
            }
            if (isExpanded != other.isExpanded)
            {
                return false;
            }
            if (isEditable != other.isEditable)
            {
                return false;
            }
            if (isValid != other.isValid)
            {
                return false;
            }
            if (isReadOnly != other.isReadOnly)
            {
                return false;
            }
            return true;
		}
        #endregion
        #region IEqualisable Members
        /// <summary>
        /// Copies every differing value from the other object through the public setters. UserName,
        /// UserDescr, IsEditable, IsValid and IsReadOnly changes are recorded in undo, and each
        /// copied value raises its notification. For example, if only the name differs, one
        /// UserName change is made and true is returned. A non-Editable argument returns false.
        /// </summary>
        public virtual bool Equalise(object inOther)
        {
            Editable other = inOther as Editable;
            if (other == null)
            {
                return false;
            }
            // changed ends true when at least one value was copied from the other object.
            bool changed = false;
            if (!String.Equals(userName, other.userName, StringComparison.CurrentCulture))
            {
                UserName = other.userName;
                changed = true;
            }
            if (!String.Equals(userDescr, other.userDescr, StringComparison.CurrentCulture))
            {
                UserDescr = other.userDescr;
                changed = true;
            }
            if (isSelected != other.isSelected)
            {
                IsSelected = other.isSelected;
                changed = true;
            }
            if (isExpanded != other.isExpanded)
            {
                IsExpanded = other.isExpanded;
                changed = true;
            }
            if (isEditable != other.isEditable)
            {
                IsEditable = other.isEditable;
                changed = true;
            }
            if (isEdited != other.isEdited)
            {
                IsEdited = other.isEdited;
                changed = true;
            }
            if (isValid != other.isValid)
            {
                IsValid = other.isValid;
                changed = true;
            }
            if (isReadOnly != other.isReadOnly)
            {
                IsReadOnly = other.isReadOnly;
                changed = true;
            }
            return changed;
        }

        #endregion
        #region Known types
        /// <summary>
        /// Static target named by the KnownType attribute. It asks the known-object factory for the
        /// registered types at the time the serializer calls it.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public virtual Type[] GetKnownTypes()
        {
            // The instance-level list names only Editable itself. Subclasses override it to add
            // their own types.
            return new Type[] { typeof(Editable) };
        }
        #endregion
        #region IUnitDependent

        public virtual bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Units do not affect the base fields, so both the recorded and the raw variants do
            // nothing and report success.
            return true;
        }
        public virtual bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            return true;
        }
        #endregion
        #region Parameters
        public virtual IParameterTypeTree GetParameterTypeTree()
        {
            // The tree is derived from the runtime type, so subclasses get their own parameter
            // types without overriding this.
            return GetType().GetParameterTypeTree();
        }
        public virtual IList<IParameter> GetParameters()
        {
            // Built once with no filter and then cached. Later changes to the type's parameter set
            // are not picked up by an existing instance.
            if (Parameters == null)
            {
                Parameters = this.GenerateParameters(ParameterTypeFilters.None);
            }
            return Parameters;
        }
        #endregion
        #region IReferenceableOwner

        public int BackReferencesCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // A list that was never created counts as zero, so callers can test the count
                // without checking for null.
                if (BackReferenceCollection == null)
                {
                    return 0;
                }
                return BackReferenceCollection.Count;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BackReference GetBackReference(int inId)
        {
            // Callers must keep inId below BackReferencesCount. The list is null while the count
            // is zero, and the indexer throws for out-of-range ids.
            return BackReferenceCollection[inId];
        }
        public bool SetBackReference(BackReference inBackReference, bool inManageUndoRedo)
        {
            if (BackReferenceCollection == null)
            {
                // Created on first use with a small initial capacity. The raw variant below does
                // the same.
                BackReferenceCollection = new List<BackReference>(4);
            }
            // Appended at the end through the undoable Insert helper, so undo removes the link
            // again. The callback raises BackReferencesCount with the BackReference flag.
            // Duplicates are not checked, and the method always returns true.
            this.Insert(BackReferenceCollection, BackReferenceCollection.Count, inBackReference, (l, m) => { OnPropertyChanged("BackReferencesCount", PropertyModifications.BackReference); }, "BackReferenceCollection", inManageUndoRedo);
            return true;
        }
        public bool SetBackReferenceRaw(BackReference inBackReference)
        {
            if (BackReferenceCollection == null)
            {
                BackReferenceCollection = new List<BackReference>(4);
            }
            // Appends without undo or notification, for wiring links during construction or
            // loading.
            BackReferenceCollection.Add(inBackReference);
            return true;
        }
        public bool UnsetBackReference(BackReference inBackReference, bool inManageUndoRedo)
        {
            if (BackReferenceCollection == null)
            {
                return false;
            }

            int removeId = -1;
            // Scanning from the end removes the most recently added matching link when duplicates
            // exist. It returns false when the list is null or has no match.
            for (int i = BackReferenceCollection.Count - 1; i >= 0; i--)
            {
                if (BackReferenceCollection[i].Equals(inBackReference))
                {
                    removeId = i;
                    break;
                }
            }
            if (removeId == -1)
            {
                return false;
            }
            // Removal goes through the undoable RemoveAt helper, and its callback raises the same
            // BackReferencesCount notification as SetBackReference.
            this.RemoveAt(BackReferenceCollection, removeId, (l, m) => { OnPropertyChanged("BackReferencesCount", PropertyModifications.BackReference); }, "BackReferenceCollection", inManageUndoRedo);
            return true;
        }
        public bool UnsetBackReferenceRaw(BackReference inBackReference)
        {
            if (BackReferenceCollection == null)
            {
                return false;
            }
            int removeId = -1;
            for (int i = BackReferenceCollection.Count - 1; i >= 0; i--)
            {
                if (BackReferenceCollection[i].Equals(inBackReference))
                {
                    removeId = i;
                    break;
                }
            }
            if (removeId == -1)
            {
                return false;
            }
            // Same search as UnsetBackReference, but the entry is removed directly, with no undo
            // entry or notification.
            BackReferenceCollection.RemoveAt(removeId);
            return true;
        }
        public virtual void Unreference(bool inManageUndoRedo)
        {
            // With the base GetReferencedItems, which yields nothing, this returns without effect.
            // A subclass whose ReferencedItems is not empty reaches the throw unless it overrides
            // this method.
            if (ReferencedItems.Any())
            {
                throw new InvalidOperationException();
            }
        }

        #endregion
        #region Parameters
        public void RegisterParametersEvent()
        {
            // Builds the parameter list if needed. Each call adds one more subscription per
            // parameter, so calling it twice makes the handler run twice for every change until
            // UnregisterParametersEvent is called as many times.
            IList<IParameter> parameters = GetParameters();
            for (int i = 0; i < parameters.Count; i++)
            {
                parameters[i].ParameterValueChanged += ParameterValueChangedMethod;
            }
        }
        public void UnregisterParametersEvent()
        {
            IList<IParameter> parameters = GetParameters();
            for (int i = 0; i < parameters.Count; i++)
            {
                parameters[i].ParameterValueChanged -= ParameterValueChangedMethod;
            }
        }
		public event ParameterValueChangedEventHandler ParameterValueChanged;
		protected virtual void OnParameterValueChanged(IParameter inSender, ParameterValueChangedEventArgs inE)
       	{
            // The parameter that changed is passed as the sender, not this object.
            ParameterValueChanged?.Invoke(inSender, inE);
        }
        void ParameterValueChangedMethod(IParameter inSender, ParameterValueChangedEventArgs inE)
        {
            // The change is forwarded to this object's listeners first. When the path's generated
            // property name differs from the real property name, a PropertyChanged with the
            // Unknown flag is raised under the generated name. When the names match, only the
            // forwarded event is raised.
            OnParameterValueChanged(inSender, inE);
            IParameterTypePath parameterTypePath = inE.Parameter.Path;
            String sGeneratedPropertyName = parameterTypePath.GeneratedPropertyName;
            if (sGeneratedPropertyName == parameterTypePath.Property.Name)
            {
                return;
            }
            OnPropertyChanged(sGeneratedPropertyName, PropertyModifications.Unknown);

        }
        #endregion
    }
}
