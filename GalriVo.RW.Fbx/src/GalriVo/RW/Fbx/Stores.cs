/*
 * Registers this module with the application by adding the FbxFileReader type to the shared
 * application type collection.
 */
using GalriVo.Base.Context;
using GalriVo.RW.Fbx;

namespace GalriVo.RW.Fbx
{
    public static class Stores
    {
        public static void Add()
        {
            AddFileReaders();
        }

        public static void AddFileReaders()
        {
            var fileTypes = ApplicationContext.Current.AllTypes;

            fileTypes.Add(typeof(FbxFileReader));
        }
    }
}
