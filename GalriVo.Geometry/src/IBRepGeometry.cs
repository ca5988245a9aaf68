namespace GalriVo.Geometry
{
    /// <summary>
    /// Marks the items of a boundary representation: shapes, faces, loops and edges.
    /// </summary>
    public interface IBRepGeometry
    {
    }
}
