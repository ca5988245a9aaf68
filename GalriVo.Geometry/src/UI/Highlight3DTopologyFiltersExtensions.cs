using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Extension to <see cref="Highlight3DTopologyFilters"/> class.
	/// </summary>
	public static class Highlight3DTopologyFiltersExtensions
	{
		/// <summary>
		/// Determines whether the collection of flags contains the specified flag.
		/// </summary>
		/// <param name="inHighlight3DTopologyFilters">The in highlight3 d topology filters.</param>
		/// <param name="inToCheck">The in integer to check.</param>
		/// <returns><c>true</c> if the collection contains the specified flag; <c>false</c> otherwise.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static bool Contains(this Highlight3DTopologyFilters inHighlight3DTopologyFilters, Highlight3DTopologyFilters inToCheck)
		{
			// True only when every bit of inToCheck is set; an inToCheck of zero always gives
			// true.
			return (inHighlight3DTopologyFilters & inToCheck) == inToCheck;
		}
	}
}
