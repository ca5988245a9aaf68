/*
 * Default IFbxMapper used by FbxMapperStore; it only records the reader options handed to it. It
 * starts with no options, and this class does not read the stored options or the meter-based units
 * configuration.
 */
using Autodesk.Fbx;
using GalriVo.Base.Assets;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Types;
using GalriVo.Core.Geometry;
using GalriVo.Geometry;

namespace GalriVo.RW.Fbx
{
    internal class FbxMapper : IFbxMapper
    {
        private FbxFileReaderOptions readOptions;

        public FbxMapper()
        {
            readOptions = null;
        }

        #region IFbxMapper Members

        /// <summary>
        /// Keeps the reference as given, including null, and replaces any options set earlier.
        /// </summary>
        public void SetReadOptions(FbxFileReaderOptions inOptions)
        {
            readOptions = inOptions;
        }

        #endregion IFbxMapper Members

        /// <summary>
        /// A single static configuration shared by every FbxMapper, with length set to meters.
        /// </summary>
        private static readonly UnitsConfiguration DefaultUnitsConfiguration =
                new UnitsConfiguration
                {
                    Length = Length.Meter
                };
    }
}
