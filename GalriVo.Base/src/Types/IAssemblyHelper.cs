/*
 * Declares a helper that exposes an array of Assembly objects.
 */
using System.Reflection;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Types
{
	public interface IAssemblyHelper : IHelper
	{
		Assembly[] Assemblies { get; }
	}
}
