#pragma warning disable 1591

namespace GalriVo.RW.CoreTech.Wrapper.Enums
{
    using System;

    /// <summary>
    /// A single bit from 0x2 to 0x1000 picks the family, and each deeper level adds more bits while
    /// keeping all of its parent's. For example, CT_CIRCLE_TYPE 0x0110010000004008 contains
    /// CT_ELLIPSE_TYPE 0x0010010000004008. That contains CT_CONICAL_TYPE 0x0000010000004008, which
    /// contains CT_CURVE_TYPE 0x4008, which contains CT_GEOM_TYPE 0x8. Because of [Flags], ToString
    /// on an unnamed combination joins the names of its parts with commas.
    /// </summary>
    [Flags]
    internal enum CT_OBJECT_TYPE : ulong
    {
        /// <summary>
        /// (value &amp; CT_OBJECT_NO_TYPE) == CT_OBJECT_NO_TYPE is true for every value, and
        /// HasFlag(CT_OBJECT_NO_TYPE) always returns true, so zero cannot act as a family filter.
        /// </summary>
        CT_OBJECT_NO_TYPE                       = 0,
        /// <summary>
        /// All 64 bits are set, so (CT_OBJECT_ALL_TYPE &amp; x) == x holds for any x, and a masked
        /// membership test against it accepts every kind.
        /// </summary>
        CT_OBJECT_ALL_TYPE                      = 0xffffffffffffffff,
        CT_ASM_TYPE                             = 0x0000000000000002,
        /// <summary>
        /// Test membership with (value &amp; parent) == parent rather than with a nonzero result.
        /// Second-level bits from 0x2000 upward are reused in every family. For example,
        /// CT_CURVE_TYPE 0x4008 &amp; CT_INSTANCE_TYPE 0x4002 gives 0x4000, which is nonzero even
        /// though a curve is not an instance.
        /// </summary>
        CT_INSTANCE_TYPE                        = 0x0000000000004002,
        CT_OCCURRENCE_TYPE                      = 0x0000000000002002,
        CT_COMPONENT_TYPE                       = 0x0000000000008002,
        /// <summary>
        /// Third-level bits start at 0x10000000. Assembly, part, unloaded component, AM component
        /// and AM model each add one such bit to CT_COMPONENT_TYPE 0x8002.
        /// </summary>
        CT_ASSEMBLY_TYPE                        = 0x0000000010008002,
        CT_PART_TYPE                            = 0x0000000020008002,
        CT_UNLOADED_COMPONENT_TYPE              = 0x0000000040008002,
        /// <summary>
        /// Adds 0x0010000000000000 to CT_UNLOADED_COMPONENT_TYPE. The same top bit also occurs in
        /// CT_DRAWING_PART_TYPE, CT_CONE_TYPE, CT_ELLIPSE_TYPE, CT_HPARAMETER_TYPE and others, so
        /// that bit alone identifies nothing; only the full pattern does.
        /// </summary>
        CT_UNLOADED_ASSEMBLY_TYPE               = 0x0010000040008002,
        CT_UNLOADED_PART_TYPE                   = 0x0020000040008002,
        /// <summary>
        /// Contains every bit of CT_PART_TYPE 0x20008002, so a masked test for parts also accepts
        /// drawing parts.
        /// </summary>
        CT_DRAWING_PART_TYPE                    = 0x0010000020008002,
        CT_AM_COMPONENT_TYPE                    = 0x0000000080008002,
        CT_AM_MODEL_TYPE                        = 0x0000000100008002,
        /// <summary>
        /// Uses the same third-level bit 0x10000000 as CT_ASSEMBLY_TYPE, but under
        /// CT_INSTANCE_TYPE, so the two differ only in the 0x4000 versus 0x8000 bit.
        /// </summary>
        CT_DYNAMIC_INSTANCE_TYPE                = 0x0000000010004002,
        CT_AM_ENTITY_TYPE                       = 0x0000000020004002,
        CT_AM_INSTANCE_TYPE                     = 0x0010000020004002,
        CT_AM_GROUP_TYPE                        = 0x0020000020004002,
        /// <summary>
        /// Each topological entity from CT_GEOMSET_TYPE 0x2000 to CT_UV_CURVE_TYPE 0x4000000 gets
        /// its own bit on top of 0x4, so no two of them contain each other.
        /// </summary>
        CT_TOPO_TYPE                            = 0x0000000000000004,
        CT_GEOMSET_TYPE                         = 0x0000000000002004,
        CT_BODY_TYPE                            = 0x0000000000004004,
        CT_LUMP_TYPE                            = 0x0000000000008004,
        CT_SHELL_TYPE                           = 0x0000000000010004,
        CT_FACE_TYPE                            = 0x0000000000020004,
        CT_LOOP_TYPE                            = 0x0000000000040004,
        CT_COEDGE_TYPE                          = 0x0000000000080004,
        CT_EDGE_TYPE                            = 0x0000000000100004,
        CT_VERTEX_TYPE                          = 0x0000000000200004,
        CT_FEATURE_TYPE                         = 0x0000000000400004,
        CT_PICK_POINT_TYPE                      = 0x0000000000800004,
        CT_TRIANGLE_TYPE                        = 0x0000000001000004,
        CT_TRIANGLE_FREEEDGE_TYPE               = 0x0000000002000004,
        CT_UV_CURVE_TYPE                        = 0x0000000004000004,
        /// <summary>
        /// This value and CT_FREEEDGE_TYPE extend CT_COEDGE_TYPE 0x80004 and therefore pass a
        /// masked coedge test. CT_TRIANGLE_FREEEDGE_TYPE 0x2000004 does not.
        /// </summary>
        CT_IMPRECISION_TYPE                     = 0x0000000010080004,
        CT_FREEEDGE_TYPE                        = 0x0000000020080004,
        /// <summary>
        /// Extremity, middle and center add 0x10000000, 0x20000000 and 0x40000000 to this value.
        /// For example, 0x8000004 | 0x10000000 gives CT_EXTREMITY_TYPE 0x18000004.
        /// </summary>
        CT_COEDGE_POINT_TYPE                    = 0x0000000008000004,
        CT_EXTREMITY_TYPE                       = 0x0000000018000004,
        CT_MIDDLE_TYPE                          = 0x0000000028000004,
        CT_CENTER_TYPE                          = 0x0000000048000004,
        CT_GEOM_TYPE                            = 0x0000000000000008,
        CT_SURFACE_TYPE                         = 0x0000000000002008,
        /// <summary>
        /// Surface kinds add one bit from 0x10000000 upward to CT_SURFACE_TYPE 0x2008.
        /// </summary>
        CT_S_NURBS_TYPE                         = 0x0000000010002008,
        CT_PLANE_TYPE                           = 0x0000000020002008,
        CT_S_OFFSET_TYPE                        = 0x0000000040002008,
        CT_S_BLEND_TYPE                         = 0x0000000080002008,
        CT_BLEND_BOUND_TYPE                     = 0x0000000100002008,
        CT_SWEPT_TYPE                           = 0x0000000200002008,
        CT_S_LINEARTRANSFO_TYPE                 = 0x0000000400002008,
        CT_S_NONLINEARTRANSFO_TYPE              = 0x0000000800002008,
        CT_S_RULED_TYPE                         = 0x0000001000002008,
        /// <summary>
        /// Extends CT_S_RULED_TYPE, so it also matches a ruled-surface test.
        /// </summary>
        CT_TABULATED_RULED_TYPE                 = 0x0010001000002008,
        CT_S_REVOL_TYPE                         = 0x0000002000002008,
        /// <summary>
        /// Cone, cylinder, sphere and torus add 0x0010…, 0x0020…, 0x0040… and 0x0080… to
        /// CT_S_REVOL_TYPE 0x2000002008, so a masked test against CT_S_REVOL_TYPE accepts all four.
        /// </summary>
        CT_CONE_TYPE                            = 0x0010002000002008,
        CT_CYLINDER_TYPE                        = 0x0020002000002008,
        CT_SPHERE_TYPE                          = 0x0040002000002008,
        CT_TORUS_TYPE                           = 0x0080002000002008,
        CT_CURVE_TYPE                           = 0x0000000000004008,
        CT_C_NURBS_TYPE                         = 0x0000000010004008,
        CT_LINE_TYPE                            = 0x0000000020004008,
        CT_C_COMPO_TYPE                         = 0x0000000040004008,
        CT_POLYLINE_TYPE                        = 0x0000000080004008,
        CT_INTERSECTION_CURVE_TYPE              = 0x0000000200004008,
        CT_SP_LINE_TYPE                         = 0x0000000400004008,
        CT_SP_CIRCLE_TYPE                       = 0x0000000800004008,
        CT_SP_NURBS_TYPE                        = 0x0000001000004008,
        CT_SP_ELLIPSE_TYPE                      = 0x0000002000004008,
        CT_SP_PARABOLA_TYPE                     = 0x0000004000004008,
        CT_SP_HYPERBOLA_TYPE                    = 0x0000008000004008,
        CT_CONICAL_TYPE                         = 0x0000010000004008,
        CT_ELLIPSE_TYPE                         = 0x0010010000004008,
        CT_CIRCLE_TYPE                          = 0x0110010000004008,
        CT_POINT_TYPE                           = 0x0000000000008008,
        CT_DATUM_POINT_TYPE                     = 0x0000000000010008,
        CT_DATUM_PLANE_TYPE                     = 0x0000000000020008,
        CT_DATUM_AXIS_TYPE                      = 0x0000000000040008,
        CT_DATUM_AXIS_SYSTEM_TYPE               = 0x0000000000080008,
        /// <summary>
        /// These surface kinds reuse bits 0x4000000000 upward that curve kinds also use.
        /// CT_CYLINDRICAL_SPLINE_SURFACE_TYPE 0x0000004000002008 and CT_SP_PARABOLA_TYPE
        /// 0x0000004000004008 differ only in the surface-versus-curve bit.
        /// </summary>
        CT_CYLINDRICAL_SPLINE_SURFACE_TYPE      = 0x0000004000002008,
        CT_MESH_SURFACE_TYPE                    = 0x0000008000002008,
        CT_FILLET_SPLINE_TYPE                   = 0x0000010000002008,
        CT_FILLET_SURFACE_TYPE                  = 0x0000020000002008,
        CT_CONIC_SPLINE_SURFACE_TYPE            = 0x0000040000002008,
        CT_PIPE_SURFACE_TYPE                    = 0x0000080000002008,
        CT_VAR_BLEND_SURFACE_TYPE               = 0x0000100000002008,
        CT_VERTEX_BLEND_SURFACE_TYPE            = 0x0000200000002008,
        CT_CURVE_ON_SURFACE_TYPE                = 0x0000040000004008,
        CT_EQUATION_CURVE_TYPE                  = 0x0000080000004008,
        CT_CONIC_SPLINE_TYPE                    = 0x0000100000004008,
        CT_HELIX_TYPE                           = 0x0000200000004008,
        CT_NORMALIZED_CURVE_TYPE                = 0x0000400000004008,
        CT_SP_INTERSECTION_CURVE_TYPE           = 0x0000800000004008,
        CT_SP_EQUATION_CURVE_TYPE               = 0x0001000000004008,
        CT_OFFSET_REVOL_PROFILE_TYPE            = 0x0002000000004008,
        CT_OFFSET_TAB_PROFILE_TYPE              = 0x0004000000004008,
        CT_OFFSET_SURF_CURVE_TYPE               = 0x0008000000004008,
        /// <summary>
        /// Vectors, transform and coordinate-system axis continue the second-level bits of the
        /// geometry family after the datum kinds, one bit each from 0x100000.
        /// </summary>
        CT_UVECTOR_TYPE                         = 0x0000000000100008,
        CT_LVECTOR_TYPE                         = 0x0000000000200008,
        CT_TRANSFO_TYPE                         = 0x0000000000400008,
        CT_COORDSYSTEM_AXIS_TYPE                = 0x0000000000800008,
        CT_HISTORY_TYPE                         = 0x0000000000000010,
        CT_SOLID_TYPE                           = 0x0000000000002010,
        /// <summary>
        /// In the history family, CT_HGEOMSET_TYPE extends CT_SOLID_TYPE. CT_HPARAMETER_TYPE
        /// extends CT_HLEAF_TYPE, which extends CT_HNODE_TYPE 0x4010.
        /// </summary>
        CT_HGEOMSET_TYPE                        = 0x0000000010002010,
        CT_HNODE_TYPE                           = 0x0000000000004010,
        CT_HBRANCH_TYPE                         = 0x0000000010004010,
        CT_HLEAF_TYPE                           = 0x0000000020004010,
        CT_HPARAMETER_TYPE                      = 0x0010000020004010,
        CT_MBA_TYPE                             = 0x0000000000000020,
        CT_CAPTURE_TYPE                         = 0x0000000000002020,
        CT_VIEW_TYPE                            = 0x0000000000004020,
        CT_DRAWING_VIEW_TYPE                    = 0x0000000000008020,
        CT_PMI_TYPE                             = 0x0000000000010020,
        CT_CAMERA_TYPE                          = 0x0000000000020020,
        CT_MBA_ITEM_TYPE                        = 0x0000000000040020,
        /// <summary>
        /// Every PMI subtype adds one bit from 0x10000000 upward to CT_PMI_TYPE 0x10020.
        /// </summary>
        CT_PMI_TESSELLATED_TYPE                 = 0x0000000010010020,
        CT_PMI_NOTE_TYPE                        = 0x0000000020010020,
        CT_PMI_BALLOON_TYPE                     = 0x0000000040010020,
        CT_PMI_COORDINATE_TYPE                  = 0x0000000080010020,
        CT_PMI_DATUM_TYPE                       = 0x0000000100010020,
        CT_PMI_DATUM_TARGET_TYPE                = 0x0000000200010020,
        CT_PMI_DIMENSION_TYPE                   = 0x0000000400010020,
        CT_PMI_GTOL_TYPE                        = 0x0000001000010020,
        CT_PMI_SURFACE_FINISH_TYPE              = 0x0000002000010020,
        CT_PMI_SYMBOL_2D_TYPE                   = 0x0000004000010020,
        CT_PMI_SYMBOL_NOA_TYPE                  = 0x0000008000010020,
        CT_PMI_ORDINATE_TYPE                    = 0x0000010000010020,
        CT_ANALYZE_TYPE                         = 0x0000000000000040,
        CT_ANALYZE_BACKLASH_TYPE                = 0x0000000000002040,
        CT_ANALYZE_COLLISION_TYPE               = 0x0000000000004040,
        CT_ANALYZE_DRAFT_TYPE                   = 0x0000000000008040,
        CT_ANALYZE_THICKNESS_TYPE               = 0x0000000000010040,
        CT_ANALYZE_UNDERCUT_TYPE                = 0x0000000000020040,
        CT_ANALYZE_PROJECTED_SURFACE_TYPE       = 0x0000000000040040,
        CT_ANALYZE_PENETRATION_DISTANCE_TYPE    = 0x0000000000080040,
        CT_ANALYZE_CHECKER_TYPE                 = 0x0000000000100040,
        /// <summary>
        /// Checker subtypes extend CT_ANALYZE_CHECKER_TYPE 0x100040. Comparator and roughness
        /// subtypes below follow the same scheme under 0x200040 and 0x400040.
        /// </summary>
        CT_ANALYZE_CHECKER_BREP_TYPE            = 0x0000000010100040,
        CT_ANALYZE_CHECKER_JT_TYPE              = 0x0000000020100040,
        CT_ANALYZE_CHECKER_LINK_TYPE            = 0x0000000040100040,
        CT_ANALYZE_CHECKER_TESS_TYPE            = 0x0000000080100040,
        CT_ANALYZE_CHECKER_VP_TYPE              = 0x0000000100100040,
        CT_ANALYZE_CHECKER_FEATURE_TYPE         = 0x0000000200100040,
        CT_ANALYZE_COMPARATOR_TYPE              = 0x0000000000200040,
        CT_ANALYZE_COMPARATOR_GEOM_TYPE         = 0x0000000010200040,
        CT_ANALYZE_COMPARATOR_ASM_TYPE          = 0x0000000020200040,
        CT_ANALYZE_COMPARATOR_PMI_TYPE          = 0x0000000040200040,
        CT_ANALYZE_COMPARATOR_ATTRIB_TYPE       = 0x0000000080200040,
        CT_ANALYZE_COMPARATOR_MONIKER_TYPE      = 0x0000000100200040,
        CT_ANALYZE_COMPARATOR_FEATURE_TYPE      = 0x0000000200200040,
        CT_ANALYZE_GEOMETRIC_ROUGHNESS_TYPE     = 0x0000000000400040,
        CT_ANALYZE_SUPPORT_ROUGHNESS_TYPE       = 0x0000000010400040,
        CT_ANALYZE_TRADE_ROUGHNESS_TYPE         = 0x0000000020400040,
        CT_ANALYZE_UP_DOWN_SKIN_TYPE            = 0x0000000040400040,
        CT_ANALYZE_CHECKER_STAT_TYPE            = 0x0000000080400040,
        CT_ANALYZE_MULTICRITERIA_POSITIONING_TYPE = 0x0000000100400040,
        CT_ANALYZE_MASSIVE_ZONE_TYPE            = 0x0000000200400040,
        CT_ANALYZE_COOLING_TYPE                 = 0x0000000400400040,
        CT_ANALYZE_FUNCTONAL_FACES_TYPE         = 0x0000000800400040,
        CT_ANALYZE_COOLING_CHANNEL_TYPE         = 0x0000001000400040,
        CT_ANALYZE_SUPPORT_ACCESSIBILITY_TYPE   = 0x0000002000400040,
        CT_ANALYZE_FEA_TYPE                     = 0x0000004000400040,
        CT_ANALYZE_MAP_TYPE                     = 0x0000008000400040,
        CT_ANALYZE_DISTANCE_MAP_TYPE            = 0x0000010000400040,
        CT_ANALYZE_GLOBAL_ROUGHNESS_TYPE        = 0x0000020000400040,
        CT_AM_OBJECT_TYPE                       = 0x0000000000000080,
        CT_AM_DOCUMENT_TYPE                     = 0x0000000000002080,
        CT_AM_SLICER_TYPE                       = 0x0000000000004080,
        CT_AM_MACHINE_TYPE                      = 0x0000000000008080,
        CT_AM_DEAD_ZONE_TYPE                    = 0x0000000000010080,
        CT_AM_MATERIAL_TYPE                     = 0x0000000000020080,
        CT_AM_TEXTURE_TYPE                      = 0x0000000000040080,
        CT_AM_ZONE_TYPE                         = 0x0000000000080080,
        /// <summary>
        /// The four zone subtypes extend CT_AM_ZONE_TYPE 0x80080, not the other AM object kinds.
        /// </summary>
        CT_AM_TEXTURE_ZONE_TYPE                 = 0x0000000010080080,
        CT_AM_COLOR_ZONE_TYPE                   = 0x0000000020080080,
        CT_AM_ATTRIBUTE_ZONE_TYPE               = 0x0000000040080080,
        CT_AM_DISCRETE_TEXTURE_ZONE_TYPE        = 0x0000000080080080,
        CT_AM_GEOMETRY_TYPE                     = 0x0000000000000100,
        CT_AM_SUPPORT_TYPE                      = 0x0000000000002100,
        /// <summary>
        /// Support subtypes extend CT_AM_SUPPORT_TYPE 0x2100 inside the AM geometry family 0x100.
        /// </summary>
        CT_AM_SUPPORT_CONE_TYPE                 = 0x0000000010002100,
        CT_AM_SUPPORT_CROSS_TYPE                = 0x0000000020002100,
        CT_AM_SUPPORT_PAD_TYPE                  = 0x0000000040002100,
        CT_AM_SLA_SUPPORT_TYPE                  = 0x0000000080002100,
        CT_AM_FDM_SUPPORT_TYPE                  = 0x0000000100002100,
        CT_STICKERS_OBJECT_TYPE                 = 0x0000000000000200,
        CT_STICKERS_ZONE_TYPE                   = 0x0000000000002200,
        CT_STICKERS_PICTURE_TYPE                = 0x0000000000004200,
        CT_STICKERS_STRIPE_TYPE                 = 0x0000000000008200,
        CT_STICKERS_FORMAT3D_TYPE               = 0x0000000000010200,
        CT_STICKERS_SECTION_TYPE                = 0x0000000000020200,
        CT_STICKERS_PARAMETERS_TYPE             = 0x0000000000040200,
        CT_STICKERS_LAYING_PLANE_TYPE           = 0x0000000000080200,
        CT_STICKERS_DCURVE                      = 0x0000000000100200,
        CT_AM_HISTORY_TYPE                      = 0x0000000000000800,
        /// <summary>
        /// Here the family bit 0x1000 is combined with one second-level bit. Mechanism 0x3000 is
        /// 0x1000|0x2000, joint 0x5000 is 0x1000|0x4000 and coupler 0x9000 is 0x1000|0x8000. Joint
        /// subtypes then add 0x10000000 or 0x20000000.
        /// </summary>
        CT_KINEMATIC_OBJECT_TYPE                = 0x0000000000001000,
        CT_KINEMATIC_MECHANISM_TYPE             = 0x0000000000003000,
        CT_KINEMATIC_JOINT_TYPE                 = 0x0000000000005000,
        CT_KINEMATIC_JOINT_SIMPLE_TYPE          = 0x0000000010005000,
        CT_KINEMATIC_JOINT_SCREW_TYPE           = 0x0000000020005000,
        CT_KINEMATIC_COUPLER_TYPE               = 0x0000000000009000,
        CT_ARCHIVE_COMPONENT_TYPE               = 0x0000000000000400,

