/*
 * Builds name and color queries on the attribute calls. Each helper first selects an attribute
 * with kio_object_search_attribute, then reads its fields through kio_current_attrib_* calls, so
 * every read depends on the most recent search.
 */
using GalriVo.RW.CoreTech.Wrapper.Classes;
using GalriVo.RW.CoreTech.Wrapper.Enums;
using GalriVo.RW.CoreTech.Wrapper.Structures;
using System.Runtime.CompilerServices;
using GalriVo.Base.Geometry;

namespace GalriVo.RW.CoreTech.Wrapper
{
    internal static partial class NativeMethods
    {
        public static string AskObjectName (ulong objectId)
        {
            // Returns "" when neither name attribute is found, but null when a search succeeds and
            // reading field 0 fails, because the wrapper resets its out value.
            string objectName = "";
            CT_IO_ERROR err = CT_IO_ERROR.IO_OK;
            err = kio_object_search_attribute(objectId, CT_ATTRIB_TYPE_ENUM.CT_ATTRIB_ORIGINAL_NAME, 0);
            // The original name wins, and the plain name is tried only if that search fails.
            if (err != CT_IO_ERROR.IO_OK) err = kio_object_search_attribute(objectId, CT_ATTRIB_TYPE_ENUM.CT_ATTRIB_NAME, 0);
            if (err == CT_IO_ERROR.IO_OK)
                kio_current_attrib_ask_str_field(0, out objectName);

            return objectName;
        }

        public static CT_IO_ERROR AskColor(ulong inObjectId, ref CT_COLOR_STRUCT color)
        {
            if (kio_object_search_attribute(inObjectId, CT_ATTRIB_TYPE_ENUM.CT_ATTRIB_COLORID, 0) != CT_IO_ERROR.IO_OK)
                return CT_IO_ERROR.IO_ERROR_NO_COLOR;

            int color_id = 0;
            // A color id of 0 counts as no color, the same as a failed read.
            if (kio_current_attrib_ask_int_field(0, ref color_id) != CT_IO_ERROR.IO_OK || color_id == 0)
                return CT_IO_ERROR.IO_ERROR_NO_COLOR;

            return kio_material_ask_indexed_color((uint)color_id, ref color);
        }

        public static CT_IO_ERROR AskColor(ulong inObjectId, out Color outColor)
        {
            outColor = null;

            CT_COLOR_STRUCT color = new CT_COLOR_STRUCT();
            CT_IO_ERROR err = AskColor(inObjectId, ref color);
            if (err == CT_IO_ERROR.IO_OK)
            {
                outColor = new Color(color.R, color.G, color.B);

                // Searched only after the color is fully read, since this search replaces the
                // attribute the field readers act on. Alpha 0.25 gives 1.0 - 0.25 = 0.75 for
                // DoubleToByte.
                if (kio_object_search_attribute(inObjectId, CT_ATTRIB_TYPE_ENUM.CT_ATTRIB_TRANSPARENCY, 0) == CT_IO_ERROR.IO_OK)
                {
                    double alpha = 0.0;
                    if (kio_current_attrib_ask_dbl_field(0, ref alpha) == CT_IO_ERROR.IO_OK)
                        outColor.A = Color.DoubleToByte(1.0f - alpha);
                }

                return CT_IO_ERROR.IO_OK;
            }

            // Every failure from the ref overload, including a failed indexed-color lookup, ends
            // up as IO_ERROR_NO_COLOR.
            return CT_IO_ERROR.IO_ERROR_NO_COLOR;
        }
    }
}
