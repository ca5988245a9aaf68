namespace GalriVo.RW.Geometry.Step.Items
{
    using GalriVo.Geometry.Assemblies;

    /// <summary>
    /// Represents a geometrically bounded wireframe shape representation.
    /// <para>A shape representation with a wireframe model.</para>
    /// </summary>
    public class GeometricallyBoundedWireframeShapeRepresentation : ShapeRepresentation
    {
        /// <inheritdoc />
        public override bool IsBaseShapeRepresentation()
        {
            return false;
        }

        /// <inheritdoc />
        public override bool TryGetSourceAssembly(out IAssembly outAssembly)
        {
            outAssembly = this.ShapesAssembly;
            // The source assembly always exists here, so this always succeeds.
            return true;
        }

        /// <inheritdoc />
        public override bool TryGetAssembly(out AssembliesAssembly outAssembly)
        {
            outAssembly = null;
            return false;
        }

        /// <inheritdoc />
        public override IAssembly GetAssembly()
        {
            return this.ShapesAssembly;
        }
    }
}
