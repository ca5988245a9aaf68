using System.Resources;

namespace GalriVo.RW.Fbx
{
    /// <summary>
    /// The FBX reader's texts, read from its resource set (Strings.resx) in the current UI culture.
    /// </summary>
    internal static class Strings
    {
        private static ResourceManager resourceManager;

        private static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("GalriVo.RW.Fbx.Strings", typeof(Strings).Assembly);
                return resourceManager;
            }
        }

        internal static string Fbx => ResourceManager.GetString("Fbx");

        internal static string FbxFileReaderOptions_Descr => ResourceManager.GetString("FbxFileReaderOptions_Descr");
    }
}
