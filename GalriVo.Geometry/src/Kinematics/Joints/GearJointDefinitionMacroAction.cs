/*
 * Carries a gear joint's two angles on top of the linked-joint state handled by the base macro
 * action, so the joint can be captured, copied, compared and serialized. The angles come from a
 * GearJointDefinition, from another action, or from a reader. WriteRaw and ReadRaw put them after
 * the base fields, so the order must match on both sides: base first, then FirstAngle, then
 * SecondAngle. Equality checks both angles within the radian angle tolerance before handing off to
 * the base comparison.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Kinematics.Joints
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class GearJointDefinitionMacroAction : LinkJointDefinitionMacroAction<GearJointDefinition>, IGearJointDefinitionMacroAction, IEquatable<GearJointDefinitionMacroAction> {

        #region Private fields

        /// <summary>
        /// Fixed identifier that GetTypeIdentifier reports for every instance of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("2FE57F0E-A0C3-4C84-A486-004284EA1734");

        #endregion Private fields

        #region Properties

        /// <summary>
        /// The angle of the first joint part.
        /// </summary>
        public double FirstAngle { get; set; }

        /// <summary>
        /// The angle of the second joint part.
        /// </summary>
        public double SecondAngle { get; set; }

        #endregion Properties

        #region Constructor

        public GearJointDefinitionMacroAction() : base() { }

        /// <summary>
        /// Snapshots the definition's angles at construction time; later changes to the definition
        /// are not reflected here.
        /// </summary>
        public GearJointDefinitionMacroAction(GearJointDefinition inSceneObject) : base(inSceneObject) {
            FirstAngle = inSceneObject.FirstAngle;
            SecondAngle = inSceneObject.SecondAngle;
        }

        /// <summary>
        /// The base constructor consumes its fields first, then the angles are read in the same
        /// order WriteRaw writes them.
        /// </summary>
        protected GearJointDefinitionMacroAction(IReader inReader) : base(inReader) {
            FirstAngle = inReader.ReadDouble(nameof(FirstAngle));
            SecondAngle = inReader.ReadDouble(nameof(SecondAngle));
        }

        public GearJointDefinitionMacroAction(GearJointDefinitionMacroAction inGearJointDefinitionMacroAction) : this(inGearJointDefinitionMacroAction, null) { }

        /// <summary>
        /// CopyingInfos only goes to the base; the angles are plain doubles, so they are copied
        /// directly. The single-argument overload passes null here.
        /// </summary>
        public GearJointDefinitionMacroAction(GearJointDefinitionMacroAction inGearJointDefinitionMacroAction, CopyingInfos inInfos) : base(inGearJointDefinitionMacroAction, inInfos) {
            FirstAngle = inGearJointDefinitionMacroAction.FirstAngle;
            SecondAngle = inGearJointDefinitionMacroAction.SecondAngle;
        }

        #endregion Constructor

        #region Public methods

        #region Equatable<>
        public override bool Equals(object obj) {
            return Equals(obj as GearJointDefinitionMacroAction);
        }

        /// <summary>
        /// The hash comes from object identity, not the angles, because tolerance-based equality
        /// has no exact value to hash.
        /// </summary>
        public override int GetHashCode() {
            return RuntimeHelpers.GetHashCode(this);
        }

        public bool Equals(GearJointDefinitionMacroAction other) {
            if (other is null) {
                return false;
            }

            // Angles count as equal when they differ by less than the angle tolerance, so 0.5 and
            // 0.5 plus a tiny difference below that tolerance pass.
            if (!EqualsExtension.EqualsWithTol(FirstAngle, other.FirstAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) {
                return false;
            }

            if (!EqualsExtension.EqualsWithTol(SecondAngle, other.SecondAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) {
                return false;
            }

            // The linked joint identifiers and IsReversed are compared by base.Equals.
            return base.Equals(other);
        }
        #endregion Equatable<>
        #endregion Public methods

        #region Known Object Implemented Interface
        /// <summary>
        /// This method is named only as a string in the KnownType attribute, which the DataContract
        /// serializer uses to learn which types it may meet. It returns every type the current
        /// known-object factory holds.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType() {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier() {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            // The created instance has both angles at 0 until ReadRaw or the caller fills them.
            return new InstanciateKnownObjectDelegate(() => new GearJointDefinitionMacroAction());
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            return new InstanciateWithReaderKnownObjectDelegate((reader) => new GearJointDefinitionMacroAction(reader));
        }

        public override Type[] GetKnownTypes() {
            return new Type[] { typeof(GearJointDefinitionMacroAction) };
        }

        public override object Clone() {
            return new GearJointDefinitionMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos) {
            return new GearJointDefinitionMacroAction(this,inInfos);
        }
        #endregion Known Object Implemented Interface

        #region Serialization/Deserialization

        protected override long WriteRaw(IWriter inWriter) {
            // The returned byte count is the base's count plus the two doubles written here.
            long bytes = base.WriteRaw(inWriter);

            bytes += inWriter.WriteDouble(nameof(FirstAngle), FirstAngle);
            bytes += inWriter.WriteDouble(nameof(SecondAngle), SecondAngle);

            return bytes;
        }

        protected override void ReadRaw(IReader inReader) {
            // Must mirror WriteRaw: base fields first, then FirstAngle, then SecondAngle.
            base.ReadRaw(inReader);

            FirstAngle = inReader.ReadDouble(nameof(FirstAngle));
            SecondAngle = inReader.ReadDouble(nameof(SecondAngle));
        }
        #endregion Serialization/Deserialization


    }
}
