/*
 * Holds the settings used when reading PLY data: a length unit, a flag and volume value for
 * limiting density, and a flag for reading shapes as surfaces. Values enter through the
 * parameterless constructor's defaults, the private reader constructor or ReadRaw, the copy
 * constructors, DataContract deserialization, or Equalise. Public setters go through the base
 * SetValue or SetVolume helpers, which run a delegate that stores the field and raises a change
 * notification. WriteRaw and ReadRaw must handle the fields in the same order: Length,
 * LimitDensity, MaximumDensity, ShapesAsSurfaces. GetUnitsConfiguration passes the length unit to
 * the PLY mapper, which turns it into a scale factor.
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
using GalriVo.Base.Extensions;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.RW.Ply
{
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class PlyFileReaderOptions : Options, IEquatable<PlyFileReaderOptions>
	{
		/// <summary>
		/// Fixed identifier returned by GetTypeIdentifier; changing it changes the identity this
		/// type reports.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("C96268F9-EBB0-45AD-BF37-59F9F0F29BA0");

		private Length length;
		private Boolean limitDensity;
		/// <summary>
		/// Defaults to 1e-06. A zero left by deserialization is reset to that default, and
		/// comparisons use a tolerance of 1e-09.
		/// </summary>
		private Double maximumDensity;
		private Boolean shapesAsSurfaces;

		[EnumByteParameterType(Name = "PlyFileReaderOptions_Length", ResourceType = typeof(Properties.Resources), EnumType = typeof(Length))]
		[DataMember]
		public Length Length
		{
			get
			{
				return this.length;
			}
			set
			{
				// SetValue gets the current value, the new value and a delegate. Only the delegate
				// assigns the field and raises the change with the Options kind, so the field
				// changes only when SetValue invokes it.
				this.SetValue(this.length, value, delegate(Length e)
				{
					this.length = e;
					this.OnPropertyChanged("Length", PropertyModifications.Options);
				}, "Length", true);
			}
		}

		[BooleanParameterType(Name = "PlyFileReaderOptions_LimitDensity", ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public Boolean LimitDensity
		{
			get
			{
				return this.limitDensity;
			}
			set
			{
				this.SetValue(this.limitDensity, value, delegate(Boolean b)
				{
					this.limitDensity = b;
					this.OnPropertyChanged("LimitDensity", PropertyModifications.Options);
				}, "LimitDensity", true);
			}
		}

		[VolumeParameterType(Name = "PlyFileReaderOptions_MaximumDensity", ResourceType = typeof(Properties.Resources), Prompt = "PlyFileReaderOptions_MaximumDensity_Prompt")]
		[DataMember]
		public Double MaximumDensity
		{
			get
			{
				return this.maximumDensity;
			}
			set
			{
				// Unlike the other three setters, this one goes through SetVolume and reports
				// PropertyModifications.Value instead of Options.
				this.SetVolume(this.maximumDensity, value, delegate(Double e)
				{
					this.maximumDensity = e;
					this.OnPropertyChanged("MaximumDensity", PropertyModifications.Value);
				}, "MaximumDensity", true);
			}
		}

		[BooleanParameterType(Name = "PlyFileReaderOptions_ShapesAsSurfaces", ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public Boolean ShapesAsSurfaces
		{
			get
			{
				return this.shapesAsSurfaces;
			}
			set
			{
				this.SetValue(this.shapesAsSurfaces, value, delegate(Boolean b)
				{
					this.shapesAsSurfaces = b;
					this.OnPropertyChanged("ShapesAsSurfaces", PropertyModifications.Options);
				}, "ShapesAsSurfaces", true);
			}
		}

		/// <summary>
		/// Defaults: metres, no density limit, 1e-06 maximum density, shapes not read as surfaces.
		/// </summary>
		public PlyFileReaderOptions()
		{
			this.length = Length.Meter;
			this.limitDensity = false;
			this.maximumDensity = 1e-06;
			this.shapesAsSurfaces = false;
		}

		/// <summary>
		/// Reached only through the delegate from GetInstanciateWithReaderKnownObjectDelegate. The
		/// base reads its part first, then the fields are read in the order WriteRaw writes them.
		/// </summary>
		private PlyFileReaderOptions(IReader inReader)
			: base(inReader)
		{
			this.length = (Length)inReader.ReadEnumAsByte("Length");
			// Data from before version 1.0.12 has no density fields, so the defaults are used
			// instead of reading them. For example, version 1.0.20 reads both density fields but,
			// being before 1.0.37, not ShapesAsSurfaces.
			if (inReader.FileVersion.IsBefore(1, 0, 12))
			{
				this.limitDensity = false;
				this.maximumDensity = 1e-06;
			}
			else
			{
				this.limitDensity = inReader.ReadBool("LimitDensity");
				this.maximumDensity = inReader.ReadDouble("MaximumDensity");
			}
			if (inReader.FileVersion.IsBefore(1, 0, 37))
			{
				this.shapesAsSurfaces = false;
			}
			else
			{
				this.shapesAsSurfaces = inReader.ReadBool("ShapesAsSurfaces");
			}
		}

		public PlyFileReaderOptions(PlyFileReaderOptions inPlyFileReaderOptions)
			: this(inPlyFileReaderOptions, null)
		{
		}

		/// <summary>
		/// The base copies its own state using inInfos. The four fields are then assigned directly,
		/// bypassing the setters, so no change notifications are raised.
		/// </summary>
		public PlyFileReaderOptions(PlyFileReaderOptions inPlyFileReaderOptions, CopyingInfos inInfos)
			: base(inPlyFileReaderOptions, inInfos)
		{
			this.length = inPlyFileReaderOptions.length;
			this.limitDensity = inPlyFileReaderOptions.limitDensity;
			this.maximumDensity = inPlyFileReaderOptions.maximumDensity;
			this.shapesAsSurfaces = inPlyFileReaderOptions.shapesAsSurfaces;
		}

		public override String Title
		{
			get
			{
				return Properties.Resources.PlyFileReaderOptions_Title;
			}
		}

		public override String Descr
		{
			get
			{
				return Properties.Resources.PlyFileReaderOptions_Descr;
			}
		}

		protected override String GetImageResourceName()
		{
			return "GalriVo.Base.Images.plyfile.reader.options";
		}

		/// <summary>
		/// Returns false for null or any other type; otherwise it defers to the typed Equals.
		/// </summary>
		public override Boolean Equals(Object obj)
		{
			PlyFileReaderOptions other = obj as PlyFileReaderOptions;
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
		/// Runs after deserialization. A maximum density equal to zero within EqualsWithTol's
		/// default tolerance is restored to 1e-06; no other field is repaired.
		/// </summary>
		protected override void OnDeserialized(StreamingContext inContext)
		{
			base.OnDeserialized(inContext);
			if (this.maximumDensity.EqualsWithTol(0))
				this.maximumDensity = 1e-06;
		}

		/// <summary>
		/// Only the length unit is carried over; the mapper converts it into a float scale factor.
		/// </summary>
		public UnitsConfiguration GetUnitsConfiguration()
		{
			return new UnitsConfiguration { Length = this.length };
		}

		public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
		{
			return new EditableViewModel<PlyFileReaderOptions>(this);
		}

		/// <summary>
		/// Fields are compared in declaration order and the first difference returns false; base
		/// state is checked last. Maximum density matches within 1e-09, so 1e-06 and 1.0000005e-06
		/// (difference 5e-13) count as equal.
		/// </summary>
		public Boolean Equals(PlyFileReaderOptions other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.length != other.length)
			{
				return false;
			}
			if (this.limitDensity != other.limitDensity)
			{
				return false;
			}
			if (!this.maximumDensity.EqualsWithTol(other.maximumDensity, 1e-09))
			{
				return false;
			}
			if (this.shapesAsSurfaces != other.shapesAsSurfaces)
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <summary>
		/// Copies each field that differs from other through the public setter, so change
		/// notifications fire. It uses the same 1e-09 tolerance as Equals, so after the call Equals
		/// agrees on these fields. Returns true if anything changed; returns false for another type
		/// without modifying anything.
		/// </summary>
		public override Boolean Equalise(Object inOther)
		{
			PlyFileReaderOptions other = inOther as PlyFileReaderOptions;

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
			if (this.limitDensity != other.limitDensity)
			{
				this.LimitDensity = other.limitDensity;
				modified = true;
			}
			if (!this.maximumDensity.EqualsWithTol(other.maximumDensity, 1e-09))
			{
				this.MaximumDensity = other.maximumDensity;
				modified = true;
			}
			if (this.shapesAsSurfaces != other.shapesAsSurfaces)
			{
				this.ShapesAsSurfaces = other.shapesAsSurfaces;
				modified = true;
			}

			// The base is always equalised, even when a field already changed; the |= keeps an
			// earlier true.
			modified |= base.Equalise(other);

			return modified;
		}

		/// <summary>
		/// Named by the KnownType attribute, so DataContract serialization gets every type the
		/// application's known-object factory reports.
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

		/// <summary>
		/// Creates a default-valued instance.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate()
			{
				return new PlyFileReaderOptions();
			};
		}

		/// <summary>
		/// Creates an instance by reading it through the private reader constructor.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader)
			{
				return new PlyFileReaderOptions(reader);
			};
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(PlyFileReaderOptions) };
		}

		/// <summary>
		/// Same as Copy with null infos, via the single-argument copy constructor.
		/// </summary>
		public override Object Clone()
		{
			return new PlyFileReaderOptions(this);
		}

		public override Object Copy(CopyingInfos inInfos)
		{
			return new PlyFileReaderOptions(this, inInfos);
		}

		/// <summary>
		/// Writes the base data first, then the four fields, and sums the values each write
		/// returns. The order must match ReadRaw and the reader constructor.
		/// </summary>
		protected override Int64 WriteRaw(IWriter inWriter)
		{
			Int64 written = base.WriteRaw(inWriter);

			written += inWriter.WriteEnumAsByte<Length>("Length", (Byte)this.length);
			written += inWriter.WriteBool("LimitDensity", this.limitDensity);
			written += inWriter.WriteDouble("MaximumDensity", this.maximumDensity);
			written += inWriter.WriteBool("ShapesAsSurfaces", this.shapesAsSurfaces);

			return written;
		}

		/// <summary>
		/// Repeats the reader constructor's steps, including the version checks, on an existing
		/// instance. Fields are assigned directly, so no change notifications are raised.
		/// </summary>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			this.length = (Length)inReader.ReadEnumAsByte("Length");
			if (inReader.FileVersion.IsBefore(1, 0, 12))
			{
				this.limitDensity = false;
				this.maximumDensity = 1e-06;
			}
			else
			{
				this.limitDensity = inReader.ReadBool("LimitDensity");
				this.maximumDensity = inReader.ReadDouble("MaximumDensity");
			}
			if (inReader.FileVersion.IsBefore(1, 0, 37))
			{
				this.shapesAsSurfaces = false;
			}
			else
			{
				this.shapesAsSurfaces = inReader.ReadBool("ShapesAsSurfaces");
			}
		}
	}
}
