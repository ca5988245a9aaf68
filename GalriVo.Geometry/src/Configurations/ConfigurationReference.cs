using System;
using System.Collections.Generic;
using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Runtime.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;

namespace GalriVo.Geometry.Configurations
{
	/// <summary>
	/// Represents a reference to a <see cref="Configuration" />.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class ConfigurationReference : BaseReferenceableReference<Configuration>, IConfigurationReference, IEquatable<ConfigurationReference>
	{
		#region Properties

		/// <summary>
		/// Gets the configuration.
		/// </summary>
		/// <value>The configuration.</value>
		public Configuration Configuration
		{
			get
			{
				// Returns the base Target, so the result is whatever the base reference currently
				// resolves to.
				return Target;
			}
		}

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationReference"/> class.
		/// </summary>
		public ConfigurationReference()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationReference"/> class.
		/// </summary>
		/// <param name="inSceneObject">The configuration to refer.</param>
		public ConfigurationReference(Configuration inSceneObject)
			: base(inSceneObject)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationReference"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		ConfigurationReference(IReader inReader)
			: base(inReader)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationReference"/> class.
		/// </summary>
		/// <param name="inConfigurationReference">The configuration reference.</param>
		public ConfigurationReference(ConfigurationReference inConfigurationReference)
			: base(inConfigurationReference)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationReference"/> class.
		/// </summary>
		/// <param name="inConfigurationReference">The configuration reference.</param>
		/// <param name="inInfos">The infos.</param>
		public ConfigurationReference(ConfigurationReference inConfigurationReference, CopyingInfos inInfos)
			: base(inConfigurationReference, inInfos)
		{

		}

		#endregion

		/// <summary>
		/// Creates the identifier of the referenced configuration.
		/// </summary>
		public override IReferenceableIdentifier CreateIdentifier()
		{
			// A configuration has no identifier of its own; it is found again by its creation date.
			return new ConfigurationIdentifier(Configuration);
		}


		#region Methods

		/// <summary>
		/// Determines whether the specified object is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Any object that is not a ConfigurationReference, including null, compares unequal
			// through the typed overload.
			return Equals(obj as ConfigurationReference);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is left to the base, matching the base comparison used by Equals.
			return base.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified object is similar to this instance.
		/// </summary>
		/// <param name="inOther">The object to compare with this instance.</param>
		/// <returns><c>true</c> if inOther is similar to this instance; otherwise, <c>false</c>.</returns>
		public override bool IsSimilar(object inOther)
		{
			// IsSimilar is type-strict: a reference of any other type is never similar, even when
			// the base comparison would match.
			ConfigurationReference other = inOther as ConfigurationReference;
			if (other == null)
			{
				return false;
			}
			return base.IsSimilar(other);
		}

		/// <summary>
		/// Determines whether the specified <see cref="ConfigurationReference" /> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="ConfigurationReference" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="ConfigurationReference" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals(ConfigurationReference other)
		{
			// Null is never equal; otherwise the decision is left entirely to the base comparison.
			if (other == null)
			{
				return false;
			}
			return base.Equals(other);
		}


		/// <summary>
		/// Equalises (synchronizes) this entity with another one.
		/// </summary>
		/// <param name="inOther">An other entity with that must be synchronized with this one.</param>
		/// <returns>True if synchronization has succeeded.</returns>
		///
		/// <remarks>
		/// <para>
		/// Doing synchronization or equalization means that two objects (even of different types) must
		/// have the same content. At the end of synchronization, the left-hand-side object become
		/// the right-hand-side entity copy in content.
		/// </para>
		/// <para>
		/// The synchronization can be in beween objects of different type if the right-hand-side entity
		/// means something for the left-hand-side entity (for instance, a scene entiy and a scene service).
		/// </para>
		/// </remarks>
		public override bool Equalise(object inOther)
		{
			// Synchronization is only attempted between two ConfigurationReference instances; any
			// other object returns false and changes nothing.
			ConfigurationReference other = inOther as ConfigurationReference;
			if (other == null)
			{
				return false;
			}

			return base.Equalise(inOther);
		}

		#endregion


		#region IKnownObjectVirtuals

		/// <summary>
		/// Found by name through the KnownType attribute, so the Preserve attribute keeps the
		/// method from being stripped in IL2CPP builds.
		/// </summary>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Lets the data contract serializer accept every type registered in the application's
			// known object factory.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#endregion

		#region Private fields
		
		/// <summary>
		/// Persisted type identifier used to pick the reader for stored data; changing it makes
		/// saved references unreadable.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("74FF3FEB-7E73-4DCD-B57F-9A05E9EF4F45");

		#endregion

		#region IKnownObject

		/// <summary>
		/// Gets the serialization type of the serializable object.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the delegate to use to instantiate a known object.
		/// </summary>
		///
		/// <returns>The delegate to use to instantiate a known object.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Factory for an empty reference that is filled in after construction.
			return () => new ConfigurationReference();
		}

		/// <summary>
		/// Gets the delegate to use to instantiate a known object with a reader.
		/// </summary>
		///
		/// <returns>The delegate to use to instantiate a known object with a reader.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Uses the private reader constructor, so this delegate is the only outside route to
			// reader-based construction.
			return reader => new ConfigurationReference(reader);
		}

		/// <summary>
		/// Gets all the known types supported. If an object is better than its parents to perform a read operation, the implementation
		/// must returns an array which contains all known object types including this one (and ordering has sense,
		/// the object referencing has to be placed at the end).
		/// </summary>
		///
		/// <returns>
		/// The array of supported known types (by default an array containing the type of this object).
		/// </returns>
		public override Type[] GetKnownTypes()
		{
			// Lists only this type; no derived type is declared as a better reader.
			return new[] { typeof(ConfigurationReference) };
		}

		#endregion

		#region IEditableBase

		/// <summary>
		/// Clones this object, recursively.
		/// </summary>
		/// <returns>The cloned object.</returns>
		///
		/// <remarks>
		/// <para>
		/// Cloning an object means that all the sub-objects of the editable will be recursively
		/// cloned too.
		/// </para>
		/// </remarks>
		public override object Clone()
		{
			// Copy constructor without copying infos; Copy below passes infos on to the base.
			return new ConfigurationReference(this);
		}

		/// <summary>
		/// Copies this <see cref="ConfigurationReference"/> according to the specified copying informations.
		/// </summary>
		/// <param name="inInfos">A description of what copy.</param>
		/// <returns>A copy of this configuration reference.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new ConfigurationReference(this, inInfos);
		}

		/// <summary>
		/// Replaces this
		///  <see cref="ConfigurationReference"/>
		/// with the specified one.
		/// </summary>
		/// <param name="inOther">The configuration reference.</param>
		/// <param name="inInfos">The replacing's informations.</param>
		/// <returns>Returns <c>true</c> if the parameters has been replaced; <c>false</c> otherwise.</returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			// Replacement is only allowed with another ConfigurationReference; any other object
			// returns false and leaves this reference unchanged.
			ConfigurationReference value = inOther as ConfigurationReference;
			if (value == null)
			{
				return false;
			}

			return base.Replace(value, inInfos);
		}

		#endregion
	}
}
