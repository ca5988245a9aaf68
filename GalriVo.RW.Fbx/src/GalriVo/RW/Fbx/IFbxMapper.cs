/*
 * Contract for mappers served by FbxMapperStore; its only member hands over the FBX reader
 * options.
 */
using Autodesk.Fbx;
using GalriVo.Base;
using GalriVo.Base.Assets;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry;

namespace GalriVo.RW.Fbx
{
    public interface IFbxMapper
    {
        void SetReadOptions(FbxFileReaderOptions inOptions);
    }
}
