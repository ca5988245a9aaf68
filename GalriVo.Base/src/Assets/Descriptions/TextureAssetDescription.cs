using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Assets.Descriptions
{
	/// <summary>
	/// Texture asset description.
	/// </summary>
	[DebuggerDisplay("Texture Id={Identifier} {Name}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class TextureAssetDescription : AssetDescription, ITextureAssetDescription
	{
		/// <summary>
		/// The type identifier.
		/// </summary>
		static readonly Guid TypeIdentifier = new Guid("BA48F395-68C3-473E-8136-854DE650C4CE");

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public TextureAssetDescription() : base() { }

		/// <summary>
		/// Parameterized constructor.
		/// </summary>
		/// <param name="inIdentifier">The identifier.</param>
		/// <param name="inName">The name.</param>
		public TextureAssetDescription(Guid inIdentifier, string inName) : base(inIdentifier, inName) { }

		/// <summary>
		/// Constructor from reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		TextureAssetDescription(IReader inReader) : base(inReader) { }

		/// <summary>
		/// Copy from other constructor.
		/// </summary>
		/// <param name="inPreset">Other description.</param>
		public TextureAssetDescription(TextureAssetDescription inPreset) : base(inPreset) { }

		#endregion

		#region Methods

		/// <summary>
		/// Determines whether the specified <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/> is equal to the current <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/>.
		/// </summary>
		/// <param name="obj">The <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/> to compare with the current <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/> is equal to the current
		/// <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			// A null or a different type becomes null after the cast and so compares unequal.
			return this.Equals(obj as TextureAssetDescription);
		}

		/// <summary>
		/// Serves as a hash function for a <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/> object.
		/// </summary>
		/// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
		public override int GetHashCode()
		{
			// The hash comes from the base values, matching equality.
			return base.GetHashCode();
		}

		/// <summary>
		/// Preserve keeps this method, which is found only by name through the KnownType attribute.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#endregion

		#region ITextureAssetDescription implementation

		/// <summary>
		/// Determines whether the specified other is equal to the current other.
		/// </summary>
		/// <param name="other">The other to compare with the current <see cref="GalriVo.Base.Assets.Descriptions.TextureAssetDescription"/>.</param>
		/// <returns><c>true</c> if the specified other is equal to the current; otherwise, <c>false</c>.</returns>
		public bool Equals(TextureAssetDescription other)
		{
			if (other == null)
				return false;

			// A texture has no fields of its own, so equality depends only on the base
			// description.
			return base.Equals(other);
		}

		#endregion

		#region AssetDescription implementation

		/// <summary>
		/// Gets the known object data type identifier.
		/// </summary>
		/// <returns>The type identifier.</returns>
		public override Guid GetTypeIdentifier()
		{
			// This identifier tags stored data as a texture; changing it makes existing files
			// unreadable as textures.
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instance known object delegate.
		/// </summary>
		/// <returns>The instance known object delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new TextureAssetDescription();
		}

		/// <summary>
		/// Gets the instance with reader known object delegate.
		/// </summary>
		/// <returns>The instance with reader known object delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The reading constructor is private, so the factory builds textures from a reader
			// only through this delegate.
			return (IReader reader) => new TextureAssetDescription(reader);
		}

		/// <summary>
		/// Get the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(TextureAssetDescription) };
		}
		#endregion

		#region IClonable implementation
		/// <summary>
		/// Copies the object.
		/// </summary>
		/// <returns>The copy.</returns>
		public override object Clone()
		{
			// The copy constructor only copies base fields, since this type adds none.
			return new TextureAssetDescription(this);
		}
		#endregion
	}
}
