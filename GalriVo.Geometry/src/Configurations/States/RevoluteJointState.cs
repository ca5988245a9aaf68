/*
 * Base for revolute-joint states. It ties SceneObjectState to RevoluteJointDefinition and
 * implements IJointState, so JointStateList can keep revolute states next to prismatic ones. It
 * adds no fields: each comparison and Equalise confirms the argument is a RevoluteJointState
 * before deferring to SceneObjectState. Subclasses such as DefaultRevoluteJointState provide
 * ToKeyFrame and SetTo.
 */
namespace GalriVo.Geometry.Configurations.States
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Geometry.Kinematics.Joints;

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    [DebuggerDisplay("RevoluteJointState SceneObject={SceneObject.UserName}")]
    public abstract class RevoluteJointState : SceneObjectState<RevoluteJointDefinition>, IEquatable<RevoluteJointState>, IJointState
    {
        protected RevoluteJointState() : base()
        {
        }

        protected RevoluteJointState(RevoluteJointDefinition inRevoluteJointDefinition) : base(inRevoluteJointDefinition)
        {
        }

        protected RevoluteJointState(Base.RW.Serializers.IReader inReader) : base(inReader)
        {
        }

        /// <summary>
        /// Copies with null CopyingInfos by chaining to the two-argument form.
        /// </summary>
        protected RevoluteJointState(RevoluteJointState inRevoluteJointState) : this(inRevoluteJointState, null)
        {
        }

        protected RevoluteJointState(RevoluteJointState inRevoluteJointState, CopyingInfos inInfos) : base(inRevoluteJointState, inInfos)
        {
        }

        public override bool Equals(object obj)
        {
            // A non-RevoluteJointState argument turns into null and fails the typed Equals.
            return Equals(obj as RevoluteJointState);
        }

        public override int GetHashCode()
        {
            // Identity hash, independent of the angle definition.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Returns the definition typed as JointDefinition.
        /// </summary>
        public JointDefinition Joint => SceneObject;

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as RevoluteJointState;

            if (other is null)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        public bool Equals(RevoluteJointState other)
        {
            if (other is null)
            {
                return false;
            }

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as RevoluteJointState;

            if (other is null)
            {
                return false;
            }

            // The original object is forwarded; the cast above serves only as a type guard.
            return base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
    }
}
