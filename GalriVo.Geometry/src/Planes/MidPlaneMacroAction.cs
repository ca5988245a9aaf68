/*
 * Records what is needed to rebuild a mid plane, namely the identifiers and provided types of its
 * two source planes, as a macro action that can be stored, compared, copied and replayed. The
 * constructor that takes a MidPlane captures the state of a live plane, and GetSceneObject turns
 * the action back into a new MidPlane inside a document. WriteRaw and ReadRaw, along with the
 * reader constructor, keep these four fields in a fixed order after the base class data. The
 * remaining overrides plug the class into the known-object factory, so that a reader can find the
 * class by its type identifier and instantiate it.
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
    [DataContract]
    [KnownType("GetKnownType")]
    public class MidPlaneMacroAction : SceneObjectMacroAction<IPlaneReferenceable>, IPlaneMacroAction, IEquatable<MidPlaneMacroAction>
    {
        private static readonly Guid TypeIdentifier = new Guid("F0EFE64E-7BE0-4EED-8ACF-A466FED63FBE");

        /// <summary>
        /// Either identifier may be null when the action is built from a MidPlane that has no plane
        /// on that side.
        /// </summary>
        private IReferenceableIdentifier firstPlaneIdentifier;
        private IReferenceableIdentifier secondPlaneIdentifier;
        private ProvidedPlaneType firstPlaneType;
        private ProvidedPlaneType secondPlaneType;

        public IReferenceableIdentifier FirstPlaneIdentifier
        {
            get { return this.firstPlaneIdentifier; }
            set
            {
                if (ReferenceEquals(this.firstPlaneIdentifier, value)) return;
                this.firstPlaneIdentifier = value;
            }
        }

        public IReferenceableIdentifier SecondPlaneIdentifier
        {
            get { return this.secondPlaneIdentifier; }
            set
            {
                if (ReferenceEquals(this.secondPlaneIdentifier, value)) return;
                this.secondPlaneIdentifier = value;
            }
        }

        public ProvidedPlaneType FirstPlaneType
        {
            get { return this.firstPlaneType; }
            set { this.firstPlaneType = value; }
        }
        public ProvidedPlaneType SecondPlaneType
        {
            get { return this.secondPlaneType; }
            set { this.secondPlaneType = value; }
        }

        /// <summary>
        /// Parameterless form used by the instantiate delegate: no identifiers and both types
        /// Unknown, until ReadRaw or the setters fill them in.
        /// </summary>
        public MidPlaneMacroAction()
        {
            this.firstPlaneIdentifier = null;
            this.secondPlaneIdentifier = null;
            this.firstPlaneType = ProvidedPlaneType.Unknown;
            this.secondPlaneType = ProvidedPlaneType.Unknown;
        }

        public MidPlaneMacroAction(MidPlane inSceneObject) : base(inSceneObject)
        {
            // The null-conditional call leaves the identifier null when the scene object has no
            // first plane, instead of throwing.
            this.firstPlaneIdentifier = inSceneObject.FirstPlane?.CreateIdentifier();
            this.secondPlaneIdentifier = inSceneObject.SecondPlane?.CreateIdentifier();
            this.firstPlaneType = inSceneObject.FirstPlaneType;
            this.secondPlaneType = inSceneObject.SecondPlaneType;
        }

        /// <summary>
        /// Reads its own fields in the order WriteRaw writes them: first identifier, first type,
        /// second identifier, second type. The order must stay in step with WriteRaw, or each field
        /// would read another field's data.
        /// </summary>
        public MidPlaneMacroAction(IReader inReader) : base(inReader)
        {
            this.firstPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPlaneIdentifier");
            this.firstPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("FirstPlaneType");
            this.secondPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPlaneIdentifier");
            this.secondPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("SecondPlaneType");
        }

        public MidPlaneMacroAction(MidPlaneMacroAction inMidPlaneMacroAction) : this(inMidPlaneMacroAction, null)
        {
        }

        /// <summary>
        /// The identifier objects are assigned, not duplicated, so the copy and the source share
        /// the same identifier instances. The CopyingInfos argument is passed only to the base.
        /// </summary>
        public MidPlaneMacroAction(MidPlaneMacroAction inMidPlaneMacroAction, CopyingInfos inInfos) : base(inMidPlaneMacroAction, inInfos)
        {
            this.firstPlaneIdentifier = inMidPlaneMacroAction.firstPlaneIdentifier;
            this.secondPlaneIdentifier = inMidPlaneMacroAction.secondPlaneIdentifier;
            this.firstPlaneType = inMidPlaneMacroAction.firstPlaneType;
            this.secondPlaneType = inMidPlaneMacroAction.secondPlaneType;
        }


        /// <summary>
        /// Each call builds a new MidPlane in the given document from this action's data, so
        /// repeated calls give separate scene objects.
        /// </summary>
        public ConstructionPlane GetSceneObject(IDocument inDocument)
        {
            return new MidPlane(inDocument, this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MidPlaneMacroAction);
        }

        public override int GetHashCode()
        {
            // Value-based hash over the fields compared in Equals, so equal actions share a hash code.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (this.firstPlaneIdentifier != null ? this.firstPlaneIdentifier.GetHashCode() : 0);
                hash = hash * 31 + (this.secondPlaneIdentifier != null ? this.secondPlaneIdentifier.GetHashCode() : 0);
                hash = hash * 31 + this.firstPlaneType.GetHashCode();
                hash = hash * 31 + this.secondPlaneType.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// The static Equals treats two null identifiers as equal. The class's own fields are
        /// checked before base.Equals, so a mismatch in the planes returns early.
        /// </summary>
        public bool Equals(MidPlaneMacroAction other)
        {
            if (other == null) return false;
            if (!Equals(this.firstPlaneIdentifier, other.firstPlaneIdentifier)) return false;
            if (!Equals(this.secondPlaneIdentifier, other.secondPlaneIdentifier)) return false;
            if (this.firstPlaneType != other.firstPlaneType) return false;
            if (this.secondPlaneType != other.secondPlaneType) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Reached by name through the KnownType attribute, not called directly; it hands the
        /// serializer every type that the factory knows.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// A constant shared by all instances; the reader delegate below is paired with it.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new MidPlaneMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new MidPlaneMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(MidPlaneMacroAction) };
        }

        public override object Clone()
        {
            return new MidPlaneMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new MidPlaneMacroAction(this, inInfos);
        }

        /// <summary>
        /// The result is the base count plus whatever each write reports for the four fields.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long count = base.WriteRaw(inWriter);
            count += inWriter.WriteWritable("FirstPlaneIdentifier", this.firstPlaneIdentifier);
            count += inWriter.WriteEnumAsByte<ProvidedPlaneType>("FirstPlaneType", (byte)this.firstPlaneType);
            count += inWriter.WriteWritable("SecondPlaneIdentifier", this.secondPlaneIdentifier);
            count += inWriter.WriteEnumAsByte<ProvidedPlaneType>("SecondPlaneType", (byte)this.secondPlaneType);
            return count;
        }

        /// <summary>
        /// Must read in the same order as WriteRaw, and after the base, just like the reader
        /// constructor.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.firstPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("FirstPlaneIdentifier");
            this.firstPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("FirstPlaneType");
            this.secondPlaneIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SecondPlaneIdentifier");
            this.secondPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("SecondPlaneType");
        }
    }
}
