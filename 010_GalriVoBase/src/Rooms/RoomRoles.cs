namespace GalriVo.Base.Rooms
{
    /// <summary>
    /// Enumeration of roles of a Meeting Player.
    /// </summary>
    [System.Flags]
    public enum RoomRoles
    {
        /// <summary>
        /// Nothing special (View mode).
        /// </summary>
        None = 0,

        /// <summary>
        /// Creator of the meeting.
        /// </summary>
        Creator = 1,

        /// <summary>
        /// Animator of the meeting. 
        /// </summary>
        Animator = 2,

        /// <summary>
        /// Spectator of the meeting (same as View).
        /// </summary>
        Spectator = 4,
    }
}
