// Stand-in for Triangle.NET's RegionPointer (third-party, not served by NuGet): the present IPolygon
// interface (src/Algos/TriangleNet/Geometry/IPolygon.cs) names it as a list type only; no GalriVo code
// adds regions, so it has no members.
namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
    /// <summary>
    /// A point marking a region of a polygon.
    /// </summary>
    internal class RegionPointer
    {
    }
}
