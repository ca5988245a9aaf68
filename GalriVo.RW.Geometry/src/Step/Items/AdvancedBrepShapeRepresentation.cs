namespace GalriVo.RW.Geometry.Step.Items
{
    using GalriVo.Geometry.Assemblies;

    /// <summary>
    /// Represents an advanced brep shape representation.
    /// <para>A shape representation with a brep surface model.</para>
    /// </summary>
    public class AdvancedBrepShapeRepresentation : ShapeRepresentation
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
            // Always succeeds: advanced brep shapes live in ShapesAssembly.
            return true;
        }

        /// <inheritdoc />
        public override bool TryGetAssembly(out AssembliesAssembly outAssembly)
        {
            outAssembly = null;
            // There is no assemblies assembly for this representation.
            return false;
        }

        /// <inheritdoc />
        public override IAssembly GetAssembly()
        {
            return this.ShapesAssembly;
        }
    }
}
