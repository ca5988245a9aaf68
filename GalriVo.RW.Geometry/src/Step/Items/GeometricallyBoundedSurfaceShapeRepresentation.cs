/*
 * Turns geometry item lists read from a STEP file into surface shapes, then colors them once the
 * whole file has been read. SetItem wraps each GeometryItemList in a FacesContainerShape marked as
 * a surface and queues it in shapeList. AfterReadingFile later walks that list, resolves colors
 * through the binder, and then hands over to the base post-read step. Both assembly lookups answer
 * with ShapesAssembly, while TryGetAssembly reports none.
 */
namespace GalriVo.RW.Geometry.Step.Items
{
    using GalriVo.Geometry;
    using GalriVo.Geometry.Assemblies;
    using GalriVo.Geometry.Representations;
    using GalriVo.Geometry.Shapes;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Geometry.Step.Extensions;

    /// <summary>
    /// Represents a geometrically bounded surface shape representation.
    /// <para>A shape representation with a shell based surface model.</para>
    /// </summary>
    public class GeometricallyBoundedSurfaceShapeRepresentation : ShapeRepresentation
    {
        /// <inheritdoc />
        public override bool IsBaseShapeRepresentation()
        {
            return false;
        }

        /// <inheritdoc />
        public override void SetItem(int inIndix, IRepresentationItem inItem)
        {
            // Only geometry item lists become surface shapes; every other item is left to the base
            // handling.
            if (inItem is GeometryItemList gilist)
            {
                FacesContainerShape surfaceShape = new FacesContainerShape();
                surfaceShape.SetIsSurfaceRaw(true);
                surfaceShape.SetItemsRaw(gilist);

                // Save shape into shape list, in order to assign a color.
                this.shapeList.Add(surfaceShape);
                // The raw list still goes into Rep at the same index, next to the new shape in
                // shapeList.
                this.Rep.SetItemRaw(inIndix, inItem);
            }
            else
            {
                base.SetItem(inIndix, inItem);
            }
        }

        /// <inheritdoc />
        public override void AfterReadingFile(ExpressFile inFile, IBinder inBinder)
        {
            for (int i = 0; i < this.shapeList.Count; i++)
            {
                if (this.shapeList[i] is FacesContainerShape shape && shape.Items != null)
                {
                    // A list with no color yet gets one from the styled item that references its
                    // binder id; a list that already has a color keeps it.
                    if (shape.Items.Color is null)
                    {
                        int id = inBinder.GetId(shape.Items);
                        shape.Items.SetColorFromStyledItem(id, inBinder);
                    }

                    // This runs even when no styled item supplied a color, so the shape may
                    // receive null.
                    shape.SetColorRaw(shape.Items.Color);
                }
            }

            base.AfterReadingFile(inFile, inBinder);
        }

        /// <inheritdoc />
        public override bool TryGetSourceAssembly(out IAssembly outAssembly)
        {
            outAssembly = this.ShapesAssembly;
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