        /// <summary>
        /// These aliases have the same numeric values as their targets, so comparisons cannot tell
        /// them apart. Enum.GetName or ToString may return either name for such a value, so compare
        /// values rather than strings.
        /// </summary>
        CT_PARABOLA_TYPE                        = CT_SP_PARABOLA_TYPE,
        CT_HYPERBOLA_TYPE                       = CT_SP_HYPERBOLA_TYPE,
        CT_AXIS_TYPE                            = CT_DATUM_AXIS_TYPE,
        CT_COORDSYSTEM_TYPE                     = CT_DATUM_AXIS_SYSTEM_TYPE,
    }

    internal enum CT_ORIENTATION
    {
        /// <summary>
        /// Signed values multiply like signs: REVERSE * REVERSE gives 1, which is FORWARD, and
        /// anything times UNDEFINED gives 0.
        /// </summary>
        CT_FORWARD = 1,
        CT_REVERSE = -1,
        CT_UNDEFINED = 0
    }

    internal enum CT_PERIODIC_POLICY
    {
        /// <summary>
        /// An uninitialized field or default(CT_PERIODIC_POLICY) is 0, which is SPLIT, not AS_IS.
        /// </summary>
        AS_IS = -1,
        SPLIT = 0,
        MERGE = 1
    }

