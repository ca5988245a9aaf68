/*
 * A video material that keeps its video as an in-memory byte array tagged with a video type. The
 * public property setters route through SetValue, which takes the undo flag and raises a
 * property-changed notification, while the Raw setters only assign the field. In the binary stream
 * the two fields follow the base material's fields: first the type as one byte, then the data
 * block. WriteRaw, ReadRaw and the reader constructor must all keep that order. Copies get their
 * own byte array, and equality and similarity compare the bytes element by element rather than by
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Materials
{
	[DataContract]
	[KnownType("GetKnownType")]
	public class FromBytesVideoMaterial : VideoMaterial, IEquatable<FromBytesVideoMaterial>
	{
		/// <summary>
		/// Constant identity of this type, handed out by GetTypeIdentifier; every instance reports
		/// the same value.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("EF7D6E05-5A9F-4722-BDDB-EC61250CCFC9");

		private VideoBinaryType videoType;
		/// <summary>
		/// Each constructor leaves this non-null, using an empty array for no data, but SetData and
		/// SetDataRaw store whatever reference they are given, null included.
		/// </summary>
		private byte[] data;

		[EnumByteParameterType(Name = "Material_VideoType", EnumType = typeof(VideoBinaryType), ResourceType = typeof(Properties.Resources))]
		[DataMember(EmitDefaultValue = false)]
		[DefaultValue(VideoBinaryType.None)]
		public VideoBinaryType VideoType
		{
			get
			{
				return this.videoType;
			}
			set
			{
				this.SetVideoType(value, true);
			}
		}

		/// <summary>
		/// The field only changes inside the delegate handed to SetValue, together with the
		/// UpdateValue notification; inManageUndoRedo is passed on unchanged, and the VideoType
		/// setter always passes true.
		/// </summary>
		public void SetVideoType(VideoBinaryType inValue, bool inManageUndoRedo)
		{
			this.SetValue<VideoBinaryType>(this.videoType, inValue, delegate(VideoBinaryType v)
			{
				this.videoType = v;
				OnPropertyChanged("VideoType", PropertyModifications.UpdateValue);
			}, "VideoType", inManageUndoRedo);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		public void SetVideoTypeRaw(VideoBinaryType inValue)
		{
			this.videoType = inValue;
		}

		[DataMember]
		public byte[] Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.SetData(value, true);
			}
		}

		/// <summary>
		/// Same pattern as SetVideoType; the array reference is kept as given, not copied, so later
		/// writes to the caller's array show through this material.
		/// </summary>
		public void SetData(byte[] inValue, bool inManageUndoRedo)
		{
			this.SetValue<byte[]>(this.data, inValue, delegate(byte[] v)
			{
				this.data = v;
				OnPropertyChanged("Data", PropertyModifications.UpdateValue);
			}, "Data", inManageUndoRedo);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		public void SetDataRaw(byte[] inValue)
		{
			this.data = inValue;
		}

		/// <summary>
		/// Starts as type None with an empty array, which matches the DefaultValue declared on
		/// VideoType.
		/// </summary>
		public FromBytesVideoMaterial()
		{
			this.videoType = VideoBinaryType.None;
			this.data = new byte[0];
		}

		public FromBytesVideoMaterial(Color inColor)
			: base(inColor)
		{
			this.videoType = VideoBinaryType.None;
			this.data = new byte[0];
		}

		/// <summary>
		/// The base constructor consumes the base fields first, then the type byte and the data are
		/// read in the order WriteRaw writes them.
		/// </summary>
		protected FromBytesVideoMaterial(IReader inReader)
			: base(inReader)
		{
			this.videoType = (VideoBinaryType)inReader.ReadEnumAsByte("VideoType");
			this.data = inReader.ReadBytes("Data");
		}

		public FromBytesVideoMaterial(FromBytesVideoMaterial inFromBytesVideoMaterial)
			: this(inFromBytesVideoMaterial, null)
		{
		}

		/// <summary>
		/// Base state is copied through the base constructor with inInfos, then the bytes go into a
		/// freshly allocated array, so a 3-byte source yields a new 3-byte array with the same
		/// values that can change independently; a null source array becomes an empty one.
		/// </summary>
		public FromBytesVideoMaterial(FromBytesVideoMaterial inFromBytesVideoMaterial, CopyingInfos inInfos)
			: base(inFromBytesVideoMaterial, inInfos)
		{
			this.videoType = inFromBytesVideoMaterial.videoType;
			if (inFromBytesVideoMaterial.Data != null)
			{
				this.data = new byte[inFromBytesVideoMaterial.Data.Length];
				Buffer.BlockCopy(inFromBytesVideoMaterial.Data, 0, this.data, 0, inFromBytesVideoMaterial.Data.Length);
			}
			else
			{
				this.data = new byte[0];
			}
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as FromBytesVideoMaterial);
		}

		/// <summary>
		/// Checks the type, then the bytes with the structural comparer, so two distinct arrays
		/// with equal contents match, and only then defers to base.IsSimilar; any other type gives
		/// false.
		/// </summary>
		public override bool IsSimilar(object inOther)
		{
			FromBytesVideoMaterial fromBytesVideoMaterial = inOther as FromBytesVideoMaterial;

			if (fromBytesVideoMaterial == null)
			{
				return false;
			}

			if (this.videoType != fromBytesVideoMaterial.videoType)
			{
				return false;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, fromBytesVideoMaterial.data))
			{
				return false;
			}

			return base.IsSimilar(fromBytesVideoMaterial);
		}

		/// <summary>
		/// Same checks as IsSimilar but ends in base.Equals; Equals(object) lands here with null
		/// for any other type, which gives false.
		/// </summary>
		public bool Equals(FromBytesVideoMaterial other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.videoType != other.videoType)
			{
				return false;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, other.data))
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <summary>
		/// Copies each differing field from inOther through the public setters, so each change is
		/// recorded with undo and raises a notification; the data array is taken by reference, not
		/// copied.
		/// </summary>
		public override bool Equalise(object inOther)
		{
			FromBytesVideoMaterial fromBytesVideoMaterial = inOther as FromBytesVideoMaterial;

			if (fromBytesVideoMaterial == null)
			{
				return false;
			}

			bool isDifference = false;

			if (this.videoType != fromBytesVideoMaterial.videoType)
			{
				this.VideoType = fromBytesVideoMaterial.videoType;
				isDifference = true;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, fromBytesVideoMaterial.data))
			{
				this.Data = fromBytesVideoMaterial.data;
				isDifference = true;
			}

			// The non-short-circuit | makes base.Equalise run even when a field here already
			// differed; with || the base fields would not be brought across in that case.
			return isDifference | base.Equalise(inOther);
		}

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Builds an empty default instance, while the next factory rebuilds one from a reader
			// through the protected reader constructor.
			return delegate { return new FromBytesVideoMaterial(); };
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader) { return new FromBytesVideoMaterial(reader); };
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof(FromBytesVideoMaterial),
				typeof(VideoBinaryType)
			};
		}

		/// <summary>
		/// Clone is Copy with null copying infos; both go through the copying constructor, so the
		/// result gets its own byte array.
		/// </summary>
		public override object Clone()
		{
			return new FromBytesVideoMaterial(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new FromBytesVideoMaterial(this, inInfos);
		}

		/// <summary>
		/// Only the type is checked here; a different type gives false and everything else is left
		/// to base.Replace.
		/// </summary>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			FromBytesVideoMaterial fromBytesVideoMaterial = inOther as FromBytesVideoMaterial;

			if (fromBytesVideoMaterial == null)
			{
				return false;
			}

			return base.Replace(fromBytesVideoMaterial, inInfos);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		protected override long WriteRaw(IWriter inWriter)
		{
			long totalWrittenBytes = base.WriteRaw(inWriter);

			totalWrittenBytes += inWriter.WriteEnumAsByte<VideoBinaryType>("VideoType", (byte)this.videoType);
			totalWrittenBytes += inWriter.WriteBytes("Data", this.data);

			return totalWrittenBytes;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Бизнес требования.")]
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			this.videoType = (VideoBinaryType)inReader.ReadEnumAsByte("VideoType");
			this.data = inReader.ReadBytes("Data");
		}
	}
}
