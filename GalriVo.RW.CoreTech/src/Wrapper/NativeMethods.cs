/*
 * Declares the managed entry points into the native kernel_io library and adds thin managed
 * helpers on top of them. Each extern method maps one native export: object handles travel as
 * ulong values, results come back through ref, out, [Out] array or caller-supplied CT_STR and
 * CT_LIST_IO arguments, and most calls return a CT_IO_ERROR status. Overloads taking out string
 * wrap the CT_STR exports and convert text only when the status allows it. The
 * kio_current_attrib_* readers take no object handle, and the code in this class reads them right
 * after kio_object_search_attribute. The class also keeps a mutable application name string and
 * expands NURBS knot data into BSpline objects.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Runtime.Versioning;
using GalriVo.Base.Geometry;
using GalriVo.RW.CoreTech.Wrapper.Classes;
using GalriVo.RW.CoreTech.Wrapper.Enums;
using GalriVo.RW.CoreTech.Wrapper.Structures;
using System;
using GalriVo.Geometry.Curves;
using System.Collections.Generic;

namespace GalriVo.RW.CoreTech.Wrapper
{
    [SuppressUnmanagedCodeSecurity]
    internal static partial class NativeMethods
    {
        #region kernel io dll name
        /// <summary>
        /// Every DllImport in this class names this library. The runtime resolves it lazily when a
        /// method is first called, probing platform-specific file names such as one with a .dll or
        /// .so extension. A missing library therefore shows up as DllNotFoundException at that
        /// first call, not at startup.
        /// </summary>
        const string kernel_io_dll_name = "kernel_io";
        #endregion kernel io dll name

        #region DLL COMMON PART

        #region kernel io functions
        /// <summary>
        /// The trailing kernel_flags default is a C# optional value, compiled into each call site
        /// that omits it, so a five-argument call sends CT_KERNEL_FLAGS_USE_DEFAULT. Text goes
        /// across as CT_STR objects, never as a managed string.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_initialize_kernel(CT_STR appli_name, double unit, double tolerance, CT_STR app_path, CT_STR work_path, CT_KERNEL_FLAGS kernel_flags = CT_KERNEL_FLAGS.CT_KERNEL_FLAGS_USE_DEFAULT);
        /// <summary>
        /// No signature in this class carries a kernel handle, so initialization, loading and
        /// shutdown all act on state held inside the native library rather than in any managed
        /// object.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_shutdown_kernel();
        /// <summary>
        /// The loaded root comes back in compo_result as a ulong handle of the same kind the
        /// component, occurrence and body calls below accept. Because it is ref, the caller's
        /// starting value is passed in as well.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_load_file(CT_STR filename, ref ulong compo_result, CT_LOAD_FLAGS load_flags, int lod, CT_STR option);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_unload_model();
        /// <summary>
        /// Reads the handle that kio_set_main_object takes, writing it into the caller's variable
        /// through ref.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_ask_main_object(ref ulong main_object);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_ask_model_size(ref double model_size);
        /// <summary>
        /// Omitting type counts with CT_OBJECT_ALL_TYPE, the same value that kio_object_isa_subtype
        /// treats as matching every type.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_ask_nb_objects_type(ref int count, CT_OBJECT_TYPE type = CT_OBJECT_TYPE.CT_OBJECT_ALL_TYPE);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_search_object_from_type_and_name(CT_OBJECT_TYPE type, CT_STR name, ref ulong result);
        /// <summary>
        /// Returns void, so no status exists. The out-string overload further down converts
        /// whatever the CT_STR holds after the call.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_ask_version(CT_STR version);
        /// <summary>
        /// kio_ask_unit and kio_ask_tolerance read the values that kio_change_unit and
        /// kio_change_tolerance write, each through a ref double.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_ask_unit(ref double unit);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_ask_tolerance(ref double tolerance);
        /// <summary>
        /// Takes the same ten values, in the same order, that kio_change_tesselation_parameters
        /// accepts, each by ref so the current settings land in the caller's variables. The ref
        /// bool goes across as a pointer to a 4-byte BOOL.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_ask_tesselation_parameters(ref double max_face_sag, ref double max_face_length,
                                                          ref double max_face_angle, ref double max_curve_sag,
                                                          ref double max_curve_length, ref double max_curve_angle,
                                                          ref bool high_quality, ref CT_TESS_DATA_TYPE vertex_type,
                                                          ref CT_TESS_DATA_TYPE normal_type, ref CT_TESS_DATA_TYPE texture_type);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_set_main_object(ulong main_object);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_change_unit(double unit);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_change_tolerance(double tolerance);
        /// <summary>
        /// Only the last four arguments have defaults. A caller that omits them sends high_quality
        /// false and CT_TESS_USE_DEFAULT for the vertex, normal and texture data types.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_change_tesselation_parameters(double max_face_sag, double max_face_length,
                                                          double max_face_angle, double max_curve_sag,
                                                          double max_curve_length, double max_curve_angle,
                                                          bool high_quality = false,
                                                          CT_TESS_DATA_TYPE vertex_type = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT,
                                                          CT_TESS_DATA_TYPE normal_type = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT,
                                                          CT_TESS_DATA_TYPE texture_type = CT_TESS_DATA_TYPE.CT_TESS_USE_DEFAULT);
        /// <summary>
        /// The delegate is marshaled to a native function pointer for this call only. The marshaler
        /// does not keep the delegate alive afterwards, so the caller must hold a reference to it
        /// for as long as the native side may invoke it; otherwise the garbage collector can
        /// collect it and a later callback fails.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_change_progressbar_callback([MarshalAs(UnmanagedType.FunctionPtr)] ProgessCallback callback);
        /// <summary>
        /// Calling with no argument passes true. A bool parameter without MarshalAs goes across as
        /// a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_disable_multi_threading(bool disable = true);
        /// <summary>
        /// The file queries from here through kio_ask_file_id_ith_name take a file name directly.
        /// They return their answer in a CT_STR argument or as a plain return value, with no
        /// CT_IO_ERROR status.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_ask_file_type(CT_STR filename, CT_STR filetype);
        [DllImport(kernel_io_dll_name)]
        internal static extern double kio_ask_file_unit(CT_STR filename);
        [DllImport(kernel_io_dll_name)]
        internal static extern double kio_ask_file_tolerance(CT_STR filename);
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_ask_file_uuid(CT_STR filename, CT_STR uuid);
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_ask_file_emettor(CT_STR filename, CT_STR emettor);
        [DllImport(kernel_io_dll_name)]
        internal static extern int kio_ask_file_active_config(CT_STR filename);
        [DllImport(kernel_io_dll_name)]
        internal static extern int kio_ask_file_nb_of_ids(CT_STR filename);
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_ask_file_id_ith_name(CT_STR filename, int id, CT_STR ith_name);
        #endregion kernel io functions

        #region object functions
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_delete_all_invisible_objects(ulong compo);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_delete_all_visible_objects(ulong compo);
        /// <summary>
        /// The bool result is marshaled from a 4-byte BOOL and comes without any status.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern bool kio_object_is_visible(ulong obj);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_object_ask_nb_attributes(ulong obj, CT_ATTRIB_TYPE_ENUM type, ref Int32 nb_attributes);
        /// <summary>
        /// Returns only a status; nothing about the found attribute comes back here. The
        /// kio_current_attrib_* calls below then read its fields, as AskObjectName and AskColor do.
        /// Omitting the last two arguments searches CT_ATTRIB_ALL at index 0.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_object_search_attribute(ulong obj, CT_ATTRIB_TYPE_ENUM type = CT_ATTRIB_TYPE_ENUM.CT_ATTRIB_ALL, int ith = 0);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_object_ask_type(ulong obj, ref CT_OBJECT_TYPE type);
        /// <summary>
        /// Performs the type test natively on an object handle. kio_object_isa_subtype below
        /// compares two type values in managed code without any handle.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern bool kio_object_isa(ulong obj, CT_OBJECT_TYPE type);
        #endregion object functions

        #region point functions
        /// <summary>
        /// Point and datum point share one shape: a handle in, and a CT_COORDINATE written through
        /// ref.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_point_ask_parameters(ulong point, ref CT_COORDINATE xyz);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_datum_point_ask_parameters(ulong point, ref CT_COORDINATE xyz);

        #endregion point functions
        #region string functions
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_string_free(IntPtr to_delete);
        /// <summary>
        /// Takes the pointer by ref, so the native side receives the address of the caller's
        /// variable and can overwrite the pointer stored there.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern void kio_string_conv_delete(ref IntPtr to_delete);
        /// <summary>
        /// The managed string is marshaled as a null-terminated UTF-16 buffer that lives only for
        /// the duration of the call. The returned IntPtr is native memory that the marshaler does
        /// not touch.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern IntPtr kio_string_conv_new([MarshalAs(UnmanagedType.LPWStr)]string inString);
        /// <summary>
        /// With CharSet.Unicode and a string return type, the marshaler copies the returned UTF-16
        /// text into a managed string. It then frees the native pointer with CoTaskMemFree, so the
        /// returned memory has to come from that allocator.
        /// </summary>
        [DllImport(kernel_io_dll_name, CharSet = CharSet.Unicode)]
        internal static extern string kio_string_to_utf16(CT_STR inString);
        /// <summary>
        /// Returns a raw IntPtr, which the marshaler neither copies nor frees.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern IntPtr kio_string_utf16_to_utf8([MarshalAs(UnmanagedType.LPWStr)]string inString);
        #endregion string functions
        #endregion DLL COMMON PART

        #region DLL EXPORT PART
        #region kernel io functions
        /// <summary>
        /// Returns a plain int with no status, unlike its neighbour kio_solid_ask_ith_node, which
        /// takes an int index and writes the node handle through ref.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern int kio_solid_ask_node_count(ulong solid);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_solid_ask_ith_node(ulong solid, int ith_node, ref ulong ct_ith_node);
        /// <summary>
        /// skip_references_nodes is true when omitted. Like every CT_LIST_IO parameter here, the
        /// list is passed without ref, so results can reach the caller only through the object the
        /// caller supplies.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_hbranch_ask_nodes(ulong hbranch, CT_LIST_IO nodes_list, bool skip_references_nodes = true);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_current_attrib_ask_properties(ref CT_ATTRIBUTE_PROPERTIES properties);
        /// <summary>
        /// ith is a UInt16 field index into the attribute selected by the last search.
        /// AskObjectName and AskColor read field 0.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_current_attrib_ask_int_field(UInt16 ith, ref int value);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_current_attrib_ask_dbl_field(UInt16 ith, ref double value);
        /// <summary>
        /// Raw CT_STR form. The out-string overload below wraps it and picks the string out only on
        /// IO_OK.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_current_attrib_ask_str_field(UInt16 ith, CT_STR value);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_current_attrib_clear();
        /// <summary>
        /// Check shaping error of an assembly.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_check(ulong ct_object, ref int body_count, ref int perfect_body_count, ref int closed_body_count, ref int face_count, ref int free_edge_count, ref int imprecision_count, ref double max_imprecision, bool only_visible = true);
        /// <summary>
        /// Check shaping error of an assembly.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_advance_check(ulong ct_component, CT_LIST_IO curve_list, CT_LIST_IO surface_list, CT_LIST_IO face_list, CT_LIST_IO coedge_list);
        /// <summary>
        /// Get and set both take the configuration by ref. A caller can read the current settings
        /// into a struct, change fields, and pass the same struct back; reset takes no argument.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_advance_check_get_configuration(ref CT_ADVANCEDCHECKER_CONFIGURATION config);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_advance_check_set_configuration(ref CT_ADVANCEDCHECKER_CONFIGURATION config);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_advance_check_reset_configuration();
        /// <summary>
        /// Heal shaping error of an assembly.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_heal(ulong ct_component = 0, int deformation = 0, bool only_visible = true, bool merge_before_healing = false, bool remove_tiny_objects = true);
        /// <summary>
        /// Heal the facet of an assembly.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_heal_facets(ulong ct_component = 0);
        /// <summary>
        /// Advance heal. Processes only one component.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_advance_heal(ulong ct_component);
        /// <summary>
        /// Merge bodies in the same assembly to remove imprecisions/small edges.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sew(ulong ct_object = 0, double tolerance_factor = 100, CT_SEW_FLAGS merge_flags = CT_SEW_FLAGS.CT_SEW_KEEP_ORIGINAL_BODIES, bool only_visible = true);
        /// <summary>
        /// Simplify the body by removing useless FaceEdges in flat zone.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_simplify_assembly(ulong compo, bool fill_holes = false, double voxel_size = 1, double minimum_volume = 0);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_simplify_geometry(ulong compo, double minimum_volume = 0);
        /// <summary>
        /// The sag and percentage variants share manage_color and manage_normal, both true when
        /// omitted.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_simplify_mesh_by_sag(ulong compo, double sag_in_meter, bool manage_color = true, bool manage_normal = true);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_simplify_mesh_by_percentage(ulong compo, double percent_mesh_reduction, bool manage_color = true, bool manage_normal = true);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_simplify_mesh_by_marching_cube(ulong compo);
        /// <summary>
        /// options is passed by ref, and compo is 0 when omitted.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_convert(ref CT_CONVERT_OPTIONS options, ulong compo = 0);
        /// <summary>
        /// Same get and set-by-ref pairing as the advanced checker configuration.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_convert_get_configuration(ref CT_CONVERT_CONFIGURATION config);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_convert_set_configuration(ref CT_CONVERT_CONFIGURATION config);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_convert_transform_assembly(ulong ct_compo = 0);
        /// <summary>
        /// Find the description of an attribute.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_attrib_ask_definition(CT_ATTRIB_TYPE_ENUM type, CT_STR type_name, ref CT_ATTRIB_PROPERTIES_ENUM properties, ref UInt16 nb_fields);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_attrib_ask_field_definition(CT_ATTRIB_TYPE_ENUM type, int ith, ref CT_ATTRIB_FIELD_TYPE field_type, CT_STR field_name);
        /// <summary>
        /// Looks a color up by a UInt32 id. AskColor reaches it with the CT_ATTRIB_COLORID value
        /// read from an object's attribute.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_material_ask_indexed_color(UInt32 colorId, ref CT_COLOR_STRUCT color);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_ask_sub_occurrences(ulong occurrence, CT_LIST_IO occurrences);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_ask_component(ulong occurrence, ref ulong compo);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_ask_instance(ulong occurrence, ref ulong instance);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_is_visible(ulong occurrence, ref bool is_visible);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_is_active(ulong occurrence, ref bool is_active);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_ask_color_id(ulong occurrence, ref UInt32 color);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_ask_transparency(ulong occurrence, ref double alpha);
        /// <summary>
        /// The caller allocates the array, and only a pointer to its elements crosses the boundary.
        /// Its length must therefore cover everything the native side writes, and [Out] makes the
        /// data visible in the caller's array after the call.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_ask_position(ulong occurrence, [Out] double[] matrix);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_ask_modifiers(ulong occurrence, ref CT_MODIFIERS modifiers);
        /// <summary>
        /// Takes the same CT_MODIFIERS struct type that kio_occurrence_ask_modifiers fills, here by
        /// ref, together with a caller-supplied body list.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_occurrence_replace_bodies(ref CT_MODIFIERS modifiers, CT_LIST_IO bodies);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_component_ask_root_occurrence(ulong compo, ref ulong occurrence);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_component_ask_objects(ulong compo, CT_LIST_IO objects);
        /// <summary>
        /// percent_error and density_kgm3 are both 0 when omitted. Results come back in the ref
        /// CT_MASS_PROPERTIES_RESULTS.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_component_compute_mass_properties(ulong compo, ref CT_MASS_PROPERTIES_RESULTS ct_results, double percent_error = 0, double density_kgm3 = 0);
        /// <summary>
        /// component_id is an out parameter, so callers need not initialize it as they must for the
        /// ref outputs elsewhere. The out-string overload below wraps this call.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_component_ask_definition(ulong compo, CT_STR filename, CT_STR filetype, out ulong component_id);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_assembly_ask_instances(ulong assembly, CT_LIST_IO instances);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_instance_ask_instancied_compo(ulong instance, ref ulong child);
        /// <summary>
        /// Same caller-allocated [Out] array rule as kio_occurrence_ask_position, with transfo_type
        /// choosing which CT_MATRIX_TYPE is written.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_instance_ask_matrix(ulong instance, [Out] double[] matrix, CT_MATRIX_TYPE transfo_type);
        /// <summary>
        /// Writes nine separate doubles through ref in the order rx, ry, rz, tx, ty, tz, hx, hy,
        /// h_z.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_instance_ask_transformation(ulong instance, ref double rx, ref double ry, ref double rz, ref double tx, ref double ty, ref double tz, ref double hx, ref double hy, ref double h_z);
        /// <summary>
        /// Fills four caller-supplied lists in one call, one per object kind.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_part_ask_objects(ulong part, CT_LIST_IO bodies, CT_LIST_IO curves, CT_LIST_IO points, CT_LIST_IO coordsystems);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_curve_ask_parameters(ulong curve, ref CT_CURVE parameters);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_curve_ask_tessellation(ulong curve, ref CT_ARRAY_CT_COORDINATE tess);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_curve_evaluate(ulong curve, double t, ref CT_COORDINATE pt);
        /// <summary>
        /// Evaluates at the same parameter t as kio_curve_evaluate and additionally writes three
        /// CT_VECTOR values through ref.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_curve_evaluate_full(ulong curve, double t, ref CT_COORDINATE pt, ref CT_VECTOR dpdt, ref CT_VECTOR n, ref CT_VECTOR d2pdt);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_curve_compute_length(ulong curve, ref double length);
        /// <summary>
        /// Tessellates only the parameter range from start_t to end_t, while
        /// kio_curve_ask_tessellation takes no range.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_curve_compute_tessellation(ulong curve, double start_t, double end_t, ref CT_ARRAY_CT_COORDINATE tess);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_line_ask_parameters(ulong line, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double start_t, ref double end_t);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_circle_ask_parameters(ulong circle, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double radius, ref CT_VECTOR reference, ref double start_alpha, ref double end_alpha);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_cnurbs_ask_parameters(ulong nurbs_id, ref CT_NURBS ct_nurbs);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_ellipse_ask_parameters(ulong ellipse, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double radius_1, ref double radius_2, ref CT_VECTOR reference, ref double start_alpha, ref double end_alpha);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_hyperbola_ask_parameters(ulong hyperbola, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double half_axis_1, ref double half_axis_2, ref CT_VECTOR reference, ref double start_alpha, ref double end_alpha);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_parabola_ask_parameters(ulong parabola, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double focal, ref CT_VECTOR reference, ref double start_alpha, ref double end_alpha);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_polyline_ask_parameters(ulong polyline, ref CT_POLYLINE_PARAM parameters);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sp_line_ask_parameters(ulong sp, ref CT_SP_LINE line);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sp_circle_ask_parameters(ulong sp, ref CT_SP_CIRCLE circle);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sp_nurbs_ask_parameters(ulong sp, ref CT_SP_NURBS nurbs);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sp_ellipse_ask_parameters(ulong sp, ref CT_SP_ELLIPSE ellipse);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sp_parabola_ask_parameters(ulong sp, ref CT_SP_PARABOLA parabola);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sp_hyperbola_ask_parameters(ulong sp, ref CT_SP_HYPERBOLA hyperbola);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_surface_ask_parameters(ulong surface, ref CT_SURFACE parameters);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_cone_ask_parameters(ulong cone, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double radius, ref double half_angle, ref CT_VECTOR reference);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_cylinder_ask_parameters(ulong cylinder, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double radius, ref CT_VECTOR reference);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_plane_ask_parameters(ulong plane, ref CT_COORDINATE origin, ref CT_VECTOR normal, ref CT_VECTOR reference_u);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_sphere_ask_parameters(ulong sphere, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double radius, ref CT_VECTOR reference);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_revolution_ask_parameters(ulong revol, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref ulong generatrix);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_torus_ask_parameters(ulong torus, ref CT_COORDINATE origin, ref CT_VECTOR direction, ref double radius1, ref double radius2, ref CT_VECTOR reference);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_swept_ask_parameters(ulong swept, ref ulong section, ref CT_VECTOR direction);
        /// <summary>
        /// The export name is spelled kio_offest. It writes the base surface handle and the offset
        /// value through ref.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_offest_ask_parameters(ulong offset, ref ulong base_surface, ref double offset_value);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_nurbs_ask_params(ulong nurbs, ref CT_SNURBS param);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_body_ask_orientation(ulong body, ref CT_ORIENTATION orientation);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_body_ask_properties(ulong body, ref CT_BODY_PROP properties);
        /// <summary>
        /// Topology queries walk down from body to lump, shell and face, and from face to loop and
        /// coedge. Each level returns its children in a caller-supplied CT_LIST_IO.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_body_ask_lumps(ulong body, CT_LIST_IO lumps);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_body_ask_shells(ulong body, CT_LIST_IO shells);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_body_ask_faces(ulong body, CT_LIST_IO face_list);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_lump_ask_shells(ulong body, CT_LIST_IO shells);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_shell_ask_faces(ulong shell, CT_LIST_IO face_list);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_shell_ask_wires(ulong shell, CT_LIST_IO wire_list);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_shell_ask_vertices(ulong shell, CT_LIST_IO vertex_list);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_shell_ask_properties(ulong shell, ref CT_SHELL_PROPERTIES properties);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_face_ask_properties(ulong face, ref CT_FACE_PROP properties);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_face_uv_minmax(ulong face, ref double umin, ref double umax, ref double vmin, ref double vmax);
        /// <summary>
        /// Returns the surface handle and its orientation together, both through ref.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_face_ask_surface(ulong face, ref ulong surface, ref CT_ORIENTATION orientation);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_face_ask_loops(ulong face, CT_LIST_IO loops);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_face_ask_branch(ulong face, ref ulong branch);
        /// <summary>
        /// Fills three typed array structures by ref, one each for vertices, normals and indices.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_face_ask_tessellation(ulong face, ref CT_ARRAY_CT_COORDINATE vertices, ref CT_ARRAY_CT_VECTOR normals, ref CT_ARRAY_UINT indices);
        /// <summary>
        /// Returns counts and element-type tags together with raw IntPtr arrays, and no managed
        /// copy is made. Reading the data means using each count together with its type tag to
        /// decide how many elements of which width to read from the pointer.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_face_ask_tessellation_as_ptr(ulong face, ref ulong vertices_count, ref ulong normals_count, ref ulong indices_count, ref CT_TESS_DATA_TYPE vertex_type, ref CT_TESS_DATA_TYPE normal_type, ref CT_TESS_DATA_TYPE index_type, ref IntPtr vertices_array, ref IntPtr normals_array, ref IntPtr indices_array, ref IntPtr textures_array);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_loop_ask_properties(ulong loop, ref CT_LOOP_PROP properties);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_loop_ask_coedges(ulong loop, CT_LIST_IO coedges);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_properties(ulong coedge, ref CT_COEDGE_PROP properties);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_orientation(ulong coedge, ref CT_ORIENTATION orientation);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_edge(ulong coedge, ref ulong edge);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_edge_curve(ulong coedge, ref ulong edge);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_curve2d(ulong coedge, ref ulong edge);
        /// <summary>
        /// Both vertex handles come back from one call. kio_coedge_ask_vertices_precision gives the
        /// matching start and end values.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_vertices(ulong coedge, ref ulong start_vertex, ref ulong end_vertex);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_vertices_precision(ulong coedge, ref double start_precision, ref double end_precision);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_connected_coedge(ulong coedge, ref ulong connected_coedge);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_connected_face(ulong coedge, ref ulong connected_face);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_imprecision(ulong coedge, ref double imprecision);
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_coedge_ask_tessellation(ulong coedge, ref CT_ARRAY_CT_COORDINATE vertices);
        /// <summary>
        /// A geometry set's children come back in one caller-supplied list.
        /// </summary>
        [DllImport(kernel_io_dll_name)]
        internal static extern CT_IO_ERROR kio_geomset_ask_objects(ulong geomset, CT_LIST_IO children);
        #endregion kernel io functions
        #endregion DLL EXPORT PART
    }
    #region kernel io functions
    internal static partial class NativeMethods
    {
        #region additional method
        /// <summary>
        /// Overload chosen by the out keyword at the call site. The inner call passes a CT_STR, so
        /// it binds to the extern version and does not recurse.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static CT_IO_ERROR kio_current_attrib_ask_str_field(UInt16 ith, out string value)
        {
            // Assigning null first satisfies the out rule on every path, and value stays null
            // whenever the native call fails.
            value = null;
            // A fresh CT_STR per call gives the native side an object of its own, and its text is
            // read after the call.
            CT_STR tmp = new CT_STR();
            CT_IO_ERROR err = NativeMethods.kio_current_attrib_ask_str_field(ith, tmp);
            // On any status other than IO_OK the CT_STR is never read, so the caller sees the
            // error code and a null string.
            if (err != CT_IO_ERROR.IO_OK)
                return err;
            value = tmp.ToString();
            return err;
        }
        /// <summary>
        /// Find the description of an attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static CT_IO_ERROR kio_attrib_ask_definition(CT_ATTRIB_TYPE_ENUM type, out string type_name, ref CT_ATTRIB_PROPERTIES_ENUM properties, ref UInt16 nb_fields)
        {
            // Same pattern as the string-field wrapper: type_name stays null unless the status is
            // IO_OK, while properties and nb_fields are ref and pass through untouched by this
            // wrapper.
            type_name = null;
            CT_STR tmp = new CT_STR();
            CT_IO_ERROR err = NativeMethods.kio_attrib_ask_definition(type, tmp, ref properties, ref nb_fields);
            if (err != CT_IO_ERROR.IO_OK)
                return err;
            type_name = tmp.ToString();
            return err;
        }
        /// <summary>
        /// Finds the name and type of a field of a specific attribute (for instance post_it)
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static CT_IO_ERROR kio_attrib_ask_field_definition(CT_ATTRIB_TYPE_ENUM type, int ith, ref CT_ATTRIB_FIELD_TYPE field_type, out string field_name)
        {
            // field_type is passed through by ref whatever the status, and only field_name depends
            // on success.
            field_name = null;
            CT_STR tmp = new CT_STR();
            CT_IO_ERROR err = NativeMethods.kio_attrib_ask_field_definition(type, ith, ref field_type, tmp);
            if (err != CT_IO_ERROR.IO_OK)
                return err;
            field_name = tmp.ToString();
            return err;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static CT_IO_ERROR kio_component_ask_definition(ulong compo, out string filename, out string filetype, out ulong component_id)
        {
            // Both CT_STR objects are created before the call so the native side gets two separate
            // objects.
            CT_STR tmp_filename = new CT_STR(); CT_STR tmp_filetype = new CT_STR();
            // component_id goes straight through as out, so it holds whatever the native call
            // wrote even when both strings come back null.
            CT_IO_ERROR err = NativeMethods.kio_component_ask_definition(compo, tmp_filename, tmp_filetype, out component_id);
            // Both names are converted only on IO_OK; any other status leaves both null.
            if (err == CT_IO_ERROR.IO_OK)
            {
                filename = tmp_filename.ToString();
                filetype = tmp_filetype.ToString();
            }
            else
            {
                filename = null;
                filetype = null;
            }
            return err;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void kio_ask_version(out string version)
        {
            // The native call returns nothing, so ToString runs unconditionally. The caller always
            // gets the converted CT_STR text, whatever the call left in it.
            CT_STR tmp_version = new CT_STR();
            NativeMethods.kio_ask_version(tmp_version);
            version = tmp_version.ToString();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void kio_ask_file_type(CT_STR filename, out string filetype)
        {
            // Like the other file queries below, this passes the caller's CT_STR file name
            // unchanged and converts only the output. Without a status, an empty or unconverted
            // result cannot be told apart from a failure.
            CT_STR str_filetype = new CT_STR();
            NativeMethods.kio_ask_file_type(filename, str_filetype);
            filetype = str_filetype.ToString();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void kio_ask_file_uuid(CT_STR filename, out string uuid)
        {
            CT_STR temUuid = new CT_STR();
            NativeMethods.kio_ask_file_uuid(filename, temUuid);
            uuid = temUuid.ToString();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void kio_ask_file_emettor(CT_STR filename, out string emettor)
        {
            CT_STR tempEmettor = new CT_STR();
            NativeMethods.kio_ask_file_emettor(filename, tempEmettor);
            emettor = tempEmettor.ToString();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void kio_ask_file_id_ith_name(CT_STR filename, int id, out string ith_name)
        {
            // id is handed straight to the native call with no range check here.
            CT_STR ith_name_str = new CT_STR();
            NativeMethods.kio_ask_file_id_ith_name(filename, id, ith_name_str);
            ith_name = ith_name_str.ToString();
        }
        /// <summary>
        /// returns true if <paramref name="to_test"/> is a subtype of <paramref name="base_type"/> or if they are equals.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool kio_object_isa_subtype(CT_OBJECT_TYPE to_test, CT_OBJECT_TYPE base_type)
        {
            // CT_OBJECT_ALL_TYPE short-circuits to true. Otherwise every bit set in base_type must
            // also be set in to_test; with flag values 0x13 for to_test and 0x10 for base_type,
            // 0x13 & 0x10 gives 0x10 and the result is true, while 0x03 & 0x10 gives 0 and the
            // result is false.
            return base_type == CT_OBJECT_TYPE.CT_OBJECT_ALL_TYPE || (to_test & base_type) == base_type;
        }
        #endregion additional method
    }
    #endregion kernel io functions

    internal static partial class NativeMethods
    {
        /// <summary>
        /// Mutable static state shared by every caller in the process. SetWin64 and SetLinux64Arm
        /// overwrite it and Get_kernel_io_appli_name reads whatever was written last, with no
        /// locking, so the setter has to run before the value is read.
        /// </summary>
        private static string kernel_io_appli_name = "ctkernelio";
        #region Appli_name_entry
        /// <summary>
        /// Returned unchanged by Get_kernel_io_appli_name_kod.
        /// </summary>
        private static string kernel_io_appli_name_kod = "LICENSE_CODE_PLACEHOLDER";

        /// <summary>
        /// Signature of the callback given to kio_change_progressbar_callback; the progress value
        /// arrives as a 4-byte int.
        /// </summary>
        public delegate void ProgessCallback([MarshalAs(UnmanagedType.I4)] int inProgress);

        internal static string Get_kernel_io_appli_name()
        {
            return kernel_io_appli_name;
        }

        internal static string Get_kernel_io_appli_name_kod()
        {
            return kernel_io_appli_name_kod;
        }
        /// <summary>
        /// Writes the same value the field starts with, so calling it after SetLinux64Arm restores
        /// the initial name.
        /// </summary>
        internal static void SetWin64()
        {
            kernel_io_appli_name = "ctkernelio";
        }
        /// <summary>
        /// The replacement holds until SetWin64 is called again.
        /// </summary>
        internal static void SetLinux64Arm()
        {
            kernel_io_appli_name = "DEMO%....................";
        }
        #endregion

        /// <summary>
        /// Common function for all methods that need direct converter from nurbs to GalriVo BSpline,
        /// because when we use GalriVo.Geometry.Curves.BSpline(bool isclosed, int order, IList<double> knots) constructer,
        /// it can not make exact coefficients that ConverterToXXX function(EdgeCurveNurbs etc.) made.
        /// </summary>
        internal static BSpline CreateBSpline(Span<double> knot_val, Span<int> knot_mul, int order, bool is_close)
        {
            // realKnots becomes the flat knot vector, with each value repeated by its
            // multiplicity. For knot_val [0, 1, 2] and knot_mul [3, 1, 3] it becomes [0, 0, 0, 1,
            // 2, 2, 2], seven entries.
            List<double> realKnots;
            // An empty knot_mul means knot_val is already flat and is copied unchanged. Otherwise
            // knot_mul needs at least one entry per knot_val entry, or knot_mul[i] throws
            // IndexOutOfRangeException.
            if (knot_mul.Length > 0)
            {
                int total_count = 0;
                // The sum over all of knot_mul is used only as the list capacity, so Add does not
                // reallocate; [3, 1, 3] gives 7. A negative sum makes the List constructor throw
                // ArgumentOutOfRangeException.
                foreach (var mul in knot_mul) total_count += mul;

                realKnots = new List<double>(total_count);
                for (int i = 0; i < knot_val.Length; i++)
                {
                    double val = knot_val[i];
                    int count = knot_mul[i];
                    // A multiplicity of zero or less adds nothing for that knot value.
                    for (int j = 0; j < count; j++)
                    {
                        realKnots.Add(val);
                    }
                }
            }
            else
            {
                realKnots = new List<double>(knot_val.Length);
                foreach (var knot in knot_val) realKnots.Add(knot);
            }
            // is_close and order pass straight to the BSpline constructor along with the expanded
            // list.
            return new BSpline(is_close, order, realKnots);
        }
    }
}
