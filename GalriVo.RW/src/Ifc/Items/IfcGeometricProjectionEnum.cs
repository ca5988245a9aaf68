namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Views a geometric representation sub-context stands for. The members are spelled as in the IFC schema, as the file writes them.
    /// </summary>
    public enum IfcGeometricProjectionEnum
    {
        GRAPH_VIEW,
        SKETCH_VIEW,
        MODEL_VIEW,
        PLAN_VIEW,
        REFLECTED_PLAN_VIEW,
        SECTION_VIEW,
        ELEVATION_VIEW,
        USERDEFINED,
        NOTDEFINED
    }
}
