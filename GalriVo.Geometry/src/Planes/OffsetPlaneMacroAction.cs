/*
 * Records an offset plane as a macro action: the identifier and provided type of the plane it is
 * offset from, plus the offset distance. Building from an OffsetPlane captures those values, and
 * GetSceneObject makes a new OffsetPlane from them in a given document. Serialization writes and
 * reads the three fields in a fixed order after the base data. Equality matches the identifier and
 * type exactly but compares the distance within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Planes
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class OffsetPlaneMacroAction : SceneObjectMacroAction<IPlaneReferenceable>, IPlaneMacroAction, IEquatable<OffsetPlaneMacroAction>
    {
        private static readonly Guid TypeIdentifier = new Guid("DD238901-44C2-4667-A70F-AEA99FF6B1DA");

        private IReferenceableIdentifier originalPlaneIdentifier;
        /// <summary>
        /// Stays at 0.0 after the parameterless constructor, because that constructor does not set
        /// it.
        /// </summary>
        private double offsetDistance;
        private ProvidedPlaneType originalPlaneType;

        public IReferenceableIdentifier OriginalPlaneIdentifier
        {
            get { return this.originalPlaneIdentifier; }
            set
            {
                if (ReferenceEquals(this.originalPlaneIdentifier, value)) return;
                this.originalPlaneIdentifier = value;
            }
        }

        public ProvidedPlaneType OriginalPlaneType
        {
            get { return originalPlaneType; }
            set
            {
                originalPlaneType = value;
            }
        }

        public double OffsetDistance
        {
            get { return this.offsetDistance; }
            set { this.offsetDistance = value; }
        }

        /// <summary>
        /// Used by the instantiate delegate; ReadRaw or the setters provide the real values
        /// afterward.
        /// </summary>
        public OffsetPlaneMacroAction()
        {
            this.originalPlaneIdentifier = null;
            this.originalPlaneType = ProvidedPlaneType.Unknown;
        }

        public OffsetPlaneMacroAction(OffsetPlane inSceneObject) : base(inSceneObject)
        {
            // A missing original plane on the scene object gives a null identifier rather than an
            // exception.
            this.originalPlaneIdentifier = inSceneObject.OriginalPlane?.CreateIdentifier();
            this.originalPlaneType = inSceneObject.OriginalPlaneType;
            this.offsetDistance = inSceneObject.OffsetDistance;
        }

        /// <summary>
        /// Field order is identifier, type, then distance, the same as in WriteRaw; any change here
        /// must be mirrored there.
        /// </summary>
        public OffsetPlaneMacroAction(IReader inReader) : base(inReader)
        {
            this.originalPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("OriginalPlaneIdentifier");
            this.originalPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("OriginalPlaneType");
            this.offsetDistance = inReader.ReadDouble("OffsetDistance");
        }

        public OffsetPlaneMacroAction(OffsetPlaneMacroAction inOffsetPlaneMacroAction) : this(inOffsetPlaneMacroAction, null)
        {
        }

        /// <summary>
        /// The identifier reference is shared with the source, and the type and distance are copied
        /// by value.
        /// </summary>
        public OffsetPlaneMacroAction(OffsetPlaneMacroAction inOffsetPlaneMacroAction, CopyingInfos inInfos) : base(inOffsetPlaneMacroAction, inInfos)
        {
            this.originalPlaneIdentifier = inOffsetPlaneMacroAction.originalPlaneIdentifier;
            this.originalPlaneType = inOffsetPlaneMacroAction.originalPlaneType;
            this.offsetDistance = inOffsetPlaneMacroAction.offsetDistance;
        }


        public ConstructionPlane GetSceneObject(IDocument inDocument)
        {
            return new OffsetPlane(inDocument, this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OffsetPlaneMacroAction);
        }

        public override int GetHashCode()
        {
            // Hashes only the fields Equals compares exactly; the distance is left out because it
            // is compared with a tolerance.
            unchecked
            {
                int hash = this.originalPlaneIdentifier?.GetHashCode() ?? 0;
                // Example: with a null identifier the hash starts at 0, so the result is just the
                // hash of the plane type.
                return (hash * 397) ^ this.originalPlaneType.GetHashCode();
            }
        }

        public bool Equals(OffsetPlaneMacroAction other)
        {
            if (other == null) return false;
            if (!Equals(this.originalPlaneIdentifier, other.originalPlaneIdentifier)) return false;
            if (this.originalPlaneType != other.originalPlaneType) return false;
            // A distance that differs from the other one by no more than about 1e-9 counts as
            // equal.
            if (!this.offsetDistance.EqualsWithTol(other.offsetDistance, 1e-9)) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// The KnownType attribute calls this by name to get the full list of factory types.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new OffsetPlaneMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new OffsetPlaneMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(OffsetPlaneMacroAction) };
        }

        public override object Clone()
        {
            return new OffsetPlaneMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new OffsetPlaneMacroAction(this, inInfos);
        }

        /// <summary>
        /// Returns the base count plus the counts reported for the identifier, the type and the
        /// distance.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long count = base.WriteRaw(inWriter);
            count += inWriter.WriteWritable("OriginalPlaneIdentifier", this.originalPlaneIdentifier);
            count += inWriter.WriteEnumAsByte<ProvidedPlaneType>("OriginalPlaneType", (byte)this.originalPlaneType);
            count += inWriter.WriteDouble("OffsetDistance", this.offsetDistance);
            return count;
        }

        /// <summary>
        /// Reads after the base, in the same order as WriteRaw.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.originalPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("OriginalPlaneIdentifier");
            this.originalPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("OriginalPlaneType");
            this.offsetDistance = inReader.ReadDouble("OffsetDistance");
        }
    }
}
