/*
 * Narrows a geometric context with a parent context, an optional target scale, a projection view
 * and a user-defined view name.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcGeometricRepresentationSubContext<TIfcAxis2Placement, TIfcDirection, TIfcGeometricRepresentationContext> :
        IfcGeometricRepresentationContext<TIfcAxis2Placement, TIfcDirection>
        where TIfcAxis2Placement : class
        where TIfcDirection : class
        where TIfcGeometricRepresentationContext : class
    {
        public TIfcGeometricRepresentationContext ParentContext { get; set; }
        public double? TargetScale { get; set; }
        public IfcGeometricProjectionEnum TargetView { get; set; }
        public string UserDefinedTargetView { get; set; }

        public IfcGeometricRepresentationSubContext()
        {
            this.ParentContext = default(TIfcGeometricRepresentationContext);
            this.TargetScale = default(double?);
            // TargetView starts at NOTDEFINED; the parent, scale and user-defined view start
            // unset, so the sub-context has no parent until ParentContext is assigned.
            this.TargetView = IfcGeometricProjectionEnum.NOTDEFINED;
            this.UserDefinedTargetView = null;
        }
    }
}
