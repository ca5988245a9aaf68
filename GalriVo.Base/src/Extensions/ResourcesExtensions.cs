using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Properties;
using GalriVo.Base.Storages;
using GalriVo.Core.Attributes;
using System;
using System.IO;
using System.Reflection;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Used to manage resources extensions
    /// </summary>
    public static class ResourcesExtensions
    {
        #region Constants

        /// <summary>
        /// Each list holds lower-case extensions with the leading dot, the same form the switch
        /// cases below compare against, so input must be lower-cased before lookup.
        /// </summary>
        public static readonly string[] GalriVoTouchFiles = {
            ".rctasm",
            ".rctscn",
            ".rctpkg"
        };

        public static readonly string[] GalriVoTouchMaterialFiles = {
            ".rctmat"
        };

        public static readonly string[] NotCadFiles = {
            ".pdf",
            ".lic",
            ".sbsar"
        };

        /// <summary>
        /// Only these four image types are listed; gif and tif are recognised elsewhere but are not
        /// in this list.
        /// </summary>
        public static readonly string[] ImageFilesToTexture = {
            ".png",
            ".jpg",
            ".jpeg",
            ".bmp"
        };

        public static readonly string[] VideoFilesToTexture = {
            ".mp4"
        };

        /// <summary>
        /// Currently equals ImageFilesToTexture plus VideoFilesToTexture. The entries are separate
        /// copies, so an extension added to either of those is not picked up here automatically.
        /// </summary>
        public static readonly string[] ImageAndVideoFilesToTexture = {
            ".png",
            ".jpg",
            ".jpeg",
            ".bmp",
            ".mp4"
        };

        public static readonly string[] AudioFiles = {
            ".mp3",
            ".wav"
        };

        #endregion

        #region File Descriptions

        /// <summary>
        /// Retrieve the resource associated to the storage file
        /// </summary>
        /// <param name="inStorageFile">The storage file</param>
        /// <returns>The resource name</returns>
        public static string GetResourceName(this IStorageFile inStorageFile)
        {
            // ext
            string ext;
            // On success ext starts with a dot, so the concatenation builds a dotted resource
            // path: ".pdf" with theme colour string C gives
            // "GalriVo.Base.Images.file.explorer.file.pdf.C.png".
            if (inStorageFile.TryGetResourceExt(out ext)) {
                return "GalriVo.Base.Images.file.explorer.file" + ext + "." +
                    ApplicationContext.Current.GetApplicationThemeIconColorString() + ".png";

            } else {
                // A missing file, an empty extension or an unlisted extension falls back to the
                // generic file icon for the same theme colour.
                return "GalriVo.Base.Images.file.explorer.file." +
                    ApplicationContext.Current.GetApplicationThemeIconColorString() + ".png";
            }
        }

        /// <summary>
        /// Calculate the resource name associated to a file extension
        /// </summary>
        /// <param name="inStorageFile">The storage file</param>
        /// <param name="outExt">The resource path</param>
        /// <returns>True if success, False otherwise</returns>
        public static bool TryGetResourceExt(this IStorageFile inStorageFile, out string outExt)
        {
            // default
            outExt = null;

            // empty file storage?
            if (inStorageFile == null) {
                // outExt stays null whenever false is returned.
                return false;
            }

            // empty ext?
            if (String.IsNullOrEmpty(inStorageFile.Ext)) {
                return false;
            }

            // retrieve the image depending on the ext
            switch (inStorageFile.Ext.ToLowerInvariant()) {

                // 3DXML
                case ".3dxml":
                    // The returned suffix names an embedded image, not the file type. It may
                    // differ from the input, as ".asc" gives ".asc1", and it must match the
                    // resource name exactly. Ext is lower-cased with the invariant culture, so
                    // ".PDF" and ".pdf" take the same case.
                    outExt = ".3dxml";
                    return true;

                // laser scanning
                case ".asc":
                    outExt = ".asc1";
                    return true;

                // bpm
                case ".bmp":
                    outExt = ".bmp";
                    return true;

                #region Catia

                // Catia V5 - Part
                case ".catpart":
                    outExt = ".catiav5.catpart1";
                    return true;

                // Catia V5 - Assembly
                case ".catproduct":
                    outExt = ".catiav5.catprod";
                    return true;

                // Catia V5 - Drawing
                case ".catdrawing":
                    outExt = ".catiav5.catdrawing";
                    return true;

                // Digital Mock Up
                case ".cgr":
                    outExt = ".catiav5.cgr1";
                    return true;

                #endregion

                #region Creo

                // 3D Assembly
                case ".asm":
                    outExt = ".creoproeng.asm";
                    return true;

                // Creo Parametric 3D part
                case ".prt":
                    outExt = ".creoproeng.prt1";
                    return true;

                // lightweight 3D representation - eXpress Assembly
                case ".xas":
                    outExt = ".creoproeng.xas";
                    return true;

                // lightweight 3D representation - express part
                case ".xpr":
                    outExt = ".creoproeng.xpr1";
                    return true;

                #endregion

                // E57
                case ".e57":
                    outExt = ".e57_1";
                    return true;

                // 3D file
                case ".fbx":
                    outExt = ".fbx";
                    return true;

                // gif
                case ".gif":
                    outExt = ".gif";
                    return true;

                // html
                case ".html":
                    outExt = ".html";
                    return true;

                // ifc
                case ".ifc":
                    outExt = ".ifc";
                    return true;

                // IGES
                case ".iges":
                    outExt = ".iges1";
                    return true;

                // IGS
                case ".igs":
                    outExt = ".igs1";
                    return true;

                #region Inventor

                // 3D Assembly
                case ".iam":
                    outExt = ".inventor.iam";
                    return true;

                // Autodesk Inventor 3D part
                case ".ipt":
                    outExt = ".inventor.ipt1";
                    return true;

                #endregion

                // jpeg
                case ".jpg":
                // Both spellings share one icon suffix.
                case ".jpeg":
                    outExt = ".jpg";
                    return true;

                // JT - 3D file
                case ".jt":
                    outExt = ".jt1";
                    return true;

                // LAS - laser scanning file 3D
                case ".las":
                    outExt = ".las1";
                    return true;

                // LAZ - laser scanning file 3D
                case ".laz":
                    outExt = ".laz1";
                    return true;

                // license
                case ".lic":
                    outExt = ".lic";
                    return true;

                // material file
                case ".mat":
                    outExt = ".mat";
                    return true;

                // mp4 video
                case ".mp4":
                    outExt = ".mp4";
                    return true;

                // 3D file
                case ".obj":
                    outExt = ".obj1";
                    return true;

                // pdf
                case ".pdf":
                    outExt = ".pdf";
                    return true;

                // 3D file
                case ".ply":
                    outExt = ".ply1";
                    return true;

                // png
                case ".png":
                    outExt = ".png";
                    return true;

                // laser scanning
                case ".pts":
                    outExt = ".pts1";
                    return true;

                // laser scanning
                case ".ptx":
                    outExt = ".ptx1";
                    return true;

                // 3D assembly
                case ".rctasm":
                    // Every extension in GalriVoTouchFiles and GalriVoTouchMaterialFiles has an
                    // icon case here.
                    outExt = ".rctasm";
                    return true;

                // material
                case ".rctmat":
                    outExt = ".rctmat";
                    return true;

                // pkg
                case ".rctpkg":
                    outExt = ".rctpkg";
                    return true;

                // 3D scenario
                case ".rctscn":
                    outExt = ".rctscn";
                    return true;

                // require the "Substance Designer" application
                case ".sbsar":
                    outExt = ".sbsar";
                    return true;

                // 3D scenario
                case ".scn":
                    outExt = ".scn";
                    return true;

                #region Solid Edge

                // 3D part
                case ".par":
                    outExt = ".solidedge.par1";
                    return true;

                // 3D assembly
                case ".psm":
                    outExt = ".solidedge.psm1";
                    return true;

                #endregion

                #region Solid Works

                // 3D Assembly
                case ".sldasm":
                    outExt = ".solidworks.sldasm";
                    return true;

                // SolidWorks - drawing
                case ".slddrw":
                    outExt = ".solidworks.slddrw";
                    return true;

                // SolidWorks - Part
                case ".sldprt":
                    outExt = ".solidworks.sldprt1";
                    return true;

                #endregion

                #region Step

                // 3D part
                case ".step":
                    outExt = ".step1";
                    return true;

                // 3D part (compressed)
                case ".stepxz":
                    outExt = ".stepxz1";
                    return true;

                #endregion

                // stereo-lithography
                case ".stl":
                    outExt = ".stl1";
                    return true;

                // 3D file
                case ".stp":
                    outExt = ".stp1";
                    return true;

                // 3D file
                case ".stpx":
                    outExt = ".stpx1";
                    return true;

                // 3D file
                case ".stpz":
                    outExt = ".stpz1";
                    return true;

                // tiff
                case ".tif":
                // ".tif" and ".tiff" both map to the ".tiff" suffix.
                case ".tiff":
                    outExt = ".tiff";
                    return true;

                // topography
                case ".top":
                    outExt = ".top";
                    return true;

                // laser scanning
                case ".xyz":
                    outExt = ".xyz1";
                    return true;

                // Sketchup
                case ".skp":
                    outExt = ".skp";
                    return true;

                // mp3 file
                case ".mp3":
                    outExt = ".mp3";
                    return true;

                // wav file
                case ".wav":
                    outExt = ".wav";
                    return true;

                // Any other extension returns false and leaves outExt null, and GetResourceName
                // then uses the generic icon.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Calculate the file description associated to a file extension
        /// </summary>
        /// <param name="inStorageFile">The storage file</param>
        /// <returns>The file description</returns>
        public static string GetFileDescription(this IStorageFile inStorageFile)
        {
            // empty file storage?
            if (inStorageFile == null) {
                // A null file or an empty Ext gives an empty description, not the raw extension.
                return String.Empty;
            }

            // empty ext?
            if (String.IsNullOrEmpty(inStorageFile.Ext)) {
                return String.Empty;
            }

            // retrieve the description depending on the ext
            string ext = inStorageFile.Ext.ToLowerInvariant();
            // The extension is lower-cased with the invariant culture, and the default case
            // returns this lower-cased form.
            switch (ext) {

                #region Step

                // ".stp" and ".step" share one description, though they have distinct icon
                // suffixes above.
                case ".stp":
                case ".step":
                    return Resources.File_Step;

                #endregion

                // FBX
                case ".fbx":
                    return Resources.File_Fbx;

                // PDF
                case ".pdf":
                    return Resources.File_Pdf;

                // LIC
                case ".lic":
                    return Resources.File_Lic;

                // IFC
                case ".ifc":
                    return Resources.File_Ifc;

                // 3D assembly
                case ".rctasm":
                    return Resources.File_RctAsm;

                // material
                case ".rctmat":
                    return Resources.File_RctMat;

                // pkg
                case ".rctpkg":
                    return Resources.File_RctPkg;

                // scenario
                case ".rctscn":
                    return Resources.File_RctScn;

                // png
                case ".png":
                    return Resources.File_Png;

                // jpg
                case ".jpg":
                case ".jpeg":
                    return Resources.File_Jpg;

                // tif
                case ".tif":
                case ".tiff":
                    return Resources.File_Tif;

                // bmp
                case ".bmp":
                    return Resources.File_Bmp;

                // gif
                case ".gif":
                    return Resources.File_Gif;

                // mp4
                case ".mp4":
                    return Resources.File_Mp4;

                // 3Dxml
                case ".3dxml":
                    return Resources.File_3DXml;

                // creo simulate material
                case ".mat":
                    return Resources.File_Mat;

                // html document
                case ".html":
                    return Resources.File_Html;

                // sketchup
                case ".skp":
                    return Resources.File_Skp;

                // mp3 file
                case ".mp3":
                    return Resources.File_Mp3;

                // wav file
                case ".wav":
                    return Resources.File_Wav;

                default:
                    // Extensions without a description come back as themselves, lower-cased:
                    // ".STL" gives ".stl". Many extensions that have icons above, such as ".stl"
                    // or ".obj", end up here.
                    return ext;
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// Get the ICO stream associated to a enum type
        /// </summary>
        /// <param name="inEnumType">The enum type</param>
        /// <returns>The stream</returns>
        public static Stream GetIco(this Enum inEnumType)
        {
            // The enum value's name is the member looked up. A value with no matching declared
            // member, such as a combined flags value whose ToString is "A, B", finds no attribute
            // and gives null.
            return (inEnumType.GetType().GetIco(inEnumType.ToString()));
        }

        /// <summary>
        /// Get the ICO stream associated to a type member
        /// </summary>
        /// <param name="inType">The element type</param>
        /// <param name="inFieldOrPropertyName">The element name</param>
        /// <returns>The stream</returns>
        public static Stream GetIco(this Type inType, string inFieldOrPropertyName)
        {
            // stream resource
            ResourceAttribute attr = inType.GetResourceAttribute(inFieldOrPropertyName);
            // No attribute means no stream; null is returned, not a default icon.
            if (attr == null) {
                return (null);
            }

            // stream
            return (attr.GetIco());
        }

        /// <summary>
        /// Get the PNG stream associated to a enum type
        /// </summary>
        /// <param name="inEnumType">The enum type</param>
        /// <returns>The stream</returns>
        public static Stream GetPng(this Enum inEnumType)
        {
            return (inEnumType.GetType().GetPng(inEnumType.ToString()));
        }

        /// <summary>
        /// Returns the localisable description attribute of an enum value, looked up by the value's
        /// name. Gives null when the member or the attribute is missing.
        /// </summary>
        public static LocalisableDescriptionAttribute GetLocalisableDescriptionAttribute(
            this Enum inEnumType)
        {
            return (inEnumType.GetType().GetLocalisableDescriptionAttribute(inEnumType.ToString()));
        }

        /// <summary>
        /// Returns the resource attribute of an enum value, looked up by the value's name. Gives
        /// null when the member or the attribute is missing.
        /// </summary>
        public static ResourceAttribute GetResourceAttribute(this Enum inEnumType)
        {
            return (inEnumType.GetType().GetResourceAttribute(inEnumType.ToString()));
        }

        /// <summary>
        /// Returns the PNG stream from the member's ResourceAttribute, or null when the member or
        /// the attribute is missing.
        /// </summary>
        public static Stream GetPng(this Type inType, string inFieldOrPropertyName)
        {
            // stream resource
            ResourceAttribute attr = inType.GetResourceAttribute(inFieldOrPropertyName);
            if (attr == null) {
                return (null);
            }

            // stream
            return (attr.GetPng());
        }

        /// <summary>
        /// Get the ICO stream, defined into the resource property attribute
        /// </summary>
        /// <param name="inType">The element type</param>
        /// <param name="inFieldOrPropertyName">The element name</param>
        /// <returns>The stream</returns>
        public static Stream GetIcoFromResourceAttribute(this Type inType, string inFieldOrPropertyName)
        {
            // stream resource
            ResourceAttribute attr = inType.GetResourceAttribute(inFieldOrPropertyName);
            if (attr == null) {
                return (null);
            }

            // stream
            return (attr.GetIco());
        }

        /// <summary>
        /// Get the PNG stream, defined into the resource property attribute
        /// </summary>
        /// <param name="inType">The element type</param>
        /// <param name="inFieldOrPropertyName">The element name</param>
        /// <returns>The stream</returns>
        public static Stream GetPngFromResourceAttribute(this Type inType, string inFieldOrPropertyName)
        {
            // stream resource
            ResourceAttribute attr = inType.GetResourceAttribute(inFieldOrPropertyName);
            if (attr == null) {
                return (null);
            }

            // stream
            return (attr.GetPng());
        }

        /// <summary>
        /// Looks on a declared property first, then on a declared field, of that exact type only;
        /// inherited members are not searched. Enum values are fields, so enum lookups take the
        /// field path.
        /// </summary>
        public static LocalisableDescriptionAttribute GetLocalisableDescriptionAttribute(
            this Type inType, string inFieldOrPropertyName)
        {
            // search
            MemberInfo info = inType.GetTypeInfo().GetDeclaredProperty(inFieldOrPropertyName);
            if (info == null) {
                info = inType.GetTypeInfo().GetDeclaredField(inFieldOrPropertyName);
            }
            if (info == null) {
                return (null);
            }

            // With a type filter, GetCustomAttributes returns an array of that attribute type, so
            // the 'as' cast succeeds. When several attributes are returned, only the first is
            // used.
            LocalisableDescriptionAttribute[] res = info.GetCustomAttributes(
                typeof(LocalisableDescriptionAttribute), true) as
                    LocalisableDescriptionAttribute[];
            if (res.Length == 0) {
                return (null);
            }
            return (res[0]);
        }

        /// <summary>
        /// Same search as GetLocalisableDescriptionAttribute: declared property, then declared
        /// field, then the first ResourceAttribute found.
        /// </summary>
        public static ResourceAttribute GetResourceAttribute(
            this Type inType, string inFieldOrPropertyName)
        {
            // search
            MemberInfo info = inType.GetTypeInfo().GetDeclaredProperty(inFieldOrPropertyName);
            if (info == null) {
                info = inType.GetTypeInfo().GetDeclaredField(inFieldOrPropertyName);
            }
            if (info == null) {
                return (null);
            }

            ResourceAttribute[] res = info.GetCustomAttributes(
                typeof(ResourceAttribute), true) as
                    ResourceAttribute[];
            if (res.Length == 0) {
                return (null);
            }
            return (res[0]);
        }

        #endregion

    }
}
