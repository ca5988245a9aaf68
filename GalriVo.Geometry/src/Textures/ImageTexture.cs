using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Helpers;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Textures
{
	/// <summary>
	/// Represents an Image texture for surfaces.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public class ImageTexture : Texture, IEquatable<ImageTexture>
	{
		/// <summary>
		/// This identifier tags the type in saved data, so changing it breaks reading existing
		/// files.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("D814042C-B307-4171-AA6B-1E34D1B57F2E");

		private byte[] image;
		
		/// <summary>
		/// Gets or sets the image.
		/// </summary>
		/// <value>The image.</value>
		[DataMember]
		public byte[] Image
		{
			get { return image; }
			// The array is stored as given, not copied, so later changes to the caller's array
			// change this texture without any event.
			set { SetValue(image, value, v => { image = v; OnPropertyChanged(nameof(Image), PropertyModifications.TransformationImageModification); }, nameof(Image), true); }
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageTexture"/> class.
		/// </summary>
		public ImageTexture()
		{
			// Starts as an empty array rather than null, so size checks and comparisons need no
			// null guard on a new texture.
			image = new byte[0];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageTexture"/> class for de-serialization purpose.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected ImageTexture(IReader inReader)
			: base(inReader)
		{
			image = inReader.ReadBytes(nameof(Image));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageTexture"/> class as a copy of an other instance.
		/// </summary>
		/// <param name="inImageTexture">The instance to copy.</param>
		public ImageTexture(ImageTexture inImageTexture)
			:this(inImageTexture, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageTexture"/> class as a copy of an other instance.
		/// </summary>
		/// <param name="inImageTexture">The instance to copy.</param>
		/// <param name="inInfos">The copying information to be used during copying.</param>
		public ImageTexture(ImageTexture inImageTexture, CopyingInfos inInfos)
			:base(inImageTexture, inInfos)
		{
			// The copy gets its own array, so editing bytes in one texture never affects the
			// other; a null source becomes an empty array.
			image = inImageTexture.Image != null ? (byte[])inImageTexture.Image.Clone() : new byte[0];
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as ImageTexture);
		}

		/// <summary>
		/// Tries to get the image texture size.
		/// </summary>
		/// <param name="outWidth">The width.</param>
		/// <param name="outHeight">The height.</param>
		/// <returns><c>true</c> if the size can be determined; <c>false</c> otherwise.</returns>
		public override bool TryGetTextureSize(out uint outWidth, out uint outHeight)
		{
			outWidth = 0;
			outHeight = 0;

			// Without image data the size stays 0 by 0 and false is returned, without looking up
			// the helper.
			if(image == null || image.Length == 0) return false;

			var imageHelper = Base.Context.ApplicationContext.Current.FindHelper<IImageHelper>();
			// With no image helper registered, the size cannot be read, and the 0 by 0 outputs are
			// kept.
			if(imageHelper == null) return false;
			
			return imageHelper.TryGetTextureSize(image, out outWidth, out outHeight);
		}

		/// <summary>
		/// Indicates whether this instance is similar to the specified other value.
		/// </summary>
		/// <param name="inOther">The other value.</param>
		/// <returns>True if this instance is similar to the specified other value; false otherwise.</returns>
		public override bool IsSimilar(Object inOther)
		{
			var other = inOther as ImageTexture;
			if(other == null) return false;
			
			// Compares bytes one by one, so two distinct arrays with the same content count as
			// similar.
			if(!StructuralComparisons.StructuralEqualityComparer.Equals(image, other.image)) return false;

			return base.IsSimilar(other);
		}

		/// <summary>
		/// Indicates whether the specified other texture is equal to the one of this instance.
		/// </summary>
		/// <param name="other">The other texture.</param>
		/// <returns>True if the specified other texture is similar to the one of  this instance; false otherwise.</returns>
		public bool Equals(ImageTexture other)
		{
			if(other == null) return false;

			if(!StructuralComparisons.StructuralEqualityComparer.Equals(image, other.image)) return false;

			return base.Equals(other);
		}

		/// <summary>
		/// Copies all values from another instance.
		/// </summary>
		/// <param name="inOther">The other instance.</param>
		/// <returns>True if any modifications were done; false otherwise.</returns>
		public override bool Equalise(Object inOther)
		{
			var other = inOther as ImageTexture;
			if(other == null) return false;
			
			var somethingDone = false;

			if(!StructuralComparisons.StructuralEqualityComparer.Equals(image, other.image))
			{
				// The setter is given the other texture's array itself, so the two textures share
				// one array afterwards.
				Image = other.image;
				somethingDone = true;
			}

			// The non-short-circuit | makes the base class equalise its own values even when the
			// image already changed.
			return somethingDone | base.Equalise(inOther);
		}

		/// <summary>
		/// Gets the all the known types.
		/// </summary>
		/// <returns>All the known types.</returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		/// <returns>The type identifier.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets a delegate used to instantiate an object of this type for OpenPDM purpose.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new ImageTexture();
		}

		/// <summary>
		/// Gets a delegate used to instantiate an object of this type for OpenPDM purpose.
		/// </summary>
		/// <returns>The delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new ImageTexture(reader);
		}

		/// <summary>
		/// Gets all optional types used during de-serialization in a file.
		/// </summary>
		/// <returns>The found optional types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new[]{typeof(ImageTexture)};
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override Object Clone()
		{
			return new ImageTexture(this);
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		/// <param name="inInfos">The copying information.</param>
		/// <returns>The copy.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new ImageTexture(this, inInfos);
		}

		/// <summary>
		/// Writes this instance to a writer.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>The number of bytes wrote.</returns>
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			var nb = base.WriteRaw(inWriter);
			// The image bytes are written after the base fields, and ReadRaw must read them back
			// in the same order.
			nb += inWriter.WriteBytes(nameof(Image), image);
			
			return nb;
		}

		/// <summary>
		/// Reads this instance from a reader.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			image = inReader.ReadBytes(nameof(Image));
		}
	}
}
