/*
 * Gives the pre-defined colour mapping its name accessors, which move the name between the colour
 * item and the inherited read and write steps.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    internal class DraughtingPreDefinedColourMapper : DraughtingPreDefinedColourBaseMapper<DraughtingPreDefinedColour>
    {
        protected override void SetName(DraughtingPreDefinedColour inItem, string inName)
        {
            inItem.Name = inName;
        }
        
        protected override string GetName(DraughtingPreDefinedColour inItem)
        {
            return inItem.Name;
        }
    }
}
