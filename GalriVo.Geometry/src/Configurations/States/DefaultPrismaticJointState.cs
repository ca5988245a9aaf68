/*
 * Represents a prismatic joint's resting configuration and stores no value of its own: both the
 * key frame it produces and the target it drives come from the joint definition's InitialPosition.
 * SetTo resolves the joint's generated handle, prepares it for clip playback and then sets the
 * target distance. ToKeyFrame wraps the same position in a double key frame. Comparison,
 * equalising and copying add no fields, so once the argument is confirmed to be a
 * DefaultPrismaticJointState they fall through to PrismaticJointState.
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
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Animations.KeyFrames;
    using GalriVo.Geometry.Configurations.States;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Kinematics.Joints;
    using GalriVo.Geometry.Scenes;

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    [DebuggerDisplay("DefaultPrismaticJointState SceneObject={SceneObject.UserName}")]
    public class DefaultPrismaticJointState : PrismaticJointState, IEquatable<DefaultPrismaticJointState>
    {
        /// <summary>
        /// Constant GUID that GetTypeIdentifier hands out; each concrete state class in this
        /// namespace declares its own.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("9CA38BAE-7610-48AF-9B58-54FB41B7E0CD");

        public DefaultPrismaticJointState() : base()
        {
        }

        public DefaultPrismaticJointState(PrismaticJointDefinition inPrismaticJointDefinition) : base(inPrismaticJointDefinition)
        {
        }

        protected DefaultPrismaticJointState(Base.RW.Serializers.IReader inReader) : base(inReader)
        {
        }

        /// <summary>
        /// Copies with null CopyingInfos, which is the path Clone takes.
        /// </summary>
        public DefaultPrismaticJointState(DefaultPrismaticJointState inDefaultPrismaticJointState) : this(inDefaultPrismaticJointState, null)
        {
        }

        public DefaultPrismaticJointState(DefaultPrismaticJointState inDefaultPrismaticJointState, CopyingInfos inInfos) : base(inDefaultPrismaticJointState, inInfos)
        {
        }

        public override bool Equals(object obj)
        {
            // An argument of any other type, including another PrismaticJointState subclass,
            // becomes null through the as cast and so compares unequal.
            return Equals(obj as DefaultPrismaticJointState);
        }

        public override int GetHashCode()
        {
            // Reference-identity hash, independent of the definition and of anything Equals
            // compares.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override KeyFrame ToKeyFrame(float inTime)
        {
            // The value is read from the definition on each call. Example: at inTime 1.5 with
            // InitialPosition 0.25, the key frame holds (1.5, 0.25).
            return new DoubleKeyFrame(inTime, SceneObject.InitialPosition);
        }

        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            // Null when the definition has no Handle or no generated IPrismaticJointHandle; none
            // of the four arguments is used.
            IPrismaticJointHandle handle = SceneObject.Handle?.GetGeneratedObject<IPrismaticJointHandle>();

            if (handle is null)
            {
                return false;
            }

            // Runs before the target is written.
            handle.PrepareClipToPlay();
            // The double position is narrowed to float for the handle.
            handle.SetTargetDistance((float)SceneObject.InitialPosition);
            return true;
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as DefaultPrismaticJointState;

            if (other is null)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        public bool Equals(DefaultPrismaticJointState other)
        {
            if (other is null)
            {
                return false;
            }

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as DefaultPrismaticJointState;

            if (other is null)
            {
                return false;
            }

            return base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute on the class names this method, so the data-contract
            // serializer calls it by reflection and receives whatever KnownObjectFactory.GetAll
            // yields.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() => { return new DefaultPrismaticJointState(); });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Lets a holder of the delegate reach the protected reader constructor.
            return new InstanciateWithReaderKnownObjectDelegate((reader) => { return new DefaultPrismaticJointState(reader); });
        }

        public override System.Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DefaultPrismaticJointState) };
        }

        public override object Clone()
        {
            return new DefaultPrismaticJointState(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new DefaultPrismaticJointState(this, inInfos);
        }
    }
}
