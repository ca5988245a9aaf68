namespace GalriVo.RW.Geometry.Step.Items
{
    /// <summary>
    /// Represents a faceted brep shape representation.
    /// <para>A shape representation with a faceted surface model.</para>
    /// </summary>
    public class FacetedBrepShapeRepresentation : ShapeRepresentation
    {
        /// <inheritdoc />
        public override bool IsBaseShapeRepresentation()
        {
            // This marks the representation as a specialised kind rather than a base shape
            // representation.
            return false;
        }
    }
}