    internal enum CT_SEW_FLAGS
    {
        CT_SEW_KEEP_ORIGINAL_BODIES = 0, // Only sew
        /// <summary>
        /// These are sequential values, not bits, even though the type name ends in FLAGS. BY_LAYER
        /// 3 equals BY_TOPOLOGY|BY_COLOR, so the modes cannot be OR-ed together.
        /// </summary>
        CT_SEW_CREATE_BODIES_BY_TOPOLOGY = 1,
        CT_SEW_CREATE_BODIES_BY_COLOR = 2,
        CT_SEW_CREATE_BODIES_BY_LAYER = 3,
    }

    /// <summary>
    /// the property of  CT_SHELL <c>BODY_SHELL_PROPERTY</c>
    /// </summary>
    internal enum CT_SHELL_PROPERTIES : uint /* CT_UINT */
    {
        /// <summary>
        /// These are single bits, but the enum has no [Flags] attribute. A combination such as
        /// CT_SOLID_SHELL|CT_DISCRETE_SHELL is 5, and ToString prints it as "5" rather than as
        /// names.
        /// </summary>
        CT_SHELL_PROPERTIES_NONE = 0,  /* undefined */
        CT_SOLID_SHELL = 1<<0, /* closed shell */
        CT_SHEET_SHELL = 1<<1, /* surfacique shell */
        CT_DISCRETE_SHELL = 1<<2, /* tesselated */
        CT_WIRE_SHELL = 1<<3, /* wireframe */
        CT_VERTEX_SHELL = 1<<4 /* vertex */
    }

