/*
 * Represents a material document saved in its own file type. It holds a material model choice, an
 * optional Substance3D material and a list of output textures, plus a modification counter and a
 * thumbnail that are carried in the file header. The public setters route through SetValue with an
 * undo flag and raise change notifications, while the Raw setters assign the field directly.
 * Changing the model also replaces or clears the substance material. The document holds no scene
 * items, so the item queries return null or empty sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base.Documents;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Editables;
using GalriVo.Base.Attributes;
using System.Resources;
using System.Threading.Tasks;
using GalriVo.Base.Actions;
using GalriVo.Core.RW;
using GalriVo.Base.RW;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Materials;
using GalriVo.Core.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Macros;
using CacheResources = GalriVo.Geometry.Properties.Resources;
using GalriVo.Base.Extensions;
using GalriVo.Base.Context;
using GalriVo.Geometry.Extensions;

namespace GalriVo.Geometry.Documents
{
    /// <summary>
    /// Represents a material document
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    [System.Diagnostics.DebuggerDisplay("MaterialDocument '{filename}' IsModifying={IsModifying} IsCorrupt={IsCorrupt}")]
    public class MaterialDocument : BaseDocument, IEquatable<MaterialDocument>
    {
        /// <summary>
        /// Header keys that name the entries written by PropertiesToWrite and matched by
        /// PropertiesFromRead.
        /// </summary>
        private const string HeaderModificationID = "ModificationID";
        public const string HeaderThumbnail = "Thumbnail";
        public const string MaterialExtension = ".RctMat";
        public const string MaterialScene = "GalriVoTouchMaterial";

        /// <summary>
        /// model and substanceMaterial go together: setting Model to Substance3D installs a fresh
        /// material, and setting it to PBR sets the material to null.
        /// </summary>
        private MaterialModel model;
        private Substance3DMaterial substanceMaterial;
        /// <summary>
        /// Not part of the serialized body; this field and thumbnail are carried only by the file
        /// header properties.
        /// </summary>
        private int modificationID;
        private TextureData thumbnail;
        private List<TextureData> outputTextures;

        #region Create
        public MaterialDocument()
            : base()
        {
            // Defaults to the Substance3D model with an empty material, no thumbnail and an empty,
            // non-null texture list.
            this.model = MaterialModel.Substance3D;
            this.substanceMaterial = new Substance3DMaterial();
            this.modificationID = 0;
            this.thumbnail = null;
            this.outputTextures = new List<TextureData>();
        }

        public MaterialDocument(IReader inReader)
            : base(inReader)
        {
            // Reads the body in the same order as WriteRaw. The modification counter stays at 0
            // and the thumbnail at null here; PropertiesFromRead fills both from the header.
            this.model = (MaterialModel) inReader.ReadEnumAsByte("Model");
            this.substanceMaterial = inReader.ReadReadable<Substance3DMaterial>("SubstanceMaterial");
            this.outputTextures = inReader.ReadReadableList<TextureData>("OutputTextures");
            this.thumbnail = null;
        }

        public MaterialDocument(MaterialDocument inMaterialDocument)
            : this(inMaterialDocument, null)
        { }

        public MaterialDocument(MaterialDocument inMaterialDocument, CopyingInfos inInfos)
            : base(inMaterialDocument, inInfos)
        {
            this.model = inMaterialDocument.Model;

            // With null infos the single-argument Substance3DMaterial copy constructor is used;
            // otherwise the infos are passed on. A null material stays null.
            if (inInfos == null)
            { this.substanceMaterial = inMaterialDocument.SubstanceMaterial == null ? null : new Substance3DMaterial(inMaterialDocument.SubstanceMaterial); }
            else
            { this.substanceMaterial = inMaterialDocument.SubstanceMaterial == null ? null : new Substance3DMaterial(inMaterialDocument.SubstanceMaterial, inInfos); }

            // The thumbnail is shared with the source. outputTextures gets a new list holding the
            // same TextureData references, so adding or removing textures on one document does not
            // affect the other.
            this.thumbnail = inMaterialDocument.thumbnail;
            this.outputTextures = inMaterialDocument.outputTextures == null ? null : new List<TextureData>(inMaterialDocument.outputTextures);
        }
        #endregion

        /// <summary>
        /// The extension and scene name both come from the public constants above.
        /// </summary>
        public override string Extension { get { return MaterialDocument.MaterialExtension; } }
        public override string SceneName { get { return MaterialDocument.MaterialScene; } }

        public static readonly Guid TypeIdentifier = new Guid("62B62B1D-4012-4931-AEE4-E45A2619786E");

        #region Object functions
        public override bool Equals(object obj)
        {
            return this.Equals(obj as MaterialDocument);
        }
        public override int GetHashCode()
        {
            // Identity hash, independent of the fields compared by Equals.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        /// <summary>
        /// Does nothing; the constructor defaults are the whole initial state.
        /// </summary>
        public override void InitializeDefaultDocument()
        {
        }

        /// <summary>
        /// Adds no references of its own; both enumerations pass on only what the base yields.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference item in base.GetByReferenceItems())
                yield return item;
        }

        /// <summary>
        /// Completes at once with true without reading anything, whatever inRegister is.
        /// </summary>
        public Task<bool> LoadFromFileAsync(bool inRegister)
        {
            return Task.FromResult(true);
        }

        ///<summary>
        ///Sets or retrieves the material model
        ///</summary>
        [EnumByteParameterType(Name = "MaterialModel", ResourceType = typeof(CacheResources), Prompt = "MaterialModel_Prompt", EnumType = typeof(MaterialModel))]
        [DataMember(EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(LodMode.None)]
        public MaterialModel Model
        {
            get { return model; }
            set
            {
                // An unchanged value returns early, so no undo entry is made and the substance
                // material is not reset.
                if (model == value)
                    return;

                // The model is set first, with undo, and the switch below then reads the new value
                // from the field.
                this.SetMaterialModel(value, true);

                // Substance3D replaces any existing material with a new empty one, PBR clears it,
                // and any other model value leaves it untouched. Both assignments go through the
                // SubstanceMaterial setter, so they are recorded as well.
                switch (model)
                {
                    case MaterialModel.Substance3D:
                        this.SubstanceMaterial = new Substance3DMaterial();
                        break;
                    case MaterialModel.PBR:
                        this.SubstanceMaterial = null;
                        break;
                }
            }
        }

        /// <summary>
        /// SetValue gets the old value, the new value, a delegate that assigns the field and raises
        /// PropertyChanged, and the property name; inManageUndoRedo is passed straight through.
        /// </summary>
        public void SetMaterialModel(MaterialModel inValue, bool inManageUndoRedo)
        {
            this.SetValue(model, inValue,
                delegate (MaterialModel v)
                {
                    model = v;
                    OnPropertyChanged("Model", PropertyModifications.ProgramBehaviour);
                }, "Model", inManageUndoRedo);
        }

        /// <summary>
        /// Raw setters assign the field directly, with no SetValue call and no PropertyChanged.
        /// </summary>
        public void SetMaterialModelRaw(MaterialModel inValue)
        {
            model = inValue;
        }

        ///<summary>
        ///Sets or retrieves the substance material of this document
        ///</summary>
        public Substance3DMaterial SubstanceMaterial
        {
            get { return this.substanceMaterial; }
            set { this.SetSubstanceMaterial(value, true); }
        }

        /// <summary>
        /// Stores the given instance itself, not a copy.
        /// </summary>
        public void SetSubstanceMaterial(Substance3DMaterial inValue, bool inManageUndoRedo)
        {
            this.SetValue(substanceMaterial, inValue,
                delegate (Substance3DMaterial v)
                {
                    this.substanceMaterial = v;
                    OnPropertyChanged("SubstanceMaterial", PropertyModifications.ProgramBehaviour);
                }, "SubstanceMaterial", inManageUndoRedo);
        }

        public void SetSubstanceMaterialRaw(Substance3DMaterial inValue)
        {
            substanceMaterial = inValue;
        }

        ///<summary>
        ///Retrieves the modification ID of this document
        ///</summary>
        public int ModificationID
        {
            // Read-only; within this class only the constructor default and PropertiesFromRead
            // assign it.
            get
            {
                return this.modificationID;
            }
        }

        ///<summary>
        ///Sets or retrieves the thumbnail of this document
        ///</summary>
        public TextureData ThumbnailData
        {
            // Plain field access with no undo and no change notification, unlike the other
            // properties.
            get { return this.thumbnail; }
            set { this.thumbnail = value; }
        }

        public List<TextureData> OutputTextures
        {
            get
            {
                // Returns the stored list itself, so a caller that modifies it changes the
                // document without going through SetOutputTextures.
                return outputTextures;
            }
            set
            {
                SetOutputTextures(value, true);
            }
        }

        /// <summary>
        /// Notifies with View3DRendering rather than ProgramBehaviour, unlike the model and
        /// material setters.
        /// </summary>
        public void SetOutputTextures(List<TextureData> inValue, bool inManageUndoRedo)
        {
            this.SetValue(outputTextures, inValue,
                delegate (List<TextureData> v)
                {
                    outputTextures = v;
                    OnPropertyChanged("OutputTextures", PropertyModifications.View3DRendering);
                }, "OutputTextures", inManageUndoRedo);
        }

        public void SetOutputTexturesRaw(List<TextureData> inValue)
        {
            outputTextures = inValue;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region ISimilar Members
        public override bool IsSimilar(object inOther)
        {
            MaterialDocument other = inOther as MaterialDocument;
            if (other == null)
                return false;
            // The model must match exactly, the substance material is compared with the !=
            // operator and the textures with Editable.AreSimilar; the base check runs only if all
            // of these pass.
            if (this.model != other.model)
                return false;
            if (this.substanceMaterial != other.substanceMaterial)
                return false;
            if (!Editable.AreSimilar<TextureData>(this.outputTextures, other.outputTextures))
                return false;
            return base.IsSimilar(other);
        }
        #endregion

        #region IEquatable<MaterialDocument> Members
        public bool Equals(MaterialDocument other)
        {
            if (other == null)
                return false;
            if (this.Model != other.Model)
                return false;
            if (this.SubstanceMaterial != other.SubstanceMaterial)
                return false;
            // Textures are compared with ListEquals here, whereas IsSimilar uses
            // Editable.AreSimilar.
            if (!this.outputTextures.ListEquals(other.outputTextures))
                return false;
            if (!base.Equals(other)) { return false; }
            return true;
        }
        #endregion

        #region IObjectEquatable Members
        public override bool Equalise(object inOther)
        {
            MaterialDocument other = inOther as MaterialDocument;
            if (other == null)
                return false;

            bool modified = false;

            // The model is copied before the substance material because setting Model replaces or
            // clears the material. The comparison after it then copies the other document's
            // material over that reset value.
            if (this.Model != other.Model)
            {
                this.Model = other.Model;
                modified = true;
            }

            if (this.SubstanceMaterial != other.SubstanceMaterial)
            {
                // The other document's material instance itself is assigned, so both documents
                // then refer to the same Substance3DMaterial.
                this.SubstanceMaterial = other.SubstanceMaterial;
                modified = true;
            }
            if (!this.outputTextures.ListEquals(other.outputTextures))
            {
                // Goes through the public setter with a copy of the other's list, so the change is
                // recorded for undo and each document keeps its own list.
                this.OutputTextures = other.outputTextures == null ? null : new List<TextureData>(other.outputTextures);
                modified = true;
            }
            // The non-short-circuit | makes base.Equalise run even when this level has already
            // changed something.
            return modified | base.Equalise(inOther);
        }
        #endregion

        #region IKnownObject Members
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new MaterialDocument(); };
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader) { return new MaterialDocument(reader); };
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MaterialDocument) };
        }
        #endregion

        #region ICloneable Members
        public override object Clone()
        {
            return new MaterialDocument(this);
        }
        #endregion

        #region ICopying Members
        public override object Copy(CopyingInfos inInfos)
        {
            return new MaterialDocument(this, inInfos);
        }
        #endregion

        #region IReplacing Members
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Any object that is not a MaterialDocument gives false; otherwise only the base
            // replacement runs, because this class adds no replaceable state.
            MaterialDocument other = inOther as MaterialDocument;
            if (other == null)
                return false;

            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            bool modified = false;
            // modified stays false, so the result is whatever the base returns.
            return modified | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion

        #region ISerializable Members
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The model is narrowed to a byte. The body order Model, SubstanceMaterial,
            // OutputTextures must match ReadRaw and the reader constructor.
            size += inWriter.WriteEnumAsByte<MaterialModel>("Model", (byte)this.model);
            size += inWriter.WriteWritable("SubstanceMaterial", this.substanceMaterial);
            size += inWriter.WriteWritables("OutputTextures", this.outputTextures);
            return size;
        }

        /// <summary>
        /// Get properties which should be written in the header when writing
        /// </summary>
        /// <param name="inList">The list to fill</param>
        public override void PropertiesToWrite(IList<IRWFileHeaderProperty> inList)
        {
            // Both entries are header properties flagged true, and the thumbnail is stored here
            // rather than in the body.
            inList.Add(new GalriVo.Base.RW.IntFileHeaderProperty(MaterialDocument.HeaderModificationID, modificationID, true));
            inList.Add(new TextureDataFileHeaderProperty(MaterialDocument.HeaderThumbnail, thumbnail, true));
            base.PropertiesToWrite(inList);
        }

        /// <summary>
        /// Sets the properties after the reading from the FileHeader
        /// </summary>
        /// <param name="inList"></param>
        public override void PropertiesFromRead(IList<IRWFileHeaderProperty> inList)
        {
            foreach (var property in inList)
            {
                // Matches each entry by identifier and casts it to the expected property type.
                // Unlisted identifiers are skipped, and the base still receives the whole list.
                switch (property.Identifier)
                {
                    case MaterialDocument.HeaderModificationID:
                        this.modificationID = ((GalriVo.Base.RW.IntFileHeaderProperty)property).Value;
                        break;
                    case HeaderThumbnail:
                        this.thumbnail = ((TextureDataFileHeaderProperty)property).Value;
                        break;
                }
            }
            base.PropertiesFromRead(inList);
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Base data first, then the same three body fields; the counter and the thumbnail are
            // not touched here.
            base.ReadRaw(inReader);
            this.model = (MaterialModel)inReader.ReadEnumAsByte("Model");
            this.substanceMaterial = inReader.ReadReadable<Substance3DMaterial>("SubstanceMaterial");
            this.outputTextures = inReader.ReadReadableList<TextureData>("OutputTextures");
        }
        #endregion

        #region Items
        public override bool HasRootItem
        {
            // The document holds no scene items: there is no root item, the enumerable queries
            // return null rather than empty sequences, and the out overloads return new empty
            // sets.
            get { return false; }
        }

        public override object GetRootItem()
        {
            return null;
        }

        public override IEnumerable<object> GetItems()
        {
            return null;
        }

        public override IEnumerable<object> GetItems(Type inType)
        {
            return null;
        }

        public override IEnumerable<TItem> GetItems<TItem>()
        {
            return null;
        }

        public override void GetItems<TItem1>(out HashSet<TItem1> outItems1)
        {
            outItems1 = new HashSet<TItem1>();
        }

        public override void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
        {
            outItems1 = new HashSet<TItem1>();
            outItems2 = new HashSet<TItem2>();
        }

        public override void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3)
        {
            outItems1 = new HashSet<TItem1>();
            outItems2 = new HashSet<TItem2>();
            outItems3 = new HashSet<TItem3>();
        }

        public override void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4)
        {
            outItems1 = new HashSet<TItem1>();
            outItems2 = new HashSet<TItem2>();
            outItems3 = new HashSet<TItem3>();
            outItems4 = new HashSet<TItem4>();
        }
        #endregion
    }
}
