/*
 * Binds the generic colour mapping base to the Items.Colour item type.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    class ColourMapper : ColourBaseMapper<Items.Colour>
    {
    }
}
