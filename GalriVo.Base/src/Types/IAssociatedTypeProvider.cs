/*
 * Declares what a provider reports: its associated type, whether it is available, and the types it
 * overrides.
 */
using System;

namespace GalriVo.Base.Types
{
	public interface IAssociatedTypeProvider
	{
		Type AssociatedType { get; }
		bool IsAvailable { get; }
		Type[] OverridedTypes { get; }
	}
}
