/*
 * Records the settings of a prismatic joint definition as a macro action that can be copied,
 * compared, and written or read with named keys. A snapshot taken from a PrismaticJointDefinition
 * keeps its direction as an identifier rather than the object itself, along with the limit flag
 * and the two distances. WriteRaw, ReadRaw and the reader constructor each handle the base
 * pair-joint data first and then four keys in a fixed order. The known-object members tell the
 * application's factory how to create an instance, either empty or from a reader.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Extensions;
using System.Runtime.Serialization;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// The KnownType attribute makes the data contract serializer call GetKnownType, so any type
    /// listed by the application's known-object factory may appear where this class is serialized.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class PrismaticJointDefinitionMacroAction : PairJointDefinitionMacroAction<PrismaticJointDefinition>, IPrismaticJointDefinitionMacroAction
    {
        #region Identifier
        /// <summary>
        /// Returned by GetTypeIdentifier as this class's identity, so keep it constant and distinct
        /// from the values used by the other joint actions.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D15889F3-59FE-4850-B3D0-4339A25E7B4D");
        #endregion

        #region Private Members
        /// <summary>
        /// Holds an identifier for the direction object, not the object itself, and is null when
        /// the source joint had no direction.
        /// </summary>
        private IReferenceableIdentifier directionIdentifier;
        private bool hasLimits;
        /// <summary>
        /// The two limit distances are stored as given, with no check that the minimum is below the
        /// maximum, and they are kept even when hasLimits is false.
        /// </summary>
        private double minimumDistance;
        private double maximumDistance;
        #endregion

        #region Public Properties
        public IReferenceableIdentifier DirectionIdentifier
        {
            get => directionIdentifier;
            set
            {
                // Assigning the same instance returns early; any other value, null included,
                // replaces the field and nothing else happens.
                if (ReferenceEquals(directionIdentifier, value))
                    return;

                directionIdentifier = value;
            }
        }
        public bool HasLimits
        {
            get => hasLimits;
            set => hasLimits = value;
        }
        public double MinimumDistance
        {
            get => minimumDistance;
            set => minimumDistance = value;
        }
        public double MaximumDistance
        {
            get => maximumDistance;
            set => maximumDistance = value;
        }
        #endregion

        #region Constructor
        public PrismaticJointDefinitionMacroAction()
            : base()
        { }

        /// <summary>
        /// The base takes its share from the joint first; the direction is then reduced to an
        /// identifier through CreateIdentifier, which is skipped, leaving null, when Direction is
        /// null.
        /// </summary>
        public PrismaticJointDefinitionMacroAction(PrismaticJointDefinition inSceneObject)
            : base(inSceneObject)
        {
            directionIdentifier = inSceneObject.Direction?.CreateIdentifier();
            hasLimits = inSceneObject.HasLimits;
            minimumDistance = inSceneObject.MinimumDistance;
            maximumDistance = inSceneObject.MaximumDistance;
        }
        /// <summary>
        /// Reads the same keys in the same order that WriteRaw writes them, after the base has read
        /// its own; ReadRaw repeats this for an existing instance, so all three must change
        /// together.
        /// </summary>
        protected PrismaticJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            directionIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("DirectionIdentifier");
            hasLimits = inReader.ReadBool("HasLimits");
            minimumDistance = inReader.ReadDouble("MinimumDistance");
            maximumDistance = inReader.ReadDouble("MaximumDistance");
        }

        #endregion

        #region Copy Constructor
        /// <summary>
        /// Passes null copying infos, which is the path Clone takes.
        /// </summary>
        public PrismaticJointDefinitionMacroAction(PrismaticJointDefinitionMacroAction inPrismaticJointDefinitionMacroAction)
            : this(inPrismaticJointDefinitionMacroAction, null)
        { }

        public PrismaticJointDefinitionMacroAction(PrismaticJointDefinitionMacroAction inPrismaticJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inPrismaticJointDefinitionMacroAction, inInfos)
        {
            // The identifier reference is shared with the source rather than duplicated, so both
            // actions point at the same identifier object.
            directionIdentifier = inPrismaticJointDefinitionMacroAction.directionIdentifier;
            hasLimits = inPrismaticJointDefinitionMacroAction.hasLimits;
            minimumDistance = inPrismaticJointDefinitionMacroAction.minimumDistance;
            maximumDistance = inPrismaticJointDefinitionMacroAction.maximumDistance;
        }
        #endregion

        #region Equals Methods
        /// <summary>
        /// This implementation of the equal method is part of the equatable design pattern.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.  </returns>
        /// <remarks>Two instances are equal if all of their comparable properties are equal. Comparable properties are all declared properties exepct those explicitly flagged as not-comparable, and those of type Delegate of any combination thereof.  </remarks>
        public override bool Equals(object obj)
        {
            //Checks if not null and same type if not then performs casting
            return Equals(obj as PrismaticJointDefinitionMacroAction);
        }
        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Distances are compared with a tolerance, so only the exact-compared fields are hashed.
            unchecked
            {
                // For example, a null identifier with hasLimits false gives (17*31+0)*31+0 =
                // 16337, and with hasLimits true gives 16338; unchecked lets larger identifier
                // hashes wrap around instead of throwing.
                int hash = 17;
                hash = hash * 31 + (directionIdentifier?.GetHashCode() ?? 0);
                hash = hash * 31 + hasLimits.GetHashCode();
                return hash;
            }
        }

        public bool Equals(PrismaticJointDefinitionMacroAction other)
        {
            if (other is null) return false;

            // The static object.Equals treats two null identifiers as equal and otherwise defers
            // to the identifier's own Equals.
            if (!Equals(directionIdentifier, other.directionIdentifier)) return false;
            if (hasLimits != other.hasLimits) return false;
            // Distances are passed to EqualsWithTol with a tolerance of 1e-9, so a difference such
            // as 5e-10 between two minimums falls inside it.
            if (!minimumDistance.EqualsWithTol(other.minimumDistance, 1e-9)) return false;
            if (!maximumDistance.EqualsWithTol(other.maximumDistance, 1e-9)) return false;

            // The rigid group identifiers are compared by base.Equals.
            return base.Equals(other);
        }
        #endregion

        #region KnownType
        [Preserve]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

        /// <summary>
        /// These four members let the factory recognise the type by its Guid and build it empty or
        /// from a reader; the lambda is what gives the factory access to the protected reader
        /// constructor.
        /// </summary>
        public override Guid GetTypeIdentifier() => TypeIdentifier;
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new PrismaticJointDefinitionMacroAction();
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => (reader) => new PrismaticJointDefinitionMacroAction(reader);
        public override Type[] GetKnownTypes() => new Type[] { typeof(PrismaticJointDefinitionMacroAction), };
        #endregion IKnownObject Methods

        #region ICloneable Methods
        /// <summary>
        /// Clone and Copy both go through the copy constructors, so a field added there is carried
        /// by both.
        /// </summary>
        public override object Clone() => new PrismaticJointDefinitionMacroAction(this);
        #endregion

        #region ICopyable Methods
        public override object Copy(CopyingInfos inInfos) => new PrismaticJointDefinitionMacroAction(this, inInfos);
        #endregion

        #region Writing Methods
        protected override long WriteRaw(IWriter inWriter)
        {
            // Byte counts from the base and from each writer call are summed into the returned
            // total.
            long numBytes = base.WriteRaw(inWriter);

            numBytes += inWriter.WriteWritable<IReferenceableIdentifier>("DirectionIdentifier", directionIdentifier);
            numBytes += inWriter.WriteBool("HasLimits", hasLimits);
            numBytes += inWriter.WriteDouble("MinimumDistance", minimumDistance);
            numBytes += inWriter.WriteDouble("MaximumDistance", maximumDistance);

            return numBytes;
        }
        #endregion Writing Methods

        #region Reading Methods
        protected override void ReadRaw(IReader inReader)
        {
            // Base fields are read first to mirror WriteRaw, which writes them first.
            base.ReadRaw(inReader);

            directionIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("DirectionIdentifier");
            hasLimits = inReader.ReadBool("HasLimits");
            minimumDistance = inReader.ReadDouble("MinimumDistance");
            maximumDistance = inReader.ReadDouble("MaximumDistance");
        }
        #endregion Reading Methods
    }
}
