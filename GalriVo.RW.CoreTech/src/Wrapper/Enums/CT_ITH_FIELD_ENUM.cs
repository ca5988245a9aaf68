/*
 * Maps named fields to zero-based slot positions, one small numbered group per kind of record, so
 * values restart at 0 for each group and many members share the same integer. A member's value
 * says only where a field sits within its own group. Which group applies comes from the context at
 * the call site, not from the number. Slots within a group run consecutively: for example, the
 * mass-properties group fills slots 0 to 30 and the IGES header group fills 0 to 25.
 */
namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    /// <summary>
    /// Because values repeat across groups, Enum.ToString or Enum.GetName on a value such as 0 may
    /// return any one of the many names that hold it. A switch also cannot list two members with
    /// the same value as separate case labels. Compare by value within one group, and do not
    /// round-trip through names obtained from ToString.
    /// </summary>
    internal enum CT_ITH_FIELD_ENUM
    {
        /// <summary>
        /// Single-field groups keep their only field at slot 0, so the SPLT, NAME and COLORID value
        /// members are all 0, as are many further value members below.
        /// </summary>
        ITH_SPLT_VALUE = 0,
        ITH_NAME_VALUE = 0,
        ITH_COLORID_VALUE = 0,
        /// <summary>
        /// The layer group has five slots: the value at 0, followed by name, flag, description and
        /// propagation rule at 1 to 4.
        /// </summary>
        ITH_LAYERID_VALUE = 0,
        ITH_LAYERID_NAME = 1,
        ITH_LAYERID_FLAG = 2,
        ITH_LAYERID_DESCRIPTION = 3,
        ITH_LAYERID_PROPAGATION_RULE = 4,
        ITH_MATERIALID_VALUE = 0,
        /// <summary>
        /// Comment records put the x, y, z position in slots 0 to 2 and the text last, at 3.
        /// </summary>
        ITH_COMMENT_POSX = 0,
        ITH_COMMENT_POSY = 1,
        ITH_COMMENT_POSZ = 2,
        ITH_COMMENT_TEXT = 3,
        ITH_REFCOUNT_VALUE = 0,
        ITH_TESS_PARAMS_MAXSAG = 0,
        ITH_TESS_PARAMS_MAXANGLE = 1,
        ITH_TESS_PARAMS_MAXLENGTH = 2,
        /// <summary>
        /// Slot 1 carries four names and slot 2 carries two. They are alternative readings of the
        /// same position, so whichever name a caller passes, the integer is identical.
        /// </summary>
        ITH_COMPARE_TYPE = 0,
        ITH_COMPARE_RESULT_MAXDIST = 1,
        ITH_COMPARE_THICKNESS = 1,
        ITH_COMPARE_BACKLASH = 1,
        ITH_COMPARE_PENETRATION_DIST = 1,
        ITH_COMPARE_RESULT_MINDIST = 2,
        ITH_COMPARE_MAXTHICKNESS = 2,
        ITH_COMPARE_RESULT_NEAREST = 3,
        /// <summary>
        /// A separate detailed comparison group restarts at 0 and holds 26 slots: nine per compared
        /// element, then two colours, then two distance vectors. The second element's fields sit
        /// exactly nine slots after the first's, e.g. ORIGIN1_X 0 becomes ORIGIN2_X 9 and
        /// HALFHANGLE1 8 becomes HALFHANGLE2 17.
        /// </summary>
        ITH_COMPARE_RESULT_ORIGIN1_X = 0,
        ITH_COMPARE_RESULT_ORIGIN1_Y = 1,
        ITH_COMPARE_RESULT_ORIGIN1_Z = 2,
        ITH_COMPARE_RESULT_DIRECTION1_X = 3,
        ITH_COMPARE_RESULT_DIRECTION1_Y = 4,
        ITH_COMPARE_RESULT_DIRECTION1_Z = 5,
        ITH_COMPARE_RESULT_RADIUS1_1 = 6,
        ITH_COMPARE_RESULT_RADIUS2_1 = 7,
        ITH_COMPARE_RESULT_HALFHANGLE1 = 8,
        ITH_COMPARE_RESULT_ORIGIN2_X = 9,
        ITH_COMPARE_RESULT_ORIGIN2_Y = 10,
        ITH_COMPARE_RESULT_ORIGIN2_Z = 11,
        ITH_COMPARE_RESULT_DIRECTION2_X = 12,
        ITH_COMPARE_RESULT_DIRECTION2_Y = 13,
        ITH_COMPARE_RESULT_DIRECTION2_Z = 14,
        ITH_COMPARE_RESULT_RADIUS1_2 = 15,
        ITH_COMPARE_RESULT_RADIUS2_2 = 16,
        ITH_COMPARE_RESULT_HALFHANGLE2 = 17,
        /// <summary>
        /// The colours follow the two nine-slot blocks at 18 and 19, and each distance vector then
        /// takes three consecutive slots, 20 to 22 and 23 to 25.
        /// </summary>
        ITH_COMPARE_RESULT_COLOR1 = 18,
        ITH_COMPARE_RESULT_COLOR2 = 19,
        ITH_COMPARE_DIST_VECTOR1_X = 20,
        ITH_COMPARE_DIST_VECTOR1_Y = 21,
        ITH_COMPARE_DIST_VECTOR1_Z = 22,
        ITH_COMPARE_DIST_VECTOR2_X = 23,
        ITH_COMPARE_DIST_VECTOR2_Y = 24,
        ITH_COMPARE_DIST_VECTOR2_Z = 25,
        ITH_VOLUME_DENSITY_VALUE = 0,
        ITH_SURFACE_DENSITY_VALUE = 1,
        ITH_LINEAR_DENSITY_VALUE = 2,
        /// <summary>
        /// Mass properties use 31 slots: area, volume, mass and length at 0 to 3, centre of gravity
        /// at 4 to 6, M1 to M3 at 7 to 9, and the six inertia terms at 10 to 15.
        /// </summary>
        ITH_MASS_PROPERTIES_AREA = 0,
        ITH_MASS_PROPERTIES_VOLUME = 1,
        ITH_MASS_PROPERTIES_MASS = 2,
        ITH_MASS_PROPERTIES_LENGTH = 3,
        ITH_MASS_PROPERTIES_COGX = 4,
        ITH_MASS_PROPERTIES_COGY = 5,
        ITH_MASS_PROPERTIES_COGZ = 6,
        ITH_MASS_PROPERTIES_M1 = 7,
        ITH_MASS_PROPERTIES_M2 = 8,
        ITH_MASS_PROPERTIES_M3 = 9,
        ITH_MASS_PROPERTIES_IXXG = 10,
        ITH_MASS_PROPERTIES_IYYG = 11,
        ITH_MASS_PROPERTIES_IZZG = 12,
        ITH_MASS_PROPERTIES_IXYG = 13,
        ITH_MASS_PROPERTIES_IYZG = 14,
        ITH_MASS_PROPERTIES_IZXG = 15,
        /// <summary>
        /// Each axis takes three slots from 16, so component c (x 0, y 1, z 2) of axis k is at 16 +
        /// 3(k - 1) + c; AXIS2Y is 16 + 3 + 1 = 20.
        /// </summary>
        ITH_MASS_PROPERTIES_AXIS1X = 16,
        ITH_MASS_PROPERTIES_AXIS1Y = 17,
        ITH_MASS_PROPERTIES_AXIS1Z = 18,
        ITH_MASS_PROPERTIES_AXIS2X = 19,
        ITH_MASS_PROPERTIES_AXIS2Y = 20,
        ITH_MASS_PROPERTIES_AXIS2Z = 21,
        ITH_MASS_PROPERTIES_AXIS3X = 22,
        ITH_MASS_PROPERTIES_AXIS3Y = 23,
        ITH_MASS_PROPERTIES_AXIS3Z = 24,
        /// <summary>
        /// The bounds close the group with minima at 25 to 27 and maxima at 28 to 30. This is the
        /// same order as the bounding-box group, offset by 25: YMAX is 4 there and 29 here.
        /// </summary>
        ITH_MASS_PROPERTIES_XMIN = 25,
        ITH_MASS_PROPERTIES_YMIN = 26,
        ITH_MASS_PROPERTIES_ZMIN = 27,
        ITH_MASS_PROPERTIES_XMAX = 28,
        ITH_MASS_PROPERTIES_YMAX = 29,
        ITH_MASS_PROPERTIES_ZMAX = 30,
        ITH_THICKNESS_VALUE = 0,
        ITH_TRANSPARENCY_VALUE = 0,
        /// <summary>
        /// Simple metadata and parameter records are name and value pairs, name at 0 and value at
        /// 1, for each of the integer, double, string and boolean variants.
        /// </summary>
        ITH_INTEGER_METADATA_NAME = 0,
        ITH_INTEGER_METADATA_VALUE = 1,
        ITH_DOUBLE_METADATA_NAME = 0,
        ITH_DOUBLE_METADATA_VALUE = 1,
        ITH_STRING_METADATA_NAME = 0,
        ITH_STRING_METADATA_VALUE = 1,
        ITH_BOOLEAN_METADATA_NAME = 0,
        ITH_BOOLEAN_METADATA_VALUE = 1,
        ITH_ORIGINAL_UNITS_MASS = 0,
        ITH_ORIGINAL_UNITS_LENGTH = 1,
        ITH_ORIGINAL_UNITS_DURATION = 2,
        ITH_ORIGINAL_TOLERANCE_LENGTH = 0,
        ITH_ORIGINAL_TOLERANCE_MAXCOORD = 1,
        ITH_ORIGINAL_TOLERANCE_ANGLE = 2,
        /// <summary>
        /// The IGES header group has 26 slots, 0 to 25, one per header field, ending with the
        /// application protocol.
        /// </summary>
        ITH_IGES_DELIMITOR = 0,
        ITH_IGES_ENDDELIMITOR = 1,
        ITH_IGES_EMETTORID = 2,
        ITH_IGES_CREATION_FILENAME = 3,
        ITH_IGES_EMETTOR_NAME = 4,
        ITH_IGES_EMETTOR_VERSION = 5,
        ITH_IGES_NBOFBITS = 6,
        ITH_IGES_MAXPOW_SINGLE_PREC = 7,
        ITH_IGES_NB_DIGITS_SINGLE_PRE = 8,
        ITH_IGES_MAXPOW_DOUBLE_PREC = 9,
        ITH_IGES_NB_DIGITS_DOUBLE_PRE = 10,
        ITH_IGES_RECEPTOR_ID = 11,
        ITH_IGES_SCALE = 12,
        ITH_IGES_UNIT = 13,
        ITH_IGES_UNIT_NAME = 14,
        ITH_IGES_MAXLINEGRADATIONS = 15,
        ITH_IGES_MAXLINEWIDTH = 16,
        ITH_IGES_CREATIONFILEDATE = 17,
        ITH_IGES_MINIRESOLUTION = 18,
        ITH_IGES_MAXCOORD = 19,
        ITH_IGES_AUTHORNAME = 20,
        ITH_IGES_ORGANIZATION = 21,
        ITH_IGES_IGESVERSION = 22,
        ITH_IGES_DRAFTINGSTANDARD = 23,
        ITH_IGES_MODELDATE = 24,
        ITH_IGES_APPLICATIONPROTOCOL = 25,
        ITH_READ_V4_MARKER_VALUE = 0,
        ITH_PRODUCT_REVISION = 0,
        ITH_PRODUCT_DEFINITION = 1,
        ITH_PRODUCT_NOMENCLATURE = 2,
        ITH_PRODUCT_SOURCE = 3,
        ITH_PRODUCT_DESCRIPTION = 4,
        ITH_SIMPLIFY_CURRENT_ID = 0,
        ITH_SIMPLIFY_CONNECTED_ID = 1,
        ITH_FILENAME_VALUE = 0,
        ITH_DEBUG_STRING_VALUE = 0,
        /// <summary>
        /// Midface records keep the type at 0, an older colour id at 1, and two thickness values at
        /// 2 and 3.
        /// </summary>
        ITH_MIDFACE_TYPE = 0,
        ITH_OLD_COLORID = 1,
        ITH_MIDFACE_THICKNESS1 = 2,
        ITH_MIDFACE_THICKNESS2 = 3,
        ITH_FACE_TYPE = 0,
        ITH_FILLET_ID = 1,
        ITH_BLENDED_ID = 2,
        ITH_BREPLINKID_BRANCHID = 0,
        ITH_BREPLINKID_FACEID = 1,
        ITH_MARKUPS_REF = 0,
        ITH_COLLISION_ID = 0,
        ITH_COLLISION_MATID = 1,
        ITH_EXTERNAL_ID_VALUE = 0,
        ITH_MODIFIER_TYPE = 0,
        ITH_MODIFIER_INTVALUE = 1,
        ITH_MODIFIER_DBLVALUE = 2,
        ITH_MODIFIER_STRVALUE = 3,
        /// <summary>
        /// Original surface records put the type at 0, the origin at 1 to 3, the direction at 4 to
        /// 6 and four values at 7 to 10.
        /// </summary>
        ITH_ORIGINAL_SURF_TYPE = 0,
        ITH_ORIGINAL_SURF_ORIGIN_X = 1,
        ITH_ORIGINAL_SURF_ORIGIN_Y = 2,
        ITH_ORIGINAL_SURF_ORIGIN_Z = 3,
        ITH_ORIGINAL_SURF_DIRECTION_X = 4,
        ITH_ORIGINAL_SURF_DIRECTION_Y = 5,
        ITH_ORIGINAL_SURF_DIRECTION_Z = 6,
        ITH_ORIGINAL_SURF_VAL1 = 7,
        ITH_ORIGINAL_SURF_VAL2 = 8,
        ITH_ORIGINAL_SURF_VAL3 = 9,
        ITH_ORIGINAL_SURF_VAL4 = 10,
        /// <summary>
        /// The _OLD members place VAL1 and VAL2 directly after the type, at 1 and 2. These are the
        /// same slots as ORIGIN_X and ORIGIN_Y, so the _OLD members describe a different layout of
        /// this group and must not be mixed with the origin members for one record.
        /// </summary>
        ITH_ORIGINAL_SURF_VAL1_OLD = 1,
        ITH_ORIGINAL_SURF_VAL2_OLD = 2,
        ITH_UUID_VALUE = 0,
        ITH_RESULT_LINKID = 0,
        ITH_RESULT_TOLINKID = 1,
        ITH_AREA_VALUE = 0,
        ITH_ACIS_SG_PIDNAME_BASE_NAME = 0,
        ITH_ACIS_SG_PIDNAME_TIME_VAL = 1,
        ITH_ACIS_SG_PIDNAME_INDEX = 2,
        ITH_ACIS_SG_PIDNAME_COPY_NUM = 3,
        ITH_CURVE_ORIGINAL_BOUNDARY_PARAMS_START = 0,
        ITH_CURVE_ORIGINAL_BOUNDARY_PARAMS_END = 1,
        ITH_CURVE_ORIGINAL_BOUNDARY_PARAMS_SCALE = 2,
        ITH_INPUT_FORMAT_AND_EMETTOR = 0,
        ITH_INTEGER_PARAMETER_NAME = 0,
        ITH_INTEGER_PARAMETER_VALUE = 1,
        ITH_DOUBLE_PARAMETER_NAME = 0,
        ITH_DOUBLE_PARAMETER_VALUE = 1,
        ITH_STRING_PARAMETER_NAME = 0,
        ITH_STRING_PARAMETER_VALUE = 1,
        /// <summary>
        /// Parameter arrays store the name, the element count and the values at 0 to 2.
        /// </summary>
        ITH_PARAMETER_ARRAY_NAME = 0,
        ITH_PARAMETER_ARRAY_NUMBER = 1,
        ITH_PARAMETER_ARRAY_VALUES = 2,
        ITH_SAVE_OPTION_AUTHOR = 0,
        ITH_SAVE_OPTION_ORGANIZATION = 1,
        ITH_SAVE_OPTION_FILE_DESCRIPTION = 2,
        ITH_SAVE_OPTION_AUTHORISATION = 3,
        ITH_SAVE_OPTION_PREPROCESSOR = 4,
        ITH_ORIGINAL_ID_VALUE = 0,
        /// <summary>
        /// Colour components are stored as doubles in RGB order at 0 to 2.
        /// </summary>
        ITH_ATTRIB_COLOR_R_DOUBLE = 0,
        ITH_ATTRIB_COLOR_G_DOUBLE = 1,
        ITH_ATTRIB_COLOR_B_DOUBLE = 2,
        ITH_LINKMANAGER_BRANCH_FACE_PART_ID = 0,
        ITH_LINKMANAGER_BRANCH_FACE_SOLID_ID = 1,
        ITH_LINKMANAGER_BRANCH_FACE_BRANCH_ID = 2,
        ITH_LINKMANAGER_BRANCH_FACE_FACE_ID = 3,
        ITH_LINKMANAGER_PMI_ID = 0,
        ITH_LINKMANAGER_PMI_SENSE = 1,
        ITH_LINKMANAGER_PMI_INSTANCE = 2,
        ITH_NULL_TITLE = 0,
        ITH_MEASURE_VALIDATION_NAME = 0,
        ITH_MEASURE_VALIDATION_UNIT = 1,
        ITH_MEASURE_VALIDATION_VALUE = 2,
        ITH_INTEGER_VALIDATION_NAME = 0,
        ITH_INTEGER_VALIDATION_VALUE = 1,
        ITH_DOUBLE_VALIDATION_NAME = 0,
        ITH_DOUBLE_VALIDATION_VALUE = 1,
        ITH_STRING_VALIDATION_NAME = 0,
        ITH_STRING_VALIDATION_VALUE = 1,
        /// <summary>
        /// Bounding boxes list the three minima before the three maxima, in x, y, z order within
        /// each half.
        /// </summary>
        ITH_BOUNDING_BOX_XMIN = 0,
        ITH_BOUNDING_BOX_YMIN = 1,
        ITH_BOUNDING_BOX_ZMIN = 2,
        ITH_BOUNDING_BOX_XMAX = 3,
        ITH_BOUNDING_BOX_YMAX = 4,
        ITH_BOUNDING_BOX_ZMAX = 5,
        ITH_DATABASE_NAME = 0,
        ITH_DATABASE_TABLE = 1,
        ITH_TABLE_ID = 2,
        ITH_ATTRIB_CURVE_FONT_VALUE = 0,
        ITH_ATTRIB_CURVE_WEIGHT_VALUE = 0,
        ITH_MONIKER_GUID_TABLE_NAME = 0,
        ITH_MONIKER_GUID_TABLE_GUID = 1,
        ITH_MONIKER_GUID_TABLE_INDEX = 2,
        ITH_MONIKER_GUID_TABLE_APPLICATION_NAME = 3,
        ITH_MONIKER_DATA_NAME = 0,
        ITH_MONIKER_DATA_TABLE_INDEX = 1,
        ITH_MONIKER_DATA_ENTITY_ID = 2,
        ITH_MONIKER_DATA_LABEL = 3,
        ITH_MONIKER_DATA_BODY_GUID = 4,
        ITH_MONIKER_BODY_ID_NAME = 0,
        ITH_MONIKER_BODY_ID_ENTITY_ID = 1,
        ITH_MONIKER_BODY_ID_APPLICATION_NAME = 2,
        ITH_DUPLICATION_OF = 0,
        ITH_CURRENT_PTR = 1,
        ITH_GROUPNAME_VALUE = 0,
        ITH_ANALYZE_OBJECT_ID = 0,
        ITH_ORIGINAL_ID_VALUE_STRING = 0,
        ITH_ANALYZER_DISPLAY_MODE_VALUE = 0,
        ITH_ANIMATION_ID_VALUE = 0,
        ITH_PROJECTED_SURFACE_ID_VALUE = 0,
        ITH_ANALYZE_LINK_ID = 0,
        ITH_TOPO_EVENT_ID_VALUE = 0,
        ITH_AM_MODE = 0,
        ITH_AM_ROUGHNESS_MIN = 1,
        ITH_AM_SECTION_DIST = 2,
        ITH_AM_FUNCTIONAL_TYPE = 3,
        ITH_AM_POSITIONING_ID = 4,
        ITH_MOLDING_MODE = 0,
        ITH_MOLDING_MEASURE_MIN = 1,
        ITH_MOLDING_MEASURE_MAX = 2,
        ITH_AMF_ID_VALUE = 0,
        ITH_AMF_TYPE = 1,
        ITH_PARAMETER_LINK_ID = 0,
        ITH_PARAMETER_LINK_PARENT_ID = 1,
        ITH_PARAMETER_LINK_SENSE = 2,
        ITH_DRAWING_VALUE = 0,
        ITH_ACTIVE_STATUS_VALUE = 0,
        ITH_BOOLEAN_PARAMETER_NAME = 0,
        ITH_BOOLEAN_PARAMETER_VALUE = 1,
        ITH_ALTERNATE_PERSISTENT_ID_VALUE = 0,
        ITH_4DA_BODIES_LINK = 0,
        ITH_INTEGER_METADATA_ADVANCED_NAME = 0,
        ITH_INTEGER_METADATA_ADVANCED_VALUE = 1,
        ITH_INTEGER_METADATA_ADVANCED_EXPRESSION = 2,
        ITH_INTEGER_METADATA_ADVANCED_DESCRIPTION = 3,
        /// <summary>
        /// Advanced integer, string and boolean records use four slots (name, value, expression,
        /// description). The double records insert a unit at 2 and a value string at 3, which
        /// pushes the expression to 4 and the description to 5.
        /// </summary>
        ITH_DOUBLE_METADATA_ADVANCED_NAME = 0,
        ITH_DOUBLE_METADATA_ADVANCED_VALUE = 1,
        ITH_DOUBLE_METADATA_ADVANCED_UNIT = 2,
        ITH_DOUBLE_METADATA_ADVANCED_VALUE_STRING = 3,
        ITH_DOUBLE_METADATA_ADVANCED_EXPRESSION = 4,
        ITH_DOUBLE_METADATA_ADVANCED_DESCRIPTION = 5,
        ITH_STRING_METADATA_ADVANCED_NAME = 0,
        ITH_STRING_METADATA_ADVANCED_VALUE = 1,
        ITH_STRING_METADATA_ADVANCED_EXPRESSION = 2,
        ITH_STRING_METADATA_ADVANCED_DESCRIPTION = 3,
        ITH_BOOLEAN_METADATA_ADVANCED_NAME = 0,
        ITH_BOOLEAN_METADATA_ADVANCED_VALUE = 1,
        ITH_BOOLEAN_METADATA_ADVANCED_EXPRESSION = 2,
        ITH_BOOLEAN_METADATA_ADVANCED_DESCRIPTION = 3,
        ITH_INTEGER_PARAMETER_ADVANCED_NAME = 0,
        ITH_INTEGER_PARAMETER_ADVANCED_VALUE = 1,
        ITH_INTEGER_PARAMETER_ADVANCED_EXPRESSION = 2,
        ITH_INTEGER_PARAMETER_ADVANCED_DESCRIPTION = 3,
        ITH_DOUBLE_PARAMETER_ADVANCED_NAME = 0,
        ITH_DOUBLE_PARAMETER_ADVANCED_VALUE = 1,
        ITH_DOUBLE_PARAMETER_ADVANCED_UNIT = 2,
        ITH_DOUBLE_PARAMETER_ADVANCED_VALUE_STRING = 3,
        ITH_DOUBLE_PARAMETER_ADVANCED_EXPRESSION = 4,
        ITH_DOUBLE_PARAMETER_ADVANCED_DESCRIPTION = 5,
        ITH_STRING_PARAMETER_ADVANCED_NAME = 0,
        ITH_STRING_PARAMETER_ADVANCED_VALUE = 1,
        ITH_STRING_PARAMETER_ADVANCED_EXPRESSION = 2,
        ITH_STRING_PARAMETER_ADVANCED_DESCRIPTION = 3,
        ITH_BOOLEAN_PARAMETER_ADVANCED_NAME = 0,
        ITH_BOOLEAN_PARAMETER_ADVANCED_VALUE = 1,
        ITH_BOOLEAN_PARAMETER_ADVANCED_EXPRESSION = 2,
        ITH_BOOLEAN_PARAMETER_ADVANCED_DESCRIPTION = 3,
        ITH_INTEGERS_METADATA_ADVANCED_NAME = 0,
        ITH_INTEGERS_METADATA_ADVANCED_VALUE = 1,
        ITH_INTEGERS_METADATA_ADVANCED_EXPRESSION = 2,
        ITH_INTEGERS_METADATA_ADVANCED_DESCRIPTION = 3,
        /// <summary>
        /// Plural DOUBLES records keep the unit at 2 but have no value-string slot, so the
        /// expression is at 3 and the description at 4. That is one lower than in the singular
        /// DOUBLE records, which matters wherever code shares logic between them.
        /// </summary>
        ITH_DOUBLES_METADATA_ADVANCED_NAME = 0,
        ITH_DOUBLES_METADATA_ADVANCED_VALUE = 1,
        ITH_DOUBLES_METADATA_ADVANCED_UNIT = 2,
        ITH_DOUBLES_METADATA_ADVANCED_EXPRESSION = 3,
        ITH_DOUBLES_METADATA_ADVANCED_DESCRIPTION = 4,
        ITH_STRINGS_METADATA_ADVANCED_NAME = 0,
        ITH_STRINGS_METADATA_ADVANCED_VALUE = 1,
        ITH_STRINGS_METADATA_ADVANCED_EXPRESSION = 2,
        ITH_STRINGS_METADATA_ADVANCED_DESCRIPTION = 3,
        ITH_BOOLEANS_METADATA_ADVANCED_NAME = 0,
        ITH_BOOLEANS_METADATA_ADVANCED_VALUE = 1,
        ITH_BOOLEANS_METADATA_ADVANCED_EXPRESSION = 2,
        ITH_BOOLEANS_METADATA_ADVANCED_DESCRIPTION = 3,
        ITH_INTEGERS_PARAMETER_ADVANCED_NAME = 0,
        ITH_INTEGERS_PARAMETER_ADVANCED_VALUE = 1,
        ITH_INTEGERS_PARAMETER_ADVANCED_EXPRESSION = 2,
        ITH_INTEGERS_PARAMETER_ADVANCED_DESCRIPTION = 3,
        ITH_DOUBLES_PARAMETER_ADVANCED_NAME = 0,
        ITH_DOUBLES_PARAMETER_ADVANCED_VALUE = 1,
        ITH_DOUBLES_PARAMETER_ADVANCED_UNIT = 2,
        ITH_DOUBLES_PARAMETER_ADVANCED_EXPRESSION = 3,
        ITH_DOUBLES_PARAMETER_ADVANCED_DESCRIPTION = 4,
        ITH_STRINGS_PARAMETER_ADVANCED_NAME = 0,
        ITH_STRINGS_PARAMETER_ADVANCED_VALUE = 1,
        ITH_STRINGS_PARAMETER_ADVANCED_EXPRESSION = 2,
        ITH_STRINGS_PARAMETER_ADVANCED_DESCRIPTION = 3,
        ITH_BOOLEANS_PARAMETER_ADVANCED_NAME = 0,
        ITH_BOOLEANS_PARAMETER_ADVANCED_VALUE = 1,
        ITH_BOOLEANS_PARAMETER_ADVANCED_EXPRESSION = 2,
        ITH_BOOLEANS_PARAMETER_ADVANCED_DESCRIPTION = 3,
        /// <summary>
        /// Two-row integer data has a name at 0 and the two rows at 1 and 2.
        /// </summary>
        ITH_INTEGERS_DATA_ON_TWO_ROWS_NAME = 0,
        ITH_INTEGERS_DATA_ON_TWO_ROWS_ROW1 = 1,
        ITH_INTEGERS_DATA_ON_TWO_ROWS_ROW2 = 2
    }
}
