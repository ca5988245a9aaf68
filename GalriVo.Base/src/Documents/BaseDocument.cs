using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Helpers;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.Appearances;
using GalriVo.Base.UndoRedo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

namespace GalriVo.Base.Documents
{
    ///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Class BaseDocument.
    /// Implements the <see cref="GalriVo.Base.Editables.Referenceable" />
    /// Implements the <see cref="GalriVo.Base.Documents.IDocument" />
    /// Implements the <see cref="System.IEquatable{GalriVo.Base.Documents.BaseDocument}" />
    /// </summary>
    /// <seealso cref="GalriVo.Base.Editables.Referenceable" />
    /// <seealso cref="GalriVo.Base.Documents.IDocument" />
    /// <seealso cref="System.IEquatable{GalriVo.Base.Documents.BaseDocument}" />
    ///////////////////////////////////////////////////////////////////////////
    [DebuggerDisplay("BaseDocument '{filename}' IsModifying={IsModifying} IsCorrupt={IsCorrupt}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class BaseDocument : Referenceable, IDocument, IEquatable<BaseDocument>
    {
        #region Private Members

        /// <summary>
        /// Document state flags and file data; the three protected-setter flags raise a change
        /// notification only when the value actually changes.
        /// </summary>
        private bool isCorrupt;
        private bool isModifying;
        protected bool isModified;
        private string filename;
        private ImageBinaryType thumbnailImageType;
        private byte[] thumbnailImageData;

        /// <summary>
        /// Always empty in the constructors shown; a copy takes them from the source document.
        /// </summary>
        protected readonly string identifier;
        protected readonly string category;

        /// <summary>
        /// The undo/redo manager.
        /// </summary>
        private readonly IUndoRedoManager undoRedoManager;

        /// <summary>
        /// The document store.
        /// </summary>
        private readonly IReferenceableStore refStore;

        #endregion // Private Members

        #region Abstract methods

        /// <summary>
        /// Gets a value indicating whether this IDocument has root item.
        /// </summary>
        /// <value><c>true</c> if this instance has root item; otherwise, <c>false</c>.</value>
        public abstract bool HasRootItem { get; }

        /// <summary>
        /// Returns the root object
        /// </summary>
        /// <returns>System.Object.</returns>
        public abstract object GetRootItem();

        /// <summary>
        /// Returns all items contained in this document (in an unspecified order).
        /// </summary>
        /// <returns>IEnumerable&lt;System.Object&gt;.</returns>
        public abstract IEnumerable<object> GetItems();

        /// <summary>
        /// Returns all items of type <c>inType</c> contained in this document (in an unspecified order).
        /// </summary>
        /// <param name="inType">Type inType.</param>
        /// <returns>IEnumerable&lt;System.Object&gt;.</returns>
        public abstract IEnumerable<object> GetItems(Type inType);

        /// <summary>
        /// Returns all items of type <c>TItem</c> contained in this document (in an unspecified order).
        /// </summary>
        /// <typeparam name="TItem">The type of the t item.</typeparam>
        /// <returns>IEnumerable&lt;TItem&gt;.</returns>
        public abstract IEnumerable<TItem> GetItems<TItem>() where TItem : class;

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <typeparam name="TItem1">The type of the t item1.</typeparam>
        /// <param name="outItems1">The out items1.</param>
        public abstract void GetItems<TItem1>(out HashSet<TItem1> outItems1) where TItem1 : class;

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <typeparam name="TItem1">The type of the t item1.</typeparam>
        /// <typeparam name="TItem2">The type of the t item2.</typeparam>
        /// <param name="outItems1">The out items1.</param>
        /// <param name="outItems2">The out items2.</param>
        public abstract void GetItems<TItem1, TItem2>(
            out HashSet<TItem1> outItems1,
            out HashSet<TItem2> outItems2) where TItem1 : class where TItem2 : class;

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <typeparam name="TItem1">The type of the t item1.</typeparam>
        /// <typeparam name="TItem2">The type of the t item2.</typeparam>
        /// <typeparam name="TItem3">The type of the t item3.</typeparam>
        /// <param name="outItems1">The out items1.</param>
        /// <param name="outItems2">The out items2.</param>
        /// <param name="outItems3">The out items3.</param>
        public abstract void GetItems<TItem1, TItem2, TItem3>(
            out HashSet<TItem1> outItems1,
            out HashSet<TItem2> outItems2,
            out HashSet<TItem3> outItems3)
            where TItem1 : class where TItem2 : class where TItem3 : class;

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <typeparam name="TItem1">The type of the t item1.</typeparam>
        /// <typeparam name="TItem2">The type of the t item2.</typeparam>
        /// <typeparam name="TItem3">The type of the t item3.</typeparam>
        /// <typeparam name="TItem4">The type of the t item4.</typeparam>
        /// <param name="outItems1">The out items1.</param>
        /// <param name="outItems2">The out items2.</param>
        /// <param name="outItems3">The out items3.</param>
        /// <param name="outItems4">The out items4.</param>
        public abstract void GetItems<TItem1, TItem2, TItem3, TItem4>(
            out HashSet<TItem1> outItems1,
            out HashSet<TItem2> outItems2,
            out HashSet<TItem3> outItems3,
            out HashSet<TItem4> outItems4)
            where TItem1 : class where TItem2 : class where TItem3 : class where TItem4 : class;

        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <value>The extension.</value>
        public abstract string Extension { get; }

        /// <summary>
        /// Gets the name of the scene.
        /// </summary>
        /// <value>The name of the scene.</value>
        public abstract string SceneName { get; }

        /// <summary>
        /// Initializes the default document.
        /// </summary>
        public abstract void InitializeDefaultDocument();

        #endregion // Abstract methods

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is corrupt.
        /// </summary>
        /// <value><c>true</c> if this instance is corrupt; otherwise, <c>false</c>.</value>
        public bool IsCorrupt
        {
            get => this.isCorrupt;
            // The equality check keeps a repeated assignment from raising a redundant change
            // notification.
            protected set
            {
                if (this.isCorrupt == value)
                {
                    return;
                }

                this.isCorrupt = value;
                this.OnPropertyChanged(nameof(this.IsCorrupt), PropertyModifications.Data);
            }
        }

        /// <summary>
        /// Tries the get coordinate system.
        /// </summary>
        /// <param name="outCoordinateSystem">The out coordinate system.</param>
        /// <returns><c>true</c> if a coordinate system is defined, <c>false</c> otherwise</returns>
        public virtual bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
        {
            // Default output when no system is defined; callers must check the return value before
            // using it.
            outCoordinateSystem = CoordinateSystem.XY_Z;
            return false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is modifying.
        /// </summary>
        /// <value><c>true</c> if this instance is modifying; otherwise, <c>false</c>.</value>
        public bool IsModifying
        {
            get { return this.isModifying; }
            protected set
            {
                if (this.isModifying == value)
                {
                    return;
                }

                this.isModifying = value;
                this.OnPropertyChanged(nameof(this.IsModifying), PropertyModifications.IsModifying);
            }
        }

        /// <summary>
        /// The is modified flag.
        /// </summary>
        [IgnoreEntityFramework]
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreDataMember]
        public bool IsModified
        {
            get
            {
                return this.isModified;
            }
            set
            {
                this.SetIsModified(value, true);
            }
        }

        /// <summary>
        /// Passing false for inManageUndoRedo lets save paths clear the flag without recording an
        /// undo step.
        /// </summary>
        public void SetIsModified(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(
                this.isModified,
                inValue,
                (v) => { this.isModified = v; this.OnPropertyChanged(nameof(this.IsModified), PropertyModifications.IsModified); },
                nameof(this.IsModified),
                inManageUndoRedo);
        }

        /// <summary>
        /// The Filename of the document
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Filename
        {
            get
            {
                return this.filename;
            }
            set
            {
                this.SetFilename(value, true);
            }
        }

        public void SetFilename(string inValue, bool inManageUndoRedo)
        {
            // SetPath is used here rather than SetValue; the callback records both folders before
            // the field changes so OnFilenameChanged can rebase relative links.
            this.SetPath(
                this.filename,
                inValue,
                (v) => {
                    var filenameBefore = this.filename;
                    var filenameAfter = v;
                    var rootFolderBefore = Path.GetDirectoryName(filenameBefore);
                    var rootFolderAfter = Path.GetDirectoryName(filenameAfter);
                    // The notification is flagged as Geometry and Data, so listeners treat a
                    // rename as more than a data edit.
                    this.filename = v; this.OnPropertyChanged(nameof(this.Filename), PropertyModifications.Geometry | PropertyModifications.Data);
                    this.OnFilenameChanged(filenameBefore, filenameAfter, rootFolderBefore, rootFolderAfter, inManageUndoRedo);
                },
                nameof(this.Filename),
                inManageUndoRedo);
        }

        /// <summary>
        /// Sets the field directly, with no notification, no undo entry and no OnFilenameChanged
        /// call, so dependent relative links are not updated.
        /// </summary>
        public void SetFilenameRaw(string inValue)
        {
            this.filename = inValue;
        }

        /// <summary>
        /// Type of image data
        /// </summary>
        [EnumByteParameterType(
            Name = "Document_ThumbnailImageType",
            ResourceType = typeof(Properties.Resources),
            EnumType = typeof(ImageBinaryType))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(ImageBinaryType.Unknown)]
        public ImageBinaryType ThumbnailImageType
        {
            get
            {
                return this.thumbnailImageType;
            }

            set
            {
                this.SetThumbnailImageType(value, true);
            }
        }

        public void SetThumbnailImageType(ImageBinaryType inValue, bool inManageUndoRedo)
        {
            this.SetValue(
                this.thumbnailImageType,
                inValue,
                (v) => { this.thumbnailImageType = v; this.OnPropertyChanged(nameof(this.ThumbnailImageType), PropertyModifications.Data); },
                nameof(this.ThumbnailImageType),
                inManageUndoRedo);
        }

        /// <summary>
        /// Raw setter; it skips both notification and undo recording.
        /// </summary>
        public void SetThumbnailImageTypeRaw(ImageBinaryType inValue)
        {
            this.thumbnailImageType = inValue;
        }

        /// <summary>
        /// Thumbnail image data
        /// </summary>
        [DataMember]
        public byte[] ThumbnailImageData
        {
            get
            {
                return this.thumbnailImageData;
            }

            set
            {
                this.SetThumbnailImageData(value, true);
            }
        }

        public void SetThumbnailImageData(byte[] inValue, bool inManageUndoRedo)
        {
            this.SetValue(
                this.thumbnailImageData,
                inValue,
                (v) => { this.thumbnailImageData = v; this.OnPropertyChanged(nameof(this.ThumbnailImageData), PropertyModifications.Data); },
                nameof(this.ThumbnailImageData),
                inManageUndoRedo);
        }

        /// <summary>
        /// Raw setter; the array is stored as given, not copied.
        /// </summary>
        public void SetThumbnailImageDataRaw(byte[] inValue)
        {
            this.thumbnailImageData = inValue;
        }

        /// <summary>
        /// Gets the identifier
        /// </summary>
        /// <value>The identifier</value>
        public string Identifier
        {
            get { return this.identifier; }
        }

        /// <summary>
        /// Gets the category
        /// </summary>
        /// <value>The category</value>
        public string Category
        {
            get { return this.category; }
        }

        /// <summary>
        /// This reads the application-wide manager, not the undoRedoManager field captured in the
        /// constructor.
        /// </summary>
        public override IUndoRedoManager UndoRedoManager
        {
            get { return ApplicationContext.Current.UndoRedoManager; }
        }

        #endregion // Public properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDocument"/> class.
        /// </summary>
        protected BaseDocument()
        {
            this.isCorrupt = false;
            this.isModified = false;

            this.filename = null;
            this.thumbnailImageType = ImageBinaryType.Unknown;
            // The thumbnail starts as an empty array rather than null, so length checks need no
            // null guard for a new document.
            this.thumbnailImageData = new byte[0];

            this.identifier = string.Empty;
            this.category = string.Empty;

            this.undoRedoManager = ApplicationContext.GetUndoRedoManager();
            this.refStore = new ReferenceableStore();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDocument"/> class.
        /// </summary>
        /// <param name="inReader">The <see cref="IReader" /> instance</param>
        protected BaseDocument(IReader inReader) : base(inReader)
        {
            this.isCorrupt = false;
            this.isModified = false;

            this.filename = inReader.ReadString(nameof(this.Filename));
            // Files older than 1.0.25 have no thumbnail fields, so reading them would consume
            // bytes belonging to later fields; the defaults are used instead.
            if (inReader.FileVersion.IsBefore(1, 0, 25))
            {
                this.thumbnailImageType = ImageBinaryType.Unknown;
                this.thumbnailImageData = new byte[0];
            }
            else
            {
                this.thumbnailImageType = (ImageBinaryType)inReader.ReadEnumAsByte(nameof(this.ThumbnailImageType));
                this.thumbnailImageData = inReader.ReadBytes(nameof(this.ThumbnailImageData));
            }

            this.identifier = string.Empty;
            this.category = string.Empty;

            this.undoRedoManager = ApplicationContext.GetUndoRedoManager();
            this.refStore = new ReferenceableStore();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDocument" /> class.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inInfos">The in infos.</param>
        protected BaseDocument(BaseDocument inDocument, CopyingInfos inInfos) : base(inDocument, inInfos)
        {
            this.isCorrupt = inDocument.isCorrupt;
            this.isModified = inDocument.isModified;

            this.filename = inDocument.filename;
            this.thumbnailImageType = inDocument.thumbnailImageType;
            // The byte array is cloned so the copy and the source do not share the thumbnail
            // buffer; a null source becomes an empty array.
            this.thumbnailImageData = inDocument.ThumbnailImageData != null ? (byte[])inDocument.ThumbnailImageData.Clone() : new byte[0];

            this.identifier = inDocument.identifier;
            this.category = inDocument.category;

            this.undoRedoManager = ApplicationContext.GetUndoRedoManager();
            this.refStore = new ReferenceableStore();
        }

        #endregion // Constructors

        #region IEquatable implementation

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a BaseDocument, including null, compares unequal.
            return this.Equals(obj as BaseDocument);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        #endregion // IEquatable implementation

        #region ICommand overrides

        /// <summary>
        /// called before a command is executed.
        /// Returning false will prevent the execution
        /// </summary>
        /// <param name="inContext">The context of the executed command</param>
        /// <returns>CommandReturns.</returns>
        public override CommandReturns BeforeInvoke(ICommandContext inContext)
        {
            // Only commands that declare ModifyCurrentDocument mark the document as modifying;
            // AfterExecute always clears the flag either way.
            if (inContext?.Command != null && inContext.Command.Options.Contains(CommandOptions.ModifyCurrentDocument))
            {
                this.IsModifying = true;
            }

            return CommandReturns.Ok;
        }

        /// <summary>
        /// called after the command has been executed
        /// </summary>
        /// <param name="inContext">The context of the executed command</param>
        public override void AfterExecute(ICommandContext inContext)
        {
            this.IsModifying = false;
        }

        #endregion // ICommand overrides

        #region IEditable overrides

        /// <summary>
        /// Called when value of property "inPropertyName" has changed
        /// </summary>
        /// <param name="inPropertyName"></param>
        public override void AfterValueChanged(string inPropertyName)
        {
            base.AfterValueChanged(inPropertyName);

            // Skipping the IsModified property itself stops the setter from recursing back here;
            // once the document is modified, further edits do nothing.
            if (!this.isModified && !string.Equals(inPropertyName, nameof(this.IsModified), StringComparison.Ordinal))
            {
                // Setting through the property records the flag change in undo/redo, so undoing
                // can restore the unmodified state.
                this.IsModified = true;
            }
        }

        #endregion // IEditable overrides

        #region Public methods

        /// <summary>
        /// Save the document to its file as a template.
        /// The filename itself is not stored in the saved content.
        /// </summary>
        /// <param name="inSerializerType">Type of the in serializer.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public bool SaveTemplate(SerializerType inSerializerType,  CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // The filename is nulled during serialization so a template does not embed its own
            // path; finally restores it even if Save throws.
            bool isSucceed;

            using (Stream stream = ApplicationContext.Current.FileHelper.FileWrite(this.filename, true))
            {
                // Temporary change the filename before serialization
                string copyFilename = this.filename;
                this.filename = null;
                try
                {
                    isSucceed = this.Save(stream, inSerializerType, inCancellationToken, inProgress);
                }
                finally
                {
                    // Restore filename
                    this.filename = copyFilename;
                }
            }

            // The inner Save already clears the flag; the call here is repeated after the filename
            // is restored.
            this.SetIsModified(false, false);

            return isSucceed;
        }

        /// <summary>
        /// Saves the document to its file.
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public bool Save()
        {
            return this.Save(SerializerType.BSerialize, CancellationToken.None, null);
        }

        /// <summary>
        /// Save the document to its file
        /// </summary>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public bool Save(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return this.Save(SerializerType.BSerialize, inCancellationToken, inProgress);
        }

        public bool Save(SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            using (Stream stream = ApplicationContext.Current.FileHelper.FileWrite(this.filename, true))
            {
                return this.Save( stream, inSerializerType, inCancellationToken, inProgress);
            }
        }

        /// <summary>
        /// Save the document to the stream
        /// </summary>
        /// <param name="inStream">The IO stream used for writing</param>
        /// <param name="inSerializerType">Type of the in serializer.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public override bool Save(Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            bool result;

            // Before writing, relative links are rebuilt against the document's own folder,
            // passing the same folder as both before and after; with no filename this step is
            // skipped.
            if (!string.IsNullOrEmpty(this.filename))
            {
                string currentRootFolder = Path.GetDirectoryName(this.filename);
                this.UpdateRelativeLink(currentRootFolder, currentRootFolder, false);
            }

            result = base.Save(
                inStream,
                inSerializerType,
                WriterOptions.None,
                inCancellationToken,
                inProgress);

            // Marking clean happens without an undo step, and only when base.Save succeeds.
            if (result)
            {
                this.SetIsModified(false, false);
            }

            return result;
        }

        /// <summary>
        /// Save the document value to "inFilename"
        /// </summary>
        /// <param name="inSerializerType">Type of the in serializer.</param>
        /// <param name="inFilename">The in filename.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public bool SaveAs(SerializerType inSerializerType, string inFilename, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Do not add to UndoRedo
            this.SetFilename(inFilename, false);
            // The rename is not recorded for undo, so undoing later edits will not revert the save
            // target.
            return this.Save(inSerializerType, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Load the document value from "inFilename"
        /// </summary>
        /// <typeparam name="TDocument">The type of the t document.</typeparam>
        /// <param name="inFilename">The in filename.</param>
        /// <param name="inSerializerType">Type of the in serializer.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>The loaded document.</returns>
        public static TDocument Load<TDocument>(string inFilename, SerializerType inSerializerType,  CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress) where TDocument : class, IDocument, new()
        {
            // The stream is disposed when the method returns, so the serializer must finish
            // reading before that.
            using (Stream stream = ApplicationContext.Current.FileHelper.FileRead(inFilename))
            {
                return Editable.Load<TDocument>(stream, inSerializerType, inCancellationToken, inProgress);
            }
        }

        public virtual void Unregister()
        {
        }

        /// <summary>
        /// Updates the recent documents appearance.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        public void UpdateRecentDocuments(IStorageFile inFile)
        {
            IApplicationAppearanceManager appearanceManager = ApplicationContext.Current.ApplicationAppearanceManager;
            if (appearanceManager == null)
            {
                return;
            }

            // Recent lists are kept per document type, keyed by the type identifier; a missing
            // list is created on first use.
            RecentDocuments recentFiles = appearanceManager.ApplicationAppearance.Get<RecentDocuments>(this.GetTypeIdentifier().ToString());
            if (recentFiles == null)
            {
                recentFiles = new RecentDocuments { UiItemIdentifier = this.GetTypeIdentifier().ToString() };
            }

            recentFiles.AddFile(inFile);

            appearanceManager.ApplicationAppearance.AddOrUpdate(recentFiles);
        }

        /// <summary>
        /// Retreive the Editable object by corresponding Identifier
        /// </summary>
        /// <param name="inIdentifier">The in identifier.</param>
        /// <param name="outEditable">The object associated with the corresponding identifier.</param>
        /// <returns> <code>true</code> if the operation was successful.</returns>
        public virtual bool TryGetByIdentifier(Guid inIdentifier, out IEditable outEditable)
        {
            // An empty Guid means an explicitly absent reference, which counts as success with a
            // null result; any other id fails in this base class.
            if (inIdentifier == Guid.Empty)
            {
                outEditable = null;
                return true;
            }

            outEditable = null;
            return false;
        }

        /// <summary>
        /// Try to get an IEditable corresponding to the specified guid
        /// </summary>
        /// <typeparam name="TEditable">The type of the t editable.</typeparam>
        /// <param name="inIdentifier">The in identifier.</param>
        /// <param name="outEditable">The out editable.</param>
        /// <returns><c>true</c> if found or explicitly empty, <c>false</c> otherwise</returns>
        public virtual bool TryGetByIdentifier<TEditable>(Guid inIdentifier, out TEditable outEditable) where TEditable : class, IEditable
        {
            // Is explicitly empty
            if (inIdentifier == Guid.Empty)
            {
                outEditable = null;
                return true;
            }

            IEditable editable;

            // Return true if the instance exists (not null) otherwise return false
            if (this.TryGetByIdentifier(inIdentifier, out editable))
            {
                // A found object of the wrong type is reported as failure, not success with null.
                outEditable = editable as TEditable;

                // Return true if the object is castable to TEditable
                return outEditable != null;
            }

            outEditable = null;
            return false;
        }

        /// <summary>
        /// Retreive the IReferenceable object by corresponding IReferenceableIdentifier
        /// </summary>
        /// <param name="inIdentifier"> The Id of the object to retreive.</param>
        /// <param name="outReferenceable">The object associated with the corresponding Id.</param>
        /// <returns> <code>true</code> if the operation was successful.</returns>
        public virtual bool TryGetByIdentifier(IReferenceableIdentifier inIdentifier, out IReferenceable outReferenceable)
        {
            // A null identifier means an explicitly empty reference and succeeds with a null
            // result.
            if (inIdentifier == null)
            {
                outReferenceable = null;
                return true;
            }

            return inIdentifier.TryGetByIdentifier(this, out outReferenceable);
        }

        /// <summary>
        /// Try to get an IReferenceable corresponding to the specified identifier
        /// </summary>
        /// <typeparam name="TReferenceable">The type of the t referenceable.</typeparam>
        /// <param name="inIdentifier">The in identifier.</param>
        /// <param name="outReferenceable">The out referenceable.</param>
        /// <returns><c>true</c> if found or explicitly empty, <c>false</c> otherwise</returns>
        public virtual bool TryGetByIdentifier<TReferenceable>(IReferenceableIdentifier inIdentifier, out TReferenceable outReferenceable) where TReferenceable : class, IReferenceable
        {
            // Is explicitly empty
            if (inIdentifier == null)
            {
                outReferenceable = null;
                return true;
            }

            IReferenceable iReferenceable;

            // Return true if the instance exists (not null) otherwise return false
            if (this.TryGetByIdentifier(inIdentifier, out iReferenceable))
            {
                outReferenceable = iReferenceable as TReferenceable;

                // Return true if the object is castable to TReferenceable
                return outReferenceable != null;
            }

            outReferenceable = null;
            return false;
        }

        /// <summary>
        /// Gets all external files references (regardin to the root document path)
        /// </summary>
        /// <param name="ioExternalFiles">I/O - The list of ExternalFileInformations to append</param>
        public virtual void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
        {
            // By default, do nothing
        }

        /// <summary>
        /// Determines whether the other object is similar to the current one (should focus on equal rather than identical).
        /// </summary>
        /// <param name="inOther">The other object to compate to.</param>
        /// <returns><c>true</c> if the specified other is similar; otherwise, <c>false</c></returns>
        public override bool IsSimilar(object inOther)
        {
            // Similarity ignores the filename, unlike Equals, so the same content saved at two
            // paths is still similar.
            if (!(inOther is BaseDocument document))
            {
                return false;
            }

            if (this.thumbnailImageType != document.thumbnailImageType)
            {
                return false;
            }

            // Thumbnails are compared byte by byte; the array references are not compared.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.thumbnailImageData, document.thumbnailImageData))
            {
                return false;
            }

            return base.IsSimilar(document);
        }

        /// <summary>
        /// Determines whether the specified <see cref="BaseDocument"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The BaseDocument  to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="BaseDocument"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(BaseDocument other)
        {
            if (other == null)
            {
                return false;
            }

            // Filenames are compared culture-sensitively and case-sensitively.
            if (!string.Equals(this.filename, other.filename, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (this.thumbnailImageType != other.thumbnailImageType)
            {
                return false;
            }

            if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.thumbnailImageData, other.thumbnailImageData))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Return all known types for partial serialization (when calling AfterRead callbacks for example)
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Called when the Filename of the document changes
        /// </summary>
        /// <param name="inFilenameBefore">The in filename before.</param>
        /// <param name="inFilenameAfter">The in filename after.</param>
        /// <param name="inRootFolderBefore">The in root folder before.</param>
        /// <param name="inRootFolderAfter">The in root folder after.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        protected virtual void OnFilenameChanged(string inFilenameBefore, string inFilenameAfter, string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {
        }

        /// <summary>
        /// Update all children filename references
        /// </summary>
        /// <param name="inRootFolderBefore">The in current filename (before save).</param>
        /// <param name="inRootFolderAfter">The in filename after save.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public virtual void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {
            // default behavior: should be overriden by all sub classes
        }

        /// <summary>
        /// Save the Png snapshot associated with this GalriVo document
        /// </summary>
        /// <returns><c>true</c> if the document has a filename, <c>false</c> otherwise</returns>
        public bool SavePngSnapshot()
        {
            if (string.IsNullOrEmpty(this.Filename))
            {
                return false;
            }

            // The snapshot sits beside the document with ".png" appended to the full name, e.g.
            // "a.vz" gives "a.vz.png".
            string pngFilename = this.Filename + ".png";

            Stream ioStream = null;
            try
            {
                ioStream = ApplicationContext.Current.FileHelper.FileWrite(pngFilename, true);
                // The result of the stream overload is ignored, so true means a filename exists,
                // not that bytes were written; with no thumbnail, an empty file is still created.
                this.SavePngSnapshot(ioStream);
            }
            finally
            {
                ioStream?.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Save the Png snapshot associated with this GalriVo document
        /// </summary>
        /// <param name="inStream">The IO stream used for writing</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public virtual bool SavePngSnapshot(Stream inStream)
        {
            if (this.thumbnailImageData == null || this.thumbnailImageData.Length == 0)
            {
                return false;
            }

            try
            {
                // The writer leaves the stream open; disposing it belongs to the caller.
                using (System.IO.BinaryWriter ioBinaryWriter = new System.IO.BinaryWriter(inStream, new UTF8Encoding(false, true), true))
                {
                    ioBinaryWriter.Write(this.thumbnailImageData, 0, this.thumbnailImageData.Length);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Exception(nameof(BaseDocument), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the raw bytes corresponding to the png image snapshot of this document
        /// </summary>
        /// <returns>The raw bytes of the Png image, NULL if the document doesn't have a saved Png snapshot.</returns>
        public byte[] LoadPngSnapshot()
        {
            if (string.IsNullOrEmpty(this.Filename))
            {
                return null;
            }

            string pngFilename = this.Filename + ".png";

            // First try the appended name, then the name with the extension replaced, e.g.
            // "a.vz.png", then "a.png".
            if (!ApplicationContext.Current.FileHelper.FileExists(pngFilename))
            {
                pngFilename = Path.ChangeExtension(this.Filename, ".png");
            }

            if (!ApplicationContext.Current.FileHelper.FileExists(pngFilename))
            {
                return null;
            }

            byte[] rasterBytes = null;
            using (Stream stream = ApplicationContext.Current.FileHelper.FileRead(pngFilename))
            {
                rasterBytes = stream.ReadFully();
            }

            return rasterBytes;
        }

        /// <summary>
        /// Save the Png QRCode associated with this GalriVo document
        /// </summary>
        /// <returns><c>true</c> if the QRCode file was written, <c>false</c> otherwise</returns>
        public bool SavePngQRCode()
        {
            // Checking for the helper first means no empty file is created when no QR writer is
            // available.
            if (string.IsNullOrEmpty(this.Filename))
            {
                return false;
            }

            // try to get the QRCode writer helper
            if (!ApplicationContext.Current.TryFindHelper<IQRCodeWriterHelper>(out IQRCodeWriterHelper iQRCodeWriterHelper))
            {
                return false;
            }

            // For example, "a.vz" gives "a.vz.qrcode.png".
            string qrFilename = this.Filename + ".qrcode.png";

            Stream ioStream = null;
            try
            {
                ioStream = ApplicationContext.Current.FileHelper.FileWrite(qrFilename, true);
                // As with the snapshot, the overload's result is ignored, so true means the file
                // was opened.
                this.SavePngQRCode(ioStream);
            }
            finally
            {
                ioStream?.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Save the Png QRCode associated with this GalriVo document
        /// </summary>
        /// <param name="inStream">The IO stream used for writing</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise</returns>
        public virtual bool SavePngQRCode(Stream inStream)
        {
            try
            {
                // try to get the QRCode writer helper
                if (!ApplicationContext.Current.TryFindHelper<IQRCodeWriterHelper>(out IQRCodeWriterHelper iQRCodeWriterHelper))
                {
                    return false;
                }

                string filename = this.Filename;

                filename = filename.Replace("\\", "/");

                string content = "file://" + filename;

                iQRCodeWriterHelper.WritePng(inStream, content);
            }
            catch (Exception ex)
            {
                LogHelper.Exception(nameof(this.SavePngQRCode), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills the specified list with extensible properties.
        /// </summary>
        /// <param name="inList">The in list.</param>
        public virtual void PropertiesToWrite(IList<IRWFileHeaderProperty> inList)
        {
        }

        /// <summary>
        /// Lists the specified list with extensible properties.
        /// </summary>
        /// <param name="inList">The in list.</param>
        public virtual void PropertiesFromRead(IList<IRWFileHeaderProperty> inList)
        {
        }

        /// <summary>
        /// Methods to register all known types needed for proper serialization (i.e. BSerialize, GrpcCommunicator)
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(BaseDocument) };
        }
        #endregion // Public methods

        #region Protected methods

        protected override long WriteRaw(IWriter inWriter)
        {
            long length = base.WriteRaw(inWriter);
            // Field order here must match ReadRaw and the reader constructor: filename, then
            // thumbnail type as one byte, then thumbnail bytes.
            length += inWriter.WriteString(nameof(this.Filename), ref this.filename);
            length += inWriter.WriteEnumAsByte<ImageBinaryType>(nameof(this.ThumbnailImageType), (byte)this.thumbnailImageType);
            length += inWriter.WriteBytes(nameof(this.ThumbnailImageData), this.thumbnailImageData);
            return length;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.filename = inReader.ReadString(nameof(this.Filename));
            // Same version gate as the reader constructor; keep both in step when the format
            // changes.
            if (inReader.FileVersion.IsBefore(1, 0, 25))
            {
                this.thumbnailImageType = ImageBinaryType.Unknown;
                this.thumbnailImageData = new byte[0];
            }
            else
            {
                this.thumbnailImageType = (ImageBinaryType)inReader.ReadEnumAsByte(nameof(this.ThumbnailImageType));
                this.thumbnailImageData = inReader.ReadBytes(nameof(this.ThumbnailImageData));
            }
        }
        #endregion // Protected methods
    }
}
