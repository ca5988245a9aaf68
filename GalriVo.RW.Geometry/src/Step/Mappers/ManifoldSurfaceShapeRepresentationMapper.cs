/*
 * Maps a manifold surface shape representation onto a wrapper item that holds a geometry
 * representation, Rep, and a representation context. The setters go through the wrapper's own
 * methods and its ContextOfItems property. The name and items are read back from Rep rather than
 * from the wrapper itself. After a file is read, the wrapper's own AfterReadingFile receives the
 * file and the binder.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class ManifoldSurfaceShapeRepresentationMapper : GalriVo.RW.Step.ItemMappers.ManifoldSurfaceShapeRepresentationBaseMapper<GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation, GalriVo.Geometry.Representations.IRepresentationItem, GalriVo.RW.Step.Items.RepresentationContext>
    {
        protected override void SetName(GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem, string inName)
        {
            inItem.SetName(inName);
        }

        protected override void SetItems(GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem, System.Collections.Generic.List<GalriVo.Geometry.Representations.IRepresentationItem> inItems)
        {
            inItem.SetItems(inItems);
        }

        protected override void SetItem(GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem, int inIndix, GalriVo.Geometry.Representations.IRepresentationItem inRepresentationItem)
        {
            inItem.SetItem(inIndix, inRepresentationItem);
        }

        protected override void SetContextOfItems(GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem, GalriVo.RW.Step.Items.RepresentationContext inContextOfItems)
        {
            // The context lives on the wrapper, not in Rep, and GetContextOfItems reads it from
            // this same property.
            inItem.ContextOfItems = inContextOfItems;
        }

        protected override void AfterReadingFileTyped(int inId, GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem, GalriVo.RW.Express.Syntaxes.IBinder inBinder, GalriVo.RW.Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            // Called after the base post-read step, so the wrapper's own processing sees the item
            // as the base step left it.
            inItem.AfterReadingFile(inFile, inBinder);
        }

        protected override System.String GetName(GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem)
        {
            // Reads through Rep, so Rep must be set by the time the name is requested.
            return inItem.Rep.UserName;
        }

        protected override System.Collections.Generic.List<GalriVo.Geometry.Representations.IRepresentationItem> GetItems(GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem)
        {
            return inItem.Rep.Items;
        }

        protected override GalriVo.RW.Step.Items.RepresentationContext GetContextOfItems(GalriVo.RW.Geometry.Step.Items.ManifoldSurfaceShapeRepresentation inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
