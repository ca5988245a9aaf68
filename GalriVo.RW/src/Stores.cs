/*
 * Registers this assembly's file formats with the application context. Add first calls
 * AddFileReaders, which appends nine reader types to ApplicationContext.Current.AllTypes. It then
 * calls AddOptions, which registers reader options for eight of those formats and writer options
 * for LAS, PLY, STL and XYZ. WavefrontObjFileReader gets no options type here. Both steps work on
 * the same ApplicationContext.Current.
 */
using GalriVo.Base.Context;
using GalriVo.RW.E57;
using GalriVo.RW.Ifc;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Las;
using GalriVo.RW.Ply;
using GalriVo.RW.Step;
using GalriVo.RW.Stl;
using GalriVo.RW.WavefrontObj;
using GalriVo.RW.Xyz;

namespace GalriVo.RW
{
    /// <summary>
    /// Use this class to register the readers and options of this assembly.
    /// </summary>
    public static class Stores
    {
        #region Methods
        
        /// <summary>
        ///  Add the readers and the options to the store.
        /// </summary>
        public static void Add()
        {
            // Readers are registered before options. Whether calling Add twice registers entries
            // twice depends on AllTypes and AddOptions.
            AddFileReaders();
            AddOptions();
        }

        /// <summary>
        ///  Add all readers.
        /// </summary>
        public static void AddFileReaders()
        {
            var types = ApplicationContext.Current.AllTypes;
            types.Add(typeof(E57FileReader));
            types.Add(typeof(IfcFileReader));
            types.Add(typeof(Catia3dXmlFileReader));
            types.Add(typeof(LasFileReader));
            types.Add(typeof(PlyFileReader));
            types.Add(typeof(StepFileReader));
            types.Add(typeof(StlFileReader));
            types.Add(typeof(WavefrontObjFileReader));
            types.Add(typeof(XyzFileReader));
        }

        /// <summary>
        /// Add all options.
        /// </summary>
        public static void AddOptions()
        {
            var manager = ApplicationContext.Current;
            manager.AddOptions<E57FileReaderOptions>();
            manager.AddOptions<IfcFileReaderOptions>();
            manager.AddOptions<Catia3dXmlFileReaderOptions>();
            manager.AddOptions<LasFileReaderOptions>();
            manager.AddOptions<LasFileWriterOptions>();
            manager.AddOptions<PlyFileReaderOptions>();
            manager.AddOptions<PlyFileWriterOptions>();
            manager.AddOptions<StlFileReaderOptions>();
            manager.AddOptions<StlFileWriterOptions>();
            manager.AddOptions<StepFileReaderOptions>();
            manager.AddOptions<XyzFileReaderOptions>();
            manager.AddOptions<XyzFileWriterOptions>();
        }

        #endregion
    }
}
