using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Kinematics.Joints;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Extensions;
using GalriVo.Base.Context;

namespace GalriVo.Geometry.Animations.Clips
{
    /// <summary>
    /// Defines a <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> of <see cref="DoubleKeyFrame"/> to animate a <see cref="RevoluteJointDefinition"/>.
    /// </summary>
    [DebuggerDisplay(nameof(RevoluteJointClip) + " {" + nameof(Description) + "}")]
    [KnownType(nameof(GetKnownType))]
    [DataContract(Namespace = Edition.CurrentVersionDataContractNamespace)]
    public class RevoluteJointClip : SceneObjectClip<RevoluteJointDefinition, DoubleKeyFrame>, IEquatable<RevoluteJointClip>
    {
        /// <summary>
        /// Instanciates a new instance of <see cref="RevoluteJointClip"/>.
        /// </summary>
        public RevoluteJointClip() : base()
        { 
            AddKeyFrame(new DoubleKeyFrame());
        }
        /// <summary>
        /// Instanciates a new instance of <see cref="RevoluteJointClip"/>
        /// initialized from an <see cref="IReader"/>.
        /// </summary>
        protected RevoluteJointClip(IReader inReader) : base(inReader)
        { }
        /// <summary>
        /// Instanciates a new instance of <see cref="RevoluteJointClip"/>
        /// copied from another <see cref="RevoluteJointClip"/>.
        /// </summary>
        /// <param name="inRevoluteJointClip">
        /// The <see cref="RevoluteJointClip"/> to copy from.
        /// </param>
        public RevoluteJointClip(RevoluteJointClip inRevoluteJointClip) : this(inRevoluteJointClip, null) { }
        /// <summary>
        /// Instanciates a new instance of <see cref="RevoluteJointClip"/>
        /// copied from another <see cref="RevoluteJointClip"/> with
        /// potential replacements for selected elements.
        /// </summary>
        /// <param name="inRevoluteJointClip">
        /// The <see cref="RevoluteJointClip"/> to copy from.
        /// </param>
        /// <param name="inInfos">
        /// The <see cref="CopyingInfos"/> specifying potential replacements to operate.
        /// </param>
        public RevoluteJointClip(RevoluteJointClip inRevoluteJointClip, CopyingInfos inInfos) : base(inRevoluteJointClip, inInfos)
        { }
        
        public bool UseMotor => SceneObject == null ? false : SceneObject.UseMotor;
        
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        private static readonly Guid TypeIdentifier = new Guid("36E87905-DB53-410B-A6F4-4E211D6EE692");

        /// <summary>
        /// Gets the class name of <see cref="RevoluteJointClip"/>.
        /// </summary>
        public static string LocalizedClassName => GalriVo.Geometry.Properties.Resources.Animation_RevoluteJointClip;
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        public override string Description => SceneObject != null ? SceneObject.ClipProviderName : string.Empty;

        /// <summary>
        /// Sets <paramref name="outValue"/> as the interpolated properties to apply on a <see cref="RevoluteJointDefinition"/>
        /// at a specific time in the <see cref="ClipGroup"/>.
        /// </summary>
        /// <param name="inTime">A single-float that defines the time in the <see cref="ClipGroup"/> (between start and end).</param>
        /// <param name="outValue">A double that defines a value for <see cref="Theta"/> or the motor velocity, whatever the <see cref="RevoluteJointDefinition.UseMotor"/>.</param>
        /// <returns>A bool that defines if the properties have been set.</returns>
        public bool GetProperties(float inTime, out double outValue)
        {
            outValue = 0d;
            if (GetKeyFrames(inTime, out DoubleKeyFrame keyFrame1, out DoubleKeyFrame keyFrame2))
            {
                if (keyFrame1 != null && keyFrame2 == null)
                {
                    outValue = keyFrame1.Value;
                    return true;
                }
                else
                {
                    float dt = (inTime - keyFrame1.Time) / (keyFrame2.Time - keyFrame1.Time);
                    outValue = keyFrame1.Value + (keyFrame2.Value - keyFrame1.Value) * dt;
                    return true;
                }
            }
            return false;
        }

        public override bool Search(RigidGroupDefinition inRigidGroupDefinition)
        {
            return inRigidGroupDefinition == SceneObject.FirstRigidGroup ||  inRigidGroupDefinition == SceneObject.SecondRigidGroup;
        }
        public override void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions)
        {
            inRigidGroupDefinitions.Add(SceneObject.FirstRigidGroup);
            inRigidGroupDefinitions.Add(SceneObject.SecondRigidGroup);
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as RevoluteJointClip;
            if (other == null)
                return false;

            return base.IsSimilar(other);
        }
        public bool Equals(RevoluteJointClip other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            var other = inOther as RevoluteJointClip;
            if (other == null)
                return false;

            bool val = false;

            return val | base.Equalise(inOther);
        }
        [GalriVo.Base.Attributes.Preserve]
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
            return () => new RevoluteJointClip();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new RevoluteJointClip(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RevoluteJointClip) };
        }

        public override object Clone()
        {
            return new RevoluteJointClip(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new RevoluteJointClip(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            return base.WriteRaw(inWriter);
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
        }
    }
}
