namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// A shape defined by exact faces (not by a mesh).
    /// </summary>
    public interface IExactShape : IWithFacesShape
    {
    }
}
