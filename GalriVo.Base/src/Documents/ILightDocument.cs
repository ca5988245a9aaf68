using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GalriVo.Base.Documents
{
    /// <summary>
    /// Interface of document that can be opened without loading all the data.
    /// </summary>
    public interface ILightDocument : IDocument
    {
        #region Methods

        /// <summary>
        /// Used for quickopen (get infos without uncompressinga all stream data).
        /// </summary>
        /// <param name="inStream"></param>
        /// <param name="inCancellationToken"></param>
        void LoadHeader(System.IO.Stream inStream, CancellationToken inCancellationToken);

        #endregion
    }

    /// <summary>
    /// Interface for a document that can be stored as a package (ie. a groupe of documents which describes a final file, ie. this file and its references, like rif or simulation files).
    /// <br/>Example: a GalriVo'Touch project file stored as a Zip containing a Manifest and other additional files (scan, configurations...).
    /// </summary>
    //See https://docs.microsoft.com/fr-fr/dotnet/standard/io/packaging
    public interface IPackageDocument : IDocument
    {

    }

    /// <summary>
    /// Interface for a manifest of a package (packagea, e.g. a project file and others files, interdependant).
    /// </summary>
    /// <remarks>Related with ISO : "Open Packaging Convention : Part 2 : Packaging directory structure"</remarks>
    public interface IPackageManifest : IFile
    {
        /// <summary>
        /// The first element is the root document, as GetRootItem returns Entries[0].
        /// </summary>
        List<PackageEntryDescription> Entries
        {
            get; set;
        }

        /// <summary>
        /// Syntactic sugar.
        /// </summary>
        SemVersion Version
        {
            get; set;
        }
    }

    /// <summary>
    /// Interface that describing a file entry into a package/container (such a Zip) file.
    /// </summary>
    public interface IPackageEntryDescription
    {
        #region Properties

        string OriginalAbsolutePath
        {
            get; set;
        }

        string RelativePath
        {
            get; set;
        }

        bool HaveVersion
        {
            get; set;
        }

        /// <summary>
        /// Can be null if <see cref="HaveVersion"/> is false.
        /// </summary>
        SemVersion Version
        {
            get; set;
        }

        #endregion
    }

    /// <summary>
    /// The flag is read once, at construction. Later changes to the document are not reflected in
    /// it.
    /// </summary>
    public class CurrentDocumentIsModifyingChangedEventArgs : EventArgs
    {
        #region Public fields

        public readonly IDocument Document;
        public readonly bool IsModifying;

        #endregion

        #region Constructor

        public CurrentDocumentIsModifyingChangedEventArgs(IDocument inDocument)
        {
            Document = inDocument;
            // A null document is reported as not modifying.
            IsModifying = inDocument != null ? inDocument.IsModifying : false;
        }

        #endregion
    }

    public class CurrentDocumentIsModifiedChangedEventArgs : EventArgs
    {
        #region Public fields

        public readonly IDocument Document;
        public readonly bool IsModified;

        #endregion

        #region Constructor

        public CurrentDocumentIsModifiedChangedEventArgs(IDocument inDocument)
        {
            Document = inDocument;
            // A null document is reported as not modified.
            IsModified = inDocument != null ? inDocument.IsModified : false;
        }

        #endregion
    }

    public class CurrentDocumentIsReadOnlyChangedEventArgs : EventArgs
    {
        #region Public fields

        public readonly IDocument Document;
        public readonly bool IsReadOnly;

        #endregion

        #region Constructor

        public CurrentDocumentIsReadOnlyChangedEventArgs(IDocument inDocument)
        {
            Document = inDocument;
            // A null document counts as read-only. A non-null document must implement IEditable,
            // or the cast throws InvalidCastException.
            IsReadOnly = inDocument != null ? inDocument.IsReadOnly : true;
        }

        #endregion
    }

    public class CurrentDocumentChangedEventArgs : EventArgs
    {
        #region Public fields

        public readonly IDocument PreviousDocument;
        public readonly IDocument CurrentDocument;

        #endregion

        #region Constructor

        /// <summary>
        /// Either document may be null, for example when the first document is opened or the last
        /// one is closed.
        /// </summary>
        public CurrentDocumentChangedEventArgs(IDocument inPreviousDocument, IDocument inCurrentDocument)
        {
            PreviousDocument = inPreviousDocument;
            CurrentDocument = inCurrentDocument;
        }

        #endregion
    }
}
