/*
 * Holds the settings used when writing PLY data, which consist of a single length unit defaulting
 * to metres. It follows the same pattern as the reader options: setters route through SetValue
 * with a notifying delegate, and the value arrives from the defaults, from a reader, by copying or
 * by Equalise. WriteRaw and ReadRaw exchange the base data followed by one byte-encoded Length.
 * GetUnitsConfiguration hands the unit to the PLY mapper, which derives the factor used when
 * writing coordinates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.RW.Ply
{
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class PlyFileWriterOptions : Options, IEquatable<PlyFileWriterOptions>
	{
		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("7752E772-779B-4E53-9834-A5D76C7AA244");

		private Length length;

		[EnumByteParameterType(Name = "PlyFileWriterOptions_Length", ResourceType = typeof(Properties.Resources), EnumType = typeof(Length))]
		[DataMember]
		public Length Length
		{
			get
			{
				return this.length;
			}
			set
			{
				// Only the delegate stores the value and raises the change with the Options kind.
				this.SetValue(this.length, value, delegate(Length e)
				{
					this.length = e;
					this.OnPropertyChanged("Length", PropertyModifications.Options);
				}, "Length", true);
			}
		}

		public PlyFileWriterOptions()
		{
			this.length = Length.Meter;
		}

		/// <summary>
		/// Reached only through the reader delegate. No version check is made, so Length is always
		/// expected after the base data.
		/// </summary>
		private PlyFileWriterOptions(IReader inReader)
			: base(inReader)
		{
			this.length = (Length)inReader.ReadEnumAsByte("Length");
		}

		public PlyFileWriterOptions(PlyFileWriterOptions inPlyFileWriterOptions)
			: this(inPlyFileWriterOptions, null)
		{
		}

		/// <summary>
		/// The base copies its part with inInfos; length is assigned directly, without
		/// notifications.
		/// </summary>
		public PlyFileWriterOptions(PlyFileWriterOptions inPlyFileWriterOptions, CopyingInfos inInfos)
			: base(inPlyFileWriterOptions, inInfos)
		{
			this.length = inPlyFileWriterOptions.length;
		}

		public override String Title
		{
			get
			{
				return Properties.Resources.PlyFileWriterOptions_Title;
			}
		}

		public override String Descr
		{
			get
			{
				return Properties.Resources.PlyFileWriterOptions_Descr;
			}
		}

		protected override String GetImageResourceName()
		{
			return "GalriVo.Base.Images.plyfile.writer.options";
		}

		/// <summary>
		/// Null or another type gives false; otherwise it defers to the typed Equals.
		/// </summary>
		public override Boolean Equals(Object obj)
		{
			PlyFileWriterOptions other = obj as PlyFileWriterOptions;
			if (other == null)
			{
				return false;
			}

			return this.Equals(other);
		}

		public override Int32 GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// The writer-side mapper turns this unit into its write length factor.
		/// </summary>
		public UnitsConfiguration GetUnitsConfiguration()
		{
			return new UnitsConfiguration { Length = this.length };
		}

		public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
		{
			return new EditableViewModel<PlyFileWriterOptions>(this);
		}

		/// <summary>
		/// Equal only when the length units match and the base state is equal.
		/// </summary>
		public Boolean Equals(PlyFileWriterOptions other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.length != other.length)
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <summary>
		/// Sets Length through its setter so the change is notified, then always equalises the base
		/// and returns true if either step changed something.
		/// </summary>
		public override Boolean Equalise(Object inOther)
		{
			PlyFileWriterOptions other = inOther as PlyFileWriterOptions;

			if (other == null)
			{
				return false;
			}

			Boolean modified = false;
			if (this.length != other.length)
			{
				this.Length = other.length;
				modified = true;
			}

			modified |= base.Equalise(other);

			return modified;
		}

		/// <summary>
		/// Named by the KnownType attribute to supply the factory's known types to DataContract
		/// serialization.
		/// </summary>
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
			return delegate()
			{
				return new PlyFileWriterOptions();
			};
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader)
			{
				return new PlyFileWriterOptions(reader);
			};
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(PlyFileWriterOptions) };
		}

		public override Object Clone()
		{
			return new PlyFileWriterOptions(this);
		}

		public override Object Copy(CopyingInfos inInfos)
		{
			return new PlyFileWriterOptions(this, inInfos);
		}

		/// <summary>
		/// The base data comes first and then the length as a byte; ReadRaw and the reader
		/// constructor read in this order.
		/// </summary>
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			Int64 written = base.WriteRaw(inWriter);

			written += inWriter.WriteEnumAsByte<Length>("Length", (Byte)this.length);

			return written;
		}

		/// <summary>
		/// Assigns the field directly, so no change notification is raised.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			this.length = (Length)inReader.ReadEnumAsByte("Length");
		}
	}
}
