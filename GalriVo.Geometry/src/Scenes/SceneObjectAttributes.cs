using System;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Represents the scene object attributes.
    /// </summary>
    [Flags]
    public enum SceneObjectAttributes
    {
        /// <summary>
        /// Represents no attribute.
        /// </summary>
        None = 0,

        /// <summary>
        /// Represents a scene object that acts as the floor proxy (assembly), and which should/shouldn't be related to the floor in AR.
        /// </summary>
        RepresentsFloor = 1<<0, // 1, if floor -> related to ar scanned surface/floor

        /// <summary>
        /// Represents a scene object that shoued/shouldn't be displayed in AR.
        /// </summary>
        NotVisibleInAR = 1 << 1, // 2, if not set, displayed in AR

        /// <summary>
        /// Represents a scene object that has been built from a corrupted file, and which shouldn't be saved.
        /// </summary>
        FromCorruptedFile = 1<<2,

        /// <summary>
        /// Represents a scene object using no level of details.
        /// </summary>
        LOD_None = 1<<3,

        /// <summary>
        /// Represents a scene object using 2 levels of details (2 meshes).
        /// </summary>
        LOD_TwoLevels = 1<<4,

        /// <summary>
        /// Represents a scene object using 3 levels of details (3 meshes).
        /// </summary>
        LOD_ThreeLevels = 1<<5
    }
}
