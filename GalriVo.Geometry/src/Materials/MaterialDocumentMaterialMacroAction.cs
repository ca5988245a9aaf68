/*
 * Records a MaterialDocumentMaterial's state inside a macro. On top of what the
 * MaterialMacroAction base keeps, it holds the material's modification identifier, file path and
 * output texture list. It is built from a live material when the macro is recorded, serialized in
 * the same field order as the material, and turned back into a material by CreateMaterial during
 * replay. Equality and the hash code depend on the path alone, using the same culture-sensitive
 * comparison.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Materials
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class MaterialDocumentMaterialMacroAction : MaterialMacroAction<IMaterial>, IEquatable<MaterialDocumentMaterialMacroAction>
    {
        #region Properties

        /// <summary>
        /// Gets the modification identifier.
        /// </summary>
        /// <value>
        /// The modification identifier.
        /// </value>
        public Int32 ModificationID
        {
            // Plain field accessors, with no undo or change notification, unlike the material's
            // properties.
            get { return modificationID; }
            set { modificationID = value; }
        }
        private Int32 modificationID;

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>
        /// The path.
        /// </value>
        public String Path
        {
            get { return path; }
            set { path = value; }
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
            set { outputTextures = value; }
        }
        private List<TextureData> outputTextures;

        #endregion

        #region Builders

        /// <summary>
        /// Defaults match the material's parameterless constructor: 0, no path and an empty list.
        /// </summary>
        public MaterialDocumentMaterialMacroAction()
        {
            modificationID = 0;
            path = null;
            outputTextures = new List<TextureData>();
        }

        /// <summary>
        /// The action gets its own list, so later changes to the material's list do not reach it,
        /// though the TextureData items are shared. A material with a null OutputTextures makes the
        /// List constructor throw ArgumentNullException.
        /// </summary>
        public MaterialDocumentMaterialMacroAction(MaterialDocumentMaterial inSceneObject):
            base(inSceneObject)
        { 
            modificationID = inSceneObject.ModificationID;
            path = inSceneObject.Path;
            outputTextures = new List<TextureData>(inSceneObject.OutputTextures);
        }

        #endregion

        #region Internal Builders

        /// <summary>
        /// Read order must match WriteRaw: ModificationID, Path, OutputTextures.
        /// </summary>
        protected MaterialDocumentMaterialMacroAction(IReader inReader)
            : base(inReader)
        { 
            modificationID = inReader.ReadInt("ModificationID");
            path = inReader.ReadString("Path");
            outputTextures = inReader.ReadReadableList<TextureData>("OutputTextures");
        }

        public MaterialDocumentMaterialMacroAction(MaterialDocumentMaterialMacroAction inMaterialDocumentMaterialMacroAction)
            : this(inMaterialDocumentMaterialMacroAction, null)
        { }

        /// <summary>
        /// A null texture list stays null in the copy; otherwise the list is duplicated and its
        /// items are shared.
        /// </summary>
        public MaterialDocumentMaterialMacroAction(MaterialDocumentMaterialMacroAction inMaterialDocumentMaterialMacroAction, CopyingInfos inInfos)
            : base(inMaterialDocumentMaterialMacroAction, inInfos)
        {
            modificationID = inMaterialDocumentMaterialMacroAction.modificationID;
            path = inMaterialDocumentMaterialMacroAction.path;
            outputTextures = inMaterialDocumentMaterialMacroAction.outputTextures != null ? new List<TextureData>(inMaterialDocumentMaterialMacroAction.outputTextures) : null;
        }

        #endregion

        #region Object Members

        public override bool Equals(Object obj)
        {
            return this.Equals(obj as MaterialDocumentMaterialMacroAction);
        }

        /// <summary>
        /// Hash of the path, using the same culture-sensitive comparison as Equals.
        /// </summary>
        public override Int32 GetHashCode()
        {
            // Consistent with Equals, which also looks only at the path. Two actions with the same
            // path but different modification identifiers compare equal and hash alike. A null
            // path hashes to 0.
            return path == null ? 0 : StringComparer.CurrentCulture.GetHashCode(path);
        }

        #endregion

        #region IMaterialMacroAction Members

        /// <summary>
        /// Replay builds a new material from this action through the material's macro action
        /// constructor, which keeps this action's texture list reference.
        /// </summary>
        public override IMaterial CreateMaterial(IDocument inDocument)
        {
            return new MaterialDocumentMaterial(inDocument, this);
        }

        #endregion

        #region IEquatable<MaterialDocumentMaterialMacroAction> Members

        /// <summary>
        /// Only the path is compared. Modification identifier, textures and any base state are not
        /// considered.
        /// </summary>
        public bool Equals(MaterialDocumentMaterialMacroAction other)
        {
            if (other == null) return false;
            if (!String.Equals(path, other.path, StringComparison.CurrentCulture)) return false;

            return true;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Supplies every registered known type to data contract serialization.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IKnownObject Implementation
		
        /// <summary>
        /// Static unique identifier type of the class (specific to each class)
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x66a28c95, 0xfb31, 0x4cd8, 0x8b, 0x2b, 0x50, 0xc8, 0x2c, 0xae, 0xe0, 0x51);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new MaterialDocumentMaterialMacroAction();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new MaterialDocumentMaterialMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MaterialDocumentMaterialMacroAction) };
        }

        #endregion

        public override Object Clone()
        {
            return new MaterialDocumentMaterialMacroAction(this);
        }

        public override Object Copy(CopyingInfos inInfos)
        {
            return new MaterialDocumentMaterialMacroAction(this, inInfos);
        }

        #region IWritable Implementation

        /// <summary>
        /// Written after the base data in the same order the material uses, and the byte counts are
        /// summed.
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
        /// Mirrors WriteRaw so that a written action reads back field for field.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.modificationID = inReader.ReadInt("ModificationID");
            this.path = inReader.ReadString("Path");
            this.outputTextures = inReader.ReadReadableList<TextureData>("OutputTextures");
        }

        #endregion
    }
}
