/*
 * Declares a factory that maps between type identifier Guids and types in both directions through
 * Try methods. It lists types, optionally filtered by base type, and creates instances from an
 * identifier, optionally reading from a reader.
 */
using System;
using System.Collections.Generic;
using GalriVo.Core.Types;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Types
{
	public interface IKnownObjectFactory : IFactory
	{
		List<Type> GetAll();
		List<Type> GetAll(Type inBaseType);
		Boolean TryGetTypeFromTypeIdentifier(Guid inTypeIdentifier, out Type outType);
		Boolean TryGetTypeIdentifierFromType(Type inType, out Guid outTypeIdentifier);
		Object CreateInstanceFromTypeIdentifier(Guid inTypeIdentifier);
		Object CreateInstanceFromTypeIdentifier(Guid inTypeIdentifier, IReader inReader);
	}
}
