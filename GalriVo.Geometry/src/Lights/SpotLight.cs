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
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Lights
{
	/// <summary>
	/// Provides a spot light.
	/// </summary>
	[DataContract, KnownType(nameof(GetKnownType))]
	[DebuggerDisplay("SpotLight Color={Color}")]
	public class SpotLight : PointLight, IEquatable<SpotLight>
	{
		/// <summary>
		/// Fixed identity of this type for the known-object factory. Changing it breaks loading of
		/// saved data.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("E6749B4A-B7AB-4E85-BAD3-40478CB45E46");

		/// <summary>
		/// Gets/Sets the outer cone angle of this light.
		/// </summary>
		[AngleParameterType(Name = nameof(Resources.SpotLight_OuterConeAngle), ResourceType = typeof(Resources), Unit = Angle.Radian)]
		[DataMember(Name = "OCA", EmitDefaultValue = false), DefaultValue(0d)]
		public double OuterConeAngle
		{
			// The angle is in radians, as declared by its parameter attribute.
			get { return outerConeAngle; }
			set
			{
				this.SetValue(outerConeAngle, value, delegate(double v)
				{
					outerConeAngle = v;
					// No sanity flag is passed for cone-angle changes.
					OnPropertyChanged(nameof(OuterConeAngle));
				}, nameof(OuterConeAngle), true);
			}
		}

		private double outerConeAngle;

		/// <summary>
		/// Gets/Sets the inner cone angle of this light.
		/// </summary>
		[AngleParameterType(Name = nameof(Resources.SpotLight_InnerConeAngle), ResourceType = typeof(Resources), Unit = Angle.Radian)]
		[DataMember(Name = "ICA", EmitDefaultValue = false), DefaultValue(0d)]
		public double InnerConeAngle
		{
			get { return innerConeAngle; }
			set
			{
				this.SetValue(innerConeAngle, value, delegate(double v)
				{
					innerConeAngle = v;
					OnPropertyChanged(nameof(InnerConeAngle));
				}, nameof(InnerConeAngle), true);
			}
		}

		private double innerConeAngle;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SpotLight()
		{
			// Both angles start at zero. The base PointLight constructor has already zeroed the
			// range and attenuations.
			outerConeAngle = 0;
			innerConeAngle = 0;
		}

		/// <summary>
		/// Save constructor.
		/// </summary>
		/// <param name="inFrame">frame</param>
		/// <param name="inColor">color</param>
		/// <param name="inPosition">position</param>
		/// <param name="inDirection">direction</param>
		/// <param name="inOuterConeAngle">outer</param>
		/// <param name="inInnerConeAngle">inner</param>
		public SpotLight(FrameRef inFrame, Color inColor, Point inPosition, Vector inDirection, double inOuterConeAngle, double inInnerConeAngle)
			: base(inFrame, inColor, inPosition)

		{
			// The cone angles are stored exactly as given. The outer angle is not checked against
			// the inner one.
			outerConeAngle = inOuterConeAngle;
			innerConeAngle = inInnerConeAngle;

		}

		/// <summary>
		/// Serializable constructor.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		[UsedImplicitly]
		protected SpotLight([NotNull] IReader inReader)
			: base(inReader)
		{
			// The base reader constructor first reads "R", "CA", "LA" and "QA". Then "OCA" and
			// "ICA" follow, in the same order WriteRaw uses.
			outerConeAngle = inReader.ReadDouble("OCA");
			innerConeAngle = inReader.ReadDouble("ICA");
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="inSpotLight">Other.</param>
		public SpotLight(SpotLight inSpotLight)
			: base(inSpotLight)
		{
			// The base clone copies the point-light fields, and only the cone angles are copied
			// here.
			outerConeAngle = inSpotLight.outerConeAngle;
			innerConeAngle = inSpotLight.innerConeAngle;
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="inSpotLight">Other.</param>
		/// <param name="inInfos">Infos.</param>
		public SpotLight(SpotLight inSpotLight, CopyingInfos inInfos)
			: base(inSpotLight, inInfos)
		{
			outerConeAngle = inSpotLight.outerConeAngle;
			innerConeAngle = inSpotLight.innerConeAngle;
		}

		/// <summary>
		/// Equals check.
		/// </summary>
		/// <param name="obj">Object.</param>
		public override bool Equals(object obj)
		{
			return Equals(obj as SpotLight);
		}

		/// <summary>
		/// Checks if similar.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool IsSimilar(object inOther)
		{
			var other = inOther as SpotLight;
			if (other == null) return false;

			// Angles are compared with an explicit fixed radian tolerance rather than the default
			// one. Keep it identical in IsSimilar, Equals and Equalise.
			if (!outerConeAngle.EqualsWithTol(other.outerConeAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;
			if (!innerConeAngle.EqualsWithTol(other.innerConeAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;

			return base.IsSimilar(other);
		}

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="other">Other.</param>
		public bool Equals(SpotLight other)
		{
			if (other == null) return false;

			// Same tolerance as IsSimilar, so equality and similarity agree on the angles.
			if (!outerConeAngle.EqualsWithTol(other.outerConeAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;
			if (!innerConeAngle.EqualsWithTol(other.innerConeAngle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;

			return base.Equals(other);
		}

		/// <summary>
		/// Equalise.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool Equalise(object inOther)
		{
			var other = inOther as SpotLight;
			if (other == null) return false;

			// Tracks local changes. The base equalise then handles range and attenuations.
			var modified = false;
			if (!outerConeAngle.EqualsWithTol(other.outerConeAngle, GalriVo.Base.Maths.Tolerances.AngleRadian))
			{
				OuterConeAngle = other.outerConeAngle;
				modified = true;
			}
			if (!innerConeAngle.EqualsWithTol(other.innerConeAngle, GalriVo.Base.Maths.Tolerances.AngleRadian))
			{
				InnerConeAngle = other.innerConeAngle;
				modified = true;
			}
			// The non-short-circuit | always lets the PointLight equalise run too.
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
			return () => new SpotLight();
		}

		/// <summary>
		/// Gets the instanciate with reader delegate.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader) { return new SpotLight(reader); };
		}

		/// <summary>
		/// Gets all the known types.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return new[]
			{
				typeof (SpotLight)
			};
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			return new SpotLight(this);
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		public override object Copy(CopyingInfos inInfos)
		{
			return new SpotLight(this, inInfos);
		}

		/// <summary>
		/// Writes the raw.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		protected override long WriteRaw(IWriter inWriter)
		{
			// Written after all PointLight fields. ReadRaw and the reader constructor depend on
			// this order.
			var retVal = base.WriteRaw(inWriter);
			retVal += inWriter.WriteDouble("OCA", outerConeAngle);
			retVal += inWriter.WriteDouble("ICA", innerConeAngle);
			return retVal;
		}

		/// <summary>
		/// Reads the raw.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// The base reads the point-light fields first, which keeps the stream position aligned
			// for "OCA" and "ICA".
			base.ReadRaw(inReader);
			outerConeAngle = inReader.ReadDouble("OCA");
			innerConeAngle = inReader.ReadDouble("ICA");
		}
	}
}