    internal enum CT_TESSELLATION_SENSE
    {
        /// <summary>
        /// default(CT_TESSELLATION_SENSE) is 0, which is FIXED, not AS_IS.
        /// </summary>
        AS_IS = -1,
        FIXED = 0,
        READING_DEPENDENT = 1
    }

    /// <summary>
    /// Enumerator pour les types de donnees
    /// </summary>
    internal enum CT_TESS_DATA_TYPE : uint
    {
        /// <summary>
        /// Values run from 2 to 11, and 1 is not assigned.
        /// </summary>
        CT_TESS_USE_DEFAULT = 0,
        CT_TESS_UBYTE = 2,
        CT_TESS_BYTE = 3,
        CT_TESS_USHORT = 4,
        CT_TESS_SHORT = 5,
        CT_TESS_UINT = 6,
        CT_TESS_INT = 7,
        CT_TESS_ULONG = 8,
        CT_TESS_LONG = 9,
        CT_TESS_FLOAT = 10,
        CT_TESS_DOUBLE = 11,
        /// <summary>
        /// Shares 0 with CT_TESS_USE_DEFAULT, so the two compare equal, and a switch cannot have
        /// case labels for both because duplicate case constants do not compile.
        /// </summary>
        CT_TESS_NONE = 0
    }

