/*
 * After the base after-read step, treats a layer assignment whose name is an integer as a layer
 * index for the scene objects assigned to it.
 */
using GalriVo.Geometry.Scenes;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Step;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class PresentationLayerAssignmentMapper : RW.Step.ItemMappers.PresentationLayerAssignmentMapper<object>
    {
        protected override void AfterReadingFileTyped(int inId, PresentationLayerAssignment<object> inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            if (inItem.AssignedItems == null)
                return;

            // Only numeric names count. A name of "3" puts every SceneObject among the assigned
            // items on layer 3, while a name such as "Walls" changes nothing, and assigned items
            // of other types are skipped.
            if (int.TryParse(inItem.Name, out int layerIndix))
            {
                for (int cpt = 0; cpt < inItem.AssignedItems.Count; cpt++)
                    if (inItem.AssignedItems[cpt] is SceneObject so)
                        so.SetLayerRaw(layerIndix);
            }
        }
    }
}
