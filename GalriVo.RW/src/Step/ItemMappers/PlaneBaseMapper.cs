/*
 * Maps PLANE entities, which carry no fields beyond the name and Axis2Placement3D position handled
 * by the elementary surface base, so this base mapper only supplies the keyword and inherits
 * reading, writing and referenced items. PlaneMapper forwards name and position to the Plane item.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class PlaneBaseMapper<TItem, TAxis2Placement3D> : ElementarySurfaceMapper<TItem, TAxis2Placement3D>
        where TItem : class, new()
        where TAxis2Placement3D : class
    {
        private static readonly string[] syntaxes = { "PLANE" };

        public override string[] GetSyntaxes() { return syntaxes; }
        protected override string GetSyntax(TItem inItem) { return syntaxes[0]; }
    }

    internal class PlaneMapper : PlaneBaseMapper<Plane, Axis2Placement3D>
    {
        protected override void SetName(Plane inItem, string inName) { inItem.Name = inName; }
        protected override void SetPosition(Plane inItem, Axis2Placement3D inPosition) { inItem.Position = inPosition; }

        protected override string GetName(Plane inItem) { return inItem.Name; }
        protected override Axis2Placement3D GetPosition(Plane inItem) { return inItem.Position; }
    }
}
