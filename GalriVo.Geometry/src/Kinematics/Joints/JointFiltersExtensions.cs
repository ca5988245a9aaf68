/*
 * Tests whether a JointFilters value has every bit of another value set, by masking and comparing.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Kinematics.Joints
{
   public static class JointFiltersExtensions{
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      public static bool Contains(this JointFilters inJointFilters, JointFilters inToCheck){
         // Example: A|B checked against A|C masks to A, not A|C, so false; checking zero always
         // returns true.
         return (inJointFilters & inToCheck) == inToCheck;
      }
   }
}
