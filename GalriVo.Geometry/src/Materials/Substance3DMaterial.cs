/*
 * An editable object that holds a content byte array and a preset string, both set through
 * SetValue with undo and an UpdateResourceValue notification. Unlike the video materials it
 * derives directly from Editable and has no DataContract or KnownType attribute on the class. In
 * the stream the base fields come first, then the preset and then the content, and the reader
 * constructor and ReadRaw follow that order. Equality compares the preset by current-culture
 * string comparison and the content byte by byte, while GetHashCode uses the object's identity
 * rather than these fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Materials
{
	public class Substance3DMaterial : Editable, IEquatable<Substance3DMaterial>
	{
		private static readonly Guid TypeIdentifier = new Guid("319102C8-9B65-4474-A676-9E3239FDF7A6");

		/// <summary>
		/// Each constructor leaves this non-null, using an empty array for no content, but the
		/// setters accept null.
		/// </summary>
		private byte[] content;
		private string preset;

		[DataMember]
		public byte[] Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.SetContent(value, true);
			}
		}

		/// <summary>
		/// Raises UpdateResourceValue rather than UpdateValue as the video materials do; the array
		/// is stored by reference, not copied.
		/// </summary>
		public void SetContent(byte[] inValue, bool inManageUndoRedo)
		{
			this.SetValue<byte[]>(this.content, inValue,
				delegate(byte[] v)
				{
					this.content = v;
					OnPropertyChanged("Content", PropertyModifications.UpdateResourceValue);
				}, "Content", inManageUndoRedo);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		public void SetContentRaw(byte[] inValue)
		{
			this.content = inValue;
		}

		[DataMember]
		public string Preset
		{
			get
			{
				return this.preset;
			}
			set
			{
				this.SetPreset(value, true);
			}
		}

		/// <summary>
		/// Same pattern as SetContent, with the Preset name and an UpdateResourceValue
		/// notification.
		/// </summary>
		public void SetPreset(string inValue, bool inManageUndoRedo)
		{
			this.SetValue<string>(this.preset, inValue,
				delegate(string v)
				{
					this.preset = v;
					OnPropertyChanged("Preset", PropertyModifications.UpdateResourceValue);
				}, "Preset", inManageUndoRedo);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		public void SetPresetRaw(string inValue)
		{
			this.preset = inValue;
		}

		/// <summary>
		/// Starts with an empty preset and an empty array rather than nulls.
		/// </summary>
		public Substance3DMaterial()
		{
			this.preset = string.Empty;
			this.content = new byte[0];
		}

		/// <summary>
		/// Public here, unlike the protected reader constructors of the video materials; after the
		/// base fields it reads the preset, then the content.
		/// </summary>
		public Substance3DMaterial(IReader inReader)
			: base(inReader)
		{
			this.preset = inReader.ReadString("Preset");
			this.content = inReader.ReadBytes("Content");
		}

		public Substance3DMaterial(Substance3DMaterial inSubstance3DMaterial)
			: this(inSubstance3DMaterial, null)
		{
		}

		/// <summary>
		/// Array.Clone is a shallow copy, which for bytes means a fully independent array; the
		/// preset string is shared, which is harmless because strings are immutable, and a null
		/// source content becomes an empty array.
		/// </summary>
		public Substance3DMaterial(Substance3DMaterial inSubstance3DMaterial, CopyingInfos inInfos)
			: base(inSubstance3DMaterial, inInfos)
		{
			this.preset = inSubstance3DMaterial.preset;
			this.content = inSubstance3DMaterial.content != null
				? (byte[])inSubstance3DMaterial.Content.Clone()
				: new byte[0];
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as Substance3DMaterial);
		}

		[SuppressMessage("Microsoft.Usage", "CA2302:FlagServiceProviders")]
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override bool IsSimilar(object inOther)
		{
			Substance3DMaterial substance3DMaterial = inOther as Substance3DMaterial;

			if (substance3DMaterial == null)
			{
				return false;
			}

			// The comparison follows the current thread's culture; two null presets count as
			// equal.
			if (!string.Equals(this.preset, substance3DMaterial.preset, StringComparison.CurrentCulture))
			{
				return false;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.content, substance3DMaterial.content))
			{
				return false;
			}

			return base.IsSimilar(substance3DMaterial);
		}

		public bool Equals(Substance3DMaterial other)
		{
			if (other == null)
			{
				return false;
			}

			if (!string.Equals(this.preset, other.preset, StringComparison.CurrentCulture))
			{
				return false;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.content, other.content))
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <summary>
		/// Unlike the video materials, fields are assigned directly here, so there is no undo entry
		/// and no notification, and the content array is then shared with inOther.
		/// </summary>
		public override bool Equalise(object inOther)
		{
			Substance3DMaterial substance3DMaterial = inOther as Substance3DMaterial;

			if (substance3DMaterial == null)
			{
				return false;
			}

			bool isDifference = false;

			if (!string.Equals(this.preset, substance3DMaterial.preset, StringComparison.CurrentCulture))
			{
				this.preset = substance3DMaterial.preset;
				isDifference = true;
			}

			if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.content, substance3DMaterial.content))
			{
				this.content = substance3DMaterial.content;
				isDifference = true;
			}

			// The non-short-circuit | makes base.Equalise run even when a field here already
			// differed.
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

		/// <summary>
		/// Builds an empty default instance, while the next factory rebuilds one through the public
		/// reader constructor.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate { return new Substance3DMaterial(); };
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader) { return new Substance3DMaterial(reader); };
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[]
			{
				typeof(Substance3DMaterial)
			};
		}

		/// <summary>
		/// Clone is Copy with null copying infos; both go through the constructor that clones the
		/// content array.
		/// </summary>
		public override object Clone()
		{
			return new Substance3DMaterial(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new Substance3DMaterial(this, inInfos);
		}

		/// <summary>
		/// Only the type is checked here, with false for any other type; the rest is left to
		/// base.Replace.
		/// </summary>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			Substance3DMaterial substance3DMaterial = inOther as Substance3DMaterial;

			if (substance3DMaterial == null)
			{
				return false;
			}

			return base.Replace(substance3DMaterial, inInfos);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		protected override long WriteRaw(IWriter inWriter)
		{
			long totalWrittenBytes = base.WriteRaw(inWriter);

			totalWrittenBytes += inWriter.WriteString("Preset", ref this.preset);
			totalWrittenBytes += inWriter.WriteBytes("Content", this.content);

			return totalWrittenBytes;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "For performance reasons")]
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);

			this.preset = inReader.ReadString("Preset");
			this.content = inReader.ReadBytes("Content");
		}
	}
}