    /// <summary>
    /// Enumerator of units
    /// </summary>
    internal enum CT_UNIT
    {
        CT_NO_UNIT = 0x0,
        /// <summary>
        /// Decimal prefixes occupy bits 24–31 as a counter from 0x01 (quetta) to 0x18 (quecto).
        /// They sit above the base-unit field, so OR-ing a prefix onto a base unit never disturbs
        /// it.
        /// </summary>
        CT_QUETTA = 0x1000000,
        CT_RONNA = 0x2000000,
        CT_YOTTA = 0x3000000,
        CT_ZETTA = 0x4000000,
        CT_EXA = 0x5000000,
        CT_PETA = 0x6000000,
        CT_TERA = 0x7000000,
        CT_GIGA = 0x8000000,
        CT_MEGA = 0x9000000,
        CT_KILO = 0xa000000,
        CT_HECTO = 0xb000000,
        CT_DECA = 0xc000000,
        CT_DECI = 0xd000000,
        CT_CENTI = 0xe000000,
        CT_MILLI = 0xf000000,
        CT_MICRO = 0x10000000,
        CT_NANO = 0x11000000,
        CT_PICO = 0x12000000,
        CT_FEMTO = 0x13000000,
        CT_ATTO = 0x14000000,
        CT_ZEPTO = 0x15000000,
        CT_YOCTO = 0x16000000,
        CT_RONTO = 0x17000000,
        CT_QUECTO = 0x18000000,

