/*
 * Tests MeasureTypes values bitwise: true when every bit set in inToCheck is also set in
 * inMeasureType.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Data
{
  public static class MeasureTypeExtensions
  {
    /// <summary>
    /// A zero inToCheck masks to zero and equals itself, so Contains returns true for any
    /// inMeasureType.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Contains(this MeasureTypes inMeasureType, MeasureTypes inToCheck) => (inMeasureType & inToCheck) == inToCheck;
  }
}
