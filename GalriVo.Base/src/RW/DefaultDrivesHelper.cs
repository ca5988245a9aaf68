using System;
using System.IO;
using System.Runtime.InteropServices;

using GalriVo.Base.Context;
using GalriVo.Core.RW;
using DriveType = GalriVo.Core.RW.DriveType;

namespace GalriVo.Base.RW
{
    ///<summary>
    /// Implementation of an interface that provides information about drives.
    ///</summary>
    public class DefaultDrivesHelper : IDrivesHelper
    {
        /// <summary>
        /// Gets the native drive types.
        /// </summary>
        private enum NativeDriveType
        {
            /// <summary>
            /// The values match the Win32 GetDriveType return codes, since the native result is
            /// cast directly to this enum.
            /// </summary>
            Unknown = 0,
            NoRoot = 1,
            Removable = 2,
            Localdisk = 3,
            Network = 4,
            CD = 5,
            RAMDrive = 6
        }

        private static class NativeGetDriveType
        {
            /// <summary>
            /// Windows only; on other platforms the call throws, which GetDrives catches and
            /// reports as Unknown.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
            public static extern int GetDriveType(string lpRootPathName);
        }

        private readonly bool canCallKernel32Dll;
        
        /// <summary>
        /// Creates a new instance of a drives helper.
        /// </summary>
        public DefaultDrivesHelper()
        {
            // By default native calls are allowed, so real drive types and the media folders are
            // reported.
            canCallKernel32Dll = true;
        }

        /// <summary>
        /// Creates a new instance of a drives helper.
        /// </summary>
        /// <param name="inCanCallKernel32Dll">Indicates whether the method <see cref="DefaultDrivesHelper.GetDrives"/> can load the Kernel32.dll unsafe library.</param>
        public DefaultDrivesHelper(bool inCanCallKernel32Dll)
        {
            canCallKernel32Dll = inCanCallKernel32Dll;
        }

        /// <summary>
        /// Gets the drives.
        /// </summary>
        /// <returns>Returns the drives.</returns>
        public Drive[] GetDrives()
        {
            // The returned array holds the logical drives first, then the media folders that
            // exist, in the fixed order movies, music, pictures, camera.
            var lLogicalDrives = Directory.GetLogicalDrives();

            if (lLogicalDrives == null)
            {
                return null;
            }

            var lLength = lLogicalDrives.Length;

            string lMoviesDirName;
            var lHasMoviesDir = TryGetMoviesMediaDir(out lMoviesDirName);

            string lMusicDirName;
            var lHasMusicDir = TryGetMusicMediaDir(out lMusicDirName);

            string lPicturesDirName;
            var lHasPicturesDir = TryGetPicturesMediaDir(out lPicturesDirName);

            string lCameraDirName;
            var lHasCameraDir = TryGetDigitalCameraImagesDir(out lCameraDirName);

            // The array is sized up front. For example, 3 logical drives plus existing Movies and
            // Music folders give a length of 5.
            if (lHasMoviesDir)
            {
                lLength++;
            }

            if (lHasMusicDir)
            {
                lLength++;
            }

            if (lHasPicturesDir)
            {
                lLength++;
            }

            if (lHasCameraDir)
            {
                lLength++;
            }

            var lDrives = new Drive[lLength];

            var lIndex = 0;
            for (lIndex = 0; lIndex < lLogicalDrives.Length; lIndex++)
            {
                var lLogicalDrive = lLogicalDrives[lIndex];

                NativeDriveType lNativeDriveType;
                // Without native calls every drive is reported as a local disk, and the media
                // folder methods all return false.
                if (canCallKernel32Dll)
                {
                    try
                    {
                        // Any value outside the enum falls to Unknown in Convert.
                        lNativeDriveType = (NativeDriveType)NativeGetDriveType.GetDriveType(lLogicalDrive);
                    }
                    catch (Exception ex)
                    {
                        lNativeDriveType = NativeDriveType.Unknown;

                        // Catch exception in case we failed to get the drive type.
                        // By design, do not use Debug.Assert on purpose.
                        LogHelper.Exception("DefaultDrivesHelper", ex);
                    }
                }
                else
                {
                    lNativeDriveType = NativeDriveType.Localdisk;
                }

                var lDrive = new Drive
                {
                    DriveName = lLogicalDrives[lIndex],
                    DriveType = Convert(lNativeDriveType)
                };

                lDrives[lIndex] = lDrive;
            }
            
            // lIndex now equals the logical drive count, so the media entries continue right after
            // the drives.
            if (lHasMoviesDir)
            {
                var lMoviesDrive = new Drive
                {
                    DriveName = lMoviesDirName,
                    DriveType = DriveType.Movie
                };
                lDrives[lIndex++] = lMoviesDrive;
            }
            
            if (lHasMusicDir)
            {
                var lMusicDrive = new Drive
                {
                    DriveName = lMusicDirName,
                    DriveType = DriveType.Music
                };
                lDrives[lIndex++] = lMusicDrive;
            }

            if (lHasPicturesDir)
            {
                var lPicturesDrive = new Drive
                {
                    DriveName = lPicturesDirName,
                    DriveType = DriveType.Pictures
                };
                lDrives[lIndex++] = lPicturesDrive;
            }

            if (lHasCameraDir)
            {
                var lCameraDrive = new Drive
                {
                    DriveName = lCameraDirName,
                    DriveType = DriveType.Camera
                };
                // Last slot, so the index is not advanced.
                lDrives[lIndex] = lCameraDrive;
            }
            
            return lDrives;
        }