        /// <summary>
        /// Bit 8 lies between the power byte and the base-unit field. For example,
        /// CT_SECOND|CT_INVERSE gives 0x150100.
        /// </summary>
        CT_INVERSE = 0x100,

        /// <summary>
        /// This value occupies the same low byte as the powers, so OR-ing it with a power such as
        /// CT_UNIT_CUBIC gives 0xff, which matches neither member.
        /// </summary>
        CT_UNIT_NULL = 0xfe,
        /// <summary>
        /// Powers occupy the low byte. CT_METER|CT_UNIT_UNITARY is 0x50001, which is a different
        /// integer from CT_METER 0x50000, although neither carries a higher power.
        /// </summary>
        CT_UNIT_UNITARY = 0x1,
        CT_UNIT_SQUARE = 0x2,
        CT_UNIT_CUBIC = 0x3,
        CT_UNIT_QUARTIC = 0x4,
        CT_UNIT_QUINTIC = 0x5,
        CT_UNIT_SEXTIC = 0x6,

        /**
        * Lenghts 
        */
        CT_ANGSTROM = 0x10000,
        /// <summary>
        /// Base units are counters in bits 16–23, from 0x01 (angstrom) to 0x55 (weber), not
        /// separate bits. OR-ing two of them gives a wrong unit, for example CT_FOOT|CT_INCH =
        /// 0x30000 = CT_INCH.
        /// </summary>
        CT_FOOT = 0x20000,
        CT_INCH = 0x30000,
        CT_LIGHTYEAR = 0x40000,
        CT_METER = 0x50000,
        CT_MIL = 0x60000,
        CT_MILE = 0x70000,
        CT_UNIT_PIXEL = 0x80000,
        CT_UNIT_POINT = 0x90000,
        CT_YARD = 0xa0000,
        /**
        * Masses 
        */
        CT_GRAM = 0xb0000,
        CT_OUNCE = 0xc0000,
        CT_POUND = 0xd0000,
        CT_POUNDMASS = 0xe0000,
        CT_SLUG = 0xf0000,
        CT_TON = 0x100000,
        CT_TONNE = 0x110000,
        /**
        * Times 
        */
        CT_DAY = 0x120000,
        CT_HOUR = 0x130000,
        CT_MINUTE = 0x140000,
        CT_SECOND = 0x150000,
        CT_WEEK = 0x160000,
        /**
        * Temperatures 
        */
        CT_CELSIUS_DEGREE = 0x170000,
        CT_FAHRENHEIT_DEGREE = 0x180000,
        CT_KELVIN = 0x190000,
        CT_RANKINE_DEGREE = 0x1a0000,
        /**
        * Forces 
        */
        CT_DYNE = 0x1b0000,
        CT_KILOGRAM_FORCE = 0x1c0000,
        CT_NEWTON = 0x1d0000,
        CT_OUNCE_FORCE = 0x1e0000,
        CT_POUND_FORCE = 0x1f0000,
        CT_POUNDAL = 0x200000,
        CT_TONFORCE = 0x210000,
        /**
        * Pressures 
        */
        CT_ATMOSPHERE = 0x220000,
        CT_BAR = 0x230000,
        CT_IN_H2O = 0x240000,
        CT_IN_HG  = 0x250000,
        CT_MM_H2O = 0x260000,
        CT_MM_HG = 0x270000,
        CT_PASCAL = 0x280000,
        CT_PSI = 0x290000,
        /**
        * Energies 
        */
        CT_BRITISH_THERMAL_UNIT = 0x2a0000,
        CT_CALORIE = 0x2b0000,
        CT_ERG = 0x2c0000,
        CT_JOULE = 0x2d0000,
        /**
        * Power 
        */
        CT_HORSE_POWER = 0x2e0000,
        CT_WATT = 0x2f0000,
        /**
        * Angle 
        */
        CT_DEGREE = 0x300000,
        CT_GRADIAN = 0x310000,
        CT_PIRADIAN = 0x320000,
        CT_RADIAN = 0x330000,
        CT_TURN = 0x340000,
        /**
        * SI Utils 
        */
        CT_AMPERE = 0x350000,
        CT_BECQUEREL = 0x360000,
        CT_CANDELA = 0x370000,
        CT_CIRCULAR_MIL = 0x380000,
        CT_COMPARATIVE_TOXIC_UNIT_FOR_HUMAN = 0x390000,
        CT_COULOMB = 0x3a0000,
        CT_DECIBEL = 0x3b0000,
        CT_DUTY_CYCLE = 0x3c0000,
        CT_FARAD = 0x3d0000,
        CT_GALLON = 0x3e0000,
        CT_GAUSS = 0x3f0000,
        CT_GRAVITY = 0x400000,
        CT_GRAY = 0x410000,
        CT_HENRY = 0x420000,
        CT_HERTZ = 0x430000,
        CT_KATAL = 0x440000,
        CT_LITRE = 0x450000,
        CT_LUMEN = 0x460000,
        CT_LUX = 0x470000,
        CT_MAXWELL = 0x480000,
        CT_MOLE = 0x490000,
        CT_OERSTED = 0x4a0000,
        CT_OHM = 0x4b0000,
        CT_POISE = 0x4c0000,
        CT_PHON = 0x4d0000,
        CT_SIEMENS = 0x4e0000,
        CT_SIEVERT = 0x4f0000,
        CT_STERADIAN = 0x500000,
        CT_STILB = 0x510000,
        CT_TESLA = 0x520000,
        CT_VOLT = 0x530000,
        CT_VOLTAMPERE = 0x540000,
        CT_WEBER = 0x550000,

