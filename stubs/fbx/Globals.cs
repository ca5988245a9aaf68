// Stand-in for Autodesk.Fbx.Globals of the Autodesk FBX SDK's SWIG bindings (Unity FBX Exporter): the
// progress callback type and the names of the IO settings that the reader sets.
namespace Autodesk.Fbx
{
    public static class Globals
    {
        /// <summary>
        /// Called by the importer while it imports; returning false asks it to stop.
        /// </summary>
        public delegate bool FbxProgressCallback(float percentage, string status);

        public const string IOSROOT = "IOSRoot";
        public const string IMP_FBX_MATERIAL = "Import|AdvOptGrp|FileFormat|Fbx|Material";
        public const string IMP_FBX_TEXTURE = "Import|AdvOptGrp|FileFormat|Fbx|Texture";
        public const string IMP_FBX_ANIMATION = "Import|AdvOptGrp|FileFormat|Fbx|Animation";
        public const string IMP_FBX_EXTRACT_EMBEDDED_DATA = "Import|AdvOptGrp|FileFormat|Fbx|Extract_Embedded_Data";
        public const string IMP_FBX_GLOBAL_SETTINGS = "Import|AdvOptGrp|FileFormat|Fbx|Global_Settings";
    }
}
