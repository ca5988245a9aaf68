/*
 * Holds one material to apply to a whole set of shapes as a configuration state. SetTo gives that
 * material to each shape in SceneObjectSet whose CanChangeMaterial is true. The material is held
 * as a reference to another editable, not copied: SetMaterial goes through SetByReference with
 * optional undo, SetMaterialRaw updates back references without undo, and reading and writing use
 * the by-reference reader and writer calls. GetReferencedItems and GetByReferenceItems expose the
 * material to reference tracking, and ReplaceReference swaps it when the referenced object is
 * replaced. Equals compares materials by reference, while IsSimilar uses Editable.AreSimilar.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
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
    /// MaterialShapeSetState class
    /// </summary>
    [DebuggerDisplay("MaterialShapeSetState Material={Material}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class MaterialShapeSetState : SceneObjectSetState<IShape>, IEquatable<MaterialShapeSetState>
    {
        #region Private fields

        /// <summary>
        /// Change kind used for material notifications, back-reference updates, by-reference
        /// records and reads in this class.
        /// </summary>
        private const PropertyModifications MaterialPM = PropertyModifications.ValueModified;
        private static readonly Guid TypeIdentifier = new Guid("F428CD05-8CC5-4D12-A448-78947FBFCB10");

        /// <summary>
        /// May be null; the reference enumerations then leave it out, and SetTo passes null on to
        /// the shapes.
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
        /// <param name="inManageUndoRedo">If set to <c>true</c> manage undo / redo</param>
        public virtual void SetMaterial(IMaterial inMaterial, bool inManageUndoRedo)
        {
            // SetByReference gets the old and new material, the change kind, the undo flag and a
            // callback; the callback assigns the field and then raises PropertyChanged with
            // MaterialPM.
            this.SetByReference(this.material, inMaterial, v => { this.material = v; this.OnPropertyChanged(nameof(this.Material), MaterialPM); }, nameof(this.Material), MaterialPM, inManageUndoRedo);
        }

        /// <summary>
        /// Set material raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public virtual void SetMaterialRaw(IMaterial inValue)
        {
            // Back references are moved from the old material to the new one before the field
            // changes; this is why the constructors call this method instead of assigning the
            // field.
            this.ModifyBackReferencesRaw(this.material, inValue, nameof(this.Material), MaterialPM);
            this.material = inValue;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialShapeSetState"/> class.
        /// </summary>
        public MaterialShapeSetState()
        {
            // Starts with no material.
            material = null;
        }

        /// <summary>
        /// The base takes the shape set; the material is attached raw, so its back reference is
        /// recorded without an undo entry.
        /// </summary>
        public MaterialShapeSetState(HashSet<IShape> inShapeList, IMaterial inMaterial)
            : base(inShapeList)
        {
            SetMaterialRaw(inMaterial);
        }

        protected MaterialShapeSetState(IReader inReader)
            : base(inReader)
        {
            // ReadByReference gets this state, the change kind and a callback that only assigns
            // the field.
            inReader.ReadByReference<IMaterial>(nameof(Material), this, x => { material = x; }, MaterialPM);
        }

        /// <summary>
        /// Builds an instance of <see cref="MaterialShapeSetState"/> by copy.
        /// </summary>
        /// <param name="inMaterialShapeSetState">inMaterialShapeSetState</param>
        public MaterialShapeSetState(MaterialShapeSetState inMaterialShapeSetState)
        : this(inMaterialShapeSetState, null)
        { }

        /// <summary>
        /// Builds an instance of <see cref="MaterialShapeSetState"/> by copy with copying infos.
        /// </summary>
        /// <param name="inMaterialShapeSetState">inMaterialShapeSetState</param>
        /// <param name="inInfos">The infos.</param>
        public MaterialShapeSetState(MaterialShapeSetState inMaterialShapeSetState, CopyingInfos inInfos)
            : base(inMaterialShapeSetState, inInfos)
        {
            // The copy refers to the same material object as the source; SetMaterialRaw records
            // the back reference for the new state.
            SetMaterialRaw(inMaterialShapeSetState.material);
        }

        #region IEquatable<MaterialShapeSetState> Membres

        public override bool Equals(object obj)
        {
            // A non-MaterialShapeSetState argument becomes null, which the typed Equals rejects.
            return Equals(obj as MaterialShapeSetState);
        }

        public override int GetHashCode()
        {
            // Identity hash, so it does not change when the material or the shape set changes.
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then the material, and only when it is set.
            foreach (IEditable editable in base.GetReferencedItems())
                yield return editable;
            if (material != null)
                yield return material;
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference byRef in base.GetByReferenceItems())
                yield return byRef;
            // Describes the material link with the same name and change kind that the setters use.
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
            // Shapes whose CanChangeMaterial is false are skipped silently.
            foreach (var so in SceneObjectSet)
            {
                if (so.CanChangeMaterial)
                {
                    so.SetMaterial(material, inManageUndoRedo);
                }
            }
            // Returns true whatever happened, including for an empty set or when every shape was
            // skipped.
            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="MaterialShapeSetState" /> is similar to this instance.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            MaterialShapeSetState other = inOther as MaterialShapeSetState;
            if (other == null)
                return false;
            // Similarity of the materials, not identity; two distinct but similar materials pass
            // this check.
            if (!Editable.AreSimilar(material, other.material))
                return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="MaterialShapeSetState" /> is equal to this instance.
        /// </summary>
        public bool Equals(MaterialShapeSetState other)
        {
            if (other == null)
                return false;
            // A reference comparison on the interface: two distinct material objects are unequal
            // here even if IsSimilar would accept them.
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
            MaterialShapeSetState other = inOther as MaterialShapeSetState;
            if (other == null)
                return false;

            bool equalised = false;
            if (this.material != other.material)
            {
                // Goes through the property so that the change is undoable and updates back
                // references.
                this.Material = other.material;
                equalised = true;
            }

            // The non-short-circuit | always runs base.Equalise; the result is true if either step
            // changed something.
            return equalised | base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            MaterialShapeSetState other = inOther as MaterialShapeSetState;
            // Only a type check is added; a state of another type returns false without calling
            // the base.
            if (other == null)
                return false;

            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace gets the current material, the old and new referenceables and a
            // setter that calls SetMaterial with the flag it supplies.
            bool sizeReturn = inInfos.Replace(this, material, inOld, inNew, (v, b) => { SetMaterial(v, b); });
            // The | makes the base always replace its own references too, whatever the material
            // result was.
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
            // Creates a state with no material and the base's default shape set.
            return () => { return new MaterialShapeSetState(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Builds an instance through the protected reader constructor.
            return (reader) => { return new MaterialShapeSetState(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MaterialShapeSetState) };
        }

        public override object Clone()
        {
            // Same as Copy with null copying infos.
            return new MaterialShapeSetState(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            // The shape set is copied by the base with the infos; the material stays shared.
            return new MaterialShapeSetState(this, inInfos);
        }

        #endregion

        #region IO methods

        protected override long WriteRaw(IWriter inWriter)
        {
            long sizeToReturn = base.WriteRaw(inWriter);
            // Written as a reference, so what is stored is the link to the material, not its
            // content.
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
