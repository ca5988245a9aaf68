using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Providers
{
    /// <summary>
    /// Extension methods for the <see cref="GeometryProviderTypes"/>
    /// </summary>
    public static class GeometryProviderTypesExtensions
    {
        /// <summary>
        /// Gets a value indicating if the <paramref name="inToCheck" /> match the <paramref name="inGeometryProviderTypes" />.
        /// </summary>
        /// <param name="inGeometryProviderTypes"></param>
        /// <param name="inToCheck"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this GeometryProviderTypes inGeometryProviderTypes, GeometryProviderTypes inToCheck) => (inGeometryProviderTypes & inToCheck) == inToCheck;
    }
}
