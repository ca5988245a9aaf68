namespace GalriVo.Base.Assets
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Runtime.Serialization;

	using GalriVo.Base.Actions;
	using GalriVo.Base.Assets.Descriptions;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Editables;
	using GalriVo.Base.Extensions;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;

	/// <inheritdoc cref="IFileAsset" />
	/// <summary>
	/// Class FileAsset. This class cannot be inherited.
	/// </summary>
	[DebuggerDisplay("FileAsset : {AssetName}{AssetExt}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class FileAsset : Editable, IFileAsset, IEquatable<FileAsset>
	{
		/// <summary>
		/// The type identifier.
		/// </summary>
		private static readonly Guid TypeIdentifier = new("62A06BBD-73A1-4684-988A-6136F35E8668");

		/// <inheritdoc />
		public AssetType AssetType => AssetType.File;

		/// <inheritdoc />
		[DataMember(Name = "AssetId")]
		public Guid AssetIdentifier
		{
			get { return assetIdentifier; }
			set
			{
				// The identifier is write-once. A set is allowed only while the field still holds
				// Guid.Empty, and any later set throws, even with the same value.
				if (assetIdentifier != Guid.Empty)
				{
					throw new InvalidOperationException("FileAsset.AssetIdentifier value can not be changed");
				}

				// Data contract deserialization runs no constructor, so the field holds its
				// default empty value and this set succeeds.
				assetIdentifier = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the asset.
		/// </summary>
		/// <value>The name of the asset.</value>
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string AssetName
		{
			get { return assetName; }
			set { SetAssetName(value, true); }
		}

		/// <summary>
		/// Sets the name of the asset.
		/// </summary>
		/// <param name="inValue">In value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public void SetAssetName(string inValue, bool inManageUndoRedo)
		{
			// SetValue records undo only when inManageUndoRedo is true. The callback both stores
			// the value and raises the change event, so both happen on undo as well.
			SetValue(assetName, inValue, v =>
			{
				assetName = v;
				OnPropertyChanged(nameof(AssetName), PropertyModifications.UserName);
			}, nameof(AssetName), inManageUndoRedo);
		}

		/// <summary>
		/// Sets the name of the asset raw.
		/// </summary>
		/// <param name="inValue">In value.</param>
		public void SetAssetNameRaw(string inValue)
		{
			// Bypasses SetValue: no undo entry is made and no change event is raised.
			assetName = inValue;
		}

		/// <summary>
		/// Gets or sets the asset description.
		/// </summary>
		/// <value>The asset description.</value>
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string AssetDescription
		{
			get { return assetDescription; }
			set { SetAssetDesciption(value, true); }
		}

		/// <summary>
		/// Sets the asset desciption.
		/// </summary>
		/// <param name="inValue">In value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public void SetAssetDesciption(string inValue, bool inManageUndoRedo)
		{
			SetValue(assetDescription, inValue, v =>
			{
				assetDescription = v;
				OnPropertyChanged(nameof(AssetDescription), PropertyModifications.UserDescr);
			}, nameof(AssetDescription), inManageUndoRedo);
		}

		/// <summary>
		/// Sets the asset desciption raw.
		/// </summary>
		/// <param name="inValue">In value.</param>
		public void SetAssetDesciptionRaw(string inValue)
		{
			assetDescription = inValue;
		}

		/// <summary>
		/// Gets or sets the asset ext.
		/// </summary>
		/// <value>The asset ext.</value>
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string AssetExt
		{
			get { return assetExt; }
			set { SetAssetExt(value, true); }
		}

		/// <summary>
		/// Sets the asset ext.
		/// </summary>
		/// <param name="inValue">In value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public void SetAssetExt(string inValue, bool inManageUndoRedo)
		{
			SetValue(assetExt, inValue, v =>
			{
				assetExt = v;
				// Extension, size, last modification and thumbnail all report Geometry, while name
				// and description have their own categories.
				OnPropertyChanged(nameof(AssetExt), PropertyModifications.Geometry);
			}, nameof(AssetExt), inManageUndoRedo);
		}

		/// <summary>
		/// Sets the asset ext raw.
		/// </summary>
		/// <param name="inValue">In value.</param>
		public void SetAssetExtRaw(string inValue)
		{
			assetExt = inValue;
		}

		/// <inheritdoc />
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(0)]
		public long AssetSize
		{
			get { return assetSize; }
			set { SetAssetSize(value, true); }
		}

		/// <summary>
		/// Sets the size of the asset.
		/// </summary>
		/// <param name="inValue">In value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public void SetAssetSize(long inValue, bool inManageUndoRedo)
		{
			SetValue(assetSize, inValue, v =>
			{
				assetSize = v;
				OnPropertyChanged(nameof(AssetSize), PropertyModifications.Geometry);
			}, nameof(AssetSize), inManageUndoRedo);
		}

		/// <inheritdoc />
		[DataMember(EmitDefaultValue = false)]
		public DateTime AssetLastModification
		{
			get { return assetLastModification; }
			set { SetAssetLastModification(value, true); }
		}

		/// <summary>
		/// Sets the last modification of the asset.
		/// </summary>
		/// <param name="inValue">In value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public void SetAssetLastModification(DateTime inValue, bool inManageUndoRedo)
		{
			SetValue(assetLastModification, inValue, v =>
			{
				assetLastModification = v;
				OnPropertyChanged(nameof(AssetLastModification), PropertyModifications.Geometry);
			}, nameof(AssetLastModification), inManageUndoRedo);
		}

		/// <inheritdoc />
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public FileAsset AssetThumbnail
		{
			get { return assetThumbnail; }
			set { SetAssetThumbnail(value, true); }
		}

		/// <inheritdoc />
		IFileAsset IFileAsset.AssetThumbnail => assetThumbnail;

		/// <summary>
		/// Sets the asset thumbnail.
		/// </summary>
		/// <param name="inValue">In value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
		public void SetAssetThumbnail(FileAsset inValue, bool inManageUndoRedo)
		{
			SetValue(assetThumbnail, inValue, v =>
			{
				assetThumbnail = v;
				OnPropertyChanged(nameof(AssetThumbnail), PropertyModifications.Geometry);
			}, nameof(AssetThumbnail), inManageUndoRedo);
		}

		/// <summary>
		/// The asset identifier.
		/// </summary>
		private Guid assetIdentifier;

		/// <summary>
		/// The asset name.
		/// </summary>
		private string assetName;

		/// <summary>
		/// The asset description.
		/// </summary>
		private string assetDescription;

		/// <summary>
		/// The asset extension.
		/// </summary>
		private string assetExt;

		/// <summary>
		/// The asset size.
		/// </summary>
		private long assetSize;

		/// <summary>
		/// The asset last modification.
		/// </summary>
		private DateTime assetLastModification;

		/// <summary>
		/// The asset thumbnail.
		/// </summary>
		private FileAsset assetThumbnail;

		/// <inheritdoc />
		public FileAsset()
		{
			// Leaves the identifier empty so that the setter can assign it once later.
			assetIdentifier = Guid.Empty;
			assetName = null;
			assetDescription = null;
			assetExt = null;
			assetSize = 0;
			assetLastModification = DateTime.MinValue;
			assetThumbnail = null;
		}

		/// <inheritdoc />
		public FileAsset(Guid inAssetIdentifier, string inAssetName, string inAssetExt)
		{
			// A non-empty identifier passed here can never be changed through the setter.
			assetIdentifier = inAssetIdentifier;
			assetName = inAssetName;
			assetDescription = null;
			assetExt = inAssetExt;
			assetSize = 0;
			assetLastModification = DateTime.MinValue;
			assetThumbnail = null;
		}

		/// <inheritdoc />
		public FileAsset(Guid inAssetIdentifier, string inAssetName, string inAssetDescription, string inAssetExt)
		{
			assetIdentifier = inAssetIdentifier;
			assetName = inAssetName;
			assetDescription = inAssetDescription;
			assetExt = inAssetExt;
			assetSize = 0;
			assetLastModification = DateTime.MinValue;
			assetThumbnail = null;
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="inDescription">In asset description.</param>
		public FileAsset(IFileAssetDescription inDescription)
		{
			assetIdentifier = inDescription.Identifier;
			assetName = inDescription.Name;
			assetDescription = inDescription.Description;
			assetExt = inDescription.Ext;
			assetSize = inDescription.Size;
			assetLastModification = inDescription.LastModification;
			// Builds the thumbnail from the description's thumbnail through this same constructor,
			// so a nested chain gets one asset per level.
			assetThumbnail = (inDescription.Thumbnail != null) ? new(inDescription.Thumbnail) : null;
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		private FileAsset(IReader inReader)
			: base(inReader)
		{
			// The read order and keys must match WriteRaw. ReadRaw repeats the same sequence and
			// must be kept in step.
			assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			assetName = inReader.ReadString("AssetName");
			assetDescription = inReader.ReadString("AssetDescription");
			assetExt = inReader.ReadString("AssetExt");
			// Files before 1.0.7 hold no size or date. The defaults are the same as in the
			// parameterless constructor: zero and DateTime.MinValue.
			if (inReader.FileVersion.IsBefore(1, 0, 7))
			{
				assetSize = 0;
				assetLastModification = DateTime.MinValue;
			}
			else
			{
				assetSize = inReader.ReadLong("AssetSize");
				assetLastModification = inReader.ReadDateTime("AssetLastModification");
			}

			// Read after the versioned fields, which is where WriteRaw puts it.
			assetThumbnail = inReader.ReadReadable<FileAsset>("AssetThumbnail");
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="inFileAsset">The in file asset.</param>
		public FileAsset(FileAsset inFileAsset)
			: this(inFileAsset, null)
		{
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="inFileAsset">The in file asset.</param>
		/// <param name="inInfos">The in infos.</param>
		public FileAsset(FileAsset inFileAsset, CopyingInfos inInfos)
			: base(inFileAsset, inInfos)
		{
			assetIdentifier = inFileAsset.assetIdentifier;
			assetName = inFileAsset.assetName;
			assetDescription = inFileAsset.assetDescription;
			assetExt = inFileAsset.assetExt;
			assetSize = inFileAsset.assetSize;
			assetLastModification = inFileAsset.assetLastModification;
			// Deep-copied through Clone so the copy owns its thumbnail. The CopyingInfos given
			// here is not passed down to it.
			assetThumbnail = (inFileAsset.assetThumbnail != null) ? (FileAsset)inFileAsset.assetThumbnail.Clone() : null;
		}

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			return Equals(obj as FileAsset);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			return assetIdentifier.GetHashCode();
		}

		/// <inheritdoc />
		public override bool IsSimilar(object inOther)
		{
			// Checks the same fields as Equals, but compares the thumbnail with AreSimilar, so
			// similarity is applied to each nested thumbnail.
			FileAsset otherAsset = inOther as FileAsset;
			if (otherAsset == null)
			{
				return false;
			}

			if (assetIdentifier != otherAsset.assetIdentifier)
			{
				return false;
			}

			// Name and description use a culture-sensitive comparison. The extension is compared
			// ordinally ignoring case, so "PNG" matches "png".
			if (!string.Equals(assetName, otherAsset.assetName, StringComparison.CurrentCulture))
			{
				return false;
			}

			if (!string.Equals(assetDescription, otherAsset.assetDescription, StringComparison.CurrentCulture))
			{
				return false;
			}

			if (!string.Equals(assetExt, otherAsset.assetExt, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			if (assetSize != otherAsset.assetSize)
			{
				return false;
			}

			// The modification time is compared with a tolerance from EqualsWithTol, not exactly.
			if (!assetLastModification.EqualsWithTol(otherAsset.assetLastModification))
			{
				return false;
			}

			if (!AreSimilar(assetThumbnail, otherAsset.assetThumbnail))
			{
				return false;
			}

			// Base is checked last, after the cheaper field checks have had a chance to return
			// early.
			return base.IsSimilar(otherAsset);
		}

		/// <inheritdoc />
		public bool Equals(FileAsset other)
		{
			if (other == null)
			{
				return false;
			}

			if (assetIdentifier != other.assetIdentifier)
			{
				return false;
			}

			if (!string.Equals(assetName, other.assetName, StringComparison.CurrentCulture))
			{
				return false;
			}

			if (!string.Equals(assetDescription, other.assetDescription, StringComparison.CurrentCulture))
			{
				return false;
			}

			if (!string.Equals(assetExt, other.assetExt, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			if (assetSize != other.assetSize)
			{
				return false;
			}

			if (!assetLastModification.EqualsWithTol(other.assetLastModification))
			{
				return false;
			}

			// Static object.Equals treats two null thumbnails as equal. Otherwise it calls this
			// Equals on the nested asset.
			if (!Equals(assetThumbnail, other.assetThumbnail))
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <inheritdoc />
		public override bool Equalise(object inOther)
		{
			// Copies each differing field through its public setter, so every change records undo
			// and raises its event. The identifier is not copied, since its setter throws once it
			// is set.
			FileAsset otherAsset = inOther as FileAsset;
			if (otherAsset == null)
			{
				return false;
			}

			// Becomes true whenever a field is copied here.
			bool hasNotChanged = false;

			if (!string.Equals(assetName, otherAsset.assetName, StringComparison.CurrentCulture))
			{
				AssetName = otherAsset.assetName;
				hasNotChanged = true;
			}

			if (!string.Equals(assetDescription, otherAsset.assetDescription, StringComparison.CurrentCulture))
			{
				AssetDescription = otherAsset.assetDescription;
				hasNotChanged = true;
			}

			if (!string.Equals(assetExt, otherAsset.assetExt, StringComparison.OrdinalIgnoreCase))
			{
				AssetExt = otherAsset.assetExt;
				hasNotChanged = true;
			}

			if (assetSize != otherAsset.assetSize)
			{
				AssetSize = otherAsset.assetSize;
				hasNotChanged = true;
			}

			if (!assetLastModification.EqualsWithTol(otherAsset.assetLastModification))
			{
				AssetLastModification = otherAsset.assetLastModification;
				hasNotChanged = true;
			}

			if (!Equals(assetThumbnail, otherAsset.assetThumbnail))
			{
				// Assigned by reference, so both assets share the same thumbnail object
				// afterwards.
				AssetThumbnail = otherAsset.assetThumbnail;
				hasNotChanged = true;
			}

			// The non-short-circuit operator makes base.Equalise always run, even after a local
			// change. The result is true if either side copied anything.
			return hasNotChanged | base.Equalise(inOther);
		}

		/// <summary>
		/// Gets the known type.
		/// </summary>
		/// <returns>IEnumerable&lt;Type&gt;.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// The serializer finds this method by the name given in KnownType. Renaming it or
			// changing its signature breaks data contract serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <inheritdoc />
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <inheritdoc />
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// The plain factory: it yields an asset with an empty identifier that can still be
			// assigned once.
			return () => new FileAsset();
		}

		/// <inheritdoc />
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Gives outside code a way into the private reader constructor.
			return reader => new FileAsset(reader);
		}

		/// <inheritdoc />
		public override Type[] GetKnownTypes()
		{
			return [typeof(FileAsset)];
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// Passes no CopyingInfos, which is equivalent to Copy(null).
			return new FileAsset(this);
		}

		/// <inheritdoc />
		public override object Copy(CopyingInfos inInfos)
		{
			return new FileAsset(this, inInfos);
		}

		/// <inheritdoc />
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			// Only the type is checked here. None of this class's own fields are changed by this
			// override.
			FileAsset otherAsset = inOther as FileAsset;
			if (otherAsset == null)
			{
				return false;
			}

			return base.Replace(otherAsset, inInfos);
		}

		/// <inheritdoc />
		protected override long WriteRaw(IWriter inWriter)
		{
			// Base data is written first, and both readers read base data first. Field order and
			// keys must stay identical on both sides.
			long size = base.WriteRaw(inWriter);

			size += inWriter.WriteGuid("AssetIdentifier", ref assetIdentifier);
			size += inWriter.WriteString("AssetName", ref assetName);
			size += inWriter.WriteString("AssetDescription", ref assetDescription);
			size += inWriter.WriteString("AssetExt", ref assetExt);
			// Size and time are always written. Only the readers branch on the file version.
			size += inWriter.WriteLong("AssetSize", assetSize);
			size += inWriter.WriteDateTime("AssetLastModification", ref assetLastModification);
			size += inWriter.WriteWritable("AssetThumbnail", assetThumbnail);

			return size;
		}

		/// <inheritdoc />
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			// Same sequence as the reader constructor, including the version branch. A change to
			// one must be made to the other.
			assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			assetName = inReader.ReadString("AssetName");
			assetDescription = inReader.ReadString("AssetDescription");
			assetExt = inReader.ReadString("AssetExt");
			if (inReader.FileVersion.IsBefore(1, 0, 7))
			{
				assetSize = 0;
				assetLastModification = DateTime.MinValue;
			}
			else
			{
				assetSize = inReader.ReadLong("AssetSize");
				assetLastModification = inReader.ReadDateTime("AssetLastModification");
			}

			assetThumbnail = inReader.ReadReadable<FileAsset>("AssetThumbnail");
		}
	}
}