        /**
        * Deprecated units
        */
        CT_NM = CT_NANO|CT_METER,
        /// <summary>
        /// CT_MICRO 0x10000000 | CT_METER 0x50000 gives 0x10050000.
        /// </summary>
        CT_UM = CT_MICRO|CT_METER,
        CT_MM = CT_MILLI|CT_METER,
        CT_CM = CT_CENTI|CT_METER,
        CT_DM = CT_DECI|CT_METER,
        CT_M = CT_METER,
        CT_DAM = CT_DECA|CT_METER,
        CT_HM = CT_HECTO|CT_METER,
        CT_KM = CT_KILO|CT_METER,
        CT_IN = CT_INCH,

        /// <summary>
        /// Gives 0x0F050002. (u &gt;&gt; 24) &amp; 0xFF = 0x0F is milli, (u &gt;&gt; 16) &amp; 0xFF
        /// = 0x05 is meter, and u &amp; 0xFF = 2 is square.
        /// </summary>
        CT_MM2 = CT_METER|CT_UNIT_SQUARE|CT_MILLI,
        CT_CM2 = CT_METER|CT_UNIT_SQUARE|CT_CENTI,
        CT_M2 = CT_METER|CT_UNIT_SQUARE,
        CT_IN2 = CT_INCH|CT_UNIT_SQUARE,

