/*
 * Holds the frame reference states of a configuration and applies them together as the positioning
 * category. SetTo is the entry point. It returns false without touching the scene when the
 * configuration's apply filter excludes Positioning or when the list is empty. Otherwise it resets
 * the scene's kinematics and calls SetTo on every state in order. The other members check the type
 * and then call the base for similarity, equality and equalising. They also supply the
 * known-object identifier, factories and copy constructors used for serialization and cloning.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Configurations.States
{
    [DebuggerDisplay(("FrameRefPositionableSceneObjectStateList"))]
    [DataContract]
    [KnownType("GetKnownType")]
    public class FrameRefPositionableSceneObjectStateList : StateList<FrameRefPositionableSceneObjectState>, IEquatable<FrameRefPositionableSceneObjectStateList>
    {
        #region Private Properties

        private static readonly Guid TypeIdentifier = new Guid("A2EC9AF9-341B-47B3-87A5-1B364BF20099");
        
        #endregion

        #region Ctor

        public FrameRefPositionableSceneObjectStateList()
        {
        }

        public FrameRefPositionableSceneObjectStateList(List<FrameRefPositionableSceneObjectState> inStateList) : base(inStateList)
        {
        }

        protected FrameRefPositionableSceneObjectStateList(IReader inReader) : base(inReader)
        {
        }

        public FrameRefPositionableSceneObjectStateList(FrameRefPositionableSceneObjectStateList inFrameRefPositionableSceneObjectStateList) :
            this(inFrameRefPositionableSceneObjectStateList, null)
        {
        }

        public FrameRefPositionableSceneObjectStateList(FrameRefPositionableSceneObjectStateList inFrameRefPositionableSceneObjectStateList,
                                                        CopyingInfos inInfos) : base(inFrameRefPositionableSceneObjectStateList, inInfos)
        {
        }

        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            return Equals(obj as FrameRefPositionableSceneObjectStateList);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region IReference implementation

        public override bool SetTo(
            ISceneDocument inSceneDocument,
            IScene inScene,
            Configuration inConfiguration,
            bool inManageUndoRedo)
        {
            // A set Positioning bit excludes this category. Example: an ApplyFilter of
            // Positioning|Material returns false here and leaves every frame as it was.
            if (inConfiguration.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Positioning))
                return false;

            // An empty list reports false, so the kinematics reset below happens only when at
            // least one state will be applied.
            if (States.Count == 0)
                return false;
            
            // Runs once, before any state is applied, and not again between states.
            inScene.ResetKinematics();

            // Each state's own result is ignored. A state without a frame macro does nothing, and
            // the list still returns true.
            for (var i = 0; i < States.Count; ++i)
            {
                States[i].SetTo(inSceneDocument, inScene, inConfiguration, inManageUndoRedo);
            }

            return true;
        }

        /// <summary>
        /// True when the given filter has the Positioning bit, which is the same test SetTo uses to
        /// skip this list.
        /// </summary>
        public override bool Filter(ApplyConfigurationStatesFilters inFilter)
        {
            return inFilter.Contains(ApplyConfigurationStatesFilters.Positioning);
        }
        #endregion

        #region ISimilar implementation

        public override bool IsSimilar(object inOther)
        {
            // Only the type is checked here; the comparison of individual states is left to the
            // base.
            if (!(inOther is FrameRefPositionableSceneObjectStateList otherList))
                return false;
            
            return base.IsSimilar(inOther);
        }

        #endregion

        #region IEquatable implementation

        public bool Equals(FrameRefPositionableSceneObjectStateList other)
        {
            if (other is null)
                return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualizable implementation

        public override bool Equalise(object inOther)
        {
            // Rejects other list types with false before calling the base.
            if (!(inOther is FrameRefPositionableSceneObjectStateList otherStatesList))
                return false;

            return base.Equalise(inOther);
        }

        #endregion

        #region IKnownObject implementation

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Called by name through the KnownType attribute on the class. It returns every type
            // from the application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new FrameRefPositionableSceneObjectStateList();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new FrameRefPositionableSceneObjectStateList(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(FrameRefPositionableSceneObjectStateList) };
        }
        
        #endregion

        #region IClonable Implementation

        public override object Clone()
        {
            // Clone is the two-argument copy constructor called with null copying infos.
            return new FrameRefPositionableSceneObjectStateList(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new FrameRefPositionableSceneObjectStateList(this, inInfos);
        }

        #endregion
    }
}
