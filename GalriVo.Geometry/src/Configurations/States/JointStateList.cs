/*
 * Groups a configuration's joint states, prismatic and revolute alike through IJointState, and
 * applies them as one unit. SetTo first checks the configuration's ApplyFilter and declines when
 * it includes Kinematic; otherwise it asks each contained state to set itself, in list order.
 * Filter reports the same flag test. Equality, similarity and equalising add no data and defer to
 * StateList once the argument type is checked.
 */
namespace GalriVo.Geometry.Configurations.States
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Scenes;

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    [System.Diagnostics.DebuggerDisplay("JointStateList")]
    public class JointStateList : StateList<IJointState>, IEquatable<JointStateList>
    {
        private static readonly Guid TypeIdentifier = new Guid("EFDC7D69-4F88-4A11-947F-80FDBF2062B8");

        public JointStateList() : base()
        {
        }

        /// <summary>
        /// The list is handed to StateList as given.
        /// </summary>
        public JointStateList(List<IJointState> inStateList) : base(inStateList)
        {
        }

        protected JointStateList(IReader inReader) : base(inReader)
        {
        }

        public JointStateList(JointStateList inJointStateList) : this(inJointStateList, null)
        {
        }

        public JointStateList(JointStateList inJointStateList, CopyingInfos inInfos) : base(inJointStateList, inInfos)
        {
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JointStateList);
        }

        public override int GetHashCode()
        {
            // Reference-identity hash, not derived from the contained states.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            // Returns false without touching any joint; Filter reports true in exactly this case.
            if (inConfiguration.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Kinematic))
            {
                return false;
            }

            // Each state's result is discarded, so a joint without a generated handle is skipped
            // silently and the list still returns true; an empty list also returns true.
            for (int i = 0; i < States.Count; i++)
            {
                States[i].SetTo(inSceneDocument, inScene, inConfiguration, inManageUndoRedo);
            }

            return true;
        }

        public override bool Filter(ApplyConfigurationStatesFilters inFilter)
        {
            // Same Kinematic test that SetTo uses to decline.
            return inFilter.Contains(ApplyConfigurationStatesFilters.Kinematic);
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as JointStateList;

            if (other is null)
            {
                return false;
            }

            // Passes the cast reference; base handles the state-by-state comparison.
            return base.IsSimilar(other);
        }

        public bool Equals(JointStateList other)
        {
            if (other is null)
            {
                return false;
            }

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as JointStateList;

            if (other is null)
            {
                return false;
            }

            return base.Equalise(inOther);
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
            // Creates an empty list through the parameterless constructor.
            return new InstanciateKnownObjectDelegate(() => { return new JointStateList(); });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((reader) => { return new JointStateList(reader); });
        }

        public override System.Type[] GetKnownTypes()
        {
            return new Type[] { typeof(JointStateList) };
        }

        public override object Clone()
        {
            return new JointStateList(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new JointStateList(this, inInfos);
        }
    }
}
