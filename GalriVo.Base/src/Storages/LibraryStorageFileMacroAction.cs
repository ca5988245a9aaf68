/*
 * Records which library asset a macro step refers to, so the step can later rebuild a
 * LibraryStorageFile through CreateStorageFile. The asset identifier is the only state added to
 * the base action. It is persisted both through the DataContract attributes and through the
 * WriteRaw/ReadRaw pair. The type registers itself as a known object with a fixed type identifier
 * and factory delegates for empty and reader-based creation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Storages
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class LibraryStorageFileMacroAction : StorageFileMacroAction, IEquatable<LibraryStorageFileMacroAction>
    {
        #region Private Members

        private Guid assetIdentifier;

        #endregion
        #region Public Properties

        [DataMember]
        public Guid AssetIdentifier
        {
            get { return assetIdentifier; }
            set { assetIdentifier = value; }
        }

        #endregion
        #region Constructor

        public LibraryStorageFileMacroAction()
        {
            // Guid.Empty marks an action not yet tied to an asset; the parameterless factory
            // delegate produces this state, and ReadRaw fills it in.
            this.assetIdentifier = Guid.Empty;
        }

        public LibraryStorageFileMacroAction(LibraryStorageFile inLibraryStorageFile)
            : base(inLibraryStorageFile)
        {
            // Keeps the identifier rather than the asset; Equals, GetHashCode and serialization
            // all work from this value alone.
            this.assetIdentifier = inLibraryStorageFile.Asset.AssetIdentifier;
        }

        #endregion
        #region IO Constructors

        /// <summary>
        /// Used by the reader factory delegate; the base reads its fields first, then the
        /// identifier is read under the same key WriteRaw uses.
        /// </summary>
        private LibraryStorageFileMacroAction(IReader inReader)
            : base(inReader)
        {
            this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
        }

        #endregion
        #region Copy Constructors

        public LibraryStorageFileMacroAction(LibraryStorageFileMacroAction inLibraryStorageFileMacroAction)
            : this(inLibraryStorageFileMacroAction, null)
        {
            
        }

        public LibraryStorageFileMacroAction(LibraryStorageFileMacroAction inLibraryStorageFileMacroAction, CopyingInfos inInfos)
            : base(inLibraryStorageFileMacroAction, inInfos)
        {
            this.assetIdentifier = inLibraryStorageFileMacroAction.assetIdentifier;
        }

        #endregion
        #region Overrides of Object

        public override string ToString()
        {
            return "LibraryStorageFileMacroAction";
        }

        public override bool Equals(Object obj)
        {
            return Equals(obj as LibraryStorageFileMacroAction);
        }

        public override int GetHashCode()
        {
            // Hash follows the asset identifier, which Equals compares, so equal actions hash
            // the same.
            return this.assetIdentifier.GetHashCode();
        }

        #endregion
        #region Overrides of StorageFileMacroAction

        public override IStorageFile CreateStorageFile()
        {
            return new LibraryStorageFile(this);
        }

        #endregion
        #region Implementation of IKnownObject

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Hands the DataContract serializer every type the application's known-object factory
            // has registered, through the KnownType attribute on the class.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region Implementation of IEquatable<LibraryStorageFileMacroAction>

        public bool Equals(LibraryStorageFileMacroAction other)
        {
            if (other == null)
                return false;

            // Actions for different assets are unequal whatever the base state holds; only when
            // the identifiers match does the base comparison decide.
            if (this.assetIdentifier != other.assetIdentifier)
                return false;

            return base.Equals(other);
        }

        #endregion
        #region Implementation of IKnownObject.

        private static readonly Guid TypeIdentifier = new Guid("780E984F-C1EE-4223-AD7C-B58C560558CA");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier; 
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new LibraryStorageFileMacroAction();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new LibraryStorageFileMacroAction(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(LibraryStorageFileMacroAction) };
        }

        #endregion
        #region Implementation of ICopyable.

        public override object Clone()
        {
            return new LibraryStorageFileMacroAction(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new LibraryStorageFileMacroAction(this, inInfos);
        }

        #endregion

        #region IO Methodes

        /// <summary>
        /// Base fields are written first and the identifier last; ReadRaw and the reader
        /// constructor read in the same order, so changing one side alone misaligns the stream. The
        /// returned count sums the base's bytes and the Guid's.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 bytesWritten = base.WriteRaw(inWriter);

            bytesWritten += inWriter.WriteGuid("AssetIdentifier", ref this.assetIdentifier);

            return bytesWritten;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
        }

        #endregion
    }
}
