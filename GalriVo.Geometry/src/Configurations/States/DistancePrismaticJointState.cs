/*
 * Holds an explicit slide distance for a prismatic joint, separate from the definition's
 * InitialPosition. It uses that distance both to build double key frames and to drive the joint's
 * generated handle. Public writes go through SetDistance, which passes SetValue a callback that
 * stores the value and raises a Distance change notification; SetDistanceRaw bypasses that step.
 * Equals, IsSimilar and Equalise each compare distances with EqualsWithTol at 1e-07 before
 * deferring to PrismaticJointState. WriteRaw and ReadRaw place the distance after the base fields,
 * so the two stay in the same order.
 */
namespace GalriVo.Geometry.Configurations.States
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    using GalriVo.Base.Actions;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.Types;
    using GalriVo.Base.Extensions;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Geometry.Animations.KeyFrames;
    using GalriVo.Geometry.Configurations.States;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Kinematics.Joints;
    using GalriVo.Geometry.Scenes;

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    [DebuggerDisplay("DistancePrismaticJointState SceneObject={SceneObject.UserName} Distance={Distance}")]
    public class DistancePrismaticJointState : PrismaticJointState, IEquatable<DistancePrismaticJointState>
    {
        private static readonly Guid TypeIdentifier = new Guid("DD839068-BCE0-40BA-BFFD-9E8DCD17437B");

        /// <summary>
        /// Assigned only by the SetDistance callback, SetDistanceRaw, the constructors and ReadRaw.
        /// </summary>
        private double distance;

        [DataMember]
        public double Distance
        {
            get => distance;
            // Assigning the property always requests undo/redo handling; call SetDistance directly
            // to choose.
            set => SetDistance(value, true);
        }

        public void SetDistance(double inValue, bool inManageUndoRedo)
        {
            // SetValue receives the current value, the new one, the property name and a lambda
            // that performs both the store and the OnPropertyChanged call.
            SetValue(distance, inValue, (v) => { distance = v; OnPropertyChanged(nameof(Distance), PropertyModifications.Unspecific); }, nameof(Distance), inManageUndoRedo);
        }

        public void SetDistanceRaw(double inValue)
        {
            // No undo entry and no property-changed notification are produced here.
            distance = inValue;
        }

        public DistancePrismaticJointState() : base()
        {
            distance = 0.0;
        }

        public DistancePrismaticJointState(PrismaticJointDefinition inPrismaticJointDefinition, double inDistance) : base(inPrismaticJointDefinition)
        {
            distance = inDistance;
        }

        protected DistancePrismaticJointState(IReader inReader) : base(inReader)
        {
            // Reads under the key Distance, the same key WriteRaw uses.
            distance = inReader.ReadDouble(nameof(Distance));
        }

        public DistancePrismaticJointState(DistancePrismaticJointState inDistancePrismaticJointState) : this(inDistancePrismaticJointState, null)
        {
        }

        public DistancePrismaticJointState(DistancePrismaticJointState inDistancePrismaticJointState, CopyingInfos inInfos) : base(inDistancePrismaticJointState, inInfos)
        {
            // Copied by value whatever inInfos holds.
            distance = inDistancePrismaticJointState.distance;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DistancePrismaticJointState);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override KeyFrame ToKeyFrame(float inTime)
        {
            // Uses the stored distance rather than the definition's position. Example: Distance
            // 0.3 at inTime 2 gives a key frame (2, 0.3).
            return new DoubleKeyFrame(inTime, distance);
        }

        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            IPrismaticJointHandle handle = SceneObject.Handle?.GetGeneratedObject<IPrismaticJointHandle>();

            if (handle is null)
            {
                return false;
            }

            handle.PrepareClipToPlay();
            // Narrowed to float, so the handle receives the nearest float to the stored double.
            handle.SetTargetDistance((float)distance);
            return true;
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as DistancePrismaticJointState;

            if (other is null)
            {
                return false;
            }

            // A distance mismatch returns false before base.IsSimilar runs; Equals below applies
            // the same test.
            if (!distance.EqualsWithTol(other.distance, 1e-07))
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        public bool Equals(DistancePrismaticJointState other)
        {
            if (other is null)
            {
                return false;
            }

            if (!distance.EqualsWithTol(other.distance, 1e-07))
            {
                return false;
            }

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as DistancePrismaticJointState;

            if (other is null)
            {
                return false;
            }

            bool changed = false;
            if (!distance.EqualsWithTol(other.distance, 1e-07))
            {
                // Goes through the property, so the change requests undo/redo handling and raises
                // the notification.
                Distance = other.distance;
                changed = true;
            }

            // base.Equalise sits on the left so it always runs; with the operands swapped, a true
            // changed would short-circuit and skip the base update.
            return base.Equalise(inOther) || changed;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() => { return new DistancePrismaticJointState(); });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((reader) => { return new DistancePrismaticJointState(reader); });
        }

        public override System.Type[] GetKnownTypes()
        {
            return new Type[] { typeof(DistancePrismaticJointState) };
        }

        public override object Clone()
        {
            return new DistancePrismaticJointState(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new DistancePrismaticJointState(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The reported size is the base size plus what WriteDouble returns for the distance.
            size += inWriter.WriteDouble(nameof(Distance), distance);
            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must follow base.ReadRaw to mirror the order in WriteRaw.
            distance = inReader.ReadDouble(nameof(Distance));
        }
    }
}
