/*
 * Maps IFC RGB colours onto the Color type for a shared base mapper, passing the three double
 * components through and dropping the colour name, which Color cannot hold.
 */
using GalriVo.Base.Geometry;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers;

/// <summary>
/// Mapper pour les colourRGB de GalriVo
/// </summary>
internal class IfcColourRgbMapper : IfcColourRgbBaseMapper<Color>
{
    #region IfcColourRgbBaseMapper<Color>

    /// <summary>
    /// The incoming name is ignored, so a name read from the file is lost.
    /// </summary>
    protected override void SetName(Color inItem, string inName)
    {
        // GalriVoColor : No name...
    }

    protected override void SetRGB(Color inItem, double inR, double inG, double inB)
    {
        inItem.Set(inR, inG, inB);
    }

    protected override string GetName(Color inItem)
    {
        // On export, every colour is written with an empty name.
        return string.Empty;
    }

    protected override double GetR(Color inItem)
    {
        return inItem.R;
    }

    protected override double GetG(Color inItem)
    {
        return inItem.G;
    }

    protected override double GetB(Color inItem)
    {
        return inItem.B;
    }

    #endregion IfcColourRgbBaseMapper<Color>
}
