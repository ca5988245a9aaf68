/*
 * Identifies a scene configuration by its creation date and time and finds it again in a document.
 * A lookup scans the scene's configuration set for an exact time match and returns the first hit.
 * The reference-creating methods build on that lookup: the non-generic one wraps the match in a
 * ConfigurationReference, and the generic one casts that reference. Only the creation time is
 * serialized.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Documents;

namespace GalriVo.Geometry.Configurations
{
	/// <summary>
	/// Identifies a <see cref="Configuration"/> of a scene document by its creation date and time, since a configuration
	/// has no identifier of its own.
	/// </summary>
	public class ConfigurationIdentifier : IReferenceableIdentifier, IEquatable<ConfigurationIdentifier>
	{
		private static readonly Guid TypeIdentifier = new Guid("6A0F3C52-9E1B-4D7A-8C35-2B8F41D7E9A6");

		private DateTime creationDateTime;

		/// <summary>
		/// Gets the creation date and time of the identified configuration.
		/// </summary>
		public DateTime CreationDateTime => creationDateTime;

		/// <summary>
		/// Used by the factory and the reader delegate; the creation time stays at its default
		/// until Read sets it.
		/// </summary>
		public ConfigurationIdentifier()
		{
		}

		public ConfigurationIdentifier(Configuration inConfiguration)
		{
			creationDateTime = inConfiguration.CreationDateTime;
		}

		/// <summary>
		/// Finds the configuration of the document's scene that was created at the same date and time.
		/// </summary>
		public bool TryGetByIdentifier(IDocument inDocument, out IReferenceable outReferenceable)
		{
			outReferenceable = null;
			// Yields null, and so false, when the document is not a scene document or has no scene
			// or configuration set.
			HashSet<Configuration> configurations = (inDocument as ISceneDocument)?.Scene?.ConfigurationList;
			if (configurations == null)
			{
				return false;
			}
			foreach (Configuration configuration in configurations)
			{
				// Exact equality, with no tolerance. If two configurations share a time, the first
				// one met while enumerating the set is returned.
				if (configuration.CreationDateTime == creationDateTime)
				{
					outReferenceable = configuration;
					return true;
				}
			}
			return false;
		}

		public bool TryCreateReference(IDocument inDocument, out IReference outReference)
		{
			outReference = null;
			if (!TryGetByIdentifier(inDocument, out IReferenceable referenceable))
			{
				return false;
			}
			outReference = new ConfigurationReference((Configuration)referenceable);
			return true;
		}

		public bool TryCreateReference<TReference>(IDocument inDocument, out TReference outReference)
			where TReference : class, IReference
		{
			outReference = default(TReference);
			if (!TryCreateReference(inDocument, out IReference reference))
			{
				return false;
			}
			// The as-cast gives null when the reference is not a TReference, so this returns false
			// even though a configuration was found.
			outReference = reference as TReference;
			return outReference != null;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ConfigurationIdentifier);
		}

		public override int GetHashCode()
		{
			return creationDateTime.GetHashCode();
		}

		public bool Equals(ConfigurationIdentifier other)
		{
			return other != null && creationDateTime == other.creationDateTime;
		}

		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new ConfigurationIdentifier();
		}

		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Builds an empty identifier, then fills its creation time from the reader.
			return reader =>
			{
				var identifier = new ConfigurationIdentifier();
				identifier.Read(reader);
				return identifier;
			};
		}

		public Type[] GetKnownTypes()
		{
			return new Type[] { typeof(ConfigurationIdentifier) };
		}

		public long Write(IWriter inWriter)
		{
			// Only the creation time is written, under the same name that Read reads.
			return inWriter.WriteDateTime(nameof(CreationDateTime), ref creationDateTime);
		}

		public void Read(IReader inReader)
		{
			creationDateTime = inReader.ReadDateTime(nameof(CreationDateTime));
		}

		public void AfterRead(IReader inReader)
		{
		}
	}
}
