/*
 * Declares a bool check on a provider; the in modifier makes it contravariant in the provider
 * type.
 */
using System;

namespace GalriVo.Base.Types
{
	public delegate Boolean ValidateAssociatedTypeProviderDelegate<in TAssociatedTypeProvider>(TAssociatedTypeProvider inAssociatedTypeProvider) where TAssociatedTypeProvider : IAssociatedTypeProvider;
}
