using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Annotations
{
    /// <summary>
    /// Records the full state of an annotation (notes, anchor, anchor point type and size) on top
    /// of the positioning state kept by the base action, so the annotation can be recreated on
    /// replay.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class AnnotationMacroAction : PositionableSceneObjectMacroAction<IAnnotation>, IAnnotationMacroAction
    {
        /// <summary>
        /// Fixed identity of this action type for the known-object factory; changing it stops saved
        /// actions of this type from being matched to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("ED30C8F3-225B-4707-9BC5-2D1D3403EF70");

        private List<Note> noteList;
        private IReferenceableIdentifier anchorPointIdentifier;
        private ProvidedPointType anchorPointType;
        private Vector2D size;

        /// <summary>
        /// Contains a list of <see cref="Note"/>.
        /// </summary>
        public List<Note> NoteList
        {
            get { return noteList; }
            set { noteList = value; }
        }

        public IReferenceableIdentifier AnchorPointIdentifier
        {
            get
            {
                return anchorPointIdentifier;
            }
            set
            {
                if (anchorPointIdentifier == value)
                    return;

                anchorPointIdentifier = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ProvidedPointType"/>.
        /// </summary>
        public ProvidedPointType AnchorPointType
        {
            get { return anchorPointType; }
            set { anchorPointType = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Vector2D"/>.
        /// </summary>
        public Vector2D Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationMacroAction"/> class.
        /// </summary>
        public AnnotationMacroAction()
            : base()
        {
            noteList = new List<Note>(10);
            anchorPointIdentifier = null;
            anchorPointType = ProvidedPointType.Unknown;
            size = Vector2D.V0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationMacroAction"/> class.
        /// </summary>
        public AnnotationMacroAction(IAnnotation inSceneObject)
            : base(inSceneObject)
        {
            // Owns a new list that holds the same Note items, so later edits to the annotation's
            // list are not followed; a null list stays null.
            noteList = inSceneObject.NoteList != null ? new List<Note>(inSceneObject.NoteList) : null;
            // The anchor is stored as an identifier rather than the object, so the action can be
            // written out and resolved again later; a missing anchor is kept as null.
            anchorPointIdentifier = inSceneObject.Anchor != null ? inSceneObject.Anchor.CreateIdentifier() : null;
            anchorPointType = inSceneObject.AnchorPointType;
            size = inSceneObject.Size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationMacroAction"/> class.
        /// </summary>
        public AnnotationMacroAction(IReader inReader)
            : base(inReader)
        {
            // Fields must be read in the same order and under the same names that WriteRaw writes
            // them.
            noteList = inReader.ReadReadableList<Note>(nameof(NoteList));
            anchorPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(AnchorPointIdentifier));
            anchorPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(AnchorPointType));
            // This read uses the property name, as WriteRaw and ReadRaw do, so the key matches the
            // one written.
            size = inReader.ReadReadableStruct<Vector2D>(nameof(Size));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationMacroAction"/> class.
        /// </summary>
        public AnnotationMacroAction(AnnotationMacroAction inAnnotationMacroAction)
            : this(inAnnotationMacroAction, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationMacroAction"/> class.
        /// </summary>
        public AnnotationMacroAction(AnnotationMacroAction inAnnotationMacroAction, CopyingInfos inInfos)
            : base(inAnnotationMacroAction, inInfos)
        {
            // The copy gets its own list, but the Note items are shared between both actions; a
            // null list stays null.
            noteList = inAnnotationMacroAction.noteList != null ? new List<Note>(inAnnotationMacroAction.noteList) : null;
            anchorPointIdentifier = inAnnotationMacroAction.anchorPointIdentifier;
            anchorPointType = inAnnotationMacroAction.anchorPointType;
            size = inAnnotationMacroAction.size;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as AnnotationMacroAction);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hash is per instance while Equals compares values, so two equal actions can hash
            // differently; keep that in mind before using these as dictionary or set keys.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        public bool Equals(AnnotationMacroAction other)
        {
            if (other == null)
                return false;

            // Called on this action's list, so a null note list here is handled only as far as
            // ListEquals handles a null receiver.
            if (!noteList.ListEquals(other.noteList))
                return false;
            // Unlike the other actions, this comparison never calls base.Equals, so the
            // positioning state from the base class is not compared.
            if (!Equals(anchorPointIdentifier, other.anchorPointIdentifier))
                return false;
            if (anchorPointType != other.anchorPointType)
                return false;
            if (!Equals(size, other.size))
                return false;

            return true;
        }

        /// <summary>
        /// Gets the know type.
        /// </summary>
        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
            // Every type the factory knows is offered to the data contract serializer, so any
            // registered type may appear in the serialized state.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets a unique identifier of the type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate to instanciate the type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                return new AnnotationMacroAction();
            };
        }

        /// <summary>
        /// Gets the delegate to instanciate the type with reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new AnnotationMacroAction(reader);
            };
        }

        /// <summary>
        /// Gets the know types.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(AnnotationMacroAction) };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            return new AnnotationMacroAction(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new AnnotationMacroAction(this, inInfos);
        }

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Each write returns its byte count; the total returned is the base size plus every
            // field written here.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteWritables(nameof(NoteList), noteList);
            size += inWriter.WriteWritable(nameof(AnchorPointIdentifier), anchorPointIdentifier);
            size += inWriter.WriteEnumAsByte<ProvidedPointType>(nameof(AnchorPointType), (byte)anchorPointType);
            // The local named size shadows the field, so the field must be reached through
            // this.size.
            size += inWriter.WriteWritableStruct(nameof(Size), ref this.size); // NOSONAR
            return size;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // The base state is read first because WriteRaw writes it first; the order of the
            // fields below must match WriteRaw exactly.
            base.ReadRaw(inReader);
            noteList = inReader.ReadReadableList<Note>(nameof(NoteList));
            anchorPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(AnchorPointIdentifier));
            anchorPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(AnchorPointType));
            size = inReader.ReadReadableStruct<Vector2D>(nameof(Size));
        }
    }
}
