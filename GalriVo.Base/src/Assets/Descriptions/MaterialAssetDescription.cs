using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Geometry;
using GalriVo.Base.Materials;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using Xml = System.Xml.Serialization;

using GalriVo.Base.Extensions;
using GalriVo.Base.Services;

namespace GalriVo.Base.Assets.Descriptions
{
	/// <summary>
	/// Material asset description.
	/// </summary>
	[DebuggerDisplay("Material Id={Identifier} {Name}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class MaterialAssetDescription : AssetDescription, IMaterialAssetDescription
	{
		/// <summary>
		/// The type identifier.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid("1D66B497-BC55-4DC7-BD42-3581CAEBA652");

		#region Properties

		private VectorF2D textureOffset;

		/// <summary>
		/// Texture offset.
		/// </summary>
		[DataMember]
		[Xml.XmlElement("TextureOffset", typeof(VectorF2D), Form = System.Xml.Schema.XmlSchemaForm.None)]
		public VectorF2D TextureOffset
		{
			get { return textureOffset; }
			set { textureOffset = value; }
		}

		private VectorF2D textureScale;

		/// <summary>
		/// Texture scale.
		/// </summary>
		[DataMember]
		[Xml.XmlElement("TextureScale", typeof(VectorF2D), Form = System.Xml.Schema.XmlSchemaForm.None)]
		public VectorF2D TextureScale
		{
			get { return textureScale; }
			set { textureScale = value; }
		}

		private float textureAngle;

		/// <summary>
		/// Texture angle.
		/// </summary>
		[DataMember]
		[Xml.XmlAttribute("TextureAngle")]
		public float TextureAngle
		{
			get { return textureAngle; }
			set { textureAngle = value; }
		}

		private VectorF2D texturePivot;

		/// <summary>
		/// Texture pivot.
		/// </summary>
		[DataMember]
		[Xml.XmlElement("TexturePivot", typeof(VectorF2D), Form = System.Xml.Schema.XmlSchemaForm.None)]
		public VectorF2D TexturePivot
		{
			get { return texturePivot; }
			set { texturePivot = value; }
		}

		private TextureUVMode uvMode;

		/// <summary>
		/// The UV generation mode for the model.
		/// </summary>
		[DataMember]
		[Xml.XmlAttribute("UVMode")]
		public TextureUVMode UVMode
		{
			get { return uvMode; }
			set { uvMode = value; }
		}

		private float blendSharpness;

		/// <summary>
		/// The blend sharpness when UVMode is projection.
		/// </summary>
		[DataMember]
		[Xml.XmlAttribute("BlendSharpness")]
		public float BlendSharpness
		{
			get { return blendSharpness; }
			set { blendSharpness = value; }
		}

		private float metallic;

		/// <summary>
		/// Metallic amount.
		/// </summary>
		[DataMember]
		[Xml.XmlAttribute("Metallic")]
		public float Metallic
		{
			get { return metallic; }
			set { metallic = value; }
		}

		private float smoothness;

		/// <summary>
		/// Smoothness amount.
		/// </summary>
		[DataMember]
		[Xml.XmlAttribute("Smoothness")]
		public float Smoothness
		{
			get { return smoothness; }
			set { smoothness = value; }
		}

		private bool emission;

		/// <summary>
		/// True if emits light.
		/// </summary>
		[DataMember]
		[Xml.XmlAttribute("Emission")]
		public bool Emission
		{
			get { return emission; }
			set { emission = value; }
		}

		private bool reflexions;

		/// <summary>
		/// True if use reflexions.
		/// </summary>
		[DataMember]
		[Xml.XmlAttribute("Reflexions")]
		public bool Reflexions
		{
			get { return reflexions; }
			set { reflexions = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public MaterialAssetDescription() : base()
		{
			// These defaults must match the ones in the parameterized constructor, or the two ways
			// of creating a material start from different values.
			this.textureOffset = new VectorF2D(0.0f, 0.0f);
			this.textureScale = new VectorF2D(1.0f, 1.0f);
			this.textureAngle = 0.0f;
			this.texturePivot = new VectorF2D(0.0f, 0.0f);
			this.uvMode = TextureUVMode.Automatic;
			this.blendSharpness = 4.0f;
			this.metallic = 0.0f;
			this.smoothness = 0.5f;
			this.emission = false;
			this.reflexions = false;
		}

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="inIdentifier">The identifier.</param>
		/// <param name="inName">The name.</param>
		public MaterialAssetDescription(Guid inIdentifier, string inName) : base(inIdentifier, inName)
		{
			// Same defaults as the default constructor; keep both lists in step when a field is
			// added.
			this.textureOffset = new VectorF2D(0.0f, 0.0f);
			this.textureScale = new VectorF2D(1.0f, 1.0f);
			this.textureAngle = 0.0f;
			this.texturePivot = new VectorF2D(0.0f, 0.0f);
			this.uvMode = TextureUVMode.Automatic;
			this.blendSharpness = 4.0f;
			this.metallic = 0.0f;
			this.smoothness = 0.5f;
			this.emission = false;
			this.reflexions = false;
		}

		/// <summary>
		/// Constructor from reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		MaterialAssetDescription(IReader inReader) : base(inReader)
		{
			// Fields are read in the same order WriteRaw writes them, after the base part;
			// reordering either side breaks reading of stored data.
			this.textureOffset = inReader.ReadReadableStruct<VectorF2D>("TextureOffset");
			this.textureScale = inReader.ReadReadableStruct<VectorF2D>("TextureScale");
			this.textureAngle = inReader.ReadFloat("TextureAngle");
			this.texturePivot = inReader.ReadReadableStruct<VectorF2D>("TexturePivot");
			// The UV mode is stored as one byte, so the enum has to keep values that fit in a
			// byte.
			this.uvMode = (TextureUVMode)inReader.ReadEnumAsByte("UVMode");
			this.blendSharpness = inReader.ReadFloat("BlendSharpness");
			this.metallic = inReader.ReadFloat("Metallic");
			this.smoothness = inReader.ReadFloat("Smoothness");
			this.emission = inReader.ReadBool("Emission");
			this.reflexions = inReader.ReadBool("Reflexions");
		}

		/// <summary>
		/// Copy from other constructor.
		/// </summary>
		/// <param name="inMaterialAssetDescription">Other description.</param>
		public MaterialAssetDescription(MaterialAssetDescription inMaterialAssetDescription) : base(inMaterialAssetDescription)
		{
			// Every field is a value type, so this copy shares no state with the source.
			this.textureOffset = inMaterialAssetDescription.textureOffset;
			this.textureScale = inMaterialAssetDescription.textureScale;
			this.textureAngle = inMaterialAssetDescription.textureAngle;
			this.texturePivot = inMaterialAssetDescription.texturePivot;
			this.uvMode = inMaterialAssetDescription.uvMode;
			this.blendSharpness = inMaterialAssetDescription.blendSharpness;
			this.metallic = inMaterialAssetDescription.metallic;
			this.smoothness = inMaterialAssetDescription.smoothness;
			this.emission = inMaterialAssetDescription.emission;
			this.reflexions = inMaterialAssetDescription.reflexions;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Determines whether the specified <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/> is equal to the current <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/>.
		/// </summary>
		/// <param name="obj">The <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/> to compare with the current <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/> is equal to the current
		/// <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			// A null or a different type becomes null after the cast and so compares unequal.
			return this.Equals(obj as MaterialAssetDescription);
		}

		/// <summary>
		/// Serves as a hash function for a <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/> object.
		/// </summary>
		/// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			// The hash is the reference identity, while Equals compares values, so two equal
			// descriptions can hash differently; hashed collections will treat them as distinct.
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Preserve keeps this method, which is found only by name through the KnownType attribute,
		/// so it is not stripped.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			// Data contract serialization uses this to learn every type registered in the factory,
			// so the application context must exist before serialization.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#endregion

		#region IMaterialAssetDescription implementation

		/// <summary>
		/// Determines whether the specified other is equal to the current other.
		/// </summary>
		/// <param name="other">The other to compare with the current <see cref="GalriVo.Base.Assets.Descriptions.MaterialAssetDescription"/>.</param>
		/// <returns><c>true</c> if the specified other is equal to the current; otherwise, <c>false</c>.</returns>
		public bool Equals(MaterialAssetDescription other)
		{
			if (other == null)
				return false;

			// Vector fields compare exactly, while the float fields below compare with a
			// tolerance.
			if (!this.textureOffset.Equals(other.textureOffset))
				return false;

			if (!this.textureScale.Equals(other.textureScale))
				return false;

			if (!this.textureAngle.EqualsWithTol(other.textureAngle))
				return false;

			if (!this.texturePivot.Equals(other.texturePivot))
				return false;

			if (this.uvMode != other.uvMode)
				return false;

			if (!this.blendSharpness.EqualsWithTol(other.blendSharpness))
				return false;

			if (!this.metallic.EqualsWithTol(other.metallic))
				return false;

			if (!this.smoothness.EqualsWithTol(other.smoothness))
				return false;

			if (this.emission != other.emission)
				return false;

			if (this.reflexions != other.reflexions)
				return false;

			// Base fields are compared last, so the cheap material checks can reject first.
			return base.Equals(other);
		}

		#endregion
		#region AssetDescription implementation

		/// <summary>
		/// Returns the known object's data type identifier.
		/// </summary>
		/// <returns>The type identifier.</returns>
		public override Guid GetTypeIdentifier()
		{
			// This identifier tags stored data as a material; changing it makes existing files
			// unreadable as materials.
			return TypeIdentifier;
		}

		/// <summary>
		/// Returns the instance known object delegate.
		/// </summary>
		/// <returns>The instance known object delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new MaterialAssetDescription();
		}

		/// <summary>
		/// Returns the instance with reader known object delegate.
		/// </summary>
		/// <returns>The instance with reader known object delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The reading constructor is private, so this delegate is the only way the factory can
			// build a material from a reader.
			return (IReader reader) => new MaterialAssetDescription(reader);
		}

		/// <summary>
		/// Get the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(MaterialAssetDescription) };
		}
		#endregion

		#region IClonable implementation
		/// <summary>
		/// Copy the object.
		/// </summary>
		/// <returns>The copy.</returns>
		public override object Clone()
		{
			return new MaterialAssetDescription(this);
		}
		#endregion

		#region ISerializable implementation

		/// <summary>
		/// Write to a writer raw.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The base part is written first and the material fields after it; ReadRaw and the
			// reading constructor rely on this order.
			long sizeWrited = base.WriteRaw(inWriter);

			sizeWrited += inWriter.WriteWritableStruct<VectorF2D>("TextureOffset", ref this.textureOffset);
			sizeWrited += inWriter.WriteWritableStruct<VectorF2D>("TextureScale", ref this.textureScale);
			sizeWrited += inWriter.WriteFloat("TextureAngle", this.textureAngle);
			sizeWrited += inWriter.WriteWritableStruct<VectorF2D>("TexturePivot", ref this.texturePivot);
			// The enum is narrowed to a byte, matching ReadEnumAsByte on the reading side.
			sizeWrited += inWriter.WriteEnumAsByte<TextureUVMode>("UVMode", (byte)this.uvMode);
			sizeWrited += inWriter.WriteFloat("BlendSharpness", this.blendSharpness);
			sizeWrited += inWriter.WriteFloat("Metallic", this.metallic);
			sizeWrited += inWriter.WriteFloat("Smoothness", this.smoothness);
			sizeWrited += inWriter.WriteBool("Emission", this.emission);
			sizeWrited += inWriter.WriteBool("Reflexions", this.reflexions);

			// The result is the total bytes reported by the writer for the base part and all
			// material fields.
			return sizeWrited;
		}

		/// <summary>
		/// Read from a reader raw.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// This mirrors the reading constructor; both must follow the WriteRaw order.
			base.ReadRaw(inReader);

			this.textureOffset = inReader.ReadReadableStruct<VectorF2D>("TextureOffset");
			this.textureScale = inReader.ReadReadableStruct<VectorF2D>("TextureScale");
			this.textureAngle = inReader.ReadFloat("TextureAngle");
			this.texturePivot = inReader.ReadReadableStruct<VectorF2D>("TexturePivot");
			this.uvMode = (TextureUVMode)inReader.ReadEnumAsByte("UVMode");
			this.blendSharpness = inReader.ReadFloat("BlendSharpness");
			this.metallic = inReader.ReadFloat("Metallic");
			this.smoothness = inReader.ReadFloat("Smoothness");
			this.emission = inReader.ReadBool("Emission");
			this.reflexions = inReader.ReadBool("Reflexions");
		}

		#endregion
	}
}
