/*
 * Concrete sphere mapper: each override reads or writes one SphericalSurface property, giving the
 * base mapper its name, Axis2Placement3D position and radius.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class SphericalSurfaceMapper : SphericalSurfaceBaseMapper<SphericalSurface, Axis2Placement3D>
    {
        protected override void SetName(SphericalSurface inItem, string inName) { inItem.Name = inName; }
        protected override void SetPosition(SphericalSurface inItem, Axis2Placement3D inPosition) { inItem.Position = inPosition; }
        /// <summary>
        /// The radius is stored as given; no range check happens at this level.
        /// </summary>
        protected override void SetRadius(SphericalSurface inItem, double inRadius) { inItem.Radius = inRadius; }

        protected override string GetName(SphericalSurface inItem) { return inItem.Name; }
        protected override Axis2Placement3D GetPosition(SphericalSurface inItem) { return inItem.Position; }
        protected override double GetRadius(SphericalSurface inItem) { return inItem.Radius; }
    }
}
