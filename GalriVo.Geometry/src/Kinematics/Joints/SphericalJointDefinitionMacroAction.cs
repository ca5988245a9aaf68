/*
 * Stores a spherical joint definition's centre, Z direction, limit flag and a minimum/maximum
 * angle pair for each of the X, Y and Z axes as a macro action. The centre and Z direction are
 * kept as identifiers created from the joint's objects, while the six angles are plain doubles
 * copied as they are. The same nine fields move through the snapshot, copy and reader
 * constructors, ReadRaw and WriteRaw, each time after the base pair-joint data. The keyed order
 * must stay identical across the write and both reads: centre, limit flag, Z direction, then the
 * X, Y and Z pairs. Equality checks the identifiers exactly, the angles within 1e-9, and then the
 * base.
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
    /// The KnownType attribute makes the data contract serializer call GetKnownType, which returns
    /// every type the application's known-object factory lists.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class SphericalJointDefinitionMacroAction : PairJointDefinitionMacroAction<SphericalJointDefinition>, ISphericalJointDefinitionMacroAction
    {
        #region Identifier
        /// <summary>
        /// Returned by GetTypeIdentifier as this class's identity; keep it constant and distinct
        /// from the prismatic and revolute values.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7A696134-B34A-452F-8E89-8940936A8241");
        #endregion

        #region Private Members
        /// <summary>
        /// Identifier of the joint's centre object; null when the source joint had none.
        /// </summary>
        private IReferenceableIdentifier centerIdentifier;

        private bool hasLimits;

        /// <summary>
        /// Only the Z direction is stored as an identifier, even though angle limits are kept for
        /// all three axes.
        /// </summary>
        private IReferenceableIdentifier directionZIdentifier;
        /// <summary>
        /// Each axis has its own minimum/maximum pair, stored as given with no ordering check and
        /// kept whether or not hasLimits is set.
        /// </summary>
        private double minimumAngleX;
        private double maximumAngleX;

        private double minimumAngleY;
        private double maximumAngleY;

        private double minimumAngleZ;
        private double maximumAngleZ;
        #endregion

        #region Public Properties
        public IReferenceableIdentifier CenterIdentifier
        {
            get => centerIdentifier;
            set
            {
                // Assigning the same instance returns early; any other value, null included,
                // replaces the field.
                if (ReferenceEquals(centerIdentifier, value))
                    return;

                centerIdentifier = value;
            }
        }
        public bool HasLimits
        {
            get => hasLimits;
            set => hasLimits = value;
        }
        public IReferenceableIdentifier DirectionZIdentifier
        {
            get => directionZIdentifier;
            set
            {
                // Uses the same early return as the centre setter; null is accepted and stored.
                if (ReferenceEquals(directionZIdentifier, value))
                    return;

                directionZIdentifier = value;
            }
        }
        public double MinimumAngleX
        {
            get => minimumAngleX;
            set => minimumAngleX = value;
        }
        public double MaximumAngleX
        {
            get => maximumAngleX;
            set => maximumAngleX = value;
        }
        public double MinimumAngleY
        {
            get => minimumAngleY;
            set => minimumAngleY = value;
        }
        public double MaximumAngleY
        {
            get => maximumAngleY;
            set => maximumAngleY = value;
        }
        public double MinimumAngleZ
        {
            get => minimumAngleZ;
            set => minimumAngleZ = value;
        }
        public double MaximumAngleZ
        {
            get => maximumAngleZ;
            set => maximumAngleZ = value;
        }
        #endregion

        #region Constructor
        public SphericalJointDefinitionMacroAction()
            : base()
        { }

        /// <summary>
        /// The two identifiers are created independently from Center and DirectionZ, and either one
        /// stays null when its source object is null without affecting the other.
        /// </summary>
        public SphericalJointDefinitionMacroAction(SphericalJointDefinition inSceneObject)
            : base(inSceneObject)
        {
            centerIdentifier = inSceneObject.Center?.CreateIdentifier();
            hasLimits = inSceneObject.HasLimits;
            directionZIdentifier = inSceneObject.DirectionZ?.CreateIdentifier();
            minimumAngleX = inSceneObject.MinimumAngleX;
            maximumAngleX = inSceneObject.MaximumAngleX;

            minimumAngleY = inSceneObject.MinimumAngleY;
            maximumAngleY = inSceneObject.MaximumAngleY;

            minimumAngleZ = inSceneObject.MinimumAngleZ;
            maximumAngleZ = inSceneObject.MaximumAngleZ;
        }
        /// <summary>
        /// Reads the nine keys in the order WriteRaw writes them, after the base has read its own;
        /// ReadRaw mirrors this list, so a field added in one place must be added to all three.
        /// </summary>
        protected SphericalJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            centerIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("CenterIdentifier");
            hasLimits = inReader.ReadBool("HasLimits");
            directionZIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("DirectionZIdentifier");
            minimumAngleX = inReader.ReadDouble("MinimumAngleX");
            maximumAngleX = inReader.ReadDouble("MaximumAngleX");

            minimumAngleY = inReader.ReadDouble("MinimumAngleY");
            maximumAngleY = inReader.ReadDouble("MaximumAngleY");

            minimumAngleZ = inReader.ReadDouble("MinimumAngleZ");
            maximumAngleZ = inReader.ReadDouble("MaximumAngleZ");
        }

        #endregion

        #region Copy Constructor
        public SphericalJointDefinitionMacroAction(SphericalJointDefinitionMacroAction inSphericalJointDefinitionMacroAction)
            : this(inSphericalJointDefinitionMacroAction, null)
        { }

        /// <summary>
        /// The two identifier references are shared with the source action, while the six angles,
        /// being doubles, are copied by value.
        /// </summary>
        public SphericalJointDefinitionMacroAction(SphericalJointDefinitionMacroAction inSphericalJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inSphericalJointDefinitionMacroAction, inInfos)
        {
            centerIdentifier = inSphericalJointDefinitionMacroAction.centerIdentifier;
            hasLimits = inSphericalJointDefinitionMacroAction.hasLimits;
            directionZIdentifier = inSphericalJointDefinitionMacroAction.directionZIdentifier;
            minimumAngleX = inSphericalJointDefinitionMacroAction.minimumAngleX;
            maximumAngleX = inSphericalJointDefinitionMacroAction.maximumAngleX;

            minimumAngleY = inSphericalJointDefinitionMacroAction.minimumAngleY;
            maximumAngleY = inSphericalJointDefinitionMacroAction.maximumAngleY;

            minimumAngleZ = inSphericalJointDefinitionMacroAction.minimumAngleZ;
            maximumAngleZ = inSphericalJointDefinitionMacroAction.maximumAngleZ;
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
            return Equals(obj as SphericalJointDefinitionMacroAction);
        }
        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // The hash depends only on reference identity, so it ignores the nine fields and stays
            // unchanged when they are edited.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public bool Equals(SphericalJointDefinitionMacroAction other)
        {
            if (other is null) return false;

            // The static object.Equals treats two null identifiers as equal and otherwise uses the
            // identifier's own Equals; the Z direction is checked the same way.
            if (!Equals(centerIdentifier, other.centerIdentifier)) return false;
            if (hasLimits != other.hasLimits) return false;
            if (!Equals(directionZIdentifier, other.directionZIdentifier)) return false;
            // All six angles use the fixed tolerance 1e-9 rather than Tolerances.AngleRadian,
            // which the revolute action uses; for example, 0.3 and 0.3 plus 5e-10 fall inside it,
            // while a difference of 1e-6 does not.
            if (!minimumAngleX.EqualsWithTol(other.minimumAngleX, 1e-9)) return false;
            if (!maximumAngleX.EqualsWithTol(other.maximumAngleX, 1e-9)) return false;

            if (!minimumAngleY.EqualsWithTol(other.minimumAngleY, 1e-9)) return false;
            if (!maximumAngleY.EqualsWithTol(other.maximumAngleY, 1e-9)) return false;

            if (!minimumAngleZ.EqualsWithTol(other.minimumAngleZ, 1e-9)) return false;
            if (!maximumAngleZ.EqualsWithTol(other.maximumAngleZ, 1e-9)) return false;

            // The rigid group identifiers are compared by base.Equals.
            return base.Equals(other);
        }
        #endregion

        #region KnownType
        [Preserve]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

        /// <summary>
        /// Lets the known-object factory recognise this type by its Guid and create it empty or
        /// from a reader; the lambda gives the factory access to the protected reader constructor.
        /// </summary>
        public override Guid GetTypeIdentifier() => TypeIdentifier;
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new SphericalJointDefinitionMacroAction();
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => (reader) => new SphericalJointDefinitionMacroAction(reader);
        public override Type[] GetKnownTypes() => new Type[] { typeof(SphericalJointDefinitionMacroAction), };
        #endregion IKnownObject Methods

        #region ICloneable Methods
        /// <summary>
        /// Clone and Copy both use the copy constructors, so a field missing there would be lost by
        /// both.
        /// </summary>
        public override object Clone() => new SphericalJointDefinitionMacroAction(this);
        #endregion

        #region ICopyable Methods
        public override object Copy(CopyingInfos inInfos) => new SphericalJointDefinitionMacroAction(this, inInfos);
        #endregion

        #region Writing Methods
        protected override long WriteRaw(IWriter inWriter)
        {
            // The byte count starts with the base's total and grows with each of the nine writes.
            long numBytes = base.WriteRaw(inWriter);

            // This key order (centre, limit flag, Z direction, then the X, Y and Z pairs) is the
            // one both read paths follow.
            numBytes += inWriter.WriteWritable<IReferenceableIdentifier>("CenterIdentifier", centerIdentifier);
            numBytes += inWriter.WriteBool("HasLimits", hasLimits);
            numBytes += inWriter.WriteWritable<IReferenceableIdentifier>("DirectionZIdentifier", directionZIdentifier);
            numBytes += inWriter.WriteDouble("MinimumAngleX", minimumAngleX);
            numBytes += inWriter.WriteDouble("MaximumAngleX", maximumAngleX);
            numBytes += inWriter.WriteDouble("MinimumAngleY", minimumAngleY);
            numBytes += inWriter.WriteDouble("MaximumAngleY", maximumAngleY);
            numBytes += inWriter.WriteDouble("MinimumAngleZ", minimumAngleZ);
            numBytes += inWriter.WriteDouble("MaximumAngleZ", maximumAngleZ);

            return numBytes;
        }
        #endregion Writing Methods

        #region Reading Methods
        protected override void ReadRaw(IReader inReader)
        {
            // The base is read first, matching WriteRaw, which writes the base data before these
            // keys.
            base.ReadRaw(inReader);

            // Fields are overwritten in place, and there is no version check here, so every file
            // read is asked for all nine keys.
            centerIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("CenterIdentifier");
            hasLimits = inReader.ReadBool("HasLimits");
            directionZIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("DirectionZIdentifier");
            minimumAngleX = inReader.ReadDouble("MinimumAngleX");
            maximumAngleX = inReader.ReadDouble("MaximumAngleX");
            minimumAngleY = inReader.ReadDouble("MinimumAngleY");
            maximumAngleY = inReader.ReadDouble("MaximumAngleY");
            minimumAngleZ = inReader.ReadDouble("MinimumAngleZ");
            maximumAngleZ = inReader.ReadDouble("MaximumAngleZ");


        }
        #endregion Reading Methods
    }
}
