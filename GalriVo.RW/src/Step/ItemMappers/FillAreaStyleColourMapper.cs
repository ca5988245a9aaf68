/*
 * Connects FillAreaStyleColour items to the fill-area-style-colour mapping, storing the name and
 * fill colour directly in the item's properties. With IColour as TColor, the bound colour is cast
 * to that interface rather than to a concrete class.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class FillAreaStyleColourMapper : FillAreaStyleColourBaseMapper<FillAreaStyleColour, IColour>
    {
        protected override void SetName(FillAreaStyleColour inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFillColour(FillAreaStyleColour inItem, IColour inFillColour)
        {
            inItem.FillColour = inFillColour;
        }

        protected override string GetName(FillAreaStyleColour inItem)
        {
            return inItem.Name;
        }

        protected override IColour GetFillColour(FillAreaStyleColour inItem)
        {
            return inItem.FillColour;
        }
    }
}
