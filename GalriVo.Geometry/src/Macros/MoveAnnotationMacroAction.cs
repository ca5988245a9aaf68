using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Macros
{
    /// <summary>
    /// Records a move or resize of an annotation as a frame action and a size vector, keyed by the
    /// annotation identifier from the base class.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class MoveAnnotationMacroAction : SceneObjectIdentifierMacroAction<IAnnotation>, IEquatable<MoveAnnotationMacroAction>
    {
        /// <summary>
        /// Fixed identity of this action type for the known-object factory; saved actions are
        /// matched to this class by it.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("45BDA2CC-5889-4F99-A513-F069D65C92E2");

        private IFrameRefMacroAction frameMacroAction;
        private Vector2D sizeMacroAction;

        /// <summary>
        /// Gets the frame macro action.
        /// </summary>
        /// <value>
        /// The frame macro action.
        /// </value>
        [DataMember]
        public IFrameRefMacroAction FrameMacroAction
        {
            get { return frameMacroAction; }
            set { frameMacroAction = value; }
        }

        /// <summary>
        /// Gets the size macro action.
        /// </summary>
        /// <value>
        /// The size macro action.
        /// </value>
        [DataMember]
        public Vector2D SizeMacroAction
        {
            get { return sizeMacroAction; } // NOSONAR
            set { sizeMacroAction = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveAnnotationMacroAction"/> class.
        /// </summary>
        public MoveAnnotationMacroAction()
            : base()
        {
            frameMacroAction = null;
            sizeMacroAction = Vector2D.V0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveAnnotationMacroAction"/> class.
        /// </summary>
        public MoveAnnotationMacroAction(IAnnotation inAnnotation)
            : base(inAnnotation)
        {
            // The frame builds its own action for this annotation; Frame must not be null here.
            frameMacroAction = inAnnotation.Frame.CreateMacroAction(inAnnotation);
            sizeMacroAction = inAnnotation.Size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveAnnotationMacroAction"/> class.
        /// </summary>
        private MoveAnnotationMacroAction(IReader inReader)
            : base(inReader)
        {
            frameMacroAction = inReader.ReadReadable<IFrameRefMacroAction>(nameof(FrameMacroAction));
            sizeMacroAction = inReader.ReadReadableStruct<Vector2D>(nameof(SizeMacroAction));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveAnnotationMacroAction"/> class.
        /// </summary>
        public MoveAnnotationMacroAction(MoveAnnotationMacroAction inChangePositioningFrameMacroAction)
            : this(inChangePositioningFrameMacroAction, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveAnnotationMacroAction"/> class.
        /// </summary>
        public MoveAnnotationMacroAction(MoveAnnotationMacroAction inMoveAnnotationMacroAction, CopyingInfos inInfos)
            : base(inMoveAnnotationMacroAction, inInfos)
        {
            // The clone is cast to PositioningFrameMacroAction, so a frame action of any other
            // IFrameRefMacroAction type makes this copy throw an InvalidCastException.
            frameMacroAction = inMoveAnnotationMacroAction.frameMacroAction != null ? (PositioningFrameMacroAction)inMoveAnnotationMacroAction.frameMacroAction.Clone() : null; // NOSONAR
            sizeMacroAction = inMoveAnnotationMacroAction.sizeMacroAction; // NOSONAR
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return nameof(MoveAnnotationMacroAction);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as MoveAnnotationMacroAction);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hash is per instance while Equals compares values, so equal actions may hash
            // differently.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Gets the know type.
        /// </summary>
        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        public bool Equals(MoveAnnotationMacroAction other)
        {
            if (other == null)
                return false;

            // The static object.Equals handles a null frame action on either side.
            if (!Equals(frameMacroAction, other.frameMacroAction))
                return false;
            if (!Equals(sizeMacroAction, other.sizeMacroAction)) // NOSONAR
                return false;

            return base.Equals(other);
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
                return new MoveAnnotationMacroAction();
            };
        }

        /// <summary>
        /// Gets the delegate to instanciate the type with reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new MoveAnnotationMacroAction(reader);
            };
        }

        /// <summary>
        /// Gets the know types.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(MoveAnnotationMacroAction) };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            return new MoveAnnotationMacroAction(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new MoveAnnotationMacroAction(this, inInfos);
        }

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Order must match ReadRaw: base state, then the frame action, then the size.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteWritable(nameof(FrameMacroAction), frameMacroAction);
            size += inWriter.WriteWritableStruct(nameof(SizeMacroAction), ref sizeMacroAction); // NOSONAR
            return size;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            frameMacroAction = inReader.ReadReadable<IFrameRefMacroAction>(nameof(FrameMacroAction));
            sizeMacroAction = inReader.ReadReadableStruct<Vector2D>(nameof(SizeMacroAction));
        }
    }
}
