/*
 * Adds a bit test to UserRoles: true when every bit of inToCheck is set, so checking zero always
 * succeeds.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Data
{
    public static class UserRolesExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this UserRoles inUserRole, UserRoles inToCheck)
        {
            return (inUserRole & inToCheck) == inToCheck;
        }
    }
}
