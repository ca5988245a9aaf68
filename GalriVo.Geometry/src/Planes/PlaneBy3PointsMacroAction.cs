/*
 * Stores a plane defined by three points as a serializable macro step, keeping an identifier and a
 * kind for each point. An instance comes from a live PlaneBy3Points, from a reader stream, or from
 * copying another action, and GetSceneObject turns it back into a PlaneBy3Points for a given
 * document. WriteRaw, ReadRaw and the reader constructor must all handle the parent's data first
 * and then the same interleaved identifier and kind order. Equality and hashing use the six point
 * fields, and Equals also defers to the base class. The Guid and the two factory delegates let a
 * known-object factory create this type by identity, empty or from a stream.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// Macro step that records a plane through three points, keeping each point's identifier and
    /// kind so the plane can be rebuilt within a document.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class PlaneBy3PointsMacroAction : SceneObjectMacroAction<IPlaneReferenceable>, IPlaneMacroAction, IEquatable<PlaneBy3PointsMacroAction>
    {
        /// <summary>
        /// Fixed identity of this action type in saved streams; altering it breaks reading of steps
        /// already saved.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D07E0A46-4E62-433C-85BB-5490895608D9");

        /// <summary>
        /// The three identifiers and three kinds are matched by position, so the first identifier
        /// belongs with the first kind, and so on.
        /// </summary>
        private IReferenceableIdentifier firstPointIdentifier;
        private IReferenceableIdentifier secondPointIdentifier;
        private IReferenceableIdentifier thirdPointIdentifier;
        private ProvidedPointType firstPointType;
        private ProvidedPointType secondPointType;
        private ProvidedPointType thirdPointType;

        /// <summary>
        /// If the new value is the same reference, the field is left as it is. A different object
        /// replaces it even if Equals says the two are equal.
        /// </summary>
        public IReferenceableIdentifier FirstPointIdentifier
        {
            get { return this.firstPointIdentifier; }
            set
            {
                if (ReferenceEquals(this.firstPointIdentifier, value)) return;
                this.firstPointIdentifier = value;
            }
        }

        public IReferenceableIdentifier SecondPointIdentifier
        {
            get { return this.secondPointIdentifier; }
            set
            {
                if (ReferenceEquals(this.secondPointIdentifier, value)) return;
                this.secondPointIdentifier = value;
            }
        }

        public IReferenceableIdentifier ThirdPointIdentifier
        {
            get { return this.thirdPointIdentifier; }
            set
            {
                if (ReferenceEquals(this.thirdPointIdentifier, value)) return;
                this.thirdPointIdentifier = value;
            }
        }

        public ProvidedPointType FirstPointType
        {
            get { return this.firstPointType; }
            set { this.firstPointType = value; }
        }

        public ProvidedPointType SecondPointType
        {
            get { return this.secondPointType; }
            set { this.secondPointType = value; }
        }

        public ProvidedPointType ThirdPointType
        {
            get { return this.thirdPointType; }
            set { this.thirdPointType = value; }
        }

        /// <summary>
        /// Leaves every identifier null and every kind Unknown. The factory delegate below creates
        /// instances through this constructor.
        /// </summary>
        public PlaneBy3PointsMacroAction()
        {
            this.firstPointIdentifier = null;
            this.secondPointIdentifier = null;
            this.thirdPointIdentifier = null;
            this.firstPointType = ProvidedPointType.Unknown;
            this.secondPointType = ProvidedPointType.Unknown;
            this.thirdPointType = ProvidedPointType.Unknown;
        }

        /// <summary>
        /// The base constructor takes its share of the scene object before the point fields are
        /// filled from the object's three point properties.
        /// </summary>
        public PlaneBy3PointsMacroAction(PlaneBy3Points inSceneObject) : base(inSceneObject)
        {
            // Any of the three points may be missing; its identifier is then stored as null and no
            // exception is raised here.
            this.firstPointIdentifier = inSceneObject.FirstPoint?.CreateIdentifier();
            this.secondPointIdentifier = inSceneObject.SecondPoint?.CreateIdentifier();
            this.thirdPointIdentifier = inSceneObject.ThirdPoint?.CreateIdentifier();
            this.firstPointType = inSceneObject.FirstPointType;
            this.secondPointType = inSceneObject.SecondPointType;
            this.thirdPointType = inSceneObject.ThirdPointType;
        }

        /// <summary>
        /// The base reader constructor consumes the parent's part of the stream before the six
        /// point values here are read.
        /// </summary>
        public PlaneBy3PointsMacroAction(IReader inReader) : base(inReader)
        {
            // Stream layout pairs each identifier with its kind, point by point; this order must
            // stay identical to WriteRaw and ReadRaw.
            this.firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPointIdentifier");
            this.firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FirstPointType");
            this.secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPointIdentifier");
            this.secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SecondPointType");
            this.thirdPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("ThirdPointIdentifier");
            this.thirdPointType = (ProvidedPointType)inReader.ReadEnumAsByte("ThirdPointType");
        }

        /// <summary>
        /// Passes null CopyingInfos, so Clone goes through this path with no copying details for
        /// the base.
        /// </summary>
        public PlaneBy3PointsMacroAction(PlaneBy3PointsMacroAction inPlaneBy3PointsMacroAction) : this(inPlaneBy3PointsMacroAction, null)
        {
        }

        /// <summary>
        /// The point fields are copied the same way whatever inInfos holds. Only the base
        /// constructor receives inInfos.
        /// </summary>
        public PlaneBy3PointsMacroAction(PlaneBy3PointsMacroAction inPlaneBy3PointsMacroAction, CopyingInfos inInfos) : base(inPlaneBy3PointsMacroAction, inInfos)
        {
            // Identifiers are shared by reference with the source action, so a change made through
            // one copy's identifier object shows in the other.
            this.firstPointIdentifier = inPlaneBy3PointsMacroAction.firstPointIdentifier;
            this.secondPointIdentifier = inPlaneBy3PointsMacroAction.secondPointIdentifier;
            this.thirdPointIdentifier = inPlaneBy3PointsMacroAction.thirdPointIdentifier;
            this.firstPointType = inPlaneBy3PointsMacroAction.firstPointType;
            this.secondPointType = inPlaneBy3PointsMacroAction.secondPointType;
            this.thirdPointType = inPlaneBy3PointsMacroAction.thirdPointType;
        }


        /// <summary>
        /// Each call creates a new PlaneBy3Points from the given document and this action, and
        /// returns it typed as ConstructionPlane.
        /// </summary>
        public ConstructionPlane GetSceneObject(IDocument inDocument)
        {
            return new PlaneBy3Points(inDocument, this);
        }

        /// <summary>
        /// Any object that is not a PlaneBy3PointsMacroAction becomes null through the as-cast, and
        /// the typed Equals then returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as PlaneBy3PointsMacroAction);
        }

        public override int GetHashCode()
        {
            // Hash is built from the same point values that Equals compares.
            unchecked
            {
                // Starting at 17 and multiplying by 31 before each addition makes field order
                // count. With the first two identifiers null, the value goes 17, then 527, then
                // 16337 before the third identifier is added. Overflow wraps silently because of
                // unchecked.
                int hash = 17;
                hash = hash * 31 + (this.firstPointIdentifier?.GetHashCode() ?? 0);
                hash = hash * 31 + (this.secondPointIdentifier?.GetHashCode() ?? 0);
                hash = hash * 31 + (this.thirdPointIdentifier?.GetHashCode() ?? 0);
                // The kinds are added as their integer enum values, so two actions whose kinds
                // differ usually get different hashes.
                hash = hash * 31 + (int)this.firstPointType;
                hash = hash * 31 + (int)this.secondPointType;
                hash = hash * 31 + (int)this.thirdPointType;
                return hash;
            }
        }

        public bool Equals(PlaneBy3PointsMacroAction other)
        {
            if (other == null) return false;
            // Points are compared position by position, so the same three points given in another
            // order do not count as equal.
            if (!Equals(this.firstPointIdentifier, other.firstPointIdentifier)) return false;
            if (!Equals(this.secondPointIdentifier, other.secondPointIdentifier)) return false;
            if (!Equals(this.thirdPointIdentifier, other.thirdPointIdentifier)) return false;
            // Kinds are checked separately from identifiers, so the same three identifiers with a
            // different kind on any point make the actions unequal.
            if (this.firstPointType != other.firstPointType) return false;
            if (this.secondPointType != other.secondPointType) return false;
            if (this.thirdPointType != other.thirdPointType) return false;
            // The base state is compared only after all six point fields match, and it can still
            // make the result false.
            return base.Equals(other);
        }

        /// <summary>
        /// This method is reached only through the name string in the class's KnownType attribute,
        /// so renaming it means changing that string as well.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Lets the data contract serializer accept every type registered with the current
            // application's factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Returns the fixed static Guid, so every instance reports the same type identity.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// The delegate gives an empty action built by the parameterless constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PlaneBy3PointsMacroAction();
        }

        /// <summary>
        /// The delegate hands the reader to the reader constructor, which reads the base data and
        /// then the six point values.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PlaneBy3PointsMacroAction(reader);
        }

        /// <summary>
        /// Lists only this class and not the identifier types it holds.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(PlaneBy3PointsMacroAction) };
        }

        public override object Clone()
        {
            return new PlaneBy3PointsMacroAction(this);
        }

        /// <summary>
        /// Unlike Clone, this passes the caller's CopyingInfos through to the base copy
        /// constructor.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new PlaneBy3PointsMacroAction(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // Parent data first, then three identifier and kind pairs; the returned count is the
            // total for all of them.
            long count = base.WriteRaw(inWriter);
            // Each write returns the amount it wrote, and that is added to the running total taken
            // from the base.
            count += inWriter.WriteWritable("FirstPointIdentifier", this.firstPointIdentifier);
            // The kind is stored as a single byte, so the reader must read it back with
            // ReadEnumAsByte at this same position.
            count += inWriter.WriteEnumAsByte<ProvidedPointType>("FirstPointType", (byte)this.firstPointType);
            count += inWriter.WriteWritable("SecondPointIdentifier", this.secondPointIdentifier);
            count += inWriter.WriteEnumAsByte<ProvidedPointType>("SecondPointType", (byte)this.secondPointType);
            count += inWriter.WriteWritable("ThirdPointIdentifier", this.thirdPointIdentifier);
            count += inWriter.WriteEnumAsByte<ProvidedPointType>("ThirdPointType", (byte)this.thirdPointType);
            return count;
        }

        /// <summary>
        /// Reloads an existing instance in the same order as the reader constructor, with the base
        /// first. Every point field is overwritten, including any that were set before.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.firstPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPointIdentifier");
            // The byte read here is cast straight to ProvidedPointType, and this code does not
            // check it against the enum's defined values.
            this.firstPointType = (ProvidedPointType)inReader.ReadEnumAsByte("FirstPointType");
            this.secondPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPointIdentifier");
            this.secondPointType = (ProvidedPointType)inReader.ReadEnumAsByte("SecondPointType");
            // The third pair is read last, matching its position at the end of WriteRaw.
            this.thirdPointIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("ThirdPointIdentifier");
            this.thirdPointType = (ProvidedPointType)inReader.ReadEnumAsByte("ThirdPointType");
        }
    }
}
