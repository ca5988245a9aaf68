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
using System.Xml.Serialization;
using GalriVo.Base.Extensions;
using GalriVo.Base.Context;

namespace GalriVo.Geometry.Animations.Clips
{
    /// <summary>
    /// Defines a <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> of <see cref="DoubleKeyFrame"/> to animate a <see cref="PrismaticJointDefinition"/>.
    /// </summary>
    [DebuggerDisplay(nameof(PrismaticJointClip) + " {" + nameof(Description) + "}")]
    [KnownType(nameof(GetKnownType))]
    [DataContract(Namespace = Edition.CurrentVersionDataContractNamespace)]
    public class PrismaticJointClip : SceneObjectClip<PrismaticJointDefinition, DoubleKeyFrame>, IEquatable<PrismaticJointClip>
    {
        /// <summary>
        /// Instanciates a new instance of <see cref="PrismaticJointClip"/>.
        /// </summary>
        public PrismaticJointClip() : base()
        { 
            AddKeyFrame(new DoubleKeyFrame());
        }
        /// <summary>
        /// Instanciates a new instance of <see cref="PrismaticJointClip"/>
        /// initialized from an <see cref="IReader"/>.
        /// </summary>
        protected PrismaticJointClip(IReader inReader) : base(inReader)
        { }
        /// <summary>
        /// Instanciates a new instance of <see cref="PrismaticJointClip"/>
        /// copied from another <see cref="PrismaticJointClip"/>.
        /// </summary>
        /// <param name="inPrismaticJointClip">
        /// The <see cref="PrismaticJointClip"/> to copy from.
        /// </param>
        public PrismaticJointClip(PrismaticJointClip inPrismaticJointClip) : this(inPrismaticJointClip, null) { }
        /// <summary>
        /// Instanciates a new instance of <see cref="PrismaticJointClip"/>
        /// copied from another <see cref="PrismaticJointClip"/> with
        /// potential replacements for selected elements.
        /// </summary>
        /// <param name="inPrismaticJointClip">
        /// The <see cref="PrismaticJointClip"/> to copy from.
        /// </param>
        /// <param name="inInfos">
        /// The <see cref="CopyingInfos"/> specifying potential replacements to operate.
        /// </param>
        public PrismaticJointClip(PrismaticJointClip inPrismaticJointClip, CopyingInfos inInfos) : base(inPrismaticJointClip, inInfos)
        { }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        private static readonly Guid TypeIdentifier = new Guid("43040654-799A-4FEC-B272-C0F57B8F2B66");

        /// <summary>
        /// Gets the class name of <see cref="PrismaticJointClip"/>.
        /// </summary>
        public static string LocalizedClassName => GalriVo.Geometry.Properties.Resources.Animation_PrismaticJointClip;
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        public override string Description => SceneObject != null ? SceneObject.ClipProviderName : string.Empty;

        /// <summary>
        /// Sets <paramref name="outDistance"/> as the interpolated properties to apply on a <see cref="PrismaticJointDefinition"/>
        /// at a specific time in the <see cref="ClipGroup"/>.
        /// </summary>
        /// <param name="inTime">A single-float that defines the time in the <see cref="ClipGroup"/> (between start and end).</param>
        /// <param name="outDistance">A double that defines a value for <see cref="PrismaticJointDefinition.Distance"/>.</param>
        /// <returns>A bool that defines if the properties have been set.</returns>
        public bool GetProperties(float inTime, out double outDistance)
        {
            outDistance = 0d;
            if (GetKeyFrames(inTime, out DoubleKeyFrame keyFrame1, out DoubleKeyFrame keyFrame2))
            {
                if (keyFrame1 != null && keyFrame2 == null)
                {
                    outDistance = keyFrame1.Value;
                    return true;
                }
                else
                {
                    float dt = (inTime - keyFrame1.Time) / (keyFrame2.Time - keyFrame1.Time);
                    outDistance = keyFrame1.Value + (keyFrame2.Value - keyFrame1.Value) * dt;
                    return true;
                }
            }
            return false;
        }

        public override bool Search(RigidGroupDefinition inRigidGroupDefinition)
        {
            return inRigidGroupDefinition == SceneObject.FirstRigidGroup || inRigidGroupDefinition == SceneObject.SecondRigidGroup;
        }
        public override void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions)
        {
            inRigidGroupDefinitions.Add(SceneObject.FirstRigidGroup);
            inRigidGroupDefinitions.Add(SceneObject.SecondRigidGroup);
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as PrismaticJointClip;
            if (other == null)
                return false;

            return base.IsSimilar(other);
        }
        public bool Equals(PrismaticJointClip other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            var other = inOther as PrismaticJointClip;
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
            return () => new PrismaticJointClip();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PrismaticJointClip(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PrismaticJointClip) };
        }

        public override object Clone()
        {
            return new PrismaticJointClip(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new PrismaticJointClip(this, inInfos);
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
