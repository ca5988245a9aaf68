using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections.Generic;
using GalriVo.Base.Context;
using System.Diagnostics;

namespace GalriVo.Geometry.Lights
{
	/// <summary>
	/// Provides a directional light.
	/// </summary>
	[DataContract, KnownType(nameof(GetKnownType))]
	[DebuggerDisplay("DirectionalLight Color={Color}")]
	public class DirectionalLight : Light, IEquatable<DirectionalLight>
	{
		/// <summary>
		/// Fixed identity of this type for the known-object factory. Changing it breaks loading of
		/// data written with the current value.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("CB6E89CE-82CB-43C6-BD3E-FC03610832BC");

		/// <summary>
		/// Default constructor.
		/// </summary>
		public DirectionalLight()
		{
		}

		/// <internalonly/>
		/// <summary>
		///   Constructor.
		/// </summary>
		/// <param name="inIdentifier"> The identifier. </param>
		protected internal DirectionalLight(Guid inIdentifier) : base(inIdentifier)
		{
		}

		/// <summary>
		/// Save constructor.
		/// </summary>
		/// <param name="inFrame">frame</param>
		/// <param name="inColor">color</param>
		/// <param name="inDirection">direction</param>
		public DirectionalLight(FrameRef inFrame, Color inColor, Vector inDirection)

			: base(inFrame, inColor)

		{ }

		/// <summary>
		/// Serializable constructor.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		[UsedImplicitly]
		protected DirectionalLight([NotNull] IReader inReader)
			: base(inReader)
		{
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="inDirectionalLight">Other.</param>
		public DirectionalLight(DirectionalLight inDirectionalLight)
			: this(inDirectionalLight, null)
		{
		}

		/// <summary>
		/// Clone constructor.
		/// </summary>
		/// <param name="inDirectionalLight">Other.</param>
		/// <param name="inInfos">Infos.</param>
		public DirectionalLight(DirectionalLight inDirectionalLight, CopyingInfos inInfos)
			: base(inDirectionalLight, inInfos)
		{
		}

		/// <summary>
		/// Equals check.
		/// </summary>
		/// <param name="obj">Object.</param>
		public override bool Equals(object obj)
		{
			// Routes through the typed overload, so a null or a non-DirectionalLight argument
			// yields false.
			return Equals(obj as DirectionalLight);
		}

		/// <summary>
		/// Checks if similar.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool IsSimilar(object inOther)
		{
			// A light of any other type is never similar, even when the base light state matches.
			var other = inOther as DirectionalLight;
			if (other == null) return false;

			// This class holds no state of its own, so the base light decides similarity.
			return base.IsSimilar(other);
		}

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="other">Other.</param>
		public bool Equals(DirectionalLight other)
		{
			// No own fields to compare; equality rests entirely on the base light.
			if (other == null) return false;

			return base.Equals(other);
		}

		/// <summary>
		/// Equalise.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool Equalise(object inOther)
		{
			// Equalise does nothing and reports no change unless the source is a DirectionalLight.
			var other = inOther as DirectionalLight;
			if (other == null) return false;

			// Returns whether the base changed anything, since there is nothing local to copy.
			return base.Equalise(inOther);
		}

		/// <summary>
		/// Gets all the known types.
		/// </summary>
		/// <returns>The known types.</returns>
		[UsedImplicitly, Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Supplies every type registered with the factory as a data-contract known type. The
			// application context must therefore be set up before serialization starts.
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
			// Factory hook used to create an empty instance by type identifier.
			return () => new DirectionalLight();
		}

		/// <summary>
		/// Gets the instanciate with reader delegate.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Factory hook for reader-based loading. It routes to the protected reader
			// constructor.
			return delegate (IReader reader) { return new DirectionalLight(reader); };
		}

		/// <summary>
		/// Gets all the known types.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return new[]
			{
				typeof (DirectionalLight)
			};
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			// A plain clone passes no copying infos, which matches the null-infos copy
			// constructor.
			return new DirectionalLight(this);
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		public override object Copy(CopyingInfos inInfos)
		{
			return new DirectionalLight(this, inInfos);
		}
	}
}
