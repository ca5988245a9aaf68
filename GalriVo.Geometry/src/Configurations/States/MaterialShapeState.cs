/*
 * Holds one material to apply to a single shape as a configuration state. SetTo sets the shape's
 * material directly, with no CanChangeMaterial check. The material is a reference to another
 * editable: SetMaterial records an undoable change through SetByReference, SetMaterialRaw moves
 * back references without undo, and persistence reads and writes the link rather than the material
 * itself. The material is reported to reference tracking through GetReferencedItems and
 * GetByReferenceItems and is swapped by ReplaceReference. Equals and Equalise compare materials by
 * reference, while IsSimilar uses Editable.AreSimilar.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Collections.Generic;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// MaterialShapeState class
    /// </summary>
    [DebuggerDisplay("MaterialShapeState SceneObject={SceneObject.UserName} Material={Material}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class MaterialShapeState : SceneObjectState<IShape>, IEquatable<MaterialShapeState>
    {
        #region Private fields

        /// <summary>
        /// Change kind used for material notifications, back-reference updates, by-reference
        /// records and reads in this class.
        /// </summary>
        private const PropertyModifications MaterialPM = PropertyModifications.ValueModified;
        private static readonly Guid TypeIdentifier = new Guid("B589D20B-87A0-4280-9052-7B535A58A594");

        /// <summary>
        /// May be null; it is then left out of both reference enumerations and passed as null by
        /// SetTo.
        /// </summary>
        private IMaterial material;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets and sets the Material
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IMaterial Material
        {
            // Reads through the virtual GetMaterial, so an override changes what the property
            // returns.
            get { return GetMaterial(); }
            set { SetMaterial(value, true); }
        }

        /// <summary>
        /// Gets the Material.
        /// </summary>
        protected virtual IMaterial GetMaterial()
        {
            return this.material;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the material.
        /// </summary>
        /// <param name="inMaterial">The material.</param>
        public virtual void SetMaterial(IMaterial inMaterial, bool inManageUndoRedo)
        {
            // SetByReference gets the old and new material, the change kind, the undo flag and a
            // callback that assigns the field and then raises PropertyChanged.
            this.SetByReference(this.material, inMaterial, v => { this.material = v; this.OnPropertyChanged(nameof(Material), MaterialPM); }, nameof(Material), MaterialPM, inManageUndoRedo);
        }

        /// <summary>
        /// Set material raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public virtual void SetMaterialRaw(IMaterial inValue)
        {
            // Back references are moved before the field is reassigned; the constructors rely on
            // this rather than assigning the field directly.
            this.ModifyBackReferencesRaw(this.material, inValue, nameof(Material), MaterialPM);
            this.material = inValue;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialShapeState"/> class.
        /// </summary>
        public MaterialShapeState()
        {
            // Starts with no material.
            material = null;
        }

        public MaterialShapeState(IShape inShape, IMaterial inMaterial)
            : base(inShape)
        {
            // The base takes the shape; the material is attached raw, so no undo entry is made
            // while constructing.
            SetMaterialRaw(inMaterial);
        }

        protected MaterialShapeState(IReader inReader)
            : base(inReader)
        {
            // ReadByReference gets this state, the change kind and a callback that only assigns
            // the field.
            inReader.ReadByReference<IMaterial>(nameof(Material), this, x => { material = x; }, MaterialPM);
        }

        /// <summary>
        /// Builds an instance of <see cref="MaterialShapeState"/> by copy.
        /// </summary>
        /// <param name="inMaterialShapeState">inMaterialShapeState</param>
        public MaterialShapeState(MaterialShapeState inMaterialShapeState)
        : this(inMaterialShapeState, null)
        { }

        /// <summary>
        /// Builds an instance of <see cref="MaterialShapeState"/> by copy with copying infos.
        /// </summary>
        /// <param name="inMaterialShapeState">inMaterialShapeState</param>
        /// <param name="inInfos">The infos.</param>
        public MaterialShapeState(MaterialShapeState inMaterialShapeState, CopyingInfos inInfos)
            : base(inMaterialShapeState, inInfos)
        {
            // The copy refers to the same material object as the source, and its back reference is
            // recorded for the new state.
            SetMaterialRaw(inMaterialShapeState.material);
        }

        #region IEquatable<MaterialShapeState> Membres

        public override bool Equals(object obj)
        {
            // A non-MaterialShapeState argument becomes null, which the typed Equals rejects.
            return Equals(obj as MaterialShapeState);
        }

        public override int GetHashCode()
        {
            // Identity hash, independent of the material and the shape.
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then the material when one is set.
            foreach (IEditable editable in base.GetReferencedItems())
                yield return editable;
            if (material != null)
                yield return material;
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference byRef in base.GetByReferenceItems())
                yield return byRef;
            // Uses the same name and change kind as the setters, so the link matches the one
            // recorded by SetByReference.
            if (material != null)
                yield return new ByReference(material, nameof(Material), MaterialPM);
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Converts to keyframe
        /// </summary>
        /// <param name="inTime"></param>
        /// <returns></returns>
        public override GalriVo.Geometry.Animations.KeyFrames.KeyFrame ToKeyFrame(float inTime)
        {
            // Material states produce no keyframe; callers get null.
            return null;
        }

        /// <summary>
        /// Sets the specified scene.
        /// </summary>
        /// <param name="inSceneDocument">The scene document.</param>
        /// <param name="inScene">The scene.</param>
        /// <param name="inConfiguration">The configuration containing this state.</param>
        /// <param name="inManageUndoRedo">If set to <c>true</c> manage undo / redo</param>
        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            // Applies the material, null included, to the shape unconditionally, passing the undo
            // flag through.
            SceneObject.SetMaterial(material, inManageUndoRedo);
            // Always reports success; the document, scene and configuration arguments are not
            // used.
            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="MaterialShapeState" /> is similar to this instance.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            MaterialShapeState other = inOther as MaterialShapeState;
            if (other == null)
                return false;
            // Similarity of the materials, so distinct but similar materials pass.
            if (!Editable.AreSimilar(material, other.material))
                return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="MaterialShapeState" /> is equal to this instance.
        /// </summary>
        public bool Equals(MaterialShapeState other)
        {
            if (other == null)
                return false;
            // A reference comparison: distinct material objects are unequal even when IsSimilar
            // would accept them.
            if (this.material != other.material)
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        public override bool Equalise(object inOther)
        {
            // Default management
            MaterialShapeState other = inOther as MaterialShapeState;
            if (other == null)
                return false;

            bool equalised = false;
            if (this.material != other.material)
            {
                // Goes through the property so that the change is undoable and back references
                // follow.
                this.Material = other.material;
                equalised = true;
            }

            // The | always runs base.Equalise; the result is true if either step changed
            // something.
            return equalised | base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            MaterialShapeState other = inOther as MaterialShapeState;
            // A state of another type returns false without reaching the base.
            if (other == null)
                return false;

            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The setter callback calls SetMaterial with the undo flag that inInfos supplies.
            bool sizeReturn = inInfos.Replace(this, material, inOld, inNew, (v, b) => { SetMaterial(v, b); });
            // The base reference replacement runs whatever the material result was, and the two
            // results are combined.
            return sizeReturn | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion

        #region KnownObject Union method

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Referenced by name from the KnownType attribute; it returns every type registered
            // with the current known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IKnownObject Membres

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates a state with no material.
            return () => { return new MaterialShapeState(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds an instance through the protected reader constructor.
            return (reader) => { return new MaterialShapeState(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MaterialShapeState) };
        }

        public override object Clone()
        {
            // Same as Copy with null copying infos.
            return new MaterialShapeState(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            // The base copies its part with the infos; the material stays shared with the source.
            return new MaterialShapeState(this, inInfos);
        }

        #endregion

        #region IO methods

        protected override long WriteRaw(IWriter inWriter)
        {
            long sizeToReturn = base.WriteRaw(inWriter);
            // Written as a reference, so the link is stored, not the material's content.
            sizeToReturn += inWriter.WriteByReference(nameof(Material), material);
            return sizeToReturn;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must stay in the same order as WriteRaw: base fields first, then the material
            // reference.
            inReader.ReadByReference<IMaterial>(nameof(Material), this, x => { material = x; }, MaterialPM);
        }

        #endregion
    }


}
