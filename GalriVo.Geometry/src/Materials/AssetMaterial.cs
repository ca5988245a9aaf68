/*
 * Represents a material linked to an asset through an identifier, a name and a description,
 * layered on top of the base Material state. Every constructor path (copy, macro action, asset,
 * description and reader) lets the base constructor run first and then fills the three asset
 * fields. WriteRaw and ReadRaw handle those fields after the base fields, in a fixed order. Name
 * and description edits go through SetValue so they can be recorded for undo/redo, while the Raw
 * setters bypass it. GetMacroAction and AssetMaterialMacroAction.CreateMaterial convert between a
 * live material and its replayable description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Base.Actions;
using GalriVo.Base.Assets;
using GalriVo.Base.Assets.Descriptions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Materials
{
	[System.Diagnostics.DebuggerDisplay("AssetMaterial {AssetName} {AssetIdentifier}")]
	[System.Runtime.Serialization.DataContract]
	[System.Runtime.Serialization.KnownType("GetKnownType")]
	public sealed class AssetMaterial : Material, IAssetMaterial, IEquatable<AssetMaterial>
	{
        #region Static members

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier so the known-object machinery can
        /// recognise this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0xED4D1196, 0x55C3, 0x4837, 0xA9, 0xE4, 0x08, 0x32, 0x7F, 0xA8, 0xDD, 0x73);

        #endregion

        #region Private members

        /// <summary>
        /// Asset state; null name or description is allowed and is left out of data-contract output
        /// because EmitDefaultValue is false.
        /// </summary>
        private Guid assetIdentifier;
		private string assetName;
		private string assetDescription;

		#endregion

		#region IMaterialAsset implementation

		/// <inheritdoc/>
		public AssetType AssetType => AssetType.Material;

		/// <inheritdoc/>
		[System.Runtime.Serialization.DataMember(Name = "AssetId")]
		public Guid AssetIdentifier
		{
			get => this.assetIdentifier;
			set
			{
				// Write-once rule: assignment succeeds only while the current identifier is
				// Guid.Empty, so any non-empty value, including one set by a constructor, makes
				// every later assignment throw.
				if (this.assetIdentifier != Guid.Empty)
				{
					throw new InvalidOperationException($"{nameof(AssetMaterial)}.{nameof(AssetIdentifier)} value can not be changed");
				}
				this.assetIdentifier = value;
			}
		}

		/// <inheritdoc/>
		[System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string AssetName
		{
			get => this.assetName;
			// The property setter always asks for undo/redo management; call SetAssetName with
			// false, or SetAssetNameRaw, to avoid it.
			set => SetAssetName(value, true);
		}

		/// <inheritdoc/>
		public void SetAssetName(string inValue, bool inManageUndoRedo)
		{
			// SetValue gets the old value, the new value, an apply callback and a key; the change
			// notification is raised inside the callback, so it happens only when the value is
			// actually applied.
			SetValue(this.assetName,
				inValue,
				v =>
				{
					this.assetName = v;
					// Name changes are reported as an Access modification, whereas description
					// changes use Metadata.
					OnPropertyChanged(nameof(AssetName), PropertyModifications.Access);
				},
				"UserName",
				inManageUndoRedo);
		}

		/// <inheritdoc/>
		public void SetAssetNameRaw(string inValue)
		{
			// Stores the name directly, with no SetValue call, no undo record and no
			// property-changed event.
			this.assetName = inValue;
		}

		/// <inheritdoc/>
		[System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
		[DefaultValue(null)]
		public string AssetDescription
		{
			get => this.assetDescription;
			set => SetAssetDesciption(value, true);
		}

		/// <inheritdoc/>
		public void SetAssetDesciption(string inValue, bool inManageUndoRedo)
		{
			SetValue(this.assetDescription,
				inValue,
				v =>
				{
					this.assetDescription = v;
					OnPropertyChanged(nameof(AssetDescription), PropertyModifications.Metadata);
				},
				"AssetDescription",
				inManageUndoRedo);
		}

		/// <inheritdoc/>
		public void SetAssetDesciptionRaw(string inValue)
		{
			// Same as SetAssetNameRaw: a direct store with no undo record and no notification.
			this.assetDescription = inValue;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterial" /> class.
		/// </summary>
		public AssetMaterial()
		{
			// A fresh identifier is generated here, so the write-once AssetIdentifier setter will
			// throw for objects built this way.
			this.assetIdentifier = Guid.NewGuid();
			this.assetName = null;
			this.assetDescription = null;
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterial" /> class.
		/// </summary>
		public AssetMaterial(Guid inAssetIdentifier, string inAssetName)
		{
			// The identifier is taken as given; if it is Guid.Empty, the setter can still assign
			// it once later.
			this.assetIdentifier = inAssetIdentifier;
			this.assetName = inAssetName;
			this.assetDescription = null;
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterial" /> class.
		/// </summary>
		public AssetMaterial(Guid inAssetIdentifier, string inAssetName, string inAssetDescription)
		{
			this.assetIdentifier = inAssetIdentifier;
			this.assetName = inAssetName;
			this.assetDescription = inAssetDescription;
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterial" /> class.
		/// </summary>
		public AssetMaterial(IMaterialAsset inMaterialAsset)
			: base(inMaterialAsset)
		{
			// The base constructor copies the material part first; the asset fields come from the
			// source asset's properties.
			this.assetIdentifier = inMaterialAsset.AssetIdentifier;
			this.assetName = inMaterialAsset.AssetName;
			this.assetDescription = inMaterialAsset.AssetDescription;
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterial" /> class.
		/// </summary>
		public AssetMaterial(IMaterialAssetDescription inDescription)
			: base(inDescription)
		{
			this.assetIdentifier = inDescription.Identifier;
			this.assetName = inDescription.Name;
			this.assetDescription = inDescription.Description;
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterial" /> class.
		/// </summary>
		private AssetMaterial(IReader inReader)
			: base(inReader)
		{
			// Asset
			this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			// Together with the identifier read just before, these keys and their order mirror
			// WriteRaw, so changing one side requires changing the other.
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inAssetMaterial">other object to copy from</param>
		public AssetMaterial(AssetMaterial inAssetMaterial)
			: this(inAssetMaterial, default)
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inAssetMaterial">other object to copy from</param>
		/// <param name="inInfos">infos for copy</param>
		public AssetMaterial(AssetMaterial inAssetMaterial, CopyingInfos inInfos)
			: base(inAssetMaterial, inInfos)
		{
			// Asset
			this.assetIdentifier = inAssetMaterial.assetIdentifier;
			// Strings are immutable, so sharing references with the source still gives an
			// independent copy.
			this.assetName = inAssetMaterial.assetName;
			this.assetDescription = inAssetMaterial.assetDescription;
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterial" /> class.
		/// </summary>
		public AssetMaterial(IDocument inDocument, IAssetMaterialMacroAction inMacroAction)
			: base(inDocument, inMacroAction)
		{
			// Rebuilds the asset fields from a recorded macro action, the counterpart of
			// GetMacroAction.
			this.assetIdentifier = inMacroAction.AssetIdentifier;
			this.assetName = inMacroAction.AssetName;
			this.assetDescription = inMacroAction.AssetDescription;
		}

		#endregion

		#region Object overrides

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			// A value that is not an AssetMaterial becomes null through the as-cast, which
			// Equals(AssetMaterial) turns into false.
			return this.Equals(obj as AssetMaterial);
		}
		#endregion

		#region IOwnedProperty implementation

		/// <inheritdoc/>
		public override string GetTreeText()
		{
			// The tree label prefers the base userName and falls back to AssetName when userName
			// is null or empty; for example, userName "" with AssetName "Steel" shows "Steel".
			if (string.IsNullOrEmpty(this.userName)) { return AssetName; }
			return this.userName;
        }
		#endregion


		#region IMaterial implementation

		/// <inheritdoc/>
		public override IMaterialMacroAction GetMacroAction()
		{
			// Captures the current state in a new action, which CreateMaterial can later turn back
			// into an AssetMaterial.
			return new AssetMaterialMacroAction(this);
		}

		#endregion

		#region ISimilar Members
		/// <inheritdoc/>
		public override bool IsSimilar(object inOther)
		{
			AssetMaterial other = inOther as AssetMaterial;
			if (other == null) { return false; }

			// Asset fields are checked first, using culture-sensitive string comparison, before
			// deferring to the base similarity test.
			if (this.assetIdentifier != other.assetIdentifier) { return false; }
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture)) { return false; }
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture)) { return false; }

			return base.IsSimilar(other);
		}
		#endregion

		#region IEquatable implementation

		/// <inheritdoc/>		
		public bool Equals(AssetMaterial other)
		{
			if (other == null) { return false; }
			
			if (this.assetIdentifier != other.assetIdentifier) { return false; }
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture)) { return false; }
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture)) { return false; }

			// Equality also requires the base material state to be equal.
			return base.Equals(other);
		}

		#endregion

		#region IEqualisable implementation

		/// <inheritdoc/>
		public override bool Equalise(object inOther)
		{
			AssetMaterial other = inOther as AssetMaterial;
			if (other == null) { return false; }

			// The identifier is not aligned; only name and description are, through the public
			// setters, so each change goes through SetValue with undo/redo.
			bool modified = false;
			if (!string.Equals(this.assetName, other.assetName, StringComparison.CurrentCulture))
			{
				this.AssetName = other.assetName;
				modified = true;
			}
			if (!string.Equals(this.assetDescription, other.assetDescription, StringComparison.CurrentCulture))
			{
				this.AssetDescription = other.assetDescription;
				modified = true;
			}

			// The non-short-circuit | makes base.Equalise run even when an asset field has already
			// changed; with || the base fields would be skipped.
			return modified | base.Equalise(inOther);
		}

		#endregion

		#region IKnownObject Members

		/// <inheritdoc/>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Called by the DataContract KnownType attribute, so every type registered in the
			// current application's factory is accepted during serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <inheritdoc/>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <inheritdoc/>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return new InstanciateKnownObjectDelegate(() => new AssetMaterial());
		}

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The lambda can reach the private reader constructor because it is declared inside
			// the class.
			return new InstanciateWithReaderKnownObjectDelegate((reader) => new AssetMaterial(reader));
		}

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
		{
			return new Type[] {
				typeof(AssetMaterial)
			};
		}

		#endregion

		#region ICloneable Members

		/// <inheritdoc/>
		public override object Clone()
		{
			// Clone is a copy with default CopyingInfos, made through the one-argument copy
			// constructor.
			return new AssetMaterial(this);
		}

		#endregion

		#region ICopyable Members

		/// <inheritdoc/>
		public override object Copy(CopyingInfos inInfos)
		{
			return new AssetMaterial(this, inInfos);
		}
		#endregion


		#region IReplaceable Members

		/// <inheritdoc/>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			AssetMaterial other = inOther as AssetMaterial;
			if (other == null) { return false; }
			
			// Only the type check happens here; no asset field is replaced, and the work is
			// delegated to the base.
			return base.Replace(other, inInfos);
		}

		#endregion

		#region IWritable Members

		/// <inheritdoc/>
		protected override long WriteRaw(IWriter inWriter)
		{
			// Base fields are written first, and each write's returned size is added so the result
			// covers the base part plus the three asset fields.
			long size = base.WriteRaw(inWriter);

			// Asset
			size += inWriter.WriteGuid("AssetIdentifier", ref this.assetIdentifier);
			// The fields are passed by ref, so the writer receives the fields themselves.
			size += inWriter.WriteString("AssetName", ref this.assetName);
			size += inWriter.WriteString("AssetDescription", ref this.assetDescription);

			return size;
		}

		#endregion

		#region IReadable Members

		/// <inheritdoc/>
		protected override void ReadRaw(IReader inReader)
		{
			// The base part must be read first, then the asset keys in the order WriteRaw wrote
			// them.
			base.ReadRaw(inReader);

            // Asset
            this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
        }

		#endregion
	}
}
