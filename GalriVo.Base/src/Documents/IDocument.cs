using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Types;
using S = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Documents {
	/// <summary>
	/// A document is itself referenceable and editable, and it also acts as a file. It owns the
	/// editables that hold it in their Document property, and it resolves their identifiers.
	/// </summary>
	public interface IDocument : IReferenceable, IEditable, IParametersContainer, INotifyPropertyChanged, IViewProvider, IViewModelProvider, IUndoable, IValidatable, GalriVo.Base.Types.ICloneable, IEqualisable, ISimilar, ICopyable, IReplaceable, IDisplayable, IWritable, IKnownObject, IReadable, IUnitDependent, ITitleProvider, IDescriptionProvider, GalriVo.Core.RW.IFile {
		#region Extension

		/// <summary>
		/// Get the current <see cref="Extension"/>.
		/// </summary>
		string Extension { get; }

		#endregion

		#region SceneName

		/// <summary>
		/// Get the current <see cref="SceneName"/>.
		/// </summary>
		string SceneName { get; }

		#endregion

		#region IsModifying

		/// <summary>
		/// Get the current <see cref="IsModifying"/>.
		/// </summary>
		bool IsModifying { get; }

		#endregion

		#region IsModified

		/// <summary>
		/// Get or set the current <see cref="IsModified"/>.
		/// </summary>
		bool IsModified { get; set; }

		#endregion

		#region Filename

		/// <summary>
		/// Get or set the current <see cref="Filename"/>.
		/// </summary>
		string Filename { get; set; }

		/// <summary>
		/// Setter pairs in this contract follow one pattern. The plain setter takes
		/// inManageUndoRedo to choose whether the change is recorded for undo. The Raw form assigns
		/// the value with no undo record.
		/// </summary>
		void SetFilename(string inValue, bool inManageUndoRedo);

		void SetFilenameRaw(string inValue);

		#endregion

		#region ThumbnailImageType

		/// <summary>
		/// Get or set the <see cref="ThumbnailImageType"/> value.
		/// </summary>
		ImageBinaryType ThumbnailImageType { get; set; }

		void SetThumbnailImageType(ImageBinaryType inValue, bool inManageUndoRedo);

		void SetThumbnailImageTypeRaw(ImageBinaryType inValue);

		#endregion

		#region ThumbnailImageData

		/// <summary>
		/// Get or set the <see cref="ThumbnailImageData"/> value.
		/// </summary>
		byte[] ThumbnailImageData { get; set; }

		void SetThumbnailImageData(byte[] inValue, bool inManageUndoRedo);

		void SetThumbnailImageDataRaw(byte[] inValue);

		#endregion

		#region Identifier

		/// <summary>
		/// Get the document identifier.
		/// </summary>
		string Identifier { get; }

		#endregion

		#region Category

		/// <summary>
		/// Get document category
		/// </summary>
		string Category { get; }

		#endregion

		/// <summary>
		/// Rewrites relative links when the root folder moves from inRootFolderBefore to
		/// inRootFolderAfter.
		/// </summary>
		void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo);

		#region Save

		/// <summary>
		/// Each Save overload returns false when the save did not complete.
		/// </summary>
		bool Save();

		bool Save(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		bool Save(SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		#endregion

		#region SaveAs

		/// <summary>
		/// Saves under inFilename with the chosen serializer.
		/// </summary>
		bool SaveAs(SerializerType inSerializerType, string inFilename, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		#endregion

		#region SaveTemplate

		/// <summary>
		/// Saves the document as a template instead of as a regular file.
		/// </summary>
		bool SaveTemplate(SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		#endregion

		void InitializeDefaultDocument();

		void Unregister();

		void UpdateRecentDocuments(IStorageFile inFile);

		/// <summary>
		/// Each lookup returns false and leaves the out value unusable when no match is found. The
		/// generic forms also need the match to be of the requested type.
		/// </summary>
		bool TryGetByIdentifier(Guid inIdentifier, out IEditable outEditable);
		bool TryGetByIdentifier<TEditable>(Guid inIdentifier, out TEditable outEditable) where TEditable : class, IEditable;
		bool TryGetByIdentifier(IReferenceableIdentifier inIdentifier, out IReferenceable outReferenceable);
		bool TryGetByIdentifier<TReferenceable>(IReferenceableIdentifier inIdentifier, out TReferenceable outReferenceable) where TReferenceable : class, IReferenceable;

		/// <summary>
		/// Adds to the list it is given, which the caller must create first; it does not replace
		/// it.
		/// </summary>
		void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles);

		/// <summary>
		/// Dessine une image du document et le sauve dans un fichier PNG.
		/// </summary>
		bool SavePngSnapshot(Stream inStream);

		/// <summary>
		/// Dessine une image du document et la sauve dans un document de type PNG.
		/// </summary>
		bool SavePngSnapshot();

		/// <summary>
		/// Charge une image PNG représentant un snapshot du document.
		/// </summary>
		byte[] LoadPngSnapshot();

		/// <summary>
		/// Writes a QR code image in PNG format.
		/// </summary>
		bool SavePngQRCode();

		bool SavePngQRCode(Stream inStream);

		/// <summary>
		/// PropertiesToWrite fills the list with header properties to write. PropertiesFromRead
		/// takes them back in after a read.
		/// </summary>
		void PropertiesToWrite(IList<IRWFileHeaderProperty> inList);

		void PropertiesFromRead(IList<IRWFileHeaderProperty> inList);

	}
}
