/*
 * Names the integer status codes of I/O operations, with IO_OK as zero and every other member
 * given an explicit number. The numbers are grouped into blocks by the kind of object or operation
 * the name mentions, for example assemblies at 1201 to 1205, faces at 2301 to 2303 and curves at
 * 4101 to 4210. The enum is not marked as flags, so a code is compared as a whole value and never
 * tested bit by bit.
 */
using System.Collections.Generic;

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// List of specific I/O error codes.
    /// </summary>
    internal enum CT_IO_ERROR
    {
        /// <summary>
        /// Only this member is plain success. A cast from an integer that matches no member, such
        /// as 7, still compiles, and the result's ToString gives the bare number.
        /// </summary>
        IO_OK = 0,
        IO_ERROR = 1,
        IO_ERROR_NOT_IMPLEMENTED_CASE = 2,
        IO_ERROR_LICENSE = 3,
        IO_ERROR_NOT_INITIALIZED = 4,
        IO_ERROR_ALREADY_INITIALIZED = 5,
        IO_ERROR_NO_MAIN_OBJECT = 6,
        /// <summary>
        /// No member takes the values 7 to 9, so the file-handling codes begin at 10.
        /// </summary>
        IO_ERROR_OPEN_FILE = 10,
        IO_ERROR_READING_FILE = 11,
        IO_ERROR_BAD_FILE_TYPE = 12,
        IO_ERROR_SAVING_FILE = 13,
        IO_ERROR_SAVING_FILE_NOTHING = 14,
        IO_ERROR_BAD_UNIT = 15,
        IO_ERROR_BAD_TOLERANCE = 16,
        IO_ERROR_BAD_SPACE = 17,
        IO_ERROR_BAD_TESSELATION_PARAMETERS = 18,
        IO_ERROR_COORDSYSTEM_NOTFOUND = 19,
        IO_ERROR_READ_START_MODEL = 20,
        IO_ERROR_READ_INITIALIZATION = 21,
        /// <summary>
        /// Declared before the member worth 22 but with its own explicit value, so the order of
        /// members has no effect on any code; only the assigned numbers matter.
        /// </summary>
        IO_ERROR_CYCLICAL_REF = 23,
        IO_ERROR_UNSUPPORTED_VERSION = 22,
        /// <summary>
        /// Despite the IO_OK prefix this is a separate value, 99, so a check that compares a result
        /// only with IO_OK treats it as a failure.
        /// </summary>
        IO_OK_MISSING_LICENSES = 99,
        /// <summary>
        /// Codes 100 to 109 concern links between objects, identifiers, parents and child
        /// instances.
        /// </summary>
        IO_ERROR_NO_OBJECT_LINK_TO_ID = 100,
        IO_ERROR_KERNEL_PTR_ALREADY_EXIST = 101,
        IO_ERROR_NO_PARENT = 102,
        IO_ERROR_NOT_EXIST_IN_MAP = 103,
        IO_ERROR_NO_GLLIST = 104,
        IO_ERROR_EMPTY_OBJECT = 105,
        IO_ERROR_NO_ID_LINK_TO_OBJECT = 106,
        IO_ERROR_NO_PARENT_INSTANCE = 107,
        IO_ERROR_NO_CHILD_INSTANCE = 108,
        IO_ERROR_OBJECT_NOT_ORPHAN = 109,
        IO_ERROR_ORIENTATION_TYPE = 200,
        IO_ERROR_BAD_ARGUMENTS = 201,
        IO_ERROR_BAD_ORIENTATION = 202,
        /// <summary>
        /// Array size and range codes sit at 300 and 301, between the orientation and argument
        /// codes in the 200s and the kernel failure at 400.
        /// </summary>
        IO_ERROR_BAD_SIZE_ARRAY = 300,
        IO_ERROR_BAD_RANGE_ARRAY = 301,
        IO_ERROR_KERNEL_FUNCTION_FAILED = 400,
        IO_ERROR_MAIN_OBJECT_REMOVED = 500,
        IO_ERROR_TREE_OBJECT_REMOVED = 501,
        IO_ERROR_SYSTEM_OR_FORMAT_NOT_FOUND = 600,
        IO_ERROR_NOT_ENOUGH_MEMORY = 900,
        /// <summary>
        /// The 1000s hold generic object codes, followed by assemblies in the 1200s, parts in the
        /// 1300s, instances in the 1400s and components in the 1500s.
        /// </summary>
        IO_ERROR_OBJECT_TYPE = 1001,
        IO_ERROR_UNKNOWN_OBJECT = 1002,
        IO_ERROR_NO_TOP_PARENT = 1003,
        IO_ERROR_BAD_PARENT = 1004,
        IO_ERROR_ASM_TYPE = 1201,
        IO_ERROR_EMPTY_ASSEMBLY = 1202,
        IO_ERROR_ASSEMBLY_TYPE = 1203,
        IO_ERROR_NO_ASSEMBLY = 1204,
        IO_ERROR_CYCLIC_ASSEMBLY = 1205,
        IO_ERROR_PART_TYPE = 1301,
        IO_ERROR_EMPTY_PART = 1302,
        IO_ERROR_INSTANCE_TYPE = 1401,
        IO_ERROR_UNKNOWN_INSTANCE = 1402,
        IO_ERROR_EMPTY_INSTANCE = 1403,
        IO_ERROR_COMPONENT_TYPE = 1501,
        IO_ERROR_UNKNOWN_COMPONENT = 1502,
        IO_ERROR_EMPTY_COMPONENT = 1503,
        IO_ERROR_NO_CURRENT_OBJECT = 1504,
        /// <summary>
        /// Topology codes step by one hundred per level: body 2101, shell 2201, face 2301, loop
        /// 2401, coedge 2501, edge 2601.
        /// </summary>
        IO_ERROR_BODY_TYPE = 2101,
        IO_ERROR_NO_CURRENT_SHELL = 2102,
        IO_ERROR_UNKNOWN_BODY = 2103,
        IO_ERROR_NO_CHECK_RESULTS = 2104,
        IO_ERROR_SHELL_TYPE = 2201,
        IO_ERROR_NO_CURRENT_FACE = 2202,
        IO_ERROR_FACE_TYPE = 2301,
        IO_ERROR_NO_CURRENT_LOOP = 2302,
        IO_ERROR_FACE_WITHOUT_SURFACE = 2303,
        IO_ERROR_LOOP_TYPE = 2401,
        IO_ERROR_NO_CURRENT_COEDGE = 2402,
        IO_ERROR_COEDGE_TYPE = 2501,
        IO_ERROR_COEDGE_WITHOUT_UVCURVE = 2502,
        IO_ERROR_COEDGE_WITHOUT_2DCURVE = 2503,
        IO_ERROR_COEDGE_WITHOUT_EDGE = 2504,
        IO_ERROR_EDGE_TYPE = 2601,
        /// <summary>
        /// Surface codes fill the 3000s: 3101 for the general type, 3201 for planes, 3301 to 3305
        /// for revolved and related surfaces, and blocks up to 3801.
        /// </summary>
        IO_ERROR_SURFACE_TYPE = 3101,
        IO_ERROR_PLANE_TYPE = 3201,
        IO_ERROR_S_REVOL_TYPE = 3301,
        IO_ERROR_SPHERE_TYPE = 3302,
        IO_ERROR_TORUS_TYPE = 3303,
        IO_ERROR_CONE_TYPE = 3304,
        IO_ERROR_CYLINDER_TYPE = 3305,
        IO_ERROR_S_OFFSET_TYPE = 3401,
        IO_ERROR_S_RULED_TYPE = 3501,
        IO_ERROR_S_NURBS_TYPE = 3601,
        IO_ERROR_S_LINEARTRANSFO_TYPE = 3701,
        IO_ERROR_S_BLEND_TYPE = 3801,
        /// <summary>
        /// Curve codes use the 4000s, with 4101 and 4102 for curves in general and the specific
        /// curve kinds numbered 4201 to 4210.
        /// </summary>
        IO_ERROR_CURVE_TYPE = 4101,
        IO_ERROR_UNKNOWN_CURVE = 4102,
        IO_ERROR_LINE_TYPE = 4201,
        IO_ERROR_POLYLINE_TYPE = 4202,
        IO_ERROR_CIRCLE_TYPE = 4203,
        IO_ERROR_ELLIPSE_TYPE = 4204,
        IO_ERROR_HYPERBOLA_TYPE = 4205,
        IO_ERROR_PARABOLA_TYPE = 4206,
        IO_ERROR_C_NURBS_TYPE = 4207,
        IO_ERROR_C_COMPO_TYPE = 4208,
        IO_ERROR_CONICAL_TYPE = 4209,
        IO_ERROR_CURVE_ON_SURFACE_TYPE = 4210,
        /// <summary>
        /// Point and axis codes use the 5000s.
        /// </summary>
        IO_ERROR_UNKNOWN_POINT = 5101,
        IO_ERROR_POINT_TYPE = 5102,
        IO_ERROR_POINT_DIMENSION = 5103,
        IO_ERROR_AXIS_TYPE = 5201,
        /// <summary>
        /// Codes 6001 to 6014 report an attribute missing on an object, while those from 7001
        /// onward cover material, color and attribute lookups.
        /// </summary>
        IO_ERROR_NO_ATTRIBUTE = 6001,
        IO_ERROR_NO_COMMENT = 6002,
        IO_ERROR_NO_COLOR = 6003,
        IO_ERROR_NO_COLORED_PARENT = 6004,
        IO_ERROR_NO_PARAMETERS = 6005,
        IO_ERROR_NO_MATERIAL = 6006,
        IO_ERROR_NO_MATERIAL_PARENT = 6007,
        IO_ERROR_NO_NAME = 6008,
        IO_ERROR_NO_LAYER = 6009,
        IO_ERROR_NO_THICKNESS = 6010,
        IO_ERROR_NO_BACKLASH = 6011,
        IO_ERROR_UNKNOWN_MATERIAL_ID = 6012,
        IO_ERROR_UNKNOWN_TEXTURE_ID = 6013,
        IO_ERROR_NO_META_INFO = 6014,
        IO_ERROR_MATERIAL_UNDEFINED = 7001,
        IO_ERROR_MATERIAL_ALREADY_DEFINED = 7002,
        IO_ERROR_UNKNOWN_COLOR_ID = 7003,
        IO_ERROR_NO_CURRENT_ATTRIB = 7100,
        IO_ERROR_ITH_ATTRIB_NOT_FOUND = 7101,
        IO_ERROR_ITH_OF_TYPE_NOT_FOUND = 7102,
        IO_ERROR_UNDEFINED_ATTRIBUTE_TYPE = 7103,
        IO_ERROR_SINGLE_ATTRIB_ALREADY_EXIST = 7104,
        IO_ERROR_ITH_FIELD_UNAVAILABLE = 7105,
        /// <summary>
        /// Annotation and PMI codes occupy 8001 to 8013.
        /// </summary>
        IO_ERROR_ANNOTATION_TYPE = 8001,
        IO_ERROR_ITH_LINE_NOT_FOUND = 8002,
        IO_ERROR_ITH_BOX_NOT_FOUND = 8003,
        IO_ERROR_ITH_DATUMREF_NOT_FOUND = 8004,
        IO_ERROR_DATUM_TYPE = 8005,
        IO_ERROR_PMI_TYPE = 8006,
        IO_ERROR_PMI_NO_SEMANTIC = 8007,
        IO_ERROR_PMI_NO_SEMANTIC_ELMT = 8008,
        IO_ERROR_PMI_NO_TESSELLATION = 8009,
        IO_ERROR_PMI_NO_DATA = 8010,
        IO_ERROR_PMI_DIMENSION_TYPE = 8011,
        IO_ERROR_PMI_GEOM_TOL_LINE_INDEX_OUT_OF_RANGE = 8012,
        IO_ERROR_PMI_GEOM_TOL_ELMT_INDEX_OUT_OF_RANGE = 8013,
        /// <summary>
        /// Filter codes start at 10001.
        /// </summary>
        IO_ERROR_BAD_FILTER_ID = 10001,
        IO_ERROR_FILTER_ALREADY_EXIST = 10002,
        IO_ERROR_INVALID_FILTER_NAME = 10003,
        /// <summary>
        /// From 20001, each geometry operation gets its own block of ten: stitch 20001 to 20003,
        /// merge 20011, match 20021 to 20023, offset 20031, extend and split 20041 to 20044,
        /// checker 20051.
        /// </summary>
        IO_ERROR_STITCH_NOT_A_NURBS = 20001,
        IO_ERROR_STITCH_NOT_COMPATIBLE = 20002,
        IO_ERROR_STITCH_MAX_DEVIATION_REACHED = 20003,
        IO_ERROR_CREATE_CANNOT_MERGE = 20011,
        IO_ERROR_MATCH_NOT_A_NURBS = 20021,
        IO_ERROR_MATCH_NOT_A_NATURAL_BOUNDARY = 20022,
        IO_ERROR_MATCH_NOT_ENOUGH_CTRLPTS = 20023,
        IO_ERROR_OFFSET_THICKNESS_NOT_FOUND = 20031,
        IO_ERROR_EXTEND_FACE_MULTIPLE_EXTENSION = 20041,
        IO_ERROR_EXTEND_FACE_IMPOSSIBLE_TO_START = 20042,
        IO_ERROR_EXTEND_FACE_TARGET_FACES = 20043,
        IO_ERROR_SPLIT_FACES_UNCONNECTED_FREEEDGES = 20044,
        IO_ERROR_ADVANCED_CHECKER_NOT_RUN = 20051,
        IO_ERROR_BACKLASH_EXTERNAL_NO_PARTS = 21001,
        IO_ERROR_BACKLASH_INTERNAL_ONLY_ONE_FACE = 21002,
        IO_ERROR_MINIMUM_SHAPE_NO_SOLID = 22001,
        IO_ERROR_COMPARE_ASSEMBLY_NO_ASSEMBLY = 23001,
        IO_ERROR_COLLISION_DETECTION_NO_PART_OR_ASSEMBLY = 24001,
        IO_ERROR_NO_SAVED_ANALYZE = 25001,
        IO_ERROR_NO_CURVATURE = 26001,
        /// <summary>
        /// Codes 30000 to 30010 concern object creation and the validity of the loops, shells,
        /// bodies and tessellation created.
        /// </summary>
        IO_ERROR_OBJECT_CREATION = 30000,
        IO_ERROR_NURBS_CURVE_PARAMETERS = 30001,
        IO_ERROR_NURBS_SURFACE_PARAMETERS = 30002,
        IO_ERROR_OPEN_LOOP = 30003,
        IO_ERROR_INVALID_LOOP = 30004,
        IO_ERROR_EMPTY_LOOP = 30005,
        IO_ERROR_EMPTY_SHELL = 30006,
        IO_ERROR_EMPTY_BODY = 30007,
        IO_ERROR_INNER_SHELL = 30008,
        IO_ERROR_BAD_BODY_TYPE = 30009,
        IO_ERROR_INVALID_TESSELATION = 30010,
        IO_ERROR_NOT_FUNCTIONAL_BODY = 100001,
        IO_ERROR_API = 200001,
        IO_ERROR_API_STOP_ON_FEATURE = 200002,
        IO_ERROR_DATABASE_NOT_CONNECTED = 400001,
        /// <summary>
        /// Codes 500001 to 500011 cover joint, constraint, mass, kinematic and precision failures;
        /// all of these, up to 600001, fit within the int that backs the enum.
        /// </summary>
        IO_ERROR_INCOMPATIBLE_JOINT_TYPE = 500001,
        IO_ERROR_INCOMPATIBLE_CONSTRAINT = 500002,
        IO_ERROR_REDUNDANT_JOINT = 500003,
        IO_ERROR_NO_FIXED_BODY = 500004,
        IO_ERROR_NAN_VALUE = 500005,
        IO_ERROR_ASSEMBLY_FAIL = 500006,
        IO_ERROR_DYNAMIC_FAIL = 500007,
        IO_ERROR_ZERO_MASS = 500008,
        IO_ERROR_NO_JOINT_TO_OCCU_ID = 500009,
        IO_ERROR_NO_KINEMATIC = 500010,
        IO_ERROR_PRECISION = 500011,
        /// <summary>
        /// C# allows the trailing comma after the last member, so a new code can be appended below
        /// without editing this line.
        /// </summary>
        IO_ERROR_ONLY_GEOM_SET = 600001,
    }
}
