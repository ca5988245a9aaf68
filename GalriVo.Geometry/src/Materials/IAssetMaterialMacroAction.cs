/*
 * Material macro action for a material taken from an asset, adding the asset's Guid, name and
 * description to the material values it already carries.
 */
using GalriVo.Base;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Materials;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Textures;
using System;

namespace GalriVo.Geometry.Materials
{
    public interface IAssetMaterialMacroAction : IMaterialMacroAction
    {
        Guid AssetIdentifier { get; set; }
        String AssetName { get; set; }
        String AssetDescription { get; set; }
    }
}
