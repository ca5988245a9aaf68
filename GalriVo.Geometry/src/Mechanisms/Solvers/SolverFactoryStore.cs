/*
 * Holds one static list of solver factories for the whole process. AddFactory appends to it, and
 * Factories yields the registered factories one at a time.
 */
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Geometry.Mechanisms.Solvers
{
	/// <summary>
	/// <para>A store of objects capable of creating solvers.</para>
	/// </summary>

	internal static class SolverFactoryStore
	{
		private static SolverFactoryList factories = new SolverFactoryList();

		public static IEnumerable<ISolverFactory> Factories
		{
			get
			{
				// Yielding through an iterator hands callers the factories without exposing the
				// list itself.
				foreach(ISolverFactory f in factories)
				{
					yield return f; 
				}
			}
		}

		public static void AddFactory( ISolverFactory inFactory )
		{
			factories.Add( inFactory );
		}
	}
}
