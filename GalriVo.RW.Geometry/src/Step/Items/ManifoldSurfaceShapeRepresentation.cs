/*
 * Collects a manifold surface representation's items and adds them to the file after reading.
 * Every item goes into Rep, and assemblies are also gathered in AssembliesAssembly.
 * AfterReadingFile then adds both containers to the file's item list.
 */
namespace GalriVo.RW.Geometry.Step.Items
{
    using System.Collections.Concurrent;
    using GalriVo.Geometry.Assemblies;
    using GalriVo.Geometry.Representations;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Geometry.Step.Extensions;

    /// <summary>
    /// Represents a manifold surface shape representation.
    /// </summary>
    public class ManifoldSurfaceShapeRepresentation : ShapeRepresentation
    {
        /// <inheritdoc />
        public override bool IsBaseShapeRepresentation()
        {
            return false;
        }

        /// <inheritdoc />
        public override void SetItem(int inIndix, IRepresentationItem inItem)
        {
            // An assembly item is recorded twice: in AssembliesAssembly here, and in Rep below.
            if (inItem is IAssembly assembly)
            {
                this.AssembliesAssembly.AddAssemblyRaw(assembly);
            }

            this.Rep.SetItemRaw(inIndix, inItem);
        }

        /// <inheritdoc />
        public override void AfterReadingFile(ExpressFile inFile, IBinder inBinder)
        {
            inFile.Items.Add(this.Rep);
            inFile.Items.Add(this.AssembliesAssembly);
        }
    }
}
