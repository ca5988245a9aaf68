/*
 * Holds what a constraint between two elements needs to be rebuilt: references to the source and
 * destination, whether the pair is reversed, and the destination owner's Guid. Identifiers are
 * created from the live constraint's elements at capture time, and copies share the same
 * identifier objects. WriteRaw and ReadRaw place these four fields after the constraint-level
 * fields and before any derived level's data. Equals compares them before handing on to the
 * constraint level, and GetHashCode combines them.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints
{
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class PairConstraintMacroAction<TSceneObject> :
        ConstraintMacroAction<TSceneObject>,
        IPairConstraintMacroAction
        where TSceneObject : class, IPairConstraint
    {
        /// <summary>
        /// Null when the constraint had no source at capture time.
        /// </summary>
        private IReferenceableIdentifier sourceIdentifier;
        [DataMember]
        public IReferenceableIdentifier SourceIdentifier
        {
            get { return sourceIdentifier; }
            set
            {
                if (sourceIdentifier == value)
                    return;

                sourceIdentifier = value;
            }
        }

        /// <summary>
        /// Null when the constraint had no destination at capture time.
        /// </summary>
        private IReferenceableIdentifier destinationIdentifier;
        [DataMember]
        public IReferenceableIdentifier DestinationIdentifier
        {
            get { return destinationIdentifier; }
            set
            {
                if (destinationIdentifier == value)
                    return;

                destinationIdentifier = value;
            }
        }

        private bool isReversed;
        [DataMember]
        public bool IsReversed
        {
            get { return isReversed; }
            set
            {
                if (isReversed == value)
                    return;

                isReversed = value;
            }
        }

        /// <summary>
        /// Guid.Empty when the destination had no owner at capture time.
        /// </summary>
        private Guid destinationOwnerIdentifier;
        [DataMember]
        public Guid DestinationOwnerIdentifier
        {
            get { return destinationOwnerIdentifier; }
            set
            {
                if (destinationOwnerIdentifier == value)
                    return;

                destinationOwnerIdentifier = value;
            }
        }

        protected PairConstraintMacroAction() : base()
        {
        }

        protected PairConstraintMacroAction(TSceneObject inSceneObject, GalriVo.Geometry.Scenes.IPositionableSceneObject inPositionableSceneObject) : base(inSceneObject, inPositionableSceneObject)
        {
            // Each present element is asked for an identifier and a missing one stays null.
            // isReversed is copied, and a missing owner becomes Guid.Empty.
            this.sourceIdentifier = inSceneObject.Source == null ? null : inSceneObject.Source.CreateIdentifier();
            this.destinationIdentifier = inSceneObject.Destination == null ? null : inSceneObject.Destination.CreateIdentifier();
            this.isReversed = inSceneObject.IsReversed;
            this.destinationOwnerIdentifier = inSceneObject.DestinationOwner == null ? Guid.Empty : inSceneObject.DestinationOwner.Identifier;
        }

        /// <summary>
        /// Reads source, destination, reversed flag and owner Guid in that order, matching
        /// WriteRaw.
        /// </summary>
        protected PairConstraintMacroAction(IReader inReader) : base(inReader)
        {
            this.sourceIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SourceIdentifier");
            this.destinationIdentifier= inReader.ReadReadable<IReferenceableIdentifier>("DestinationIdentifier");
            this.isReversed = inReader.ReadBool("IsReversed");
            this.destinationOwnerIdentifier = inReader.ReadGuid("DestinationOwnerIdentifier");
        }

        protected PairConstraintMacroAction(PairConstraintMacroAction<TSceneObject> inPairConstraintMacroAction) : this(inPairConstraintMacroAction, null)
        {

        }

        protected PairConstraintMacroAction(PairConstraintMacroAction<TSceneObject> inPairConstraintMacroAction, CopyingInfos inInfos) : base(inPairConstraintMacroAction, inInfos)
        {
            // The identifier references are assigned, not recreated, so the copy and the original
            // refer to the same identifier objects.
            sourceIdentifier = inPairConstraintMacroAction.sourceIdentifier;
            destinationIdentifier = inPairConstraintMacroAction.destinationIdentifier;
            isReversed = inPairConstraintMacroAction.isReversed;
            destinationOwnerIdentifier = inPairConstraintMacroAction.destinationOwnerIdentifier;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PairConstraintMacroAction<TSceneObject>);
        }

        /// <summary>
        /// Combines the four pair fields with the 17/31 scheme. For example, with both identifiers
        /// null, isReversed false (hash 0) and Guid.Empty (hash 0): 17*31 = 527, then 16337, then
        /// 506447, then 15699857.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply by 31 wrap around on overflow instead of
            // throwing in a checked build.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + (sourceIdentifier == null ? 0 : sourceIdentifier.GetHashCode());
                hash = hash * 31 + (destinationIdentifier == null ? 0 : destinationIdentifier.GetHashCode());
                hash = hash * 31 + isReversed.GetHashCode();
                hash = hash * 31 + destinationOwnerIdentifier.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Identifiers are compared with object.Equals, so two null identifiers count as equal.
        /// The fields of the base classes are then compared by the base class.
        /// </summary>
        public bool Equals(PairConstraintMacroAction<TSceneObject> other)
        {
            if (other == null)
                return false;

            if (!object.Equals(this.sourceIdentifier, other.sourceIdentifier))
                return false;

            if (!object.Equals(this.destinationIdentifier, other.destinationIdentifier))
                return false;

            if (this.isReversed != other.isReversed)
                return false;

            // Guids compare by value here, so two Guid.Empty owners are equal.
            if (this.destinationOwnerIdentifier != other.destinationOwnerIdentifier)
                return false;

            return base.Equals(other);
        }

        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            // Gives the data contract serializer every type the known object factory lists, which
            // covers the concrete identifier types behind IReferenceableIdentifier.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long len = base.WriteRaw(inWriter);

            // Identifiers are written as writable objects after the base fields; the bool and the
            // owner Guid follow.
            len += inWriter.WriteWritable<IReferenceableIdentifier>("SourceIdentifier", sourceIdentifier);
            len += inWriter.WriteWritable<IReferenceableIdentifier>("DestinationIdentifier", destinationIdentifier);
            len += inWriter.WriteBool("IsReversed", isReversed);
            len += inWriter.WriteGuid("DestinationOwnerIdentifier", ref destinationOwnerIdentifier);

            return len;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Same order as WriteRaw and the reader constructor: source, destination, reversed
            // flag, owner.
            sourceIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("SourceIdentifier");
            destinationIdentifier= inReader.ReadReadable<IReferenceableIdentifier>("DestinationIdentifier");
            isReversed = inReader.ReadBool("IsReversed");
            destinationOwnerIdentifier = inReader.ReadGuid("DestinationOwnerIdentifier");
        }
    }
}
