/*
 * A point light that adds four doubles to Light: range, plus constant, linear and quadratic
 * attenuation. Each lives in a private field, and its setter routes the change through SetValue
 * with a delegate that assigns the field and raises a property change. The same four values travel
 * through data contract members, the reader constructor and the WriteRaw/ReadRaw pair under the
 * keys "R", "CA", "LA" and "QA". Equals and IsSimilar compare all four with a tolerance before
 * deferring to the base. Equalise copies only the values that differ, and it does so through the
 * public setters.
 */
using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Lights
{
	/// <summary>
	/// Provides a point light.
	/// </summary>
	[DataContract, KnownType(nameof(GetKnownType))]
	[DebuggerDisplay("PointLight Color={Color}")]
	public class PointLight : Light, IEquatable<PointLight>
	{
		/// <summary>
		/// GetTypeIdentifier returns this value for every PointLight; SpotLight declares its own,
		/// so a subclass does not report this one.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("428BACD9-B69D-46EC-AC67-21B2AD1C31E6");

		/// <summary>
		/// Gets/Sets the range of this light.
		/// </summary>
		[BasicNumericParameterType(Name = nameof(Resources.PointLight_Range), ResourceType = typeof(Resources))]
		[DataMember(Name = "R", EmitDefaultValue = false), DefaultValue(0d)]
		public double Range
		{
			get { return range; }
			set
			{
				// The field is assigned only inside the delegate handed to SetValue, so SetValue
				// governs whether the change and its notification happen; the same pattern repeats
				// for all four properties.
				this.SetValue(range, value,
					delegate(double v)
					{
						range = v;
						OnPropertyChanged(nameof(Range), PropertyModifications.CheckSanity);
					}, nameof(Range), true);
			}
		}
		private double range;

		/// <summary>
		/// Gets/Sets the constant attenuation of this light.
		/// </summary>
		[BasicNumericParameterType(Name = nameof(Resources.PointLight_ConstantAttenuation), ResourceType = typeof(Resources))]
		[DataMember(Name = "CA", EmitDefaultValue = false), DefaultValue(0d)]
		public double ConstantAttenuation
		{
			get { return constantAttenuation; }
			set
			{
				this.SetValue(constantAttenuation, value,
					delegate(double v)
					{
						constantAttenuation = v;
						OnPropertyChanged(nameof(ConstantAttenuation), PropertyModifications.CheckSanity);
					}, nameof(ConstantAttenuation), true);
			}
		}
		private double constantAttenuation;

		/// <summary>
		/// Gets/Sets the linear attenuation of this light.
		/// </summary>
		[BasicNumericParameterType(Name = nameof(Resources.PointLight_LinearAttenuation), ResourceType = typeof(Resources))]
		[DataMember(Name = "LA", EmitDefaultValue = false), DefaultValue(0d)]
		public double LinearAttenuation
		{
			get { return linearAttenuation; }
			set
			{
				this.SetValue(linearAttenuation, value,
					delegate(double v)
					{
						linearAttenuation = v;
						OnPropertyChanged(nameof(LinearAttenuation), PropertyModifications.CheckSanity);
					}, nameof(LinearAttenuation), true);
			}
		}
		private double linearAttenuation;

		/// <summary>
		/// Gets/Sets the quadratic attenuation of this light.
		/// </summary>
		[BasicNumericParameterType(Name = nameof(Resources.PointLight_QuadraticAttenuation), ResourceType = typeof(Resources))]
		[DataMember(Name = "QA", EmitDefaultValue = false), DefaultValue(0d)]
		public double QuadraticAttenuation
		{
			get { return quadraticAttenuation; }
			set
			{
				this.SetValue(quadraticAttenuation, value,
					delegate(double v)
					{
						quadraticAttenuation = v;
						// Unlike the other three setters, this notification passes no
						// PropertyModifications flag.
						OnPropertyChanged(nameof(QuadraticAttenuation));
					}, nameof(QuadraticAttenuation), true);
			}
		}
		private double quadraticAttenuation;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PointLight()
		{
			// Zero matches DefaultValue(0d), and with EmitDefaultValue = false a zero value is
			// left out of data contract output and reads back as zero.
			range = 0;
			constantAttenuation = 0;
			linearAttenuation = 0;
			quadraticAttenuation = 0;
		}

		/// <summary>
		/// Save constructor.
		/// </summary>
		/// <param name="inFrame">frame</param>
		/// <param name="inColor">color</param>
		/// <param name="inPosition">position</param>
		public PointLight(FrameRef inFrame, Color inColor, Point inPosition)
			: base(inFrame, inColor)

		{
			range = 0;
			constantAttenuation = 0;
			linearAttenuation = 0;
			quadraticAttenuation = 0;
		}

		/// <summary>
		/// Serializable constructor.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		[UsedImplicitly]
		protected PointLight([NotNull] IReader inReader)
			: base(inReader)
		{
			// The reader constructor reads the same four keys that WriteRaw writes, after the base
			// has consumed its own data.
			range = inReader.ReadDouble("R");
			constantAttenuation = inReader.ReadDouble("CA");
			linearAttenuation = inReader.ReadDouble("LA");
			quadraticAttenuation = inReader.ReadDouble("QA");
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="inPointLight">Other.</param>
		public PointLight(PointLight inPointLight)
			: this(inPointLight, null)
		{
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="inPointLight">Other.</param>
		/// <param name="inInfos">Infos.</param>
		public PointLight(PointLight inPointLight, CopyingInfos inInfos)
			: base(inPointLight, inInfos)
		{

			// Fields are copied directly rather than through the setters, so building a copy
			// raises no change notifications; inInfos is only passed on to the base.
			range = inPointLight.range;
			constantAttenuation = inPointLight.constantAttenuation;
			linearAttenuation = inPointLight.linearAttenuation;
			quadraticAttenuation = inPointLight.quadraticAttenuation;
		}

		/// <summary>
		/// Equals check.
		/// </summary>
		/// <param name="obj">Object.</param>
		public override bool Equals(object obj)
		{
			// A null argument or one that is not a PointLight casts to null, and the typed Equals
			// then returns false.
			return Equals(obj as PointLight);
		}

		/// <summary>
		/// Checks if similar.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool IsSimilar(object inOther)
		{
			var other = inOther as PointLight;
			if (other == null) return false;

			// The checks stop at the first field that differs beyond the default tolerance. For
			// example, ranges 5 and 6 return false without comparing the attenuations or calling
			// the base.
			if (!range.EqualsWithTol(other.range)) return false;
			if (!constantAttenuation.EqualsWithTol(other.constantAttenuation)) return false;
			if (!linearAttenuation.EqualsWithTol(other.linearAttenuation)) return false;
			if (!quadraticAttenuation.EqualsWithTol(other.quadraticAttenuation)) return false;

			return base.IsSimilar(other);
		}

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="other">Other.</param>
		public bool Equals(PointLight other)
		{
			if (other == null) return false;

			// These are the same field checks as in IsSimilar; the two methods differ only in
			// which base method they end with.
			if (!range.EqualsWithTol(other.range)) return false;
			if (!constantAttenuation.EqualsWithTol(other.constantAttenuation)) return false;
			if (!linearAttenuation.EqualsWithTol(other.linearAttenuation)) return false;
			if (!quadraticAttenuation.EqualsWithTol(other.quadraticAttenuation)) return false;

			return base.Equals(other);
		}

		/// <summary>
		/// Equalise.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool Equalise(object inOther)
		{
			var other = inOther as PointLight;
			if (other == null) return false;

			var modified = false;
			if (!range.EqualsWithTol(other.range))
			{
				// Assigning through the property rather than the field makes the SetValue path and
				// its change notification run for each value that is copied.
				Range = other.range;
				modified = true;
			}
			if (!constantAttenuation.EqualsWithTol(other.constantAttenuation))
			{
				ConstantAttenuation = other.constantAttenuation;
				modified = true;
			}
			if (!linearAttenuation.EqualsWithTol(other.linearAttenuation))
			{
				LinearAttenuation = other.linearAttenuation;
				modified = true;
			}
			if (!quadraticAttenuation.EqualsWithTol(other.quadraticAttenuation))
			{
				QuadraticAttenuation = other.quadraticAttenuation;
				modified = true;
			}
			// The non-short-circuit | makes base.Equalise run even after a field here has already
			// changed. If only range differed, modified is true, yet the base values are still
			// copied, and the result is true.
			return modified | base.Equalise(inOther);
		}

		/// <summary>
		/// Gets all the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		[UsedImplicitly, Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type id.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instanciate delegate.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Each call of the delegate builds a fresh instance through the default constructor,
			// with all four values at zero.
			return () => new PointLight();
		}

		/// <summary>
		/// Gets the instanciate with reader delegate.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// The delegate goes through the protected reader constructor, which this class cannot
			// expose publicly.
			return delegate (IReader reader) { return new PointLight(reader); };
		}

		/// <summary>
		/// Gets all the known types.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			// Only PointLight is listed here; SpotLight overrides this method to list itself.
			return new[]
			{
				typeof (PointLight)
			};
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			// Clone goes through the copy constructor with null copying infos.
			return new PointLight(this);
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		public override object Copy(CopyingInfos inInfos)
		{
			return new PointLight(this, inInfos);
		}

		/// <summary>
		/// Writes the raw.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The result is the sum of the value from base.WriteRaw and the values returned by the
			// four WriteDouble calls.
			var retVal = base.WriteRaw(inWriter);
			retVal += inWriter.WriteDouble("R", range);
			retVal += inWriter.WriteDouble("CA", constantAttenuation);
			retVal += inWriter.WriteDouble("LA", linearAttenuation);
			retVal += inWriter.WriteDouble("QA", quadraticAttenuation);
			return retVal;
		}

		/// <summary>
		/// Reads the raw.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// The base reads first, then the four keys that WriteRaw writes. Renaming a key on
			// only one side would leave the value unread on load.
			base.ReadRaw(inReader);
			range = inReader.ReadDouble("R");
			constantAttenuation = inReader.ReadDouble("CA");
			linearAttenuation = inReader.ReadDouble("LA");
			quadraticAttenuation = inReader.ReadDouble("QA");
		}
	}
}
