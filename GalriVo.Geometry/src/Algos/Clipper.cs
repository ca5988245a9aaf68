/*
 * Enums naming the clip operation, polygon role and fill rule.
 */
namespace GalriVo.Geometry.Algos
{
  internal enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor };
  internal enum PolyType { ptSubject, ptClip };
  internal enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };
}
