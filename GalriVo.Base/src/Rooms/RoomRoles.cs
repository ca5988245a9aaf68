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

        /// <summary>
        /// Owner of the meeting (the meeting server's name of <see cref="Creator"/>).
        /// </summary>
        Owner = Creator,

        /// <summary>
        /// User of the meeting who does not animate it (the meeting server's name of <see cref="Spectator"/>).
        /// </summary>
        User = Spectator,

        /// <summary>
        /// Role that an allow-listed user gives up when it becomes the animator (same as <see cref="User"/>).
        /// </summary>
        IsModerator = User,

        /// <summary>
        /// Same as <see cref="Animator"/>.
        /// </summary>
        IsAnimator = Animator,
    }
}
