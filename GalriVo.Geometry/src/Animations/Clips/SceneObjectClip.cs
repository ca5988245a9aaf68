using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Scenes;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Animations.Clips
{
    /// <summary>
    ///     <para>
    ///         Represents a 'SceneObject' <see cref="Clip{TKeyFrame}"/>.
    ///     </para>
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class SceneObjectClip<TSceneObject, TKeyFrame> : Clip<TKeyFrame>, IEquatable<SceneObjectClip<TSceneObject, TKeyFrame>> where TSceneObject : SceneObject where TKeyFrame : KeyFrame
    {
        #region Members

        /// <summary>
        /// Flag raised with every SceneObject change notification, so listeners can tell this
        /// property apart from the base clip's properties.
        /// </summary>
        private const PropertyModifications SceneObjectPM = PropertyModifications.Other1;
        /// <summary>
        /// Never set by the parameterless constructor; it stays null until assigned, read or
        /// copied.
        /// </summary>
        private TSceneObject sceneObject;

        #endregion

        #region Properties

        /// <summary>
        ///     <para>
        ///         Gets or sets an <see cref="SceneObject"/> associated with this <see cref="KeyFrame{TKeyFrame}.Clip"/>, if any.
        ///     </para>
        /// </summary>
        /// <remarks>
        ///     <para>
        ///         Setter triggers an <see cref="UndoRedoManager"/> instruction.
        ///     </para>
        /// </remarks>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public TSceneObject SceneObject
        {
            get
            {
                // Plain field read, with no side effects or resolution step.
                return sceneObject;
            }
            set
            {
                // Always records an undo/redo step; call SetSceneObjectByRef with false when the
                // change must stay out of history.
                SetSceneObjectByRef(value, true);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     <para>
        ///         Changes the value of the <see cref="SceneObject"/> with no undo/redo manager instruction.
        ///     </para>
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        public void SetSceneObjectRaw(TSceneObject inValue)
        {
            // Bypasses SetByReference entirely: no change notification is raised and nothing is
            // recorded for undo/redo. Only use this where the caller handles those itself.
            sceneObject = inValue;
        }

        /// <summary>
        ///     <para>
        ///         Changes the value of the <see cref="SceneObject"/>.
        ///     </para>
        /// </summary>
        /// <param name="inValue">The new value to set.</param>
        /// <param name="inManageUndoRedo">A value indicating whether or not an <see cref="UndoRedoManager"/> instruction should be triggered.</param>
        public void SetSceneObjectByRef(TSceneObject inValue, bool inManageUndoRedo)
        {
            // The lambda is the only path that both stores the value and raises the change
            // notification. The helper is given the old value so it can record an undo/redo step
            // when inManageUndoRedo is true.
            this.SetByReference<TSceneObject>(sceneObject, inValue, v => { sceneObject = v; OnPropertyChanged(nameof(SceneObject), SceneObjectPM); }, nameof(SceneObject), SceneObjectPM, inManageUndoRedo);
        }

        /// <summary>
        ///     <para>
        ///         Gets the object associated with this <see cref="Clip"/>.
        ///     </para>
        /// </summary>
        /// <returns>The object associated with this <see cref="Clip"/>.</returns>
        public override ISceneObject AssociatedSceneObject
        {
            get
            {
                // Returns the same field as SceneObject, seen through the ISceneObject interface
                // for code that only knows the base Clip type.
                return sceneObject;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> class.
        ///     </para>
        /// </summary>
        public SceneObjectClip()
            : base()
        {
            // A new clip starts unbound; code that reads the scene object must allow for null.
            this.sceneObject = null;
        }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inReader">The reader to use.</param>
        public SceneObjectClip(IReader inReader)
            : base(inReader)
        {
            // The reference is handed to a setter callback instead of being returned. This lets
            // the reader assign it whenever it resolves the reference, rather than at this point.
            // The setter writes the field directly, so no undo/redo step is recorded while
            // loading.
            inReader.ReadByReference<TSceneObject>(nameof(SceneObject), this, r => sceneObject = r, SceneObjectPM);
        }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inSceneObjectClip">The <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> to copy.</param>
        public SceneObjectClip(SceneObjectClip<TSceneObject, TKeyFrame> inSceneObjectClip)
            : this(inSceneObjectClip, null)
        { }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inSceneObjectClip"> The <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> to copy.</param>
        /// <param name="inInfos">The <see cref="CopyingInfos"/> to use.</param>
        public SceneObjectClip(SceneObjectClip<TSceneObject, TKeyFrame> inSceneObjectClip, CopyingInfos inInfos)
            : base(inSceneObjectClip, inInfos)
        {
            // With copying infos, the scene object is copied through them so the clone can point
            // to the copied object. Without them, the clone shares the same scene object instance
            // as the source. A null source reference stays null in both cases.
            if (inInfos != null)
                this.sceneObject = inSceneObjectClip.sceneObject != null ? inInfos.Copy<TSceneObject>(inSceneObjectClip.sceneObject) : null;
            else
                this.sceneObject = inSceneObjectClip.sceneObject;
        }
        #endregion

        #region Editable Overrides

        /// <summary>
        ///     <para>
        ///         Gets the <see cref="SceneObjectClip"/> description.
        ///     </para>
        /// </summary>
        public override string Description
        {
            get
            {
                // Reads UserName from the field, or an empty string when no scene object is set.
                return sceneObject != null ? sceneObject.UserName : string.Empty;
            }
        }

        /// <summary>
        ///     <para>
        ///         Gets all items referenced (by polymorphic relation) in this <see cref="SceneObjectClip"/>.
        ///     </para>
        /// </summary>
        /// <returns>A collection of items referenced in this <see cref="SceneObjectClip"/>.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then the scene object. The scene object is yielded only when
            // one is set, so an unbound clip adds nothing.
            foreach (var value in base.GetReferencedItems())
                yield return value;
            if (sceneObject != null)
                yield return sceneObject;
        }

        /// <summary>
        ///     <para>
        ///         Gets all items referenced (by aggregate relation) in this <see cref="SceneObjectClip"/>.
        ///     </para>
        /// </summary>
        /// <returns>A collection of items referenced in this <see cref="SceneObjectClip"/>.</returns>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            // The reference is reported with its property name and modification flag, matching
            // what WriteRaw and the reader use for this property.
            foreach (var value in base.GetByReferenceItems())
                yield return value;
            if (sceneObject != null)
                yield return new ByReference(sceneObject, nameof(SceneObject), SceneObjectPM);
        }

        /// <summary>
        ///     <para>
        ///         Indicates whether this instance and a specified object are equal.
        ///     </para>
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        /// <returns><c>true</c> if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // The 'as' cast turns an object of any other type, or null, into a false result.
            return Equals(obj as SceneObjectClip<TSceneObject, TKeyFrame>);
        }

        /// <summary>
        ///     <para>
        ///         Returns the hash code for this instance.
        ///     </para>
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Identity-based hash: two clips can be Equals by value yet hash differently.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        ///     <para>
        ///         Removes any references to an <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> (must only be used when removing from the application).
        ///     </para>
        /// </summary>
        /// <param name="inManageUndoRedo">A value indicating whether or not an <see cref="UndoRedoManager"/> instruction should be triggered.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The reference is cleared first, through the undo-aware setter, before the base class
            // removes its own references.
            SetSceneObjectByRef(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        ///     <para>
        ///         Determines whether this instance and another specified <see cref="ISimilar"/> object have a similar value.
        ///     </para>
        /// </summary>
        /// <param name="inOther">The <see cref="ISimilar"/> to compare to this instance.</param>
        /// <returns><c>true</c> if the other object's value is similar to this instance; otherwise, <c>false</c>.</returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as SceneObjectClip<TSceneObject, TKeyFrame>;
            if (other == null)
                return false;
            // The scene objects are compared for similarity, not identity, before the base clip
            // state is checked.
            if (Editable.AreSimilar(sceneObject, other.sceneObject) == false)
                return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        ///     <para>
        ///         Determines whether this instance equals another specified <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/>.
        ///     </para>
        /// </summary>
        /// <param name="other">The <see cref="SceneObjectClip{TSceneObject, TKeyFrame}"/> to compare to this instance.</param>
        /// <returns><c>true</c> if the other object equals this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(SceneObjectClip<TSceneObject, TKeyFrame> other)
        {
            if (other == null)
                return false;
            // object.Equals treats two null scene objects as equal and compares non-null ones with
            // their own Equals override.
            if (!object.Equals(sceneObject, other.sceneObject))
                return false;
            return base.Equals(other);
        }

        /// <summary>
        ///     <para>
        ///         Equalises the current instance with the specified <see cref="IEditable"/> instance.
        ///     </para>
        /// </summary>
        /// <param name="inOther">The <see cref="IEditable"/> instance to equalise with.</param>
        /// <returns><c>true</c> if the current instance was modified; otherwise, <c>false</c>.</returns>
        public override bool Equalise(object inOther)
        {
            // Any argument that is not this exact generic clip type is left alone and reported as
            // unmodified.
            var otherSceneObjectClip = inOther as SceneObjectClip<TSceneObject, TKeyFrame>;
            if (otherSceneObjectClip == null)
                return false;
            var modified = false;
            if (!object.Equals(sceneObject, otherSceneObjectClip.sceneObject))
            {
                // Goes through the public setter, so equalising records an undo/redo step for this
                // property.
                SceneObject = otherSceneObjectClip.sceneObject;
                modified = true;
            }
            // Non-short-circuit '|' so the base class is always equalised, even when this property
            // already changed.
            return modified | base.Equalise(inOther);
        }

        /// <summary>
        ///     <para>
        ///         Gets the knowns types of this object.
        ///     </para>
        /// </summary>
        /// <returns>The know types of this object.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // The DataContract serializer calls this through the KnownType attribute, and it lists
            // every type from the application's known object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        ///     <para>
        ///         Replaces any references to another <see cref="IEditable"/> instance in the current instance.
        ///     </para>
        /// </summary>
        /// <param name="inOther">The <see cref="IEditable"/> instance to replace in the current instance.</param>
        /// <param name="inInfos">The <see cref="ReplacingInfos"/> to use.</param>
        /// <returns><c>true</c> if the current instance was modified; otherwise, <c>false</c>.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as SceneObjectClip<TSceneObject, TKeyFrame>;
            if (other == null)
                return false;
            bool modified = false;
            // The replace request is forwarded to the current scene object together with the other
            // clip's scene object. It is skipped when this clip has none.
            if (sceneObject != null)
                modified |= sceneObject.Replace(other.sceneObject, inInfos);
            // '|' keeps the base Replace running whatever this property reported.
            return modified | base.Replace(other, inInfos);
        }

        /// <summary>
        ///     <para>
        ///         Writes all custom primitives (and parent's ones if needed) values with the specified <see cref="IWriter"/>.
        ///     </para>
        /// </summary>
        /// <param name="inWriter">The <see cref="IWriter"/> to use.</param>
        /// <returns>The amount of writtent bytes.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first; ReadRaw and the reader constructor must read in the
            // same order.
            long size = base.WriteRaw(inWriter);
            // Written as a reference, not as an embedded object, so the scene object is stored
            // once and shared.
            size += inWriter.WriteByReference<TSceneObject>(nameof(SceneObject), this.sceneObject);
            return size;
        }

        /// <summary>
        ///     <para>
        ///         Reads all primitives (and parent's ones if needed) values with the specified <see cref="IReader"/>.
        ///     </para>
        /// </summary>
        /// <param name="inReader">The <see cref="IReader"/> to use.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // Must mirror WriteRaw: base fields are read first, then the SceneObject reference.
            base.ReadRaw(inReader);
            inReader.ReadByReference<TSceneObject>(nameof(SceneObject), this, r => sceneObject = r, SceneObjectPM);
        }

        #endregion
    }
}
