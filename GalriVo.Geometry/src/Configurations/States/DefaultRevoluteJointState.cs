/*
 * Represents a revolute joint's resting configuration without storing an angle of its own: both
 * the key frame and the applied target come from the joint definition's InitialAngle. SetTo looks
 * up the joint's generated IRevoluteJointHandle, readies it for clip playback and then sets the
 * target angle. ToKeyFrame produces a double key frame from the same angle. Equality, similarity,
 * equalising and copying add no data, so after a type check against DefaultRevoluteJointState they
 * defer to RevoluteJointState.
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
    [DebuggerDisplay("DefaultRevoluteJointState SceneObject={SceneObject.UserName}")]
    public class DefaultRevoluteJointState : RevoluteJointState, IEquatable<DefaultRevoluteJointState>
    {
        /// <summary>
        /// Fixed GUID returned by GetTypeIdentifier; it differs from the identifiers of the other
        /// state classes here.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("CF79109F-028A-4147-B1B8-5372BBC62A4B");

        public DefaultRevoluteJointState() : base()
        {
        }

        public DefaultRevoluteJointState(RevoluteJointDefinition inRevoluteJointDefinition) : base(inRevoluteJointDefinition)
        {
        }

        protected DefaultRevoluteJointState(Base.RW.Serializers.IReader inReader) : base(inReader)
        {
        }

        /// <summary>
        /// Delegates with null CopyingInfos; Clone goes through this constructor.
        /// </summary>
        public DefaultRevoluteJointState(DefaultRevoluteJointState inDefaultRevoluteJointState) : this(inDefaultRevoluteJointState, null)
        {
        }

        public DefaultRevoluteJointState(DefaultRevoluteJointState inDefaultRevoluteJointState, CopyingInfos inInfos) : base(inDefaultRevoluteJointState, inInfos)
        {
        }

        public override bool Equals(object obj)
        {
            // The as cast turns any non-DefaultRevoluteJointState, including other revolute
            // states, into null, which the typed Equals rejects.
            return Equals(obj as DefaultRevoluteJointState);
        }

        public override int GetHashCode()
        {
            // Identity-based hash that ignores the angle and the definition.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override KeyFrame ToKeyFrame(float inTime)
        {
            // InitialAngle is read at call time. Example: inTime 3 with InitialAngle 90 gives a
            // key frame (3, 90).
            return new DoubleKeyFrame(inTime, SceneObject.InitialAngle);
        }

        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            // The ?. yields null when the definition has no Handle; the document, scene,
            // configuration and undo arguments play no part.
            IRevoluteJointHandle handle = SceneObject.Handle?.GetGeneratedObject<IRevoluteJointHandle>();

            if (handle is null)
            {
                return false;
            }

            // The handle is prepared before its target angle is assigned.
            handle.PrepareClipToPlay();
            // Narrowed from double to float.
            handle.SetTargetAngle((float)SceneObject.InitialAngle);
            return true;
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as DefaultRevoluteJointState;

            if (other is null)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        public bool Equals(DefaultRevoluteJointState other)
        {
            if (other is null)
            {
                return false;
            }

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as DefaultRevoluteJointState;

            if (other is null)
            {
                return false;
            }

            return base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The serializer locates this through the class's KnownType attribute and gets the
            // types KnownObjectFactory.GetAll returns.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() => { return new DefaultRevoluteJointState(); });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Wraps the protected reader constructor so factory code can build instances from a
            // stream.
            return new InstanciateWithReaderKnownObjectDelegate((reader) => { return new DefaultRevoluteJointState(reader); });
        }

        public override System.Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DefaultRevoluteJointState) };
        }

        public override object Clone()
        {
            return new DefaultRevoluteJointState(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new DefaultRevoluteJointState(this, inInfos);
        }
    }
}
