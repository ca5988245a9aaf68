/*
 * Represents a material backed by a material document on disk, adding the document's path, its
 * modification identifier and a list of output textures to the base Material. Each of the three
 * values has a public property whose setter goes through SetValue with undo/redo and raises a
 * change notification, a Set...(value, inManageUndoRedo) variant, and a Set...Raw variant that
 * only assigns the field. The fields are written and read after the base data in one fixed order
 * (ModificationID, Path, OutputTextures), and they take part in equality, similarity, Equalise and
 * copying. Instances come from the known-object factory delegates or from constructors taking a
 * document, another instance or a macro action.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.IO;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// A representative class for Material in the GalriVo software.
    /// </summary>
    [DebuggerDisplay("MaterialDocumentMaterial {Path}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class MaterialDocumentMaterial : Material, IEquatable<MaterialDocumentMaterial>
    {
        #region Members
        
        /// <summary>
        /// Get the path of this material in the file system.
        /// </summary>
        [DataMember]
        public String Path
        {
            get
            {
                return path;
            }
            set
            {
                SetPath(value, true);
            }
        }
        /// <summary>
        /// Hands the current value, the new one and an applier lambda to SetValue. The applier
        /// stores the path and notifies with PropertyModifications.Texture, so listeners see a path
        /// change as a texture change.
        /// </summary>
        public void SetPath(String inValue, bool inManageUndoRedo)
        {
            this.SetValue(path, inValue, (v) =>
            {
                path = v;
                OnPropertyChanged("Path", PropertyModifications.Texture);
            }, "Path", inManageUndoRedo);
        }
        /// <summary>
        /// Assigns the field only: no undo entry and no change notification.
        /// </summary>
        public void SetPathRaw(String inValue)
        {
            path = inValue;
        }
        private String path;


        /// <summary>
        /// Gets the output textures.
        /// </summary>
        /// <value>
        /// The output textures.
        /// </value>
        public List<TextureData> OutputTextures
        {
            get { return outputTextures; }
            set { SetOutputTextures(value, true); }
        }
        /// <summary>
        /// Same pattern as SetPath. The list reference itself is stored, not a copy of it.
        /// </summary>
        public void SetOutputTextures(List<TextureData> inValue, bool inManageUndoRedo)
        {
            this.SetValue(outputTextures, inValue, (v) =>
            {
                outputTextures = v;
                OnPropertyChanged("OutputTextures", PropertyModifications.Texture);
            }, "OutputTextures", inManageUndoRedo);
        }
        public void SetOutputTexturesRaw(List<TextureData> inValue)
        {
            outputTextures = inValue;
        }
        private List<TextureData> outputTextures;

        /// <summary>
        /// Gets the modification identifier.
        /// </summary>
        /// <value>
        /// The modification identifier.
        /// </value>
        public Int32 ModificationID
        {
            get { return modificationID; }
            set { SetModificationID(value, true); }
        }
        /// <summary>
        /// Unlike the other two setters, this one notifies with PropertyModifications.Data.
        /// </summary>
        public void SetModificationID(Int32 inValue, bool inManageUndoRedo)
        {
            this.SetValue(modificationID, inValue, (v) =>
            {
                modificationID = v;
                OnPropertyChanged("ModificationID", PropertyModifications.Data);
            }, "ModificationID", inManageUndoRedo);
        }
        public void SetModificationIDRaw(Int32 inValue)
        {
            modificationID = inValue;
        }
        private Int32 modificationID;


        #endregion

        #region Builders

        /// <summary>
        /// Defaults are ModificationID 0, no path and an empty texture list, with reflexions
        /// switched on.
        /// </summary>
        public MaterialDocumentMaterial()
        {
            modificationID = 0;
            path = null;
            outputTextures = new List<TextureData>();

            this.SetReflexionsRaw(true);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialDocumentMaterial" /> class.
        /// </summary>
        /// <param name="inPath">The path.</param>
        /// <param name="inMaterialDocument">The store.</param>
        public MaterialDocumentMaterial(String inPath, MaterialDocument inMaterialDocument)
        {
            // inMaterialDocument must not be null, since its ModificationID and OutputTextures are
            // read straight away; the textures are taken through Clone<TextureData>.
            modificationID = inMaterialDocument.ModificationID;
            path = inPath;
            outputTextures = inMaterialDocument.OutputTextures.Clone<TextureData>();

            this.SetReflexionsRaw(true);
        }

        #endregion
        
        #region Internal Builders

        /// <summary>
        /// Fields are read in the same order WriteRaw writes them. Files older than 1.0.51 get
        /// reflexions forced on.
        /// </summary>
        private MaterialDocumentMaterial(IReader inReader)
            : base(inReader)
        {
            modificationID = inReader.ReadInt("ModificationID");
            path = inReader.ReadString("Path");
            outputTextures = inReader.ReadReadableList<TextureData>("OutputTextures");

            if (inReader.FileVersion.IsBefore(1, 0, 51))
                this.SetReflexionsRaw(true);
        }

        public MaterialDocumentMaterial(MaterialDocumentMaterial inMaterialDocumentMaterial) 
            : this(inMaterialDocumentMaterial, null)
        { }

        /// <summary>
        /// new List&lt;TextureData&gt;(...) gives this copy its own list, but the TextureData items
        /// in it are shared with the source. A null list stays null.
        /// </summary>
        public MaterialDocumentMaterial(MaterialDocumentMaterial inMaterialDocumentMaterial, CopyingInfos inInfos)
            : base(inMaterialDocumentMaterial, inInfos)
        { 
            modificationID = inMaterialDocumentMaterial.modificationID;
            path = inMaterialDocumentMaterial.path;
            outputTextures = inMaterialDocumentMaterial.outputTextures != null ? new List<TextureData>(inMaterialDocumentMaterial.outputTextures) : null;
        }

        /// <summary>
        /// The material keeps the macro action's list reference, so both objects hold the same
        /// list.
        /// </summary>
        public MaterialDocumentMaterial(IDocument inDocument, MaterialDocumentMaterialMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            modificationID = inMacroAction.ModificationID;
            path = inMacroAction.Path;
            outputTextures = inMacroAction.OutputTextures;
        }

        #endregion
        
        #region object Members

        /// <summary>
        /// Anything that is not a MaterialDocumentMaterial becomes null here and compares as
        /// unequal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as MaterialDocumentMaterial);
        }

        #endregion

        #region IEditable Members

        /// <summary>
        /// A user name wins when it is set. Otherwise the file name without extension is used, so
        /// an empty user name with path "mats/Steel.mat" shows "Steel". When both are empty,
        /// userName is returned as is.
        /// </summary>
        public override string GetTreeText()
        {
            if (string.IsNullOrEmpty(userName) && !String.IsNullOrEmpty(path))
                return System.IO.Path.GetFileNameWithoutExtension(path);
            else
                return userName;
        }

        #endregion

        #region IMaterial Implementation

        /// <summary>
        /// Gets the material's macro action instance.
        /// </summary>
        /// <returns>A new instance of the material macro action.</returns>
        public override IMaterialMacroAction GetMacroAction()
        {
            // Each call builds a new action that snapshots this material's current values.
            return new MaterialDocumentMaterialMacroAction(this);
        }

        /// <summary>
        /// Compares this instance with another object based on values.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool IsSimilar(Object inOther)
        {
            // Checks run in this order: type, modification identifier, path (culture-sensitive),
            // then texture similarity through Editable.AreSimilar, and finally the base material's
            // similarity.
            MaterialDocumentMaterial lMaterialDocumentMaterial = inOther as MaterialDocumentMaterial;
            if (lMaterialDocumentMaterial == null)
                return false;

            if (modificationID != lMaterialDocumentMaterial.modificationID)
                return false;
            
            if (!String.Equals(path, lMaterialDocumentMaterial.path, StringComparison.CurrentCulture))
                return false;

            if (!Editable.AreSimilar(outputTextures, lMaterialDocumentMaterial.outputTextures))
                return false;

            return base.IsSimilar(lMaterialDocumentMaterial);
        }

        #endregion

        #region IEquatable<MaterialDocumentMaterial> Members

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(MaterialDocumentMaterial other)
        {
            // Same field order as IsSimilar, but the textures are compared with ListEquals instead
            // of similarity.
            if (other == null) return false;

            if (modificationID != other.modificationID)
                return false;

            if (!String.Equals(path, other.path, StringComparison.CurrentCulture))
                return false;
            
            if (!outputTextures.ListEquals(other.outputTextures))
                return false;

            return base.Equals(other);
        }
        
        /// <summary>
        /// Copies each differing value from inOther and reports whether anything changed. Path is
        /// assigned through its property, which goes through SetValue with undo and raises a
        /// notification. ModificationID and the texture list are assigned to the fields directly,
        /// and the list reference from the other instance is taken as is. base.Equalise is the left
        /// operand of ||, so it always runs.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var lOther = inOther as MaterialDocumentMaterial;
            if (lOther == null) return false;

            bool lModified = false;
            if (modificationID != lOther.modificationID)
            {
                modificationID = lOther.modificationID;
                lModified = true;
            }

            if (!String.Equals(path, lOther.path, StringComparison.CurrentCulture))
            {
                Path = lOther.path;
                lModified = true;
            }

            if (!outputTextures.ListEquals(lOther.outputTextures))
            {
                outputTextures = lOther.outputTextures;
                lModified = true;
            }

            return base.Equalise(inOther) || lModified;
        }
        
        #endregion

        #region Internal Methods

        /// <summary>
        /// Backs the KnownType attribute: data contract serialization receives every type
        /// registered in the known-object factory.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IKnownObject Members
		
        /// <summary>
        /// Static unique identifier type of the class (specific to each class)
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x810dfd7e, 0x5ed5, 0x4c1c, 0xba, 0xea, 0x32, 0xab, 0xd6, 0xe4, 0xef, 0x27);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
		
        /// <summary>
        /// The parameterless delegate builds a default instance; the reader delegate below reaches
        /// the private reader constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new MaterialDocumentMaterial();
        }
		
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new MaterialDocumentMaterial(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MaterialDocumentMaterial) };
        }

        #endregion
        
        /// <summary>
        /// Cloning is copying with null copying infos.
        /// </summary>
        public override Object Clone()
        {
            return new MaterialDocumentMaterial(this);
        }

        public override Object Copy(CopyingInfos inInfos)
        {
            return new MaterialDocumentMaterial(this, inInfos);
        }
        
        /// <summary>
        /// Only another MaterialDocumentMaterial can replace this one; the replacement itself is
        /// left to the base.
        /// </summary>
        public override bool Replace(Object inOther, ReplacingInfos inInfos)
        {
            MaterialDocumentMaterial lMaterialDocumentMaterial = inOther as MaterialDocumentMaterial;
            if (lMaterialDocumentMaterial == null)
                return false;

            return base.Replace(lMaterialDocumentMaterial, inInfos);
        }

        #region IWritable Implementation

        /// <summary>
        /// Base data comes first, then the three fields, and the byte counts reported by each write
        /// are summed. The order must match ReadRaw and the reader constructor. Path is passed by
        /// ref, so WriteString can update the field.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            var lBytesWrited = base.WriteRaw(inWriter);

            lBytesWrited += inWriter.WriteInt("ModificationID", this.modificationID);
            lBytesWrited += inWriter.WriteString("Path", ref this.path);
            lBytesWrited += inWriter.WriteWritables("OutputTextures", this.outputTextures);

            return lBytesWrited;
        }

        /// <summary>
        /// Mirrors WriteRaw field for field. Older files get the same reflexion upgrade as the
        /// reader constructor.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.modificationID = inReader.ReadInt("ModificationID");
            this.path = inReader.ReadString("Path");
            this.outputTextures = inReader.ReadReadableList<TextureData>("OutputTextures");

            if (inReader.FileVersion.IsBefore(1, 0, 51))
                this.SetReflexionsRaw(true);
        }

        #endregion
    }
}
