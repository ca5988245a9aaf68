/*
 * Keeps a list of scene objects for a clip group and routes every operation on it through the
 * single sceneObjectList field: assigning, reading, writing, copying, comparing and replacing
 * references. The public setter goes through SetSceneObjectList, which records undo/redo and
 * raises a change notification; SetSceneObjectListRaw assigns with neither. WriteRaw writes the
 * base data and then the list, and both the reader constructor and ReadRaw restore them in that
 * same order. SceneObjects exposes the same list read-only to clips such as GroupVisibilityClip,
 * which set the visibility of every member.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Kinematics.Joints;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Animations.Clips
{
    /// <summary>
    /// Defines an abstract <see cref="ClipGroup"/> that contains a list of <see cref="ISceneObject"/>, derived classes.
    /// </summary>
    [KnownType(nameof(GetKnownType))]
    [DataContract(Namespace = Edition.CurrentVersionDataContractNamespace)]
    public abstract class SceneObjectListClipGroup<TSceneObject> : ClipGroup, ISceneObjectListClipGroup, IEquatable<SceneObjectListClipGroup<TSceneObject>> where TSceneObject : class, ISceneObject
    {
        /// <summary>
        /// Every list change is tagged as an add/remove modification, in change notifications, in
        /// by-reference entries and when reading.
        /// </summary>
        private const PropertyModifications SceneObjectListPM = PropertyModifications.AddRemove;

        /// <summary>
        /// A null list means the group holds no objects: Description then shows "(0)" and the
        /// enumerators below yield no scene objects.
        /// </summary>
        private List<TSceneObject> sceneObjectList;
        /// <summary>
        /// Returns the same list instance, so callers see later changes, and it is null whenever
        /// the field is null.
        /// </summary>
        public IReadOnlyList<ISceneObject> SceneObjects => sceneObjectList;
        [IgnoreDataMember]
        [GalriVo.Base.Attributes.IgnoreEntityFramework]
        public List<TSceneObject> SceneObjectList
        {
            get => sceneObjectList;
            set => SetSceneObjectList(value, true);
        }
        /// <summary>
        /// Skips the undo/redo recording and the property change notification that
        /// SetSceneObjectList performs.
        /// </summary>
        public void SetSceneObjectListRaw(List<TSceneObject> inValue)
        {
            sceneObjectList = inValue;
        }
        public void SetSceneObjectList(List<TSceneObject> inValue, bool inManageUndoRedo)
        {
            // SetByReferences gets the old and new lists and the inManageUndoRedo flag; its
            // callback stores the value and raises the change notification with the add/remove
            // flag.
            this.SetByReferences(sceneObjectList, inValue, v => { sceneObjectList = v; OnPropertyChanged(nameof(SceneObjectList), SceneObjectListPM); }, nameof(SceneObjectList), SceneObjectListPM, inManageUndoRedo);
        }
        public override ISceneObject AssociatedSceneObject => null;

        /// <summary>
        /// Instanciates a new instance of <see cref="SceneObjectListClipGroup{TSceneObject}"/>.
        /// </summary>
        public SceneObjectListClipGroup() : base()
        {
            sceneObjectList = null;
        }
        /// <summary>
        /// Instanciates a new instance of <see cref="SceneObjectListClipGroup{TSceneObject}"/>
        /// initialized from an <see cref="IReader"/>.
        /// </summary>
        public SceneObjectListClipGroup(IReader inReader) : base(inReader)
        {
            // The first callback installs the list that was read, and the second puts the resolved
            // reference r into slot i, so the list must be assigned before any slot is filled.
            inReader.ReadByReferences<TSceneObject>(nameof(SceneObjectList), this, l => sceneObjectList = l, (i, r) => sceneObjectList[i] = r, SceneObjectListPM);
        }
        /// <summary>
        /// Instanciates a new instance of <see cref="SceneObjectListClipGroup{TSceneObject}"/>
        /// copied from another <see cref="SceneObjectListClipGroup{TSceneObject}"/>.
        /// </summary>
        /// <param name="inSceneObjectListClipGroup">
        /// The <see cref="SceneObjectListClipGroup{TSceneObject}"/> to copy from.
        /// </param>
        public SceneObjectListClipGroup(SceneObjectListClipGroup<TSceneObject> inSceneObjectListClipGroup) : this(inSceneObjectListClipGroup, null) { }
        /// <summary>
        /// Instanciates a new instance of <see cref="SceneObjectListClipGroup{TSceneObject}"/>
        /// copied from another <see cref="SceneObjectListClipGroup{TSceneObject}"/> with
        /// potential replacements for selected elements.
        /// </summary>
        /// <param name="inSceneObjectListClipGroup">
        /// The <see cref="SceneObjectListClipGroup{TSceneObject}"/> to copy from.
        /// </param>
        /// <param name="inInfos">
        /// The <see cref="CopyingInfos"/> specifying potential replacements to operate.
        /// </param>
        public SceneObjectListClipGroup(SceneObjectListClipGroup<TSceneObject> inSceneObjectListClipGroup, CopyingInfos inInfos) : base(inSceneObjectListClipGroup, inInfos)
        {
            // With copying infos, inInfos.Copy builds the list so that referenced objects can be
            // replaced. Without them, a new list holds the same object references, so the copy can
            // add or remove items without touching the source list.
            if (inInfos != null)
            {
                sceneObjectList = inSceneObjectListClipGroup.sceneObjectList == null ? null : inInfos.Copy(inSceneObjectListClipGroup.sceneObjectList);
            }
            else
            {
                sceneObjectList = inSceneObjectListClipGroup.sceneObjectList == null ? null : new List<TSceneObject>(inSceneObjectListClipGroup.sceneObjectList);
            }
        }

        public override string Description
        {
            get
            {
                string desc = string.IsNullOrEmpty(UserName) ? LocalizedName : UserName;
                // For example, an empty UserName and three objects give the localized name
                // followed by " (3)".
                desc += sceneObjectList != null ? $" ({sceneObjectList.Count})" : " (0)";
                return desc;
            }
        }
        /// <summary>
        /// Base items come first, then each scene object; a null list adds nothing.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
                yield return item;

            if (sceneObjectList != null)
                foreach (var s in sceneObjectList)
                    yield return s;
        }
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var item in base.GetByReferenceItems())
                yield return item;

            if (sceneObjectList != null)
                foreach (var s in sceneObjectList)
                    yield return new ByReference(s, nameof(SceneObjectList), SceneObjectListPM);
        }

        /// <summary>
        /// A null or other type becomes null through "as", and the typed Equals then returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as SceneObjectListClipGroup<TSceneObject>);
        }
        public override int GetHashCode()
        {
            // The hash comes from object identity and does not depend on the list contents.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        public override void Unreference(bool inManageUndoRedo)
        {
            // Clears the list through the undo-aware setter before the base class drops its own
            // references.
            SetSceneObjectList(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as SceneObjectListClipGroup<TSceneObject>;
            if (other == null)
                return false;

            // The lists are compared first, and a mismatch returns false without running the base
            // comparison.
            if (!AreSimilar(sceneObjectList, other.sceneObjectList))
                return false;

            return base.IsSimilar(other);
        }
        public bool Equals(SceneObjectListClipGroup<TSceneObject> other)
        {
            if (other == null)
                return false;

            // The lists are compared element by element with ListEquals before the base fields are
            // checked.
            if (!sceneObjectList.ListEquals(other.sceneObjectList))
                return false;

            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            var other = inOther as SceneObjectListClipGroup<TSceneObject>;
            if (other == null)
                return false;

            bool val = false;
            // A differing list is taken from other through the public setter, so the change is
            // recorded for undo/redo and notified.
            if (!sceneObjectList.ListEquals(other.sceneObjectList)) { SceneObjectList = other.sceneObjectList; val = true; }

            // The non-short-circuit | makes base.Equalise run even when the list already changed,
            // and the result is true if either part changed.
            return val | base.Equalise(inOther);
        }
        [GalriVo.Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as SceneObjectListClipGroup<TSceneObject>;
            if (other == null)
                return false;

            return base.Replace(other, inInfos);
        }
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace swaps inOld for inNew inside the list and passes any new list to
            // SetSceneObjectList with the undo flag it chooses.
            var val = inInfos.Replace(this, sceneObjectList, inOld, inNew, (v, b) => SetSceneObjectList(v, b));

            // The | runs the base replacement even when the list was already updated.
            return val | base.ReplaceReference(inOld, inNew, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long streamSize = base.WriteRaw(inWriter);
            // The returned size adds the bytes written for the list to those written by the base
            // class.
            streamSize += inWriter.WriteByReferences(nameof(SceneObjectList), sceneObjectList);
            return streamSize;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Reads in the same order as WriteRaw: base fields first, then the list under the same
            // name.
            inReader.ReadByReferences<TSceneObject>(nameof(SceneObjectList), this, l => sceneObjectList = l, (i, r) => sceneObjectList[i] = r, SceneObjectListPM);
        }
    }
}
