using System.Runtime.CompilerServices;

namespace GalriVo.Base.Rooms
{
    /// <summary>
    /// Helpers methods on <see cref="RoomRoles"/>.
    /// </summary>
    public static class RoomRolesExtensions
    {
        /// <summary>
        /// Determines whether every role of <paramref name="inToCheck"/> is found in <paramref name="inRoomRoles"/>.
        /// </summary>
        /// <param name="inRoomRoles">The roles to search.</param>
        /// <param name="inToCheck">The roles to check.</param>
        /// <returns><c>true</c> if all roles of <paramref name="inToCheck"/> are set; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this RoomRoles inRoomRoles, RoomRoles inToCheck)
        {
            return (inRoomRoles & inToCheck) == inToCheck;
        }
    }
}
