using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Macros
{
    /// <summary>
    /// Records a change of an annotation's anchor: the anchor identifier and the anchor point type.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class AnchorAnnotationMacroAction : SceneObjectIdentifierMacroAction<IAnnotation>, IEquatable<AnchorAnnotationMacroAction>
    {
        /// <summary>
        /// Fixed identity of this action type for the known-object factory; saved actions are
        /// matched to this class by it.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("0F7525BA-6B6D-4059-80DF-06F8CE8B125F");

        private IReferenceableIdentifier anchorPointIdentifier;
        private ProvidedPointType anchorPointType;

        public IReferenceableIdentifier AnchorPointIdentifier
        {
            get
            {
                return anchorPointIdentifier;
            }
            set
            {
                // This compares references, so an equal identifier held in a different object is
                // still assigned.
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
        /// Initializes a new instance of the <see cref="AnchorAnnotationMacroAction"/> class.
        /// </summary>
        public AnchorAnnotationMacroAction()
            : base()
        {
            anchorPointIdentifier = null;
            anchorPointType = ProvidedPointType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnchorAnnotationMacroAction"/> class.
        /// </summary>
        public AnchorAnnotationMacroAction(IAnnotation inAnnotation)
            : base(inAnnotation)
        {
            // Only an identifier of the anchor is kept so the action can be stored and resolved
            // again; an annotation without an anchor gives null.
            anchorPointIdentifier = inAnnotation.Anchor != null ? inAnnotation.Anchor.CreateIdentifier() : null;
            anchorPointType = inAnnotation.AnchorPointType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnchorAnnotationMacroAction"/> class.
        /// </summary>
        private AnchorAnnotationMacroAction(IReader inReader)
            : base(inReader)
        {
            anchorPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(AnchorPointIdentifier));
            // The point type is stored as one byte, so its values must fit in the range 0 to 255
            // to survive a write and read.
            anchorPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(AnchorPointType));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnchorAnnotationMacroAction"/> class.
        /// </summary>
        public AnchorAnnotationMacroAction(AnchorAnnotationMacroAction inAnchorAnnotationMacroAction)
            : this(inAnchorAnnotationMacroAction, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnchorAnnotationMacroAction"/> class.
        /// </summary>
        public AnchorAnnotationMacroAction(AnchorAnnotationMacroAction inAnchorAnnotationMacroAction, CopyingInfos inInfos)
            : base(inAnchorAnnotationMacroAction, inInfos)
        {
            // The identifier is shared between the original and the copy, not cloned.
            anchorPointIdentifier = inAnchorAnnotationMacroAction.anchorPointIdentifier;
            anchorPointType = inAnchorAnnotationMacroAction.anchorPointType;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return nameof(AnchorAnnotationMacroAction);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as AnchorAnnotationMacroAction);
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
        public bool Equals(AnchorAnnotationMacroAction other)
        {
            if (other == null)
                return false;
            
            // The static object.Equals is used so that a null identifier on either side is handled
            // without an exception.
            if (!Equals(anchorPointIdentifier, other.anchorPointIdentifier))
                return false;
            if (anchorPointType != other.anchorPointType)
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
                return new AnchorAnnotationMacroAction();
            };
        }

        /// <summary>
        /// Gets the delegate to instanciate the type with reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new AnchorAnnotationMacroAction(reader);
            };
        }

        /// <summary>
        /// Gets the know types.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(AnchorAnnotationMacroAction) };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        public override object Clone()
        {
            return new AnchorAnnotationMacroAction(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new AnchorAnnotationMacroAction(this, inInfos);
        }

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Order must match ReadRaw: base state, then the identifier, then the point type byte.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteWritable(nameof(AnchorPointIdentifier), anchorPointIdentifier);
            size += inWriter.WriteEnumAsByte<ProvidedPointType>(nameof(AnchorPointType), (byte)anchorPointType);
            return size;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            anchorPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>(nameof(AnchorPointIdentifier));
            anchorPointType = (ProvidedPointType)inReader.ReadEnumAsByte(nameof(AnchorPointType));
        }
    }
}
