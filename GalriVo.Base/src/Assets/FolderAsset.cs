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
	/// An asset that defines a folder in assets structure.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	[DebuggerDisplay("FolderAsset : {AssetName}")]
	public sealed class FolderAsset : Editable, IFolderAsset
	{
		#region Fields

		/// <summary>
		/// Fixed per-type identifier returned by GetTypeIdentifier; it must stay distinct from
		/// other known types and unchanged for stored data to load.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid(0xDD53F90A, 0x616B, 0x481E, 0xAC, 0x7E, 0xD9, 0x80, 0x70, 0xB0, 0xFC, 0x3D);

		/// <summary>
		/// Guid.Empty means unassigned; the setter allows only one assignment away from it.
		/// </summary>
		Guid assetIdentifier;
		string assetName;
		string assetDescription;

		/// <summary>
		/// The parent link is not serialized, compared or equalised; it is null after construction
		/// and reading, and the copy constructor keeps the same parent reference.
		/// </summary>
		IFolderAsset parentFolder;
		/// <summary>
		/// Sub folders and assets start null; every reader in this class checks for null before
		/// use.
		/// </summary>
		List<IFolderAsset> subFolders;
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
		/// In this version, this property always return <see cref="AssetType.Folder"/>.
		/// </remarks>
		public AssetType AssetType
		{
			get { return AssetType.Folder; }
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
				// Once a non-empty identifier is set, any later set throws, including setting the
				// same value.
				if (this.assetIdentifier != Guid.Empty)
				{
					throw new InvalidOperationException("FolderAsset.AssetIdentifier value can not be changed");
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
			// Routed through SetValue so the change can join undo and redo; the recorded name is
			// "UserName" while the notification uses "AssetName".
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
			// Stores directly with no undo entry and no notification; intended for use while
			// reading.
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
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderAsset"/>.
		/// </summary>
		public FolderAsset()
		{
			// These defaults match the DefaultValue attributes, which matters because
			// default-valued members are not emitted.
			this.assetIdentifier = Guid.Empty;
			this.assetName = null;
			this.assetDescription = null;
			this.parentFolder = null;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderAsset"/>.
		/// </summary>
		/// <param name="inAssetIdentifier">
		/// Folder <see cref="AssetIdentifier"/>.
		/// </param>
		/// <param name="inAssetName">
		/// Folder <see cref="AssetName"/>.
		/// </param>
		public FolderAsset(Guid inAssetIdentifier, string inAssetName)
		{
			this.assetIdentifier = inAssetIdentifier;
			this.assetName = inAssetName;
			this.assetDescription = null;
			this.parentFolder = null;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderAsset"/>.
		/// </summary>
		/// <param name="inAssetIdentifier">
		/// Folder <see cref="AssetIdentifier"/>.
		/// </param>
		/// <param name="inAssetName">
		/// Folder <see cref="AssetName"/>.
		/// </param>
		/// <param name="inAssetDescription">
		/// Folder <see cref="AssetDescription"/>.
		/// </param>
		public FolderAsset(Guid inAssetIdentifier, string inAssetName, string inAssetDescription)
		{
			this.assetIdentifier = inAssetIdentifier;
			this.assetName = inAssetName;
			this.assetDescription = inAssetDescription;
			this.parentFolder = null;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderAsset"/>.
		/// </summary>
		/// <param name="inDescription">
		/// A <see cref="IFolderAssetDescription"/> to implements this folder.
		/// </param>
		public FolderAsset(IFolderAssetDescription inDescription)
		{
			this.assetIdentifier = inDescription.Identifier;
			this.assetName = inDescription.Name;
			this.assetDescription = inDescription.Description;
			this.parentFolder = null;
		}
		/// <summary>
		/// Reader constructor used by the known-object factory; keys and order must match WriteRaw,
		/// and the parent is left unset for the caller to link.
		/// </summary>
		FolderAsset(IReader inReader)
			: base(inReader)
		{
			this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
			this.parentFolder = null;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderAsset"/> class.
		/// </summary>
		/// <param name="inFolderAsset">
		/// Another <see cref="FolderAsset"/>
		/// from that copy information. Can not be null.
		///	</param>
		public FolderAsset(FolderAsset inFolderAsset)
			: this(inFolderAsset, null) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="FolderAsset"/> class.
		/// </summary>
		/// <param name="inFolderAsset">
		/// Another <see cref="FolderAsset"/>
		/// from that copy information. Can not be null.
		/// </param>
		/// <param name="inInfos">
		///	The <see cref="CopyingInfos"/> object used to define
		/// this copy of <paramref name="inFolderAsset" />. Can be null.
		///	</param>
		public FolderAsset(FolderAsset inFolderAsset,
			CopyingInfos inInfos)
			: base(inFolderAsset, inInfos)
		{
			// The copy keeps the same identifier and parent but not the sub folder or asset lists.
			this.assetIdentifier = inFolderAsset.assetIdentifier;
			this.assetName = inFolderAsset.assetName;
			this.assetDescription = inFolderAsset.assetDescription;
			this.parentFolder = inFolderAsset.parentFolder;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Determines if this instance of <see cref="FolderAsset"/> is equivalent
		/// to another <code>Object</code> instance.
		/// </summary>
		/// <param name="obj">
		/// Another <code>Object</code> instance.
		/// </param>
		/// <returns>
		/// True if this instance of <see cref="FolderAsset" /> is equivalent
		/// to <paramref name="obj" />, otherwise false.
		/// </returns>
		public override bool Equals(object obj)
		{
			return this.Equals(obj as FolderAsset);
		}
		/// <summary>
		/// Gets a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is based on reference identity and does not agree with Equals for distinct
			// but equal instances.
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region IFolderAsset Members
		/// <summary>
		/// Gets or sets the parent folder where this folder is defined.
		/// </summary>
		/// <value>
		/// A <see cref="IFolderAsset"/> interface instance that represents
		/// the parent folder or null if this folder is defined in the library
		/// first level.
		/// </value>
		public IFolderAsset ParentFolder
		{
			// The parent is a plain reference with no check that this folder appears in the
			// parent's SubFolders, and no check against cycles.
			get { return this.parentFolder; }
			set { this.parentFolder = value; }
		}
		/// <summary>
		/// Gets or sets all folders defined in this folder.
		/// </summary>
		/// <value>
		/// A list with <see cref="IFolderAsset"/> interface instances that represents
		/// the folders collection of this folder.
		/// </value>
		public List<IFolderAsset> SubFolders
		{
			get { return this.subFolders; }
			set { this.subFolders = value; }
		}
		ICollection<IFolderAsset> IFolderAsset.SubFolders
		{
			get { return this.subFolders; }
		}
		/// <summary>
		/// Gets or sets assets defined in the folder.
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
		/// Gets all assets defined in this folder for a specified asset type.
		/// </summary>
		/// <typeparam name="TAsset">
		/// A type implementing <see cref="IAsset"/> interface
		/// witch matching assets want to be retrieved.
		/// </typeparam>
		/// <returns>
		/// An <see cref="IEnumerable{T}"/> collection of matching
		/// assets defined in this folder.
		/// </returns>
		/// <remarks>
		/// To enumerate all assets use <see cref="IAsset"/> interface
		/// type as generic type.
		/// </remarks>
		public IEnumerable<TAsset> GetAssets<TAsset>()
			where TAsset : class, IAsset
		{
			// An unset asset list yields nothing.
			if (this.assets == null) yield break;

			for (int i = 0; i < this.assets.Count; i++)
			{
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
			// Counts direct sub folders and direct assets, the same set paged by GetAssets(skip,
			// take).
			int t = (this.subFolders != null ? this.subFolders.Count : 0);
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
			int count = (this.subFolders != null ? this.subFolders.Count : 0);
			count += (this.assets != null ? this.assets.Count : 0);
			// Sub folders and assets are merged and sorted with AssetComparer, so paging follows
			// the sort order, not insertion order.
			List<IAsset> items = new List<IAsset>(count);
			if (this.subFolders != null) items.AddRange(this.subFolders);
			if (this.assets != null) items.AddRange(this.assets);
			// Example: 7 items, skip 5, take 4 gives 2 items; skip 7 or more gives nothing.
			count = items.Count - inSkipRecords;
			if (count > inTakeRecords)
			{
				count = inTakeRecords;
			}
			// The early exit skips sorting when nothing is returned; a negative skip is not
			// checked and would index before the list.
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
			FolderAsset other = inOther as FolderAsset;
			if (other == null) return false;
			if (this.assetIdentifier != other.assetIdentifier) return false;
			// Culture-sensitive comparison; results depend on the current culture.
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture)) return false;
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture)) return false;
			return base.IsSimilar(other);
		}
		#endregion

		#region IEquatable<FolderAsset> Members
		/// <summary>
		/// Determines whether this instance of <see cref="FolderAsset" />
		/// and other instance are both equivalent.
		/// </summary>
		/// <param name="other">
		/// Another <see cref="FolderAsset"/>
		/// to compare. Can be null.
		/// </param>
		/// <returns>
		/// True if this instance of <see cref="FolderAsset" /> and
		/// <paramref name="other" /> are both equals, otherwise false.
		/// </returns>
		public bool Equals(FolderAsset other)
		{
			if (other == null) return false;
			if (this.assetIdentifier != other.assetIdentifier) return false;
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture)) return false;
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture)) return false;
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
			FolderAsset other = inOther as FolderAsset;
			if (other == null) return false;
			bool changed = false;
			// Setting through the properties records undo entries and raises notifications; the
			// identifier and parent are left untouched.
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture))
			{ this.AssetName = other.assetName; changed = true; }
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture))
			{ this.AssetDescription = other.assetDescription; changed = true; }
			// The "|" ensures the base equalise always runs.
			return changed | base.Equalise(inOther);
		}
		#endregion

		#region IKnownObject
		/// <summary>
		/// Preserved because it is found only by name through the KnownType attribute.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			// Needs ApplicationContext.Current and its known-object factory to be available when
			// the data contract serializer asks for known types.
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
				return new FolderAsset();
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
				return new FolderAsset(reader);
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
			return new Type[] { typeof(FolderAsset) };
		}
		#endregion

		#region IDeepColoneable Members
		/// <summary>
		/// Deep clone this instance and returns a new independent instance with
		/// the same definition as this instance (including unique identifier).
		/// </summary>
		/// <returns>
		/// A new deep <see cref="FolderAsset"/> independent instance.
		/// </returns>
		public override object Clone()
		{
			return new FolderAsset(this);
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
		/// A new independent copy of <see cref="FolderAsset"/>.
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new FolderAsset(this, inInfos);
		}
		#endregion

		#region IReplacable Members
		/// <summary>
		/// Tranfers the property values and other informations from
		/// other instance on this instance.
		/// </summary>
		/// <param name="inOther">
		/// Another <see cref="FolderAsset"/> instance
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
			FolderAsset t = inOther as FolderAsset;
			if (t == null) return false;
			// Only the base part is replaced; the folder's own fields are not transferred.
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
			// The order of these writes must match ReadRaw and the reader constructor.
			w += inWriter.WriteGuid("AssetIdentifier", ref this.assetIdentifier);
			w += inWriter.WriteString("AssetName", ref this.assetName);
			w += inWriter.WriteString("AssetDescription", ref this.assetDescription);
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
			base.ReadRaw(inReader);
			this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
		}
		#endregion
	}
}
