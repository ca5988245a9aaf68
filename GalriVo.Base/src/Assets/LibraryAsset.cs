using System;
using System.Collections.Generic;
using GalriVo.Base.Actions;
using GalriVo.Base.Assets.Descriptions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Assets
{
	/// <summary>
	/// LibraryAsset.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	[DebuggerDisplay("LibraryAsset : {AssetName}")]
	public sealed class LibraryAsset : Editable, ILibraryAsset
	{
		#region Fields

		/// <summary>
		/// Fixed per-type identifier returned by GetTypeIdentifier and used when storing instances;
		/// changing it breaks the match between stored data and this type.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid(0xFCF4FBD0, 0x6735, 0x4342, 0x84, 0xB2, 0x04, 0x13, 0x1D, 0xFA, 0x10, 0x92);

		/// <summary>
		/// Guid.Empty means no identifier has been assigned yet; the setter allows exactly one
		/// assignment away from Guid.Empty.
		/// </summary>
		Guid assetIdentifier;

		string assetName;
		string assetDescription;
		bool isSystem;
		LibraryContentType contentType;

		/// <summary>
		/// Folders and assets start null and are not created by any constructor, copied, compared
		/// or serialized here; every reader checks for null first.
		/// </summary>
		List<IFolderAsset> folders;
		List<IAsset> assets;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the type of this asset.
		/// </summary>
		/// <value>
		/// A value from <see cref="AssetType"/> enumeration.
		/// </value>
		/// <remarks>
		/// In this version, this property always return <see cref="AssetType.Library"/>.
		/// </remarks>
		public AssetType AssetType
		{
			get { return AssetType.Library; }
		}
		/// <summary>
		/// Gets or sets an identifier that uniquely identifies this asset.
		///	If this value is equals to <see cref="Guid.Empty"/>,
		/// this instance has no valid identifier for store the asset.
		/// </summary>
		/// <value>
		/// A <see cref="Guid"/> that represents the unique identifier raw value for store the asset.
		/// </value>
		/// <exception cref="InvalidOperationException">
		/// On set, this instance does not defined a <see cref="AssetIdentifier" /> value witch not equals
		/// to <see cref="Guid.Empty" />.
		/// </exception>
		[DataMember(Name = "AssetId")]
		public Guid AssetIdentifier
		{
			get { return this.assetIdentifier; }
			set
			{
				// Write-once rule: once the identifier is not Guid.Empty, any further set throws,
				// even when the new value is equal to the current one.
				if (this.assetIdentifier != Guid.Empty)
				{
					throw new InvalidOperationException("LibraryAsset.AssetIdentifier value can not be changed");
				}

				this.assetIdentifier = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of this asset.
		/// </summary>
		/// <value>
		/// Asset user-defined name.
		/// </value>
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string AssetName
		{
			get { return this.assetName; }
			set { this.SetAssetName(value, true); }
		}
		/// <summary>
		/// Set a new name (<see cref="AssetName"/>) to this asset.
		/// </summary>
		/// <param name="inValue">
		/// New asset name.
		/// </param>
		/// <param name="inManageUndoRedo">
		/// True to undo-redo manage, otherwise false.
		/// </param>
		public void SetAssetName(string inValue, bool inManageUndoRedo)
		{
			// Goes through the base SetValue so the change can be recorded for undo and redo when
			// asked; the delegate both stores the field and raises the change notification.
			this.SetValue(this.assetName, inValue, delegate(string v)
				{
					this.assetName = v;
					this.OnPropertyChanged("AssetName", PropertyModifications.UserName);
				}, "UserName", inManageUndoRedo);
		}
		/// <summary>
		/// Sets a new name (<see cref="AssetName"/>) to this asset is just a field member and
		/// triggers no events. This is useful to read manage and is not recommended for others.
		/// Use other <code>Set<i>PropertyName</i></code> overload.
		/// </summary>
		/// <param name="inValue">
		/// New asset name. 
		/// </param>
		/// <remarks>
		/// If is unknown how to use this method, use <see cref="SetAssetName(string, bool)"/>
		/// or the property directly. 
		/// </remarks>
		public void SetAssetNameRaw(string inValue)
		{
			// Bypasses SetValue, so no undo entry and no property change notification are
			// produced; meant for filling the field while reading.
			this.assetName = inValue;
		}
		/// <summary>
		/// Gets or sets the description of this asset.
		/// </summary>
		/// <value>
		/// Asset user-defined description.
		/// </value>
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string AssetDescription
		{
			get { return this.assetDescription; }
			set { this.SetAssetDesciption(value, true); }
		}
		/// <summary>
		/// Set a new descritpion (<see cref="AssetDescription"/>) to this asset.
		/// </summary>
		/// <param name="inValue">
		/// New asset descritpion.
		/// </param>
		/// <param name="inManageUndoRedo">
		/// True to undo-redo manage, otherwise false.
		/// </param>
		public void SetAssetDesciption(string inValue, bool inManageUndoRedo)
		{
			this.SetValue(this.assetDescription, inValue, delegate(string v)
				{
					this.assetDescription = v;
					this.OnPropertyChanged("AssetDescription", PropertyModifications.UserDescr);
				}, "AssetDescription", inManageUndoRedo);
		}
		/// <summary>
		/// Sets a new descritpion (<see cref="AssetDescription"/>) to this asset is just
		/// a field member and triggers no events. This is useful to read manage and is not
		/// recommended for others. Use other <code>Set<i>PropertyName</i></code> overload.
		/// </summary>
		/// <param name="inValue">
		/// New asset descritpion.
		/// </param>
		/// <remarks>
		/// If is unknown how to use this method, use <see cref="SetAssetDesciption(string, bool)"/>
		/// or the property directly.
		/// </remarks>
		public void SetAssetDesciptionRaw(string inValue)
		{
			this.assetDescription = inValue;
		}
		/// <summary>
		/// Gets or sets a value indicating if asset is provided from applicatio framework.
		/// </summary>
		/// <value>
		/// True if the asset is provided from application framework, otherwise false
		/// when provided by a third-party implementation.
		/// </value>
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(false)]
		public bool IsSystem
		{
			get { return this.isSystem; }
			set { this.SetIsSystem(value, true); }
		}
		/// <summary>
		/// Set a new provide value (<see cref="IsSystem"/>) to this asset.
		/// </summary>
		/// <param name="inValue">
		/// New provide value.
		/// </param>
		/// <param name="inManageUndoRedo">
		/// True to undo-redo manage, otherwise false.
		/// </param>
		public void SetIsSystem(bool inValue, bool inManageUndoRedo)
		{
			this.SetValue(this.isSystem, inValue, delegate(bool v)
				{
					this.isSystem = v;
					// IsSystem changes are reported with the Geometry modification kind, the same
					// kind used for ContentType.
					this.OnPropertyChanged("IsSystem", PropertyModifications.Geometry);
				}, "IsSystem", inManageUndoRedo);
		}
		/// <summary>
		/// Gets or sets the content type of this asset.
		/// </summary>
		/// <value>
		/// A value from <see cref="LibraryContentType"/>enumeration.
		/// </value>
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(LibraryContentType.Material)]
		public LibraryContentType ContentType
		{
			get { return this.contentType; }
			set { this.SetContentType(value, true); }
		}
		/// <summary>
		/// Set a new library type (<see cref="ContentType"/>) to this asset.
		/// </summary>
		/// <param name="inValue">
		/// New content data type.
		/// </param>
		/// <param name="inManageUndoRedo">
		/// True to undo-redo manage, otherwise false.
		/// </param>
		public void SetContentType(LibraryContentType inValue, bool inManageUndoRedo)
		{
			this.SetValue(this.contentType, inValue, delegate(LibraryContentType v)
				{
					this.contentType = v;
					this.OnPropertyChanged("ContentType", PropertyModifications.Geometry);
				}, "ContentType", inManageUndoRedo);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LibraryAsset"/>.
		/// </summary>
		public LibraryAsset()
		{
			// Defaults here must match the DefaultValue attributes on the properties, since
			// members with EmitDefaultValue = false are omitted when they hold their default.
			this.assetIdentifier = Guid.Empty;
			this.assetName = null;
			this.assetDescription = null;
			this.isSystem = false;
			this.contentType = LibraryContentType.Material;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="LibraryAsset"/>.
		/// </summary>
		/// <param name="inAssetIdentifier">
		/// Library <see cref="AssetIdentifier"/>.
		/// </param>
		/// <param name="inAssetName">
		/// Library <see cref="AssetName"/>.
		/// </param>
		/// <param name="inContentType">
		///	Library <see cref="ContentType"/>.
		/// </param>
		public LibraryAsset(Guid inAssetIdentifier, string inAssetName, LibraryContentType inContentType)
		{
			// The description is left null by this overload.
			this.assetIdentifier = inAssetIdentifier;
			this.assetName = inAssetName;
			this.isSystem = false;
			this.contentType = inContentType;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="LibraryAsset"/>.
		/// </summary>
		/// <param name="inAssetIdentifier">
		/// Library <see cref="AssetIdentifier"/>.
		/// </param>
		/// <param name="inAssetName">
		/// Library <see cref="AssetName"/>.
		/// </param>
		/// <param name="inAssetDescription">
		/// Library <see cref="AssetDescription"/>.
		/// </param>
		/// <param name="inContentType">
		///	Library <see cref="ContentType"/>.
		/// </param>
		public LibraryAsset(Guid inAssetIdentifier, string inAssetName, string inAssetDescription, LibraryContentType inContentType)
		{
			this.assetIdentifier = inAssetIdentifier;
			this.assetName = inAssetName;
			this.assetDescription = inAssetDescription;
			this.isSystem = false;
			this.contentType = inContentType;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="LibraryAsset"/>.
		/// </summary>
		/// <param name="inDescription">
		/// A <see cref="ILibraryAssetDescription"/> to implements this library.
		/// </param>
		public LibraryAsset(ILibraryAssetDescription inDescription)
		{
			this.assetIdentifier = inDescription.Identifier;
			this.assetName = inDescription.Name;
			this.assetDescription = inDescription.Description;
			this.isSystem = inDescription.IsSystem;
			this.contentType = inDescription.ContentType;
		}
		/// <summary>
		/// Reader constructor used by the known-object factory delegate; fields must be read in the
		/// same order and with the same keys that WriteRaw writes them.
		/// </summary>
		LibraryAsset(IReader inReader)
			: base(inReader)
		{
			this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
			this.isSystem = inReader.ReadBool("IsSystem");
			// The content type is stored as a single byte, so LibraryContentType values must stay
			// within 0 to 255.
			this.contentType = (LibraryContentType)inReader.ReadEnumAsByte("ContentType");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="LibraryAsset"/> class.
		/// </summary>
		/// <param name="inLibraryAsset">
		/// Another <see cref="LibraryAsset"/>
		/// from that copy information. Can not be null.
		///	</param>
		public LibraryAsset(LibraryAsset inLibraryAsset)
			: this(inLibraryAsset, null) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="LibraryAsset"/> class.
		/// </summary>
		/// <param name="inLibraryAsset">
		/// Another <see cref="LibraryAsset"/>
		/// from that copy information. Can not be null.
		/// </param>
		/// <param name="inInfos">
		///	The <see cref="CopyingInfos"/> object used to define
		/// this copy of <paramref name="inLibraryAsset" />. Can be null.
		///	</param>
		public LibraryAsset(LibraryAsset inLibraryAsset,
			CopyingInfos inInfos)
			: base(inLibraryAsset, inInfos)
		{
			// Copies the identifier as well, so a copy and its source share the same
			// AssetIdentifier; folders and assets are not carried over to the copy.
			this.assetIdentifier = inLibraryAsset.assetIdentifier;
			this.assetName = inLibraryAsset.assetName;
			this.assetDescription = inLibraryAsset.assetDescription;
			this.isSystem = inLibraryAsset.isSystem;
			this.contentType = inLibraryAsset.contentType;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Determines if this instance of <see cref="LibraryAsset"/> is equivalent
		/// to another <code>Object</code> instance.
		/// </summary>
		/// <param name="obj">
		/// Another <code>Object</code> instance.
		/// </param>
		/// <returns>
		/// True if this instance of <see cref="LibraryAsset" /> is equivalent
		/// to <paramref name="obj" />, otherwise false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// A null or non-LibraryAsset argument becomes null through the cast and so compares as
			// false.
			return this.Equals(obj as LibraryAsset);
		}
		/// <summary>
		/// Gets a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is based on reference identity, not on the compared fields, so two equal
			// instances can yield different hash codes; hash-based collections treat them as
			// distinct keys.
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region ILibraryAsset Members
		/// <summary>
		/// Gets or sets folders defined directly in this library.
		/// This is a subset of asset structure and not all assets.
		/// </summary>
		/// <value>
		/// A list with <see cref="IFolderAsset"/> interface instances that represents
		/// the folders collection of this library.
		/// </value>
		public List<IFolderAsset> Folders
		{
			get { return this.folders; }
			set { this.folders = value; }
		}
		/// <summary>
		/// The explicit interface views return the same list objects as the public properties, so
		/// changes through either are shared, and they are null when the lists are unset.
		/// </summary>
		ICollection<IFolderAsset> ILibraryAsset.Folders
		{
			get { return this.folders; }
		}
		#endregion

		#region IFolderAsset Members
		/// <summary>
		/// Gets the parent folder where this folder is defined.
		/// </summary>
		/// <value>
		/// A <see cref="IFolderAsset"/> interface instance
		/// that represents the library parent folder.
		/// </value>
		/// <remarks>
		/// Always returns null in this interface implementation.
		/// </remarks>
		IFolderAsset IFolderAsset.ParentFolder
		{
			// A library is the root of its folder tree, so it never has a parent.
			get { return null; }
		}
		/// <summary>
		/// Gets all folders defined in this library.
		/// </summary>
		/// <value>
		/// A list with <see cref="IFolderAsset"/> interface instances that represents
		/// the folders collection of this library.
		/// </value>
		ICollection<IFolderAsset> IFolderAsset.SubFolders
		{
			get { return this.folders; }
		}
		/// <summary>
		/// Gets or sets assets defined in the library folder.
		/// </summary>
		/// <value>
		/// A list with <see cref="IAsset"/> interface instances that represents
		/// the assets collection in this folder. This collection does not include
		/// assets from sub folders defined in them.
		/// </value>
		public List<IAsset> Assets
		{
			get { return this.assets; }
			set { this.assets = value; }
		}
		ICollection<IAsset> IFolderAsset.Assets
		{
			get { return this.assets; }
		}
		/// <summary>
		/// Gets all assets defined in the current library folder
		/// for a specified asset type.
		/// </summary>
		/// <typeparam name="TAsset">
		/// A type implementing <see cref="IAsset"/> interface
		/// witch matching assets want to be retrieved.
		/// </typeparam>
		/// <returns>
		/// An <see cref="IEnumerable{T}"/> collection of matching
		/// assets defined in the current folder.
		/// </returns>
		/// <remarks>
		/// To enumerate all assets use <see cref="IAsset"/> interface
		/// type as generic type.
		/// </remarks>
		public IEnumerable<TAsset> GetAssets<TAsset>()
			where TAsset : class, IAsset
		{
			// An unset asset list yields an empty sequence rather than failing.
			if (this.assets == null) yield break;

			for (int i = 0; i < this.assets.Count; i++)
			{
				// The "as" cast filters by type, so entries not of TAsset and null entries are
				// skipped, not reported.
				TAsset asset = this.assets[i] as TAsset;
				if (asset != null) yield return asset;
			}
		}

		/// <summary>
		/// Gets the total of assets in this folder.
		/// </summary>
		/// <returns>
		/// Total number of assets in this folder.
		/// </returns>
		/// <remarks>
		/// This includes the direct sub folders, but not the assets defined in them.
		/// </remarks>
		public int GetAssetsNumber()
		{
			// Counts direct folders plus direct assets, matching the item set that GetAssets(skip,
			// take) pages over.
			int t = (this.folders != null ? this.folders.Count : 0);
			t += (this.assets != null ? this.assets.Count : 0);
			return t;
		}
		/// <summary>
		/// Gets the assets in this folder by skip an fixed record number
		/// and returning a fixed record layout.
		/// </summary>
		/// <param name="inSkipRecords">
		/// Number of records to skip.
		/// </param>
		/// <param name="inTakeRecords">
		/// Number of records to return.
		/// </param>
		/// <returns>
		/// A <see cref="IEnumerable{T}"/> collection of <see cref="IAsset"/> with sub folders
		/// and assets from this folder.
		/// </returns>
		/// <remarks>
		/// This not includes assets from child folders of this instance, only direct descendants.
		/// </remarks>
		public IEnumerable<IAsset> GetAssets(int inSkipRecords, int inTakeRecords)
		{
			// Folders and assets are merged into one list and sorted with AssetComparer before
			// paging, so page boundaries depend on that sort order, not on list order.
			int count = (this.folders != null ? this.folders.Count : 0);
			count += (this.assets != null ? this.assets.Count : 0);
			List<IAsset> items = new List<IAsset>(count);
			if (this.folders != null) items.AddRange(this.folders);
			if (this.assets != null) items.AddRange(this.assets);
			// Example: 10 items, skip 8, take 5 gives count 2, so two items come back; skip 12
			// gives -2 and nothing is returned.
			count = items.Count - inSkipRecords;
			if (count > inTakeRecords)
			{
				count = inTakeRecords;
			}
			// Sorting runs only when at least one item will be returned; a negative skip is not
			// checked here and would index before the start of the list.
			if (count <= 0) yield break;
			items.Sort(new AssetComparer());
			for (int i = inSkipRecords, j = 0; j < count; i++, j++)
			{
				yield return items[i];
			}
		}
		#endregion

		#region ISimilar Members
		/// <summary>
		/// Determines if this instance has an equivalent definition compared to other instance.
		/// </summary>
		/// <param name="inOther">
		/// Another object to compare.
		/// </param>
		/// <returns>
		/// True if theses instances are of same type and has an equivalent definition, otherwise false.
		/// </returns>
		public override bool IsSimilar(object inOther)
		{
			LibraryAsset other = inOther as LibraryAsset;
			if (other == null) return false;
			if (this.assetIdentifier != other.assetIdentifier) return false;
			// Names and descriptions are compared with the current culture, so the result can
			// depend on the culture of the calling thread.
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture)) return false;
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture)) return false;
			if (this.isSystem != other.isSystem) return false;
			if (this.contentType != other.contentType) return false;
			return base.IsSimilar(other);
		}
		#endregion

		#region IEquatable<LibraryAsset> Members
		/// <summary>
		/// Determines whether this instance of <see cref="LibraryAsset" />
		/// and other instance are both equivalent.
		/// </summary>
		/// <param name="other">
		/// Another <see cref="LibraryAsset"/>
		/// to compare. Can be null.
		/// </param>
		/// <returns>
		/// True if this instance of <see cref="LibraryAsset" /> and
		/// <paramref name="other" /> are both equals, otherwise false.
		/// </returns>
		public bool Equals(LibraryAsset other)
		{
			if (other == null) return false;
			if (this.assetIdentifier != other.assetIdentifier) return false;
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture)) return false;
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture)) return false;
			if (this.isSystem != other.isSystem) return false;
			if (this.contentType != other.contentType) return false;
			return base.Equals(other);
		}
		#endregion

		#region IEqualisable Members
		/// <summary>
		/// Sets the same internal definition from other instance on current instance.
		/// </summary>
		/// <param name="inOther">
		/// Another <see cref="IEqualisable"/> instance to equalise.
		///	</param>
		/// <returns>
		/// True if some definition has been changed on this instance, otherwise false.
		///	</returns>
		public override bool Equalise(object inOther)
		{
			LibraryAsset other = inOther as LibraryAsset;
			if (other == null) return false;
			bool changed = false;
			// Assignments go through the public properties, so each differing value is recorded
			// for undo and raises its notification; the identifier is never changed by equalising.
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture))
			{ this.AssetName = other.assetName; changed = true; }
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture))
			{ this.AssetDescription = other.assetDescription; changed = true; }
			if (this.contentType != other.contentType)
			{ this.ContentType = other.contentType; changed = true; }
			if (this.isSystem != other.isSystem)
			{ this.IsSystem = other.isSystem; changed = true; }
			// The non-short-circuit "|" ensures the base equalise always runs, even when a field
			// here already changed.
			return changed | base.Equalise(inOther);
		}
		#endregion

		#region IKnownObject
		/// <summary>
		/// Marked to be preserved because it is reached only by name through the KnownType
		/// attribute on this class.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			// The data contract known types come from the application's known-object factory, so
			// ApplicationContext.Current must be set before serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		/// <summary>
		/// Gets the unique identifier for this item.
		/// </summary>
		/// <returns>
		/// A <see cref="Guid"/> instance that represents the unique identifier
		/// for this item, used to store when needed.
		/// </returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}
		/// <summary>
		/// Gets a delegate that allow create instances of this type.
		/// </summary>
		/// <returns>
		/// A delegate that allows create instances of this type.
		/// </returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate
			{
				return new LibraryAsset();
			};
		}
		/// <summary>
		/// Gets a delegate that allow create instances of this type from a reader.
		/// </summary>
		/// <returns>
		/// A delegate that allows create instances of this type from a reader.
		/// </returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader)
			{
				return new LibraryAsset(reader);
			};
		}
		/// <summary>
		/// Gets the known types that this item writes.
		/// </summary>
		/// <returns>
		/// A known type collection.
		/// </returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(LibraryAsset), 
				typeof(LibraryContentType) };
		}
		#endregion

		#region IDeepColoneable Members
		/// <summary>
		/// Deep clone this instance and returns a new independent instance with
		/// the same definition as this instance (including unique identifier).
		/// </summary>
		/// <returns>
		/// A new deep <see cref="LibraryAsset"/> independent instance.
		/// </returns>
		public override object Clone()
		{
			// Clone uses the copy constructor, so the result keeps the same identifier and shares
			// no folder or asset lists.
			return new LibraryAsset(this);
		}
		#endregion

		#region ICoping Members
		/// <summary>
		/// Copies this instance and returns a new independent instance with
		/// the same definition as this instance (excepting unique identifier).
		/// </summary>
		/// <param name="inInfos">
		///	The <see cref="CopyingInfos"/> object used to define this copy. Can be null.
		///	</param>
		/// <returns>
		/// A new independent copy of <see cref="LibraryAsset"/>.
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new LibraryAsset(this, inInfos);
		}
		#endregion

		#region IReplacable Members
		/// <summary>
		/// Tranfers the property values and other informations from
		/// other instance on this instance.
		/// </summary>
		/// <param name="inOther">
		/// Another <see cref="LibraryAsset"/> instance
		/// to replace on this instance.
		///	</param>
		/// <param name="inInfos">
		///	The <see cref="ReplacingInfos"/> object used to replace the values.
		/// Can be null.
		///	</param>
		/// <returns>
		/// True if some value of this instance is changed, otherwise false.
		///	</returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			LibraryAsset t = inOther as LibraryAsset;
			if (t == null) return false;
			// Only the base part is replaced; no LibraryAsset field is transferred by this
			// override.
			return base.Replace(t, inInfos);
		}
		#endregion

		#region IWriteable Members
		/// <summary>
		/// Do the effective writing operation.
		/// </summary>
		/// <param name="inWriter">
		/// A <see cref="IWriter" />
		/// that references the destiny container.
		/// </param>
		/// <returns>
		/// Number of bytes written to the destiny container.
		/// </returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long w = base.WriteRaw(inWriter);
			// The identifier and strings are passed by reference to the writer; the write order
			// here is the read order expected by ReadRaw and the reader constructor.
			w += inWriter.WriteGuid("AssetIdentifier", ref this.assetIdentifier);
			w += inWriter.WriteString("AssetName", ref this.assetName);
			w += inWriter.WriteString("AssetDescription", ref this.assetDescription);
			w += inWriter.WriteBool("IsSystem", this.isSystem);
			// Written as a byte to match ReadEnumAsByte when reading.
			w += inWriter.WriteEnumAsByte<LibraryContentType>("ContentType", (byte)this.contentType);
			return w;
		}
		#endregion

		#region IReadable Members
		/// <summary>
		/// Do the effective reading operation.
		/// </summary>
		/// <param name="inReader">
		/// A <see cref="IReader" />
		/// that references the origin container source.
		/// </param>
		protected override void ReadRaw(IReader inReader)
		{
			// The base data is read first because WriteRaw writes it first.
			base.ReadRaw(inReader);
			this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
			this.isSystem = inReader.ReadBool("IsSystem");
			this.contentType = (LibraryContentType)inReader.ReadEnumAsByte("ContentType");
		}
		#endregion
	}
}
