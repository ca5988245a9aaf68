namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// Marks a face or a surface: an item that bounds a region of space on one side.
    /// </summary>
    public interface IFaceOrSurface
    {
    }
}
