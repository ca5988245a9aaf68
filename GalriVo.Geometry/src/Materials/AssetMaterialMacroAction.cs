/*
 * Records the state of an asset-backed material as a replayable macro action: the base
 * MaterialMacroAction part plus an asset identifier, name and description. It is filled from a
 * live material, copied from another action, or read from a reader. CreateMaterial passes the
 * action to the AssetMaterial constructor, which reads the three fields back. Unlike on the
 * material, the properties here are plain read/write with no write-once rule and no undo handling.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Documents;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Materials
{
	[System.Runtime.Serialization.DataContract]
	[System.Runtime.Serialization.KnownType("GetKnownType")]
	public class AssetMaterialMacroAction : MaterialMacroAction<IAssetMaterial>, IAssetMaterialMacroAction, IEquatable<AssetMaterialMacroAction>
	{
        #region Static members

        /// <summary>
        /// Type identifier reported by GetTypeIdentifier, distinct from the material's.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x83261773, 0x0A86, 0x46B2, 0xBB, 0x4C, 0xE2, 0x52, 0xD1, 0xE1, 0xDA, 0x14);

        #endregion

        #region Private members

        /// <summary>
        /// Plain storage copied to and from AssetMaterial; null strings are allowed.
        /// </summary>
        private Guid assetIdentifier;
		private string assetName;
		private string assetDescription;

		#endregion

		#region Properties

		/// <summary>
		/// Gets asset identity
		/// </summary>
		public Guid AssetIdentifier
		{
			get { return this.assetIdentifier; }
			// Nothing is enforced here; any identifier, including Guid.Empty, can be assigned.
			set { this.assetIdentifier = value; }
		}

		/// <summary>
		/// Gets asset name
		/// </summary>
		public string AssetName
		{
			get { return this.assetName; }
			set { this.assetName = value; }
		}

		/// <summary>
		/// Gets asset description
		/// </summary>
		public string AssetDescription
		{
			get { return this.assetDescription; }
			set { this.assetDescription = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AssetMaterialMacroAction" /> class.
		/// </summary>
		public AssetMaterialMacroAction()
		{
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterialMacroAction" /> class.
		/// </summary>
		public AssetMaterialMacroAction(IAssetMaterial inSceneObject)
			: base(inSceneObject)
		{
			// Asset
			this.assetIdentifier = inSceneObject.AssetIdentifier;
			// Only the asset fields are taken here; the base constructor captures the rest of the
			// material.
			this.assetName = inSceneObject.AssetName;
			this.assetDescription = inSceneObject.AssetDescription;
		}

		/// <summary>
		/// Initializes a new instance of the  <see cref="AssetMaterialMacroAction" /> class.
		/// </summary>
		protected AssetMaterialMacroAction(IReader inReader)
			: base(inReader)
		{
			// Asset
			this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			// Read order and keys mirror WriteRaw, after the base reader has consumed its own
			// fields.
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inAssetMaterialMacroAction">other object to copy from</param>
		public AssetMaterialMacroAction(AssetMaterialMacroAction inAssetMaterialMacroAction)
			: this(inAssetMaterialMacroAction, default)
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="inAssetMaterialMacroAction">other object to copy from</param>
		/// <param name="inInfos">infos for copy</param>
		public AssetMaterialMacroAction(AssetMaterialMacroAction inAssetMaterialMacroAction, CopyingInfos inInfos)
			: base(inAssetMaterialMacroAction, inInfos)
		{
			// Asset
			this.assetIdentifier = inAssetMaterialMacroAction.assetIdentifier;
			// Field-by-field copy; sharing the immutable string references is enough.
			this.assetName = inAssetMaterialMacroAction.assetName;
			this.assetDescription = inAssetMaterialMacroAction.assetDescription;
		}

		#endregion

		#region Object overrides

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			return this.Equals(obj as AssetMaterialMacroAction);
		}

		/// <inheritdoc/>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public override int GetHashCode()
		{
			// Hash is built from the same fields and string comparison that Equals uses.
			unchecked
			{
				int hash = this.assetIdentifier.GetHashCode();
				// With both strings null the result is 961 times the identifier hash (h*31, then
				// *31 again); unchecked makes overflow wrap instead of throwing.
				hash = (hash * 31) + (this.assetName == null ? 0 : StringComparer.CurrentCulture.GetHashCode(this.assetName));
				hash = (hash * 31) + (this.assetDescription == null ? 0 : StringComparer.CurrentCulture.GetHashCode(this.assetDescription));
				return hash;
			}
		}

		#endregion

		#region IMaterialMacroAction implementation

		/// <inheritdoc/>
		public override IMaterial CreateMaterial(IDocument inDocument)
		{
			// The material constructor reads identifier, name and description back from this
			// action.
			return new AssetMaterial(inDocument, this);
		}

		#endregion

		#region IEquatable implementation

		/// <inheritdoc/>
		public bool Equals(AssetMaterialMacroAction other)
		{
			if (other == null) { return false; }

			// Only the three asset fields are compared and base MaterialMacroAction state is not
			// consulted, so actions with equal asset data compare equal whatever their base state.
			if (this.assetIdentifier != other.assetIdentifier) { return false; }
			if (!string.Equals(this.assetName, other.assetName, System.StringComparison.CurrentCulture)) { return false; }
			if (!string.Equals(this.assetDescription, other.assetDescription, System.StringComparison.CurrentCulture)) { return false; }

			return true;
		}

		#endregion

		#region IKnownObject Members

		/// <inheritdoc/>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Called by the KnownType attribute to list every type registered in the current
			// application's factory.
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
			return new InstanciateKnownObjectDelegate(() => new AssetMaterialMacroAction());
		}

		/// <inheritdoc/>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The lambda can reach the protected reader constructor because it is declared inside
			// the class.
			return new InstanciateWithReaderKnownObjectDelegate((reader) => new AssetMaterialMacroAction(reader));
		}

		/// <inheritdoc/>
		public override Type[] GetKnownTypes()
		{
			return new Type[] {
				typeof(AssetMaterialMacroAction)
			};
		}

		#endregion

		#region ICloneable Members

		/// <inheritdoc/>
		public override object Clone()
		{
			// Clone delegates to the copy constructor with default CopyingInfos.
			return new AssetMaterialMacroAction(this);
		}

		#endregion

		#region ICopyable Members

		/// <inheritdoc/>
		public override object Copy(CopyingInfos inInfos)
		{
			return new AssetMaterialMacroAction(this, inInfos);
		}

		#endregion

		#region IWritable Members

		/// <inheritdoc/>
		protected override long WriteRaw(IWriter inWriter)
		{
			// Base fields are written first, then the three asset fields, and the sizes are summed
			// into the returned total.
			long size = base.WriteRaw(inWriter);

			// Asset
			size += inWriter.WriteGuid("AssetIdentifier", ref this.assetIdentifier);
			size += inWriter.WriteString("AssetName", ref this.assetName);
			size += inWriter.WriteString("AssetDescription", ref this.assetDescription);

			return size;
		}

		#endregion

		#region IReadable Members

		/// <inheritdoc/>
		protected override void ReadRaw(IReader inReader)
		{
			// The order must match WriteRaw exactly: base part first, then identifier, name and
			// description.
			base.ReadRaw(inReader);

			// Asset
			this.assetIdentifier = inReader.ReadGuid("AssetIdentifier");
			this.assetName = inReader.ReadString("AssetName");
			this.assetDescription = inReader.ReadString("AssetDescription");
		}

		#endregion
	}
}
