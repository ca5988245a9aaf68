/*
 * Extends the distance constraint with a destination plane, given as a plane provider reference
 * paired with a ProvidedPlaneType.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Core.Attributes;


namespace GalriVo.Geometry.Constraints
{
    public interface IOnPlaneConstraint : IDistanceConstraint
    {
        IPlaneProviderReference DestinationPlane { get; set; }

        ProvidedPlaneType DestinationPlaneType { get; set; }
    }
}
