/*
 * Outcomes of a direction search: within, or collinear on either side.
 */
namespace GalriVo.Geometry.Algos.TriangleNet
{
  internal enum FindDirectionResult
  {
    Within, 
    Leftcollinear, 
    Rightcollinear
  }
}
