namespace GalriVo.Geometry.Mechanisms
{
    /// <summary>
    /// Values are bytes, so existing members must keep their numbers.
    /// </summary>
    public enum DragMode : byte
    {
        Normal = 0,

        // Suivi d'une rotation :
        Rotation = 1,

        // Suivi en restant contraint :
        Local = 2,

        // Suivi en restant contraint et en accompagnant les rotations :
        LocalRotation = 3,

        // Suivi libre (same as Normal):
        Free = Normal,
    }
}
