using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations.KeyFrames;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Geometry.Kinematics;
using GalriVo.Base.Extensions;
using GalriVo.Base.Context;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Animations.Clips
{
    /// <summary>
    /// Defines a <see cref="Clip{TKeyFrame}"/> of <see cref="BoolKeyFrame"/> to animate visibility of a group of <see cref="Scenes.ISceneObject"/>, derived classes. 
    /// </summary>
    [DebuggerDisplay(nameof(GroupVisibilityClip) + " {" + nameof(Description) + "}")]
    [KnownType(nameof(GetKnownType))]
    [DataContract(Namespace = Edition.CurrentVersionDataContractNamespace)]
    public class GroupVisibilityClip : Clip<BoolKeyFrame>, IEquatable<GroupVisibilityClip>
    {
        /// <summary>
        /// Instanciates a new instance of <see cref="GroupVisibilityClip"/>.
        /// </summary>
        public GroupVisibilityClip() : base()
        {
            AddKeyFrame(new BoolKeyFrame());
        }
        /// <summary>
        /// Instanciates a new instance of <see cref="GroupVisibilityClip"/>
        /// initialized from an <see cref="IReader"/>.
        /// </summary>
        protected GroupVisibilityClip(IReader inReader) : base(inReader)
        { }
        /// <summary>
        /// Instanciates a new instance of <see cref="GroupVisibilityClip"/>
        /// copied from another <see cref="GroupVisibilityClip"/>.
        /// </summary>
        /// <param name="inGroupVisibilityClip">
        /// The <see cref="GroupVisibilityClip"/> to copy from.
        /// </param>
        public GroupVisibilityClip(GroupVisibilityClip inGroupVisibilityClip) : this(inGroupVisibilityClip, null) { }
        /// <summary>
        /// Instanciates a new instance of <see cref="GroupVisibilityClip"/>
        /// copied from another <see cref="GroupVisibilityClip"/> with
        /// potential replacements for selected elements.
        /// </summary>
        /// <param name="inGroupVisibilityClip">
        /// The <see cref="GroupVisibilityClip"/> to copy from.
        /// </param>
        /// <param name="inInfos">
        /// The <see cref="CopyingInfos"/> specifying potential replacements to operate.
        /// </param>
        public GroupVisibilityClip(GroupVisibilityClip inGroupVisibilityClip, CopyingInfos inInfos) : base(inGroupVisibilityClip, inInfos)
        { }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        private static readonly Guid TypeIdentifier = new Guid("807F9654-A796-4D57-A913-CE6B72DB0BC5");

        /// <summary>
        /// Gets the class name of <see cref="GroupVisibilityClip"/>.
        /// </summary>
        public static string LocalizedClassName => GalriVo.Geometry.Properties.Resources.Animation_GroupVisibilityClip_LocalizedClassName;
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        /// <summary>
        /// Sets <paramref name="outState"/> as the interpolated state to apply on <see cref="ISceneObject"/>
        /// at a specific time in the <see cref="ClipGroup"/>.
        /// </summary>
        /// <param name="inTime">A single-float that defines the time in the <see cref="ClipGroup"/> (between start and end).</param>
        /// <param name="outState">A bool that defines a visibility state where true is visible and false, invisible.
        /// </param>
        /// <returns>A bool that defines if the state has been set.</returns>
        public bool GetProperties(float inTime, out bool outState)
        {
            outState = false;
            // Exact match test
            var ekf = GetKeyFrameAt(inTime, 0.001f);
            if (ekf != null)
            {
                outState = ekf.Value;
                return true;
            }

            // Not found : take the state of the previous key frame
            BoolKeyFrame sekf, eekf;
            if (GetKeyFrames(inTime, out sekf, out eekf))
            {
                if (sekf != null)
                {
                    outState = sekf.Value;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Updates an <see cref="Scenes.ISceneObject"/> from the <see cref="Scenes.Scene"/>
        /// at a specific time in the <see cref="ClipGroup"/>.
        /// </summary>
        /// <param name="inTime">A single-float that defines the time in the <see cref="ClipGroup"/> (between start and end).</param>
        public override void PlayTo(float inTime)
        {
            if (!HasParentGroup<ISceneObjectListClipGroup>(out ISceneObjectListClipGroup group))
                return;

            if (group.SceneObjects == null)
                return;

            // No changes if not found : let the sceneobject to be managed by clips with lower priority or keep the current state.
            if (GetProperties(inTime, out bool outState))
            {
                for(int i = 0; i < group.SceneObjects.Count; i++)
                    group.SceneObjects[i].DisplayIsVisible = outState;
            }
        }
        public override void Reset()
        {
            if (!HasParentGroup<ISceneObjectListClipGroup>(out ISceneObjectListClipGroup group))
                return;

            if (group.SceneObjects == null)
                return;

            for (int i = 0; i < group.SceneObjects.Count; i++)
                group.SceneObjects[i].DisplayIsVisible = null;
        }
        public override void PrepareClipToPlay()
        {
        }
        public override bool Search(RigidGroupDefinition inRigidGroupDefinition)
        {
            return false;
        }
        public override void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions)
        {
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as GroupVisibilityClip;
            if (other == null)
                return false;

            return base.IsSimilar(other);
        }
        public bool Equals(GroupVisibilityClip other)
        {
            if (other == null)
                return false;

            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            var other = inOther as GroupVisibilityClip;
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
            return () => new GroupVisibilityClip();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new GroupVisibilityClip(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(GroupVisibilityClip) };
        }

        public override object Clone()
        {
            return new GroupVisibilityClip(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new GroupVisibilityClip(this, inInfos);
        }
    }
}
