namespace GalriVo.Core.RW
{
    /// <summary>
    /// Stored as a byte, so every member must stay within 0 to 255; values 0 to 6 follow the order
    /// of the system drive type, and values from 7 up name special folders rather than drives.
    /// </summary>
    public enum DriveType : byte
    {
        //
        // Summary:
        //     The type of drive is unknown.
        Unknown = 0,
        //
        // Summary:
        //     The drive does not have a root directory.
        NoRoot = 1,
        //
        // Summary:
        //     The drive is a removable storage device, such as a floppy disk drive or a USB
        //     flash drive.
        Removable = 2,
        //
        // Summary:
        //     The drive is a fixed disk.
        Localdisk = 3,
        //
        // Summary:
        //     The drive is a network drive.
        Network = 4,
        //
        // Summary:
        //     The drive is an optical disc device, such as a CD or DVD-ROM.
        CD = 5,
        //
        // Summary:
        //     The drive is a RAM disk.
        RAMDrive = 6,
        /// <summary>
        /// Values from here on are folders, not drive kinds, so code that switches on drive kinds
        /// must allow for them.
        /// </summary>
        PicturesSystemFolder = 7,
        MoviesSystemFolder = 8,
        MusicSystemFolder = 9,
        DigitalCameraImagesFolder = 10,
        //
        // Summary:
        // The drive is a floppy disk drive.
        Floppy = 11,
        // Same values under the names some callers use.
        LocalDisk = Localdisk,
        Fixed = Localdisk,
        CDRom = CD,
        NoRootDirectory = NoRoot,
        Ram = RAMDrive,
        Pictures = PicturesSystemFolder,
        Movie = MoviesSystemFolder,
        Music = MusicSystemFolder,
        Camera = DigitalCameraImagesFolder,
        DigitalCamera = DigitalCameraImagesFolder,
    }
}
