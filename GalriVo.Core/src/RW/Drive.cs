namespace GalriVo.Core.RW
{
    /// <summary>
    /// Represent a computer drive.
    /// <para>
    /// This drive can be a hard drive, a CD-ROM, a player...
    /// And a this be a fix or removable.
    /// </para>
    /// </summary>
    public struct Drive
    {
        /// <summary>
        /// The drive name like "C:" on Windows system or "/" on linux.
        /// </summary>
        public string DriveName { get; set; }

        /// <summary>
        /// Gets or sets the type of the drive.
        /// </summary>
        public DriveType DriveType { get; set; }
    }
}
