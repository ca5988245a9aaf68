using GalriVo.Base.Context;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Represents PathExtensions class.
    /// </summary>
    public static class PathExtensions {
        /// <summary>
        /// Contains all the provided extensions.
        /// </summary>
        /// <param name="inExtensions">Extensions to check.</param>
        /// <param name="inExts">Extensions to check against.</param>
        /// <returns>True if all extensions were found, false otherwise.</returns>
        public static bool ContainsAllExt(this string[] inExtensions, string[] inExts) {
            // Every entry of inExts must be found in inExtensions, so an empty inExts returns
            // true.
            for(int i = 0; i < inExts.Length; i++) {
                if(!inExtensions.ContainsExt(inExts[i])) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Contains any of the provided extensions.
        /// </summary>
        /// <param name="inExtensions">Extensions to check.</param>
        /// <param name="inExts">Extensions to check against.</param>
        /// <returns>True if any of the extensions were found, false otherwise.</returns>
        public static bool ContainsAnyExt(this string[] inExtensions, string[] inExts) {
            // Stops at the first match; an empty inExts returns false.
            for(int i = 0; i < inExts.Length; i++) {
                if(inExtensions.ContainsExt(inExts[i])) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Contains the provided extension.
        /// </summary>
        /// <param name="inExtensions">Extensions to check.</param>
        /// <param name="inExt">Extension to check against.</param>
        /// <returns>True if the extension was found, false otherwise.</returns>
        public static bool ContainsExt(this string[] inExtensions, string inExt) {
            for(int i = 0; i < inExtensions.Length; i++) {
                // Whole strings are compared ordinally with case ignored, so "PNG" matches "png";
                // both sides must agree on whether a leading dot is included.
                if(String.Equals(inExt, inExtensions[i], StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the extension is one from our image engine.
        /// </summary>
        /// <param name="inExt">Extension to check against.</param>
        /// <returns>True if the extension is an image file, false otherwise.</returns>
        public static bool IsImageExt(this string inExt) {
            return ResourcesExtensions.ImageFilesToTexture.ContainsExt(inExt);
        }

        /// <summary>
        /// Whether the extension is one from our media/video engine.
        /// </summary>
        /// <param name="inExt">Extension to check against.</param>
        /// <returns>True if the extension is a video file, false otherwise.</returns>
        public static bool IsVideoExt(this string inExt) {
            return ResourcesExtensions.VideoFilesToTexture.ContainsExt(inExt);
        }

        /// <summary>
        /// Whether the extension is one from our audio/sound engine.
        /// </summary>
        /// <param name="inExt">Extension to check against.</param>
        /// <returns>True if the extension is an audio file, false otherwise.</returns>
        public static bool IsAudioExt(this string inExt) {
            return ResourcesExtensions.AudioFiles.ContainsExt(inExt);
        }

        /// <summary>
        /// Whether the extension is one from our CAD files available.
        /// </summary>
        /// <param name="inExt">Extension to check against.</param>
        /// <returns>True if the extension is a CAD file, false otherwise.</returns>
        public static bool IsCadExt(this string inExt) {
            // The list is read from the current application context on every call.
            return ApplicationContext.Current.GetAvailableCadFileExts().ContainsExt(inExt);
        }

        /// <summary>
        /// Whether the given string value is a path and if it is it can be translated to an Uri.
        /// </summary>
        public static bool TryGetUri(this string inPath, string inRootFolder, out Uri outUri) {
            outUri = null;
            if (String.IsNullOrEmpty(inPath)) {
                return false;
            }
            // Might be an Url
            if (inPath.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
                inPath.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                inPath.StartsWith(Uri.UriSchemeFtp, StringComparison.OrdinalIgnoreCase)) {
                // Links with an https, http or ftp prefix are parsed as they are, and the root
                // folder plays no part.
                return Uri.TryCreate(inPath, UriKind.RelativeOrAbsolute, out outUri);
            }
            // Backslashes become forward slashes so Windows-style text parses the same way on
            // every platform.
            string aPath = inPath.CrossPlatformNormalization();
            if (!String.IsNullOrEmpty(inRootFolder)) {
                // With a root folder, a relative path is resolved against it; a rooted path comes
                // back unchanged from GetAbsolutePath.
                aPath = aPath.GetAbsolutePath(inRootFolder.CrossPlatformNormalization());
            }
            if (!Path.IsPathRooted(aPath) && !aPath.StartsWith("/")) {
                // Append a "/" so that Uri understands what we mean
                aPath = "/" + aPath;
            }
            // On failure outUri is null and false is returned.
            if (!Uri.TryCreate(aPath, UriKind.Absolute, out outUri)) {
                outUri = null;
            }
            return outUri != null;
        }

        /// <summary>
        /// Whether the given Uri value is a path and if it is it can be translated to an Uri.
        /// </summary>
        public static bool TryGetUri(this Uri inPath, string inRootFolder, out Uri outUri) {
            outUri = null;
            if (inPath == null) {
                return false;
            }
            // A relative Uri takes the same steps as the string overload: normalize, resolve
            // against the root, then force a leading slash.
            if (!inPath.IsAbsoluteUri) {
                // Try relative Uri parsing
                string aPath = inPath.OriginalString.CrossPlatformNormalization();
                if (!String.IsNullOrEmpty(inRootFolder)) {
                    aPath = aPath.GetAbsolutePath(inRootFolder.CrossPlatformNormalization());
                }
                if (!Path.IsPathRooted(aPath) && !aPath.StartsWith("/")) {
                    // Append a "/" so that Uri understands what we mean
                    aPath = "/" + aPath;
                }
                return Uri.TryCreate(aPath, UriKind.Absolute, out outUri);
            }
            // Might be an Url
            string aScheme = inPath.Scheme;
            // Web links are returned unchanged and the root folder is ignored.
            if (aScheme.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
                aScheme.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                aScheme.StartsWith(Uri.UriSchemeFtp, StringComparison.OrdinalIgnoreCase)) {
                outUri = inPath;
                return true;
            }
            // Other absolute schemes are turned back into a local path and retried through the
            // string overload.
            string aStrPath = inPath.GetFilePath();
            if(aStrPath.TryGetUri(inRootFolder, out outUri)) {
                return true;
            }
            // Try anyway
            outUri = inPath;
            // outUri is the non-null input here, so this branch always returns true.
            return outUri != null;
        }

        /// <summary>
        /// Turns either separator into the current platform's one; null or empty text is returned
        /// as is.
        /// </summary>
        private static string ToSystemPath(string inPath) {
            if (String.IsNullOrEmpty(inPath)) {
                return inPath;
            }
            if(Path.DirectorySeparatorChar == '/') {
                return inPath.Replace("\\", "/");
            }
            return inPath.Replace("/", "\\");
        }

        /// <summary>
        /// Only backslashes change; a null inPath throws a NullReferenceException.
        /// </summary>
        private static string CrossPlatformNormalization(this string inPath) {
            return inPath.Replace("\\", "/");
        }

        /// <summary>
        /// Rooted paths and paths starting with "sdcard/Android" are kept, as is everything when
        /// the root is empty; otherwise "img/a.png" under "/proj" becomes "/proj/img/a.png".
        /// </summary>
        public static string GetAbsolutePath(this string inRelativePath, string inRootFolder) {
            if (Path.IsPathRooted(inRelativePath) || inRelativePath.StartsWith("sdcard/Android")) {
                return inRelativePath;
            }
            if(String.IsNullOrEmpty(inRootFolder)) {
                return inRelativePath;
            }
            return Path.Combine(inRootFolder, inRelativePath);
        }

        /// <summary>
        /// Gives a path with the platform separator for any Uri; inUri must not be null.
        /// </summary>
        public static string GetFilePath(this Uri inUri) {
            string aPath;
            if (!inUri.IsAbsoluteUri) {
                // A relative Uri is unescaped and loses its leading slashes, so "/a%20b.png"
                // becomes "a b.png".
                aPath = Uri.UnescapeDataString(inUri.OriginalString).TrimStart('/');
            } else if (inUri.IsFile) {
                // LocalPath is already unescaped by the Uri class.
                aPath = inUri.LocalPath;
            } else {
                // Unescape https://tools.ietf.org/html/rfc3986#section-2.4
                // Reserved value's may have been escaped, we need to unescape them
                aPath = Uri.UnescapeDataString(inUri.AbsolutePath);
                // Unescape the local absolute path
                if (aPath.Length > 2 && aPath[0] == '/' && aPath[1] != '/') {
                    // Trim the first '/' as it most likely triggered the IsAbsoluteUri
                    string aTrimmed = aPath.TrimStart('/');
                    // Check if this is a rooted path
                    if (Path.IsPathRooted(aTrimmed)) {
                        // If what follows the slash is rooted on this platform it replaces the
                        // path; on Windows "/C:/x" becomes "C:/x".
                        aPath = aTrimmed;
                    } else if (aTrimmed.Contains("://")) {
                        aPath = aTrimmed;
                    }
                }
            }
            // Separators are switched last so all three branches end in platform form.
            aPath = ToSystemPath(aPath);
            return aPath;
        }

        /// <summary>
        /// Path equals.
        /// </summary>
        public static bool PathEquals(this string inFirstPath, string inSecondPath) {
            // Check a nulls
            if (inFirstPath == null && inSecondPath == null) {
                // Two nulls are equal, while a null and a non-null are not.
                return true;
            }
            if (inFirstPath == null || inSecondPath == null) {
                return false;
            }
            // Empty strings skip GetFullPath, which throws on them. Relative paths resolve against
            // the current directory, and only trailing backslashes are trimmed, so "C:\a\" equals
            // "C:\a".
            string aFirstPath = String.IsNullOrEmpty(inFirstPath) ? "" : Path.GetFullPath(inFirstPath).TrimEnd('\\');
            string aSecondPath = String.IsNullOrEmpty(inSecondPath) ? "" : Path.GetFullPath(inSecondPath).TrimEnd('\\');

            // Case is ignored on every platform.
            return String.Equals(aFirstPath, aSecondPath, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Checks if the given path starts with other path.
        /// </summary>
        public static bool PathStartsWith(this string inFirstPath, string inSecondPath) {
            // Null or empty arguments throw from GetFullPath; relative paths resolve against the
            // current directory.
            string aFirstPath = Path.GetFullPath(inFirstPath).TrimEnd('\\');
            string aSecondPath = Path.GetFullPath(inSecondPath).TrimEnd('\\');

            if (!aFirstPath.StartsWith(aSecondPath, StringComparison.InvariantCultureIgnoreCase)) {
                return false;
            }
            return aFirstPath.Length == aSecondPath.Length ||
                PathInternalNetCore.EndsInDirectorySeparator(aSecondPath) ||
                PathInternalNetCore.IsDirectorySeparator(aFirstPath[aSecondPath.Length]);
        }

        /// <summary>
        /// Checks if the given path  old relative path and generates a new path according to the new folder location.
        /// </summary>
        public static bool UpdateRelativePath(this string inPath, string inOldRootFolder, string inNewRootFolder, out string outNewPath)
        {
            // Whenever false is returned, outNewPath is still inPath.
            outNewPath = inPath;
            if (String.IsNullOrEmpty(inPath)) {
                return false;
            }
            // Ignore Urls
            if (inPath.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
                inPath.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                inPath.StartsWith(Uri.UriSchemeFtp, StringComparison.OrdinalIgnoreCase)) {
                // Links are never rebased.
                return false;
            }
            // inNewRootFolder must be non-empty, or GetFullPath throws.
            string aNewRootFolderFullPath = Path.GetFullPath(inNewRootFolder);
            string aProcessedPath = inPath;
            string aComputedPath = aProcessedPath;
            // A rooted input is made relative to the new root, so "/proj/img/a.png" with new root
            // "/proj" gives "img/a.png".
            if (Path.IsPathRooted(aProcessedPath) || aProcessedPath.StartsWith("sdcard/Android")) {
                // Compute relative path for the new path
                aComputedPath = GetRelativePath(aNewRootFolderFullPath, aComputedPath);
            } else if(!String.IsNullOrEmpty(inOldRootFolder)) {
                // A relative input was relative to the old root: it is made absolute there first,
                // then relative to the new root.
                string aOldRootFolderRooted = Path.GetFullPath(inOldRootFolder);
                aComputedPath = Path.Combine(aOldRootFolderRooted, aProcessedPath);
                aComputedPath = GetRelativePath(aNewRootFolderFullPath, aComputedPath);
            }
            // With no old root, a relative input comes back unchanged and true is still returned.
            outNewPath = aComputedPath;
            return true;
        }

        public static bool UpdateRelativePath(this Uri inPath, string inOldRootFolder, string inNewRootFolder, out Uri outNewPath) {
            outNewPath = inPath;
            if (inPath == null) {
                return false;
            }
            if (!inPath.IsAbsoluteUri) {
                // Try relative Uri parsing
                string aPath = inPath.OriginalString.CrossPlatformNormalization();
                string aAbsolutePath = aPath;
                if (!String.IsNullOrEmpty(inOldRootFolder)) {
                    aAbsolutePath = aPath.GetAbsolutePath(inOldRootFolder.CrossPlatformNormalization());
                }
                if (!Path.IsPathRooted(aAbsolutePath) && !aAbsolutePath.StartsWith("/")) {
                    // Append a "/" so that Uri understands what we mean
                    aAbsolutePath = "/" + aAbsolutePath;
                }
                string aComputedPath;
                // The new root folder must be non-null here, since CrossPlatformNormalization is
                // called on it.
                if (!aAbsolutePath.UpdateRelativePath(inOldRootFolder?.CrossPlatformNormalization(), inNewRootFolder.CrossPlatformNormalization(), out aComputedPath)) {
                    return false;
                }
                // The rebased text is wrapped as a relative Uri; false if it does not parse as
                // one.
                return Uri.TryCreate(aComputedPath, UriKind.Relative, out outNewPath);
            }
            // Might be an Url
            string aScheme = inPath.Scheme;
            // Ignore Urls
            if (aScheme.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
                aScheme.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                aScheme.StartsWith(Uri.UriSchemeFtp, StringComparison.OrdinalIgnoreCase)) {
                return false;
            }
            // Other absolute Uris are rebased through their local path.
            string aStrPath = inPath.GetFilePath();
            string aNewRelativePath;
            if (!aStrPath.UpdateRelativePath(inOldRootFolder, inNewRootFolder, out aNewRelativePath)) {
                return false;
            }
            return Uri.TryCreate(aNewRelativePath, UriKind.Relative, out outNewPath);
        }

        #region Copied from System.IO.Path

        /// <summary>The directory separator character.</summary>
        public static readonly char DirectorySeparatorChar = '\\';

        /// <summary>The alternative directory separator character.</summary>
        public static readonly char AltDirectorySeparatorChar = '/';

        /// <summary>The volume separator character.</summary>
        public static readonly char VolumeSeparatorChar = ':';

        /// <summary>The path separator character.</summary>
        public static readonly char PathSeparator = ';';

        /// <summary>
        /// Case is ignored on every platform when relative paths are computed.
        /// </summary>
        internal static StringComparison StringComparison {
            get {
                return StringComparison.OrdinalIgnoreCase;
            }
        }

        /// <summary>
        /// Gets a relative path from <paramref name="relativeTo"/> to <paramref name="path"/>.
        /// </summary>
        /// <param name="relativeTo">The source directory.</param>
        /// <param name="path">The destination path.</param>
        /// <returns>
        /// The relative path, or <paramref name="path"/> if the paths don't share the same root.
        /// </returns>
        /// <remarks>
        /// GetRelativePath is meant to be symmetric with Path.Combine such that:
        ///
        /// Path.Combine(relativeTo, GetRelativePath(relativeTo, path)) == path
        ///
        /// However it is generally not able to be symmetric with Combine if the paths are not already
        /// in normalized form (e.g. you end up with alternate directory separator characters or extraneous
        /// parent directory references).
        /// </remarks>
        public static string GetRelativePath(this string relativeTo, string path)
            => GetRelativePath(relativeTo, path, StringComparison);

        /// <summary>
        /// Both arguments must be non-empty; an empty string also throws ArgumentNullException.
        /// </summary>
        private static string GetRelativePath(string relativeTo, string path, StringComparison comparisonType)
        {
            if (string.IsNullOrEmpty(relativeTo)) throw new ArgumentNullException(nameof(relativeTo));
            if (string.IsNullOrEmpty(path)) throw new ArgumentNullException(nameof(path));

            // While we can special case only normalized paths, we still need to call GetFullPath
            // to ensure we're appropriately normalized.

            relativeTo = Path.GetFullPath(relativeTo);
            // Resolves relative input against the current directory and collapses "." and ".."
            // segments.
            path = Path.GetFullPath(path);

            // Need to check if the roots are different- if they are we need to return the "to" path.
            if (!PathInternalNetCore.AreRootsEqual(relativeTo, path, comparisonType))
                return path;

            // Length of the shared leading part; every later index into relativeTo and path counts
            // from it.
            int commonLength = PathInternalNetCore.GetCommonPathLength(relativeTo, path, ignoreCase: comparisonType == StringComparison.OrdinalIgnoreCase);

            // If there is nothing common at all, we need to return the full path.
            if (commonLength == 0)
                return path;

            // Trailing separators aren't significant for comparison
            int sepLength = relativeTo.Length;
            // A trailing separator on the source adds no level, so "C:\a\" and "C:\a" give the
            // same result.
            if (PathInternalNetCore.EndsInDirectorySeparator(relativeTo))
                sepLength--;

            bool pathEndsInSeparator = PathInternalNetCore.EndsInDirectorySeparator(path);
            int endPathLength = path.Length;
            if (pathEndsInSeparator)
                endPathLength--;

            // If we have effectively the same path, return "."
            if (sepLength == endPathLength && commonLength >= sepLength) return ".";

            // We have the same root, we need to calculate the difference now.
            StringBuilder sb = new StringBuilder();

            // Add parent segments for every segment of the source path past the common part
            if (commonLength < sepLength)
            {
                // One ".." for each source segment past the common part: from "C:\a\b\c" to
                // "C:\a\x" gives "..\..\x".
                sb.Append("..");

                // Starts past the character at commonLength; each further separator adds another
                // parent step.
                for (int i = commonLength + 1; i < sepLength; i++)
                {
                    if (PathInternalNetCore.IsDirectorySeparator(relativeTo[i]))
                        sb.Append(DirectorySeparatorChar + "..");
                }
            }
            else if (PathInternalNetCore.IsDirectorySeparator(path[commonLength]))
            {
                // No parent segments, skip the leading separator
                commonLength++;
            }

            // Add the rest of the destination path, keeping a trailing separator if it had one
            int differenceLength = endPathLength - commonLength;
            if (pathEndsInSeparator)
            {
                // Keeps the destination's trailing separator in the result.
                differenceLength++;
            }

            if(differenceLength > 0)
            {
                if(sb.Length > 0)
                {
                    // The parent steps and the rest of the path are always joined with a
                    // backslash.
                    sb.Append(DirectorySeparatorChar);
                }
                // The remainder is copied from path as it stands, so its separators are not
                // converted.
                sb.Append(path, commonLength, differenceLength);
            }
            return sb.ToString();
        }
        #endregion
    }
}