        CT_MM3 = CT_METER|CT_UNIT_CUBIC|CT_MILLI,
        CT_CM3 = CT_METER|CT_UNIT_CUBIC|CT_CENTI,
        CT_M3 = CT_METER|CT_UNIT_CUBIC,
        CT_IN3 = CT_INCH|CT_UNIT_CUBIC,

        /// <summary>
        /// Has no prefix, so the top byte is 0 and the value is 0x50004.
        /// </summary>
        CT_M4 = CT_METER|CT_UNIT_QUARTIC,

        CT_NG = CT_NANO|CT_GRAM,
        CT_UG = CT_MICRO|CT_GRAM,
        CT_MG = CT_MILLI|CT_GRAM,
        CT_CG = CT_CENTI|CT_GRAM,
        CT_DG = CT_DECI|CT_GRAM,
        CT_G = CT_GRAM,
        /// <summary>
        /// CT_KILO 0xa000000 | CT_GRAM 0xb0000 gives 0x0A0B0000.
        /// </summary>
        CT_KG = CT_KILO|CT_GRAM,

        CT_DEG = CT_DEGREE,
        CT_GRAD = CT_GRADIAN,
        CT_RAD = CT_RADIAN
    }

    /// <summary>
    /// Each policy is its own power of two, so they combine freely; for example,
    /// GEOMETRY|TESSELLATION is 17. HasFlag(NONE) returns true for every value, so test NONE with
    /// equality instead.
    /// </summary>
    [Flags]
    internal enum CT_VALIDATION_PROPERTY_POLICY
    {
        NONE = 0,
        GEOMETRY = 1,
        ASSEMBLY = 2,
        PMI_TESSELLATED = 4,
        PMI_SEMANTIC = 8,
        TESSELLATION = 16,
        COMPOSITE = 32,
        COPS = 64,
        UDA = 128
    }
}
