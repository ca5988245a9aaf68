using GalriVo.Base.Types;

namespace GalriVo.Base
{
    /// <summary>
    /// Static class that provides different current version definitions.
    /// </summary>
    public static class CurrentVersions
    {
        /// <summary>
        /// Current file version.
        /// </summary>
        public static SemVersion FileVersion = new SemVersion(1, 0, 70,"","");

        /// <summary>Then for minimum version of application to be able to read package.
        /// Use this version to indicate that a package file is too old to be opened, and then that it must be migrated before.
        /// </summary>
        public static SemVersion NeedAfterReadFileVersion = new SemVersion(1, 0, 58, "", "");

        /// <summary>
        /// Serialization current version.
        /// </summary>
        public static SemVersion PackageVersion = new SemVersion(1, 0, 0, "", "");
    };
}
