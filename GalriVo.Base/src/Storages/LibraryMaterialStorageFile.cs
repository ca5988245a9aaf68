/*
 * Represents a library material asset as a storage file with the ".mat" extension, and pairs it
 * with a serializable macro action that records the file and the material's asset identifier.
 * CreateMacroAction captures a file as an action, and CreateStorageFile on the action rebuilds a
 * file by looking the asset up again through the application's assets service. The action writes
 * and reads its own identifier after the base fields, and its known-object delegates let it be
 * recreated either empty or from a reader.
 */
namespace GalriVo.Base.Storages {
    using GalriVo.Base.Assets;
    using GalriVo.Base.Editables;
    using System;
    
    /// <summary>
    /// A file-type storage item that wraps one IMaterialAsset; its connector id and asset come from
    /// the base LibraryStorageItem.
    /// </summary>
    public sealed class LibraryMaterialStorageFile : global::GalriVo.Base.Storages.LibraryStorageItem<global::GalriVo.Base.Assets.IMaterialAsset>, global::GalriVo.Base.Storages.ILibraryStorageFile {

        public override GalriVo.Base.Storages.StorageItemType ItemType {
            get {
                return global::GalriVo.Base.Storages.StorageItemType.File;
            }
        }

        /// <summary>
        /// Ext and ReadFileExt both return ".mat", so material files are written and read under the
        /// same extension.
        /// </summary>
        public string Ext {
            get {
                return ".mat";
            }
        }

        public string ReadFileExt {
            get {
                return ".mat";
            }
        }

        /// <summary>
        /// Material files have no thumbnail file, so this is always null.
        /// </summary>
        public global::GalriVo.Base.Storages.IStorageFile Thumbnail {
            get {
                return null;
            }
        }

        public LibraryMaterialStorageFile(Guid inConnectorId, global::GalriVo.Base.Assets.IMaterialAsset inAsset) : base(inConnectorId, inAsset) {
        }

        /// <summary>
        /// Rebuilds a file from a recorded action: the connector id is taken as stored, and the
        /// asset is fetched by AssetIdentifier from the IAssetsService of
        /// ApplicationContext.Current, so that service must be registered before this runs.
        /// </summary>
        public LibraryMaterialStorageFile(global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction inLibraryMaterialStorageFileMacroAction) :
            base(
                inLibraryMaterialStorageFileMacroAction.ConnectorId,
                global::GalriVo.Base.Context.ApplicationContext.Current.FindService<global::GalriVo.Base.Assets.IAssetsService>().GetAsset<global::GalriVo.Base.Assets.IMaterialAsset>(inLibraryMaterialStorageFileMacroAction.AssetIdentifier)) {
        }

        /// <summary>
        /// The inverse of CreateStorageFile: the action stores this file's asset identifier, so
        /// action.CreateStorageFile() yields a file for the same asset.
        /// </summary>
        public GalriVo.Base.Macros.IMacroAction CreateMacroAction() {
            return new global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction(this);
        }

        /// <summary>
        /// The description is the base path description and the title is the base name; no
        /// material-specific text is added.
        /// </summary>
        public override string GetDescription() {
            return PathDescription;
        }

        public override string GetTitle() {
            return Name;
        }
    }
    
    /// <summary>
    /// A macro action for MaterialStorageFile.
    /// This macro action contains the library asset identifier,
    /// as well as its storage file.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public sealed class LibraryMaterialStorageFileMacroAction : global::GalriVo.Base.Storages.StorageFileMacroAction, IEquatable<global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction> {
        
        /// <summary>
        /// A constant returned by GetTypeIdentifier, so every instance of this action type reports
        /// the same identifier to the known-object machinery.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AAFCA044-5EC7-40F5-B786-484919A9300B");

        private System.Guid assetIdentifier;

        /// <summary>
        /// Gets or sets the asset identifier
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        public Guid AssetIdentifier {
            get { return assetIdentifier; }
            set { assetIdentifier = value; }
        }

        /// <summary>
        /// Default LibraryMaterialStorageFileMacroAction constructor
        /// </summary>
        public LibraryMaterialStorageFileMacroAction()
            : base() {
            // Starts with Guid.Empty; the parameterless known-object delegate uses this
            // constructor, and the identifier stays empty until ReadRaw or the setter assigns one.
            assetIdentifier = Guid.Empty;
        }

