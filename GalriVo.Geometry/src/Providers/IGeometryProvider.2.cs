namespace GalriVo.Geometry.Providers
{
  /// <summary>
  /// Interface that may be provided by elements of the library that contain geometric features (shapes/points/frames/planes)
  /// </summary>
  public interface IGeometryProvider : IShapeProvider, IPointProvider, IPlaneProvider, IFrameProvider, IAxisProvider, IBoundProvider
  {
  }
}
