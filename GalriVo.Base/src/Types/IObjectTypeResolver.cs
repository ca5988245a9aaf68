/*
 * Declares two lookups from a type; HasProxyType returns a Type, not a bool.
 */
using System;

namespace GalriVo.Base.Types
{
	public interface IObjectTypeResolver
	{
		Type GetObjectType(Type inType);
		Type HasProxyType(Type inType);
	}
}