        /// <summary>
        /// Library material macro action constructor taking a library material file
        /// as parameter
        /// </summary>
        public LibraryMaterialStorageFileMacroAction(LibraryMaterialStorageFile inLibraryMaterialStorageFile)
            : base(inLibraryMaterialStorageFile) {
            // The file's Asset must be non-null here, because its AssetIdentifier is read
            // directly.
            assetIdentifier = inLibraryMaterialStorageFile.Asset.AssetIdentifier;
        }

        /// <summary>
        /// Material macro action constructor taking a reader as parameter
        /// </summary>
        LibraryMaterialStorageFileMacroAction(global::GalriVo.Base.RW.Serializers.IReader inReader)
            : base(inReader) {
            // Reads the key "AssetIdentifier", the same key WriteRaw writes and ReadRaw reads;
            // renaming it in one place would stop stored actions from round-tripping.
            assetIdentifier = inReader.ReadGuid("AssetIdentifier");
        }

        /// <summary>
        /// LibraryMaterialStorageFileMacroAction copy constructor.
        /// </summary>
        public LibraryMaterialStorageFileMacroAction(global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction inLibraryMaterialStorageFileMacroAction)
            : this(inLibraryMaterialStorageFileMacroAction, null) {
        }

        /// <summary>
        /// LibraryMaterialStorageFileMacroAction copy constructor with copy info's
        /// </summary>
        public LibraryMaterialStorageFileMacroAction(global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction inLibraryMaterialStorageFileMacroAction, CopyingInfos inInfos)
            : base(inLibraryMaterialStorageFileMacroAction, inInfos) {
            // The Guid is a value type, so the copy gets its own identifier; inInfos is used only
            // by the base copy.
            assetIdentifier = inLibraryMaterialStorageFileMacroAction.assetIdentifier;
        }

        public override string ToString() {
            return "LibraryMaterialStorageFileMacroAction";
        }

        /// <summary>
        /// The as-cast turns any other type into null, which the typed Equals answers with false.
        /// </summary>
        public override bool Equals(object obj) {
            return Equals(obj as LibraryMaterialStorageFileMacroAction);
        }

        public override int GetHashCode() {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override global::GalriVo.Base.Storages.IStorageFile CreateStorageFile() {
            return new global::GalriVo.Base.Storages.LibraryMaterialStorageFile(this);
        }

        /// <summary>
        /// Named in the KnownType attribute on the class, so the data contract serializer finds it
        /// by reflection and receives every type the KnownObjectFactory holds.
        /// </summary>
        [GalriVo.Base.Attributes.Preserve]
        static System.Collections.Generic.IEnumerable<Type> GetKnownType() {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// The cheap asset identifier check comes first, and only when both identifiers match are
        /// the base storage-file fields compared.
        /// </summary>
        public bool Equals(global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction other) {
            if (other == null) {
                return false;
            }

            if (this.assetIdentifier != other.assetIdentifier) {
                return false;
            }

            return base.Equals(other);
        }

        public override Guid GetTypeIdentifier() {
            return TypeIdentifier;
        }

        public override GalriVo.Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            return () => {
                return new global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction();
            };
        }

        /// <summary>
        /// This lambda is the only way outside code can reach the private reader constructor.
        /// </summary>
        public override GalriVo.Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            return (GalriVo.Base.RW.Serializers.IReader reader) => {
                return new global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction(reader);
            };
        }

        public override Type[] GetKnownTypes() {
            return new Type[]
            {
                typeof(global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction),
            };
        }

        /// <summary>
        /// Clone copies with null copying info; Copy passes inInfos to the base so links to objects
        /// that were already copied can be reused.
        /// </summary>
        public override object Clone() {
            return new global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos) {
            return new global::GalriVo.Base.Storages.LibraryMaterialStorageFileMacroAction(this, inInfos);
        }

        /// <summary>
        /// The base fields are written before the identifier, and ReadRaw reads them in that same
        /// order; the returned value is the base result plus the WriteGuid result.
        /// </summary>
        protected override long WriteRaw(GalriVo.Base.RW.Serializers.IWriter inWriter) {
            long result = base.WriteRaw(inWriter);
            result += inWriter.WriteGuid("AssetIdentifier", ref assetIdentifier);
            return result;
        }

        protected override void ReadRaw(GalriVo.Base.RW.Serializers.IReader inReader) {
            base.ReadRaw(inReader);
            assetIdentifier = inReader.ReadGuid("AssetIdentifier");
        }
    }
}
