using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// Generic base for states bound to one scene object; the object is stored by reference, never
    /// serialized inline.
    /// </summary>
    [KnownType("GetKnownType")]
    [DataContract]
    public abstract class SceneObjectState<TSceneObject> : State, IEquatable<SceneObjectState<TSceneObject>> where TSceneObject : class, ISceneObject
    {
        /// <summary>
        /// Changes to the scene object are flagged as reference modifications, unlike value
        /// properties.
        /// </summary>
        private const PropertyModifications SceneObjectPM = PropertyModifications.References;

        #region Public Properties

        private TSceneObject sceneObject;

        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public TSceneObject SceneObject
        {
            get { return sceneObject; }
            set { SetSceneObjectByRef(value, true); }
        }

        public void SetSceneObjectRaw(TSceneObject inValue)
        {
            sceneObject = inValue;
        }

        public void SetSceneObjectByRef(TSceneObject inValue, bool inManageUndoRedo)
        {
            SetByReference(sceneObject,
                           inValue,
                           v =>
                           {
                               sceneObject = v;
                               OnPropertyChanged("SceneObject", SceneObjectPM);
                           },
                           "SceneObject",
                           SceneObjectPM,
                           inManageUndoRedo);
        }

        #endregion

        #region Constructors

        protected SceneObjectState()
        {
            sceneObject = default(TSceneObject);
        }

        protected SceneObjectState(TSceneObject inSceneObject)
        {
            sceneObject = inSceneObject;
        }

        /// <summary>
        /// Serialization Constructor with an <see cref="GalriVo.Base.RW.Serializers.IReader"/>.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        public SceneObjectState(IReader inReader)
            : base(inReader) 
        {
            // The reference may be resolved later through the callback, so sceneObject can still
            // be null right after construction.
            inReader.ReadByReference<TSceneObject>("SceneObject", this, (r) => sceneObject = r, SceneObjectPM);
        }

        /// <summary>
        /// Copy Constructor of a <see cref="SceneObjectState"/>.
        /// </summary>
        /// <param name="inSceneObjectState">The Scene Object State to copy.</param>
        protected SceneObjectState(SceneObjectState<TSceneObject> inSceneObjectState)
            : this(inSceneObjectState, null)
        {
        }

        /// <summary>
        /// Copy Constructor of a <see cref="SceneObjectState"/>.
        /// </summary>
        /// <param name="inSceneObjectState">The Scene Object State to copy.</param>
        /// <param name="inInfos">The Copying Infos.</param>
        protected SceneObjectState(SceneObjectState<TSceneObject> inSceneObjectState, CopyingInfos inInfos)
            : base(inSceneObjectState, inInfos)
        {
            // With copying infos the referenced object is mapped through them, so a copied
            // document can point at its own copy; without infos, or when it is null, the same
            // instance is shared.
            sceneObject = (inInfos != null && inSceneObjectState.sceneObject != null) ? inInfos.Copy(inSceneObjectState.sceneObject) : inSceneObjectState.sceneObject;
        }

        #endregion

        #region Methods

        #region IEditable Members

        /// <summary>
        /// Base items are yielded first, then the scene object when it is set.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable editable in base.GetReferencedItems())
                yield return editable;

            if (sceneObject != null)
                yield return sceneObject;
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var reference in base.GetByReferenceItems())
                yield return reference;

            if (sceneObject != null)
                yield return new ByReference(sceneObject, "SceneObject", SceneObjectPM);
        }

        #endregion

        #region Object overrides

        public override bool Equals(object obj)
        {
            return Equals(obj as SceneObjectState<TSceneObject>);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region IUndoable Members

        /// <summary>
        /// Clears this reference before the base unreferences its own, each through the undo-aware
        /// path when requested.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            SetSceneObjectByRef(default(TSceneObject), inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        #endregion

        #region Editable overrides

        /// <summary>
        /// Determines whether the specified editable is similar to this instance.
        /// </summary>
        /// <param name="inOther">The other editable.</param>
        /// <returns><code>true</code> if the specified editable similar to this instance, <code>false</code> otherwise.</returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as SceneObjectState<TSceneObject>;
            if (other == null)
                return false;
            // Similarity compares the referenced objects by likeness, while Equals below demands
            // the same instance.
            if (!Editable.AreSimilar(this.sceneObject, other.sceneObject))
                return false;
            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable<T> Members

        /// <summary>
        /// Determines whether the specified <see cref="GalriVo.Geometry.Configurations.States.SceneObjectState`1"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="GalriVo.Geometry.Configurations.States.SceneObjectState`1"/> to compare with this instance.</param>
        /// <returns><code>true</code> if the specified <see cref="GalriVo.Geometry.Configurations.States.SceneObjectState`1"/> is equal to this instance; otherwise, <code>false</code>.</returns>
        public bool Equals(SceneObjectState<TSceneObject> other)
        {
            if (other == null)
                return false;
            if (!ReferenceEquals(this.sceneObject, other.sceneObject))
                return false;
            return base.Equals(other);
        }

        #endregion

        /// <summary>
        /// Copy the specified values from another instance.
        /// </summary>
        /// <param name="inOther">The other instance.</param>
        /// <returns><code>true</code> if a modification has been made, <code>false</code> otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            var other = inOther as SceneObjectState<TSceneObject>;
            if (other == null)
                return false;

            bool modif = false;
            if (!ReferenceEquals(this.sceneObject, other.sceneObject))
            {
                SceneObject = other.sceneObject;
                modif = true;
            }

            return modif | base.Equalise(inOther);
        }

        /// <summary>
        /// Get the known types of this KnownObject.
        /// </summary>
        /// <returns>The known types.</returns>
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Replaces the specified object with this object.
        /// </summary>
        /// <param name="inOther">The object to replace.</param>
        /// <param name="inInfos">The Replacing Infos.</param>
        /// <returns><code>true</code> if the replacement has been successful, <code>false</code> otherwise.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as SceneObjectState<TSceneObject>;
            if (other == null)
                return false;

            bool modif = false;
            // The result of replacing the scene object is collected but not returned; only the
            // base result decides the outcome.
            if (this.sceneObject != null)
                modif |= this.sceneObject.Replace(other.sceneObject, inInfos);

            return base.Replace(other, inInfos);
        }

        #endregion

        #region IWritable Members

        protected override long WriteRaw(IWriter inWriter)
        {
            long returns = base.WriteRaw(inWriter);
            // Writes a reference to the scene object instead of its content.
            returns = returns + inWriter.WriteByReference("SceneObject", this.sceneObject);
            return returns;
        }

        #endregion

        #region IReadable Members

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<TSceneObject>("SceneObject", this, (r) => sceneObject = r, SceneObjectPM);
        }

        #endregion
    }
}
