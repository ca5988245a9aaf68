/*
 * Holds the visibility states of a configuration and applies them as the visibility category.
 * SetTo returns false without touching the scene when the configuration's apply filter excludes
 * Visibility or the list is empty. Otherwise it calls SetTo on every state in order and then sets
 * the scene's visibility mode from the scene document. The remaining members check the type and
 * then call the base for similarity, equality and equalising. They also supply the known-object
 * identifier, factories and copy constructors for serialization and cloning.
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
    [DebuggerDisplay(("VisibilitySceneObjectStateList"))]
    [DataContract]
    [KnownType("GetKnownType")]
    public class VisibilitySceneObjectStateList : StateList<VisibilitySceneObjectState>, IEquatable<VisibilitySceneObjectStateList>
    {
        #region Private Properties

        private static readonly Guid TypeIdentifier = new Guid("3AD2A734-8CC0-44E5-97A3-A8FF0E4D6A5B");

        #endregion

        #region Ctor

        public VisibilitySceneObjectStateList()
        {
        }

        public VisibilitySceneObjectStateList(List<VisibilitySceneObjectState> inStateList) : base(inStateList)
        {
        }

        protected VisibilitySceneObjectStateList(IReader inReader) : base(inReader)
        {
        }

        public VisibilitySceneObjectStateList(VisibilitySceneObjectStateList inVisibilitySceneObjectStateList) :
            this(inVisibilitySceneObjectStateList, null)
        {
        }

        public VisibilitySceneObjectStateList(VisibilitySceneObjectStateList inVisibilitySceneObjectStateList,
                                              CopyingInfos inInfos) : base(inVisibilitySceneObjectStateList, inInfos)
        {
        }

        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            // The as cast turns any other type into null, which the typed Equals rejects.
            return Equals(obj as VisibilitySceneObjectStateList);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the states in the list.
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
            // Checked before anything else. Example: an ApplyFilter of Visibility returns false
            // here even when the list has states, while the positioning list still applies.
            if (inConfiguration.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Visibility))
                return false;

            // An empty list returns false and also skips the visibility mode update below.
            if (States.Count == 0)
                return false;

            // States are applied in list order, and their boolean results are ignored.
            for (var i = 0; i < States.Count; ++i)
            {
                States[i].SetTo(inSceneDocument, inScene, inConfiguration, inManageUndoRedo);
            }

            // Runs after every state has been applied. It takes the mode from the scene document
            // rather than from the configuration.
            inScene.SetVisibilityMode(inSceneDocument.Visibility);

            return true;
        }

        /// <summary>
        /// True when the given filter has the Visibility bit, matching the test that makes SetTo
        /// skip this list.
        /// </summary>
        public override bool Filter(ApplyConfigurationStatesFilters inFilter)
        {
            return inFilter.Contains(ApplyConfigurationStatesFilters.Visibility);
        }
        #endregion

        #region ISimilar implementation

        public override bool IsSimilar(object inOther)
        {
            // Only the type is checked here before the base comparison.
            if (!(inOther is VisibilitySceneObjectStateList otherList))
                return false;

            return base.IsSimilar(inOther);
        }

        #endregion

        #region IEquatable implementation

        public bool Equals(VisibilitySceneObjectStateList other)
        {
            if (other is null)
                return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualizable implementation

        public override bool Equalise(object inOther)
        {
            if (!(inOther is VisibilitySceneObjectStateList otherStatesList))
                return false;

            return base.Equalise(inOther);
        }

        #endregion

        #region IKnownObject implementation

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Called by name through the KnownType attribute. It returns every type from the
            // application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Parameterless factory; the reader-based factory below uses the protected reader
            // constructor instead.
            return () => new VisibilitySceneObjectStateList();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new VisibilitySceneObjectStateList(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(VisibilitySceneObjectStateList) };
        }
        #endregion

        #region IClonable Implementation

        public override object Clone()
        {
            // Delegates to the two-argument copy constructor with null copying infos.
            return new VisibilitySceneObjectStateList(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new VisibilitySceneObjectStateList(this, inInfos);
        }

        #endregion
    }
}
