using System;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Options combined bitwise to steer how a model file is loaded.
    /// </summary>
    [Flags]
    internal enum CT_LOAD_FLAGS : UInt32
    {
        // Flags
        /// <summary>
        /// Ask the attach filters to read topological data (in Xt files)
        /// </summary>
        CT_LOAD_FLAG_USE_READ_TOPOLOGY = 1 << 0,

        /// <summary>
        /// Try to read faces and boundaries as much as possible
        /// </summary>
        CT_LOAD_FLAG_COMPLETE_TOPOLOGY = 1 << 1,

        /// <summary>
        /// Try to rebuild missing topology and/or missing topological links
        /// </summary>
        CT_LOAD_FLAG_SEARCH_NEW_TOPOLOGY = 1 << 2,

        /// <summary>
        /// Don't read faces but only the boundaries (if any exists in the file!), and put them under a Brep item
        /// </summary>
        CT_LOAD_FLAG_ISOLATED_FACES = 1 << 3,

        /// <summary>
        /// Read the surface definition instead of the face (if CT_LOAD_FLAG_ISOLATED_FACES flag is unset)
        /// </summary>
        CT_LOAD_FLAG_ISOLATED_SURFACES = 1 << 4,

        /// <summary>
        /// Read the not visible objects
        /// </summary>
        CT_LOAD_FLAGS_READ_HIDDEN_OBJECTS = 1 << 5,

        /// <summary>
        /// Open a file containing assemblies without reading its geometry
        /// </summary>
        CT_LOAD_FLAGS_READ_ASM_STRUCT_ONLY = 1 << 6,

        /// <summary>
        /// Read external references
        /// </summary>
        CT_LOAD_FLAGS_LOAD_EXTERNAL_REF = 1 << 7,

        /// <summary>
        /// Try to read exact geometry if available.
        /// </summary>
        CT_LOAD_FLAGS_EXACT_GEOM = 1 << 8,

        /// <summary>
        /// Preferentially load the tessellation if available
        /// </summary>
        CT_LOAD_FLAGS_TESSELATION = 1 << 9,

        /// <summary>
        /// If both exact and tessellated representation are present, load no tessellation
        /// (used with Flag CT_LOAD_FLAGS_EXACT_GEOM)
        /// </summary>
        CT_LOAD_FLAGS_IF_BOTH_PREFER_EXACT = 1 << 10,

        /// <summary>
        /// Read attributes (if any)
        /// </summary>
        CT_LOAD_FLAGS_READ_ATTRIBUTES = 1 << 11,

        /// <summary>
        /// Read Set and SubSet as imposed by Catia v5 (rather than mimicking Parasolid V15 behavior)
        /// </summary>
        CT_LOAD_FLAGS_V5_READ_GEOM_SET = 1 << 12,

        /// <summary>
        /// Read features tree (for CAD files only)
        /// </summary>
        CT_LOAD_FLAGS_READ_FEATURES = 1 << 13,

        /// <summary>
        /// Set the level of detail to read depending on JT LOD (for Jt files only)
        /// Default value depend on geometric files content
        /// </summary>
        CT_LOAD_FLAGS_LEVEL_OF_DETAIL = 1 << 14,

        /// <summary>
        /// When this flag is set the attach filters will try to read a single given object
        /// (see function CT_LOAD_SPECIFIC_OBJECT)
        /// </summary>
        CT_LOAD_FLAGS_READ_SPECIFIC_OBJECT = 1 << 15,

        /// <summary>
        /// Read a JT file using Siemens JTOpen librairie instead of CoreTech
        /// </summary>
        CT_LOAD_FLAGS_READ_JT_BY_JTOPEN = 1 << 16,

        /// <summary>
        /// Read external metadata file
        /// </summary>
        CT_LOAD_FLAGS_READ_META_DATA = 1 << 17,

        /// <summary>
        /// Read only external shells
        /// </summary>
        CT_LOAD_FLAGS_DISABLE_INTERNAL_SHELL = 1 << 18,

        /// <summary>
        /// Read PMI
        /// </summary>
        CT_LOAD_FLAGS_READ_PMI = 1 << 19,

        /// <summary>
        /// Wont read the BREP data and return the tesselation instead
        /// </summary>
        CT_LOAD_FLAGS_LOAD_TESSELATION_ONLY = 1 << 20,

        /// <summary>
        /// If set, the loaded geometry will always be the result of the current feature
        /// </summary>
        CT_LOAD_FLAGS_RESULT_IS_CURRENT_FEATURE = 1 << 21,

        /// <summary>
        /// If true and load result is an Asm, adds it to the list of components of the current Asm.
        /// Used to load corrupted assembly instance objects into native apps.
        /// </summary>
        CT_LOAD_FLAGS_ADD_TO_ACTIVE = 1 << 22,

        /// <summary>
        /// Read ASM level features (if CT_LOAD_FLAGS_READ_FEATURES is also set)
        /// </summary>
        CT_LOAD_FLAGS_READ_ASM_LEVEL_FEATURES = 1 << 23,

        /// <summary>
        /// If true, components with no data (not even bad geom features) will not be loaded
        /// </summary>
        CT_LOAD_FLAGS_REMOVE_EMPTY_COMPONENTS = 1 << 24,

        /// <summary>
        /// Shares bit 25 with the next member, so a set bit 25 shows as both names and the two
        /// cannot be told apart.
        /// </summary>
        CT_LOAD_FLAGS_STORE_MEMORY_BLOCK = 1 << 25,

        CT_LOAD_FLAGS_STORE_XT_BLOCK = 1 << 25,

        /// <summary>
        /// Read Publication reffering to the model and the geometric data
        /// </summary>
        CT_LOAD_FLAGS_READ_PUBLICATIONS = 1 << 26,

        /// <summary>
        /// Create link between physical and geometrical composite materials
        /// </summary>
        CT_LOAD_FLAGS_READ_COMPOSITES = 1 << 27,

        /// <summary>
        /// Bits 28 to 30 are the highest in use; 1 &lt;&lt; 31 would not compile as an int constant
        /// inside a UInt32 enum without 1u.
        /// </summary>
        CT_LOAD_FLAGS_KEEP_ORIGINAL_DATA = 1 << 28,

        CT_LOAD_FLAGS_DO_NOT_TESSELLATE = 1 << 29,

        CT_LOAD_FLAGS_LEGACY_INSTANCE_BEHAVIOR = 1 << 30,

        /// <summary>
        /// Default set: bits 0, 3, 4, 7, 8, 9, 10, 11 and 24, giving 0x01000F99. Adding or removing
        /// a flag here changes every load that asks for the defaults.
        /// </summary>
        CT_LOAD_FLAGS_USE_DEFAULT = CT_LOAD_FLAG_USE_READ_TOPOLOGY | CT_LOAD_FLAG_ISOLATED_FACES | CT_LOAD_FLAG_ISOLATED_SURFACES | CT_LOAD_FLAGS_LOAD_EXTERNAL_REF | CT_LOAD_FLAGS_EXACT_GEOM | CT_LOAD_FLAGS_TESSELATION | CT_LOAD_FLAGS_IF_BOTH_PREFER_EXACT | CT_LOAD_FLAGS_READ_ATTRIBUTES | CT_LOAD_FLAGS_REMOVE_EMPTY_COMPONENTS
    }
}
