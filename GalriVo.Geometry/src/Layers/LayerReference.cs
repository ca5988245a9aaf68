using System;
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Layers
{
	/// <summary>
	///   Provides a reference to a <see cref="Layer" />.
	/// </summary>
	[DataContract, KnownType(nameof(GetKnownType))]
	public sealed class LayerReference : BaseReferenceableReference<Layer>, IEquatable<LayerReference>
	{
		/// <summary>
		/// Fixed identity of this type for the known-object factory. Changing it breaks loading of
		/// saved references.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("68BB6931-E47C-4BC7-A67E-EBE0C0FBE47E");

		/// <summary>
		/// Gets the target as an identifiable object.
		/// </summary>
		[NotNull]
		public IIdentifiable Identifiable
		{
			// Exposes the target as IIdentifiable for building identifiers. It is declared not
			// null.
			get { return Target; }
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="LayerReference" /> class.
		/// </summary>
		public LayerReference()
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="LayerReference" /> class.
		/// </summary>
		/// <param name="inLayer"> . </param>
		public LayerReference([NotNull] Layer inLayer)
			: base(inLayer)
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="LayerReference" /> class.
		/// </summary>
		/// <param name="inReader"> . </param>
		[UsedImplicitly]
		private LayerReference([NotNull] IReader inReader)
			: base(inReader)
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="LayerReference" /> class.
		/// </summary>
		/// <param name="inLayerReference"> . </param>
		public LayerReference([NotNull] LayerReference inLayerReference)
			: base(inLayerReference)
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="LayerReference" /> class.
		/// </summary>
		/// <param name="inLayerReference"> . </param>
		/// <param name="inInfos"> . </param>
		public LayerReference([NotNull] LayerReference inLayerReference, [CanBeNull] CopyingInfos inInfos)
			: base(inLayerReference, inInfos)
		{
		}

		/// <summary>
		/// Equals check.
		/// </summary>
		/// <param name="obj">Object.</param>
		public override bool Equals(object obj)
		{
			// Routes through the typed overload, so a null or a different type yields false.
			return Equals(obj as LayerReference);
		}

		/// <summary>
		/// Gets the hashcode.
		/// </summary>
		public override int GetHashCode()
		{
			// The hash is left to the base, matching the base comparison used by Equals.
			return base.GetHashCode();
		}

		/// <summary>
		/// Creates a identifier for this reference.
		/// </summary>
		public override IReferenceableIdentifier CreateIdentifier()
		{
			// The identifier is built from the referenced layer's identity.
			return new IdentifiableIdentifier(Identifiable);
		}

		/// <summary>
		/// Checks if similar.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool IsSimilar(object inOther)
		{
			var other = inOther as LayerReference;
			// A reference of any other type is never similar.
			if (other == null) return false;

			return base.IsSimilar(other);
		}

		/// <summary>
		/// Equals.
		/// </summary>
		/// <param name="other">Other.</param>
		public bool Equals(LayerReference other)
		{
			if (other == null) return false;

			// This class adds no state, so the base reference decides equality.
			return base.Equals(other);
		}

		/// <summary>
		/// Equalise.
		/// </summary>
		/// <param name="inOther">Other.</param>
		public override bool Equalise(object inOther)
		{
			var other = inOther as LayerReference;
			// Only another LayerReference can be equalised from, otherwise the result is false
			// with no change.
			if (other == null) return false;

			return base.Equalise(inOther);
		}

		/// <summary>
		///   Gets all the known types.
		/// </summary>
		[UsedImplicitly, Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Supplies every factory-registered type as a known type, so the application context
			// must be set up first.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		///   Gets the type's identifier.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		///   Gets the instanciate known object delegate.
		/// </summary>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate { return new LayerReference(); };
		}

		/// <summary>
		///   Gets the instanciate known object with reader delegate.
		/// </summary>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Factory hook that reaches the private reader constructor.
			return delegate (IReader reader) { return new LayerReference(reader); };
		}

		/// <summary>
		///   Gets the known types by this type.
		/// </summary>
		public override Type[] GetKnownTypes()
		{
			return new[]
			{
				typeof (LayerReference)
			};
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			return new LayerReference(this);
		}

		/// <summary>
		/// Copies this instance.
		/// </summary>
		/// <param name="inInfos"> </param>
		/// <returns>
		/// A copy of this instance.
		/// </returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new LayerReference(this, inInfos);
		}

		/// <summary>
		/// Replaces with another instance.
		/// </summary>
		/// <param name="inOther"> </param>
		/// <param name="inInfos"> </param>
		/// <returns>
		/// A value indicating whether this object changed as a result of the call.
		/// </returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			var other = inOther as LayerReference;
			// Replacing with any other type leaves this reference unchanged and returns false.
			if (other == null) return false;

			return base.Replace(other, inInfos);
		}
	}
}
