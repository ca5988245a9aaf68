/*
 * Captures a revolute joint definition's axis, angle limits and motor flag as a macro action that
 * can be copied, compared, and written or read with named keys. The axis is held as an identifier
 * created from the joint's Axis, and the limits as raw angle values. WriteRaw always appends
 * UseMotor after the angles. Both read paths take UseMotor only from files newer than version
 * 1.0.62 and otherwise set it to false, so older data loads with the motor off. Equality compares
 * the angles within the library's angle tolerance and then defers to the base for the pair data.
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
    /// The KnownType attribute makes the data contract serializer ask GetKnownType for every type
    /// the application's known-object factory lists.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class RevoluteJointDefinitionMacroAction : PairJointDefinitionMacroAction<RevoluteJointDefinition>, IRevoluteJointDefinitionMacroAction
    {
        #region Identifier
        /// <summary>
        /// Returned by GetTypeIdentifier as this class's identity; keep it constant and distinct
        /// from the other joint actions' values.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("ABBF11A1-4E3F-4539-B9CE-A18AED7AD2E6");
        #endregion

        #region Private Members
        /// <summary>
        /// Identifier of the joint's axis object; null when the source joint had no axis.
        /// </summary>
        private IReferenceableIdentifier axisIdentifier;
        private bool hasLimits;
        private double minimumAngle;
        private double maximumAngle;
        /// <summary>
        /// Ends up false whenever a file too old to carry the UseMotor key is read.
        /// </summary>
        private bool useMotor;
        #endregion

        #region Public Properties
        public IReferenceableIdentifier AxisIdentifier
        {
            get => axisIdentifier;
            set
            {
                // Assigning the same instance returns early; any other value, including null,
                // replaces the field.
                if (ReferenceEquals(axisIdentifier, value))
                    return;

                axisIdentifier = value;
            }
        }
        public bool HasLimits
        {
            get => hasLimits;
            set => hasLimits = value;
        }
        public double MinimumAngle
        {
            get => minimumAngle;
            set => minimumAngle = value;
        }
        public double MaximumAngle
        {
            get => maximumAngle;
            set => maximumAngle = value;
        }

        public bool UseMotor
        {
            get => useMotor;
            set => useMotor = value;
        }
        #endregion

        #region Constructor
        public RevoluteJointDefinitionMacroAction()
            : base()
        { }

        /// <summary>
        /// After the base has taken its data from the joint, the axis becomes an identifier through
        /// CreateIdentifier, or null if Axis is null; the angles and flags are copied as they are.
        /// </summary>
        public RevoluteJointDefinitionMacroAction(RevoluteJointDefinition inSceneObject)
            : base(inSceneObject)
        {
            axisIdentifier = inSceneObject.Axis?.CreateIdentifier();
            hasLimits = inSceneObject.HasLimits;
            minimumAngle = inSceneObject.MinimumAngle;
            maximumAngle = inSceneObject.MaximumAngle;
            useMotor = inSceneObject.UseMotor;
        }
        /// <summary>
        /// Reads the keys in WriteRaw's order after the base has read its own; ReadRaw repeats this
        /// sequence and must be kept in step with it.
        /// </summary>
        protected RevoluteJointDefinitionMacroAction(IReader inReader)
            : base(inReader)
        {
            axisIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("AxisIdentifier");
            hasLimits = inReader.ReadBool("HasLimits");
            minimumAngle = inReader.ReadDouble("MinimumAngle");
            maximumAngle = inReader.ReadDouble("MaximumAngle");
            // The UseMotor read depends on the file version, so data written before that key
            // existed is never asked for it.
            if (inReader.FileVersion.IsAfter(1, 0, 62))
            {
                useMotor = inReader.ReadBool("UseMotor");
            }
            else
            {
                useMotor = false;
            }
        }
        #endregion

        #region Copy Constructor
        /// <summary>
        /// Passes null copying infos; Clone uses this path.
        /// </summary>
        public RevoluteJointDefinitionMacroAction(RevoluteJointDefinitionMacroAction inRevoluteJointDefinitionMacroAction)
            : this(inRevoluteJointDefinitionMacroAction, null)
        { }

        public RevoluteJointDefinitionMacroAction(RevoluteJointDefinitionMacroAction inRevoluteJointDefinitionMacroAction, CopyingInfos inInfos)
            : base(inRevoluteJointDefinitionMacroAction, inInfos)
        {
            // The axis identifier reference is shared with the source action rather than
            // duplicated.
            axisIdentifier = inRevoluteJointDefinitionMacroAction.axisIdentifier;
            hasLimits = inRevoluteJointDefinitionMacroAction.hasLimits;
            minimumAngle = inRevoluteJointDefinitionMacroAction.minimumAngle;
            maximumAngle = inRevoluteJointDefinitionMacroAction.maximumAngle;
            useMotor = inRevoluteJointDefinitionMacroAction.useMotor;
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
            return Equals(obj as RevoluteJointDefinitionMacroAction);
        }
        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // The hash is tied to reference identity and ignores every field, so it stays the same
            // while the fields are edited through the setters.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public bool Equals(RevoluteJointDefinitionMacroAction other)
        {
            if (other is null) return false;

            // The static object.Equals counts two null identifiers as equal and otherwise calls
            // the identifier's own Equals.
            if (!Equals(axisIdentifier, other.axisIdentifier)) return false;
            if (hasLimits != other.hasLimits) return false;
            // Angles use Tolerances.AngleRadian, so values that differ by less than that tolerance
            // count as equal; both flags must match exactly.
            if (!minimumAngle.EqualsWithTol(other.minimumAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;
            if (!maximumAngle.EqualsWithTol(other.maximumAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;
            if (useMotor != other.useMotor) return false;

            // The rigid group identifiers are compared by base.Equals.
            return base.Equals(other);
        }
        #endregion

        #region KnownType
        [Preserve]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

        /// <summary>
        /// Lets the known-object factory identify this type by its Guid and create it empty or from
        /// a reader; the lambda reaches the protected reader constructor.
        /// </summary>
        public override Guid GetTypeIdentifier() => TypeIdentifier;
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new RevoluteJointDefinitionMacroAction();
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => (reader) => new RevoluteJointDefinitionMacroAction(reader);
        public override Type[] GetKnownTypes() => new Type[] { typeof(RevoluteJointDefinitionMacroAction), };
        #endregion

        #region ICloneable Methods
        /// <summary>
        /// Clone and Copy both go through the copy constructors, so any new field must be copied
        /// there.
        /// </summary>
        public override object Clone() => new RevoluteJointDefinitionMacroAction(this);
        #endregion

        #region ICopyable Methods
        public override object Copy(CopyingInfos inInfos) => new RevoluteJointDefinitionMacroAction(this, inInfos);
        #endregion

        #region Writing Methods
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base's byte count is the starting total, and each write adds its own.
            long numBytes = base.WriteRaw(inWriter);

            numBytes += inWriter.WriteWritable<IReferenceableIdentifier>("AxisIdentifier", axisIdentifier);
            numBytes += inWriter.WriteBool("HasLimits", hasLimits);
            numBytes += inWriter.WriteDouble("MinimumAngle", minimumAngle);
            numBytes += inWriter.WriteDouble("MaximumAngle", maximumAngle);
            // Written for every file regardless of version, so new files always carry the key that
            // the gated read looks for.
            numBytes += inWriter.WriteBool("UseMotor", useMotor);

            return numBytes;
        }
        #endregion Writing Methods

        #region Reading Methods
        protected override void ReadRaw(IReader inReader)
        {
            // The base is read first, matching the order WriteRaw uses.
            base.ReadRaw(inReader);

            axisIdentifier = inReader.ReadReadable<IReferenceableIdentifier>("AxisIdentifier");
            hasLimits = inReader.ReadBool("HasLimits");
            minimumAngle = inReader.ReadDouble("MinimumAngle");
            maximumAngle = inReader.ReadDouble("MaximumAngle");

            if (inReader.FileVersion.IsAfter(1, 0, 62))
            {
                useMotor = inReader.ReadBool("UseMotor");
            }
            else
            {
                // The reset matters here because ReadRaw reloads an existing instance, and without
                // it a true flag left from before would survive reading an old file.
                useMotor = false;
            }
        }
        #endregion Reading Methods
    }
}
