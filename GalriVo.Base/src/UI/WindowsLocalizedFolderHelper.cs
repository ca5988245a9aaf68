/*
 * Turns folder paths into the names the Windows shell displays for them, which can differ from the
 * names on disk. GetLocalizedFolderName asks SHGetFileInfo for one folder's display name and
 * caches it under the exact path string. GetLocalizedFolderPath splits a full path into segments,
 * resolves each growing prefix through the same cache, and rejoins the results under the original
 * root. Errors are logged and the input path is returned unchanged. ClearCache drops every cached
 * name.
 */
using System.Runtime.InteropServices;
using GalriVo.Base.Helpers;
using GalriVo.Core.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GalriVo.Base.UI
{
    public sealed class WindowsLocalizedFolderHelper : ILocalizedFolderHelper, IHelper
    {
        #region NativeMethods

        private static class NativeMethods
        {
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            private struct SHFILEINFO
            {
                public IntPtr hIcon;
                public int iIcon;
                public uint dwAttributes;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string szDisplayName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
                public string szTypeName;
            }

            [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
            private static extern IntPtr SHGetFileInfo(
                string pszPath,
                uint dwFileAttributes,
                ref SHFILEINFO psfi,
                uint cbFileInfo,
                uint uFlags
            );

            /// <summary>
            /// Win32 flag that asks SHGetFileInfo for the display name.
            /// </summary>
            private const uint SHGFI_DISPLAYNAME = 0x200;

            public static string GetDisplayName(string inFolderPath)
            {
                // Null or empty input comes back unchanged.
                if (string.IsNullOrEmpty(inFolderPath))
                    return inFolderPath;

                SHFILEINFO aFileInfo = default;
                // A zero return means the call failed, and the fallback below is used.
                IntPtr aResult = SHGetFileInfo(inFolderPath, 0, ref aFileInfo,
                    (uint)Marshal.SizeOf(typeof(SHFILEINFO)),
                    SHGFI_DISPLAYNAME);

                if (aResult != IntPtr.Zero && !string.IsNullOrEmpty(aFileInfo.szDisplayName))
                    return aFileInfo.szDisplayName;

                // Fallback to the last path segment, with trailing separators trimmed first so
                // that C:\Users\ gives Users.
                return Path.GetFileName(inFolderPath.TrimEnd('\\', '/'));
            }
        }

        #endregion /NativeMethods

        #region Implementation of ILocalizedFolderHelper

        /// <summary>
        /// Keys are exact path strings compared ordinally by default, so differently cased or
        /// formatted paths to the same folder get separate entries.
        /// </summary>
        private readonly Dictionary<string, string> cache = new();

        public string GetLocalizedFolderName(string inFolderPath)
        {
            if (string.IsNullOrEmpty(inFolderPath))
                return inFolderPath;

            try
            {
                // A hit skips the shell call entirely.
                if (cache.TryGetValue(inFolderPath, out string aFolderName))
                    return aFolderName;

                aFolderName = NativeMethods.GetDisplayName(inFolderPath);
                // Fallback names are cached too, so a folder that fell back once keeps that name
                // until ClearCache.
                cache.Add(inFolderPath, aFolderName);
                return aFolderName;
            }
            catch (Exception ex)
            {
                // On any exception the raw path is returned and nothing is cached.
                LogHelper.Exception(nameof(WindowsLocalizedFolderHelper), ex);
                return inFolderPath;
            }
        }

        public string GetLocalizedFolderPath(string inFolderPath)
        {
            if (string.IsNullOrEmpty(inFolderPath))
                return inFolderPath;

            try
            {
                // GetFullPath makes the path absolute. For example, C:\Users\Public has the root
                // C:\ and the segments Users and Public.
                string aFolderPath = Path.GetFullPath(inFolderPath);
                string aRoot = Path.GetPathRoot(aFolderPath);

                string[] aSegments = aFolderPath.Substring(aRoot.Length).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> aLocalizedSegments = [];
                // The root loses its trailing backslash, so appending a backslash and a segment
                // gives C:\Users, then C:\Users\Public. Each prefix is looked up on its own, so
                // every level gets its own display name.
                string aCurrentPath = aRoot.TrimEnd('\\');

                for (int aIndex = 0; aIndex < aSegments.Length; aIndex++)
                {
                    string aFolderName = aSegments[aIndex];
                    aCurrentPath += @"\" + aFolderName;
                    string aFolderNameLocalized = GetLocalizedFolderName(aCurrentPath);
                    aLocalizedSegments.Add(aFolderNameLocalized);
                }

                string aLocalizedPath = string.Join(@"\", aLocalizedSegments);
                // A root such as C:\ already ends in a backslash and is joined directly, and a
                // path with no segments returns just the root. Any other root gets a separator
                // inserted before the localized segments.
                if (aLocalizedPath.Length == 0 || aRoot.EndsWith(@"\"))
                    return aRoot + aLocalizedPath;

                return aRoot + @"\" + aLocalizedPath;
            }
            catch (Exception ex)
            {
                LogHelper.Exception(nameof(WindowsLocalizedFolderHelper), ex);
                return inFolderPath;
            }
        }

        /// <summary>
        /// Cached names otherwise last as long as this helper instance.
        /// </summary>
        public void ClearCache() => cache.Clear();

        #endregion /Implementation of ILocalizedFolderHelper
    }
}