        /// <summary>
        /// Gets the Movies media directory.
        /// </summary>
        /// <param name="outDirectory">The path to the Movies media directory in case of success.</param>
        /// <returns>Returns true if the Movies media directory is available; otherwise, returns false.</returns>
        protected virtual bool TryGetMoviesMediaDir(out string outDirectory)
        {
            // Media folders are reported only when native calls are allowed, matching the drive
            // handling.
            if (!canCallKernel32Dll)
            {
                outDirectory = null;
                return false;
            }
            outDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            // A folder that is configured but absent on disk is not reported.
            return !string.IsNullOrEmpty(outDirectory) && ApplicationContext.Current.DirectoryHelper.DirectoryExists(outDirectory);
        }

        /// <summary>
        /// Gets the Music media directory.
        /// </summary>
        /// <param name="outDirectory">The path to the Music media directory in case of success.</param>
        /// <returns>Returns true if the Music media directory is available; otherwise, returns false.</returns>
        protected virtual bool TryGetMusicMediaDir(out string outDirectory)
        {
            if (!canCallKernel32Dll)
            {
                outDirectory = null;
                return false;
            }
            outDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            return !string.IsNullOrEmpty(outDirectory) && ApplicationContext.Current.DirectoryHelper.DirectoryExists(outDirectory);
        }

        /// <summary>
        /// Gets the Pictures media directory.
        /// </summary>
        /// <param name="outDirectory">The path to the Pictures media directory in case of success.</param>
        /// <returns>Returns true if the Pictures media directory is available; otherwise, returns false.</returns>
        protected virtual bool TryGetPicturesMediaDir(out string outDirectory)
        {
            if (!canCallKernel32Dll)
            {
                outDirectory = null;
                return false;
            }
            outDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            return !string.IsNullOrEmpty(outDirectory) && ApplicationContext.Current.DirectoryHelper.DirectoryExists(outDirectory);
        }

        /// <summary>
        /// Gets the digital camera images directory.
        /// </summary>
        /// <param name="outDirectory">The path to the digital camera images directory in case of success.</param>
        /// <returns>Returns true if the digital camera images directory is available; otherwise, returns false.</returns>
        protected virtual bool TryGetDigitalCameraImagesDir(out string outDirectory)
        {
            // Not supported by default; a derived class may override it to add a camera entry.
            outDirectory = null;
            return false;
        }

        private static DriveType Convert(NativeDriveType inNativeDriveType)
        {
            switch (inNativeDriveType)
            {
                case NativeDriveType.Unknown:
                    return DriveType.Unknown;
                case NativeDriveType.NoRoot:
                    return DriveType.NoRoot;
                case NativeDriveType.Removable:
                    return DriveType.Removable;
                case NativeDriveType.Localdisk:
                    return DriveType.LocalDisk;
                case NativeDriveType.Network:
                    return DriveType.Network;
                case NativeDriveType.CD:
                    return DriveType.CD;
                case NativeDriveType.RAMDrive:
                    return DriveType.RAMDrive;
                default:
                    return DriveType.Unknown;
            }
        }
    }
}
