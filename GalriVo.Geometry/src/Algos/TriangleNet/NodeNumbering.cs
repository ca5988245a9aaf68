/*
 * Node numbering choices: none, linear, or Cuthill–McKee.
 */
namespace GalriVo.Geometry.Algos.TriangleNet
{
  internal enum NodeNumbering
  {
    None,
    Linear,
    CuthillMcKee
  };
}
