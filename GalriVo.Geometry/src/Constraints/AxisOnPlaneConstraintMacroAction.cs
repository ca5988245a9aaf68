/*
 * Records an axis-on-plane constraint as a serializable macro action. It adds the kind of source
 * axis and the kind of destination plane to the distance, pair and constraint data kept by its
 * base classes. An instance is captured from a live AxisOnPlaneConstraint, read back from a
 * stream, or copied. CreateConstraint turns it back into a constraint for a document. Writing and
 * reading go base-first, so the two enum bytes follow every base field in the stream, and the axis
 * kind is skipped when reading files older than version 1.0.1.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// The KnownType attribute names GetKnownType, so the data contract serializer calls that
    /// method to learn which types it may meet when handling this action.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class AxisOnPlaneConstraintMacroAction :
        DistanceConstraintMacroAction<AxisOnPlaneConstraint>,
        IAxisOnPlaneConstraintMacroAction,
        IEquatable<AxisOnPlaneConstraintMacroAction>
    {
        /// <summary>
        /// A fixed value returned by GetTypeIdentifier, so every instance of this class reports the
        /// same type identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C16A6A61-7781-42F0-B4FD-E8B1245E06CE");

        private ProvidedAxisType sourceAxisType;
        [DataMember]
        public ProvidedAxisType SourceAxisType
        {
            get { return sourceAxisType; }
            set { sourceAxisType = value; }
        }

        private ProvidedPlaneType destinationPlaneType;
        [DataMember]
        public ProvidedPlaneType DestinationPlaneType
        {
            get { return destinationPlaneType; }
            set { destinationPlaneType = value; }
        }

        /// <summary>
        /// Both kinds start Unknown. The base levels keep their field defaults: distance 0, null
        /// identifiers, false flags and Guid.Empty. GetInstanciateKnownObjectDelegate builds
        /// instances this way.
        /// </summary>
        public AxisOnPlaneConstraintMacroAction()
        {
            this.sourceAxisType = ProvidedAxisType.Unknown;
            this.destinationPlaneType = ProvidedPlaneType.Unknown;
        }

        /// <summary>
        /// The base levels first capture the distance, the pair identifiers, the owner and the
        /// invalid flag; then both kinds are taken from the constraint. inPositionableSceneObject
        /// may be null, which the base level stores as Guid.Empty.
        /// </summary>
        public AxisOnPlaneConstraintMacroAction(AxisOnPlaneConstraint inSceneObject, GalriVo.Geometry.Scenes.IPositionableSceneObject inPositionableSceneObject)
            : base(inSceneObject, inPositionableSceneObject)
        {
            this.sourceAxisType = inSceneObject.SourceAxisType;
            this.destinationPlaneType = inSceneObject.DestinationPlaneType;
        }


        /// <summary>
        /// Reads in the order WriteRaw writes: base fields first, then the axis kind, then the
        /// plane kind. Streams older than version 1.0.1 hold no axis kind byte, so it is set to
        /// Unknown instead. Reading it anyway would take the plane kind byte as the axis kind and
        /// misalign everything after it.
        /// </summary>
        protected AxisOnPlaneConstraintMacroAction(IReader inReader) : base(inReader)
        {
            if (inReader.FileVersion.IsBefore(1, 0, 1))
            {
                this.sourceAxisType = ProvidedAxisType.Unknown;
            }
            else
            {
                this.sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
            }

            this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
        }
        /// <summary>
        /// Copies with null CopyingInfos; Clone goes through this path.
        /// </summary>
        public AxisOnPlaneConstraintMacroAction(AxisOnPlaneConstraintMacroAction inAxisOnPlaneConstraintMacroAction) : this(inAxisOnPlaneConstraintMacroAction, null)
        {

        }

        /// <summary>
        /// The base levels copy their fields first; the two enum values are then copied as plain
        /// values.
        /// </summary>
        public AxisOnPlaneConstraintMacroAction(AxisOnPlaneConstraintMacroAction inAxisOnPlaneConstraintMacroAction, CopyingInfos inInfos) : base(inAxisOnPlaneConstraintMacroAction, inInfos)
        {
            sourceAxisType = inAxisOnPlaneConstraintMacroAction.sourceAxisType;
            destinationPlaneType = inAxisOnPlaneConstraintMacroAction.destinationPlaneType;
        }

        public override bool Equals(object obj)
        {
            // The as cast yields null for any other type, and the typed Equals returns false on
            // null.
            return this.Equals(obj as AxisOnPlaneConstraintMacroAction);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override IConstraint CreateConstraint(IDocument inDocument)
        {
            // Rebuilds a constraint from this action's stored data in the given document, the
            // reverse of the capturing constructor.
            return new AxisOnPlaneConstraint(inDocument, this);
        }

        /// <summary>
        /// Compares the two element kinds, then the distance and pair data through the base
        /// classes.
        /// </summary>
        public bool Equals(AxisOnPlaneConstraintMacroAction other)
        {
            if (other == null)
                return false;

            if (this.sourceAxisType != other.sourceAxisType)
                return false;

            if (this.destinationPlaneType != other.destinationPlaneType)
                return false;

            return base.Equals(other);
        }

        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Builds a default instance with both kinds Unknown, for callers that fill it in
            // afterwards.
            return () => new AxisOnPlaneConstraintMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // The lambda sits inside the class, so it can reach the protected reader constructor
            // on behalf of a caller that only holds the delegate.
            return (reader) => new AxisOnPlaneConstraintMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AxisOnPlaneConstraintMacroAction) };
        }

        /// <summary>
        /// Clone is Copy with no CopyingInfos.
        /// </summary>
        public override object Clone()
        {
            return new AxisOnPlaneConstraintMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new AxisOnPlaneConstraintMacroAction(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // The returned length is the base length plus one byte-sized write per kind. Each enum
            // is cast to byte here and cast back on read.
            long len = base.WriteRaw(inWriter);
            len += inWriter.WriteEnumAsByte<ProvidedAxisType>("SourceAxisType", (byte)sourceAxisType);
            len += inWriter.WriteEnumAsByte<ProvidedPlaneType>("DestinationPlaneType", (byte)destinationPlaneType);

            return len;
        }

        /// <summary>
        /// The same version rule as the reader constructor, so loading into an existing instance
        /// matches constructing from the reader.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            if (inReader.FileVersion.IsBefore(1, 0, 1))
            {
                this.sourceAxisType = ProvidedAxisType.Unknown;
            }
            else
            {
                this.sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
            }

            this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
        }
    }
}
