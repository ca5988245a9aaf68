/*
 * Base for prismatic-joint states. It binds SceneObjectState to PrismaticJointDefinition and
 * implements IJointState, so JointStateList can hold these states alongside revolute ones. It
 * stores nothing of its own: comparisons and equalising check that the argument is a
 * PrismaticJointState and then defer to SceneObjectState. Subclasses such as
 * DefaultPrismaticJointState and DistancePrismaticJointState supply the key frame and SetTo
 * behaviour.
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
    [DebuggerDisplay("PrismaticJointState SceneObject={SceneObject.UserName}")]
    public abstract class PrismaticJointState : SceneObjectState<PrismaticJointDefinition>, IEquatable<PrismaticJointState>, IJointState
    {
        protected PrismaticJointState() : base()
        {
        }

        protected PrismaticJointState(PrismaticJointDefinition inPrismaticJointDefinition) : base(inPrismaticJointDefinition)
        {
        }

        protected PrismaticJointState(Base.RW.Serializers.IReader inReader) : base(inReader)
        {
        }

        /// <summary>
        /// Forwards with null CopyingInfos to the two-argument copy constructor.
        /// </summary>
        protected PrismaticJointState(PrismaticJointState inPrismaticJointState) : this(inPrismaticJointState, null)
        {
        }

        protected PrismaticJointState(PrismaticJointState inPrismaticJointState, CopyingInfos inInfos) : base(inPrismaticJointState, inInfos)
        {
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a PrismaticJointState becomes null here and compares unequal.
            return Equals(obj as PrismaticJointState);
        }

        public override int GetHashCode()
        {
            // Reference-identity hash, unaffected by the definition.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Exposes the same definition under the JointDefinition type.
        /// </summary>
        public JointDefinition Joint => SceneObject;

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as PrismaticJointState;

            if (other is null)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        public bool Equals(PrismaticJointState other)
        {
            if (other is null)
            {
                return false;
            }

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as PrismaticJointState;

            if (other is null)
            {
                return false;
            }

            // The type check only guards; the original argument goes to the base.
            return base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
    }
}
