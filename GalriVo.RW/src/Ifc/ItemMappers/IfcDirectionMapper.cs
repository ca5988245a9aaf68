using GalriVo.RW.Express.Syntaxes;
using Items = GalriVo.RW.Ifc.Items;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Stores the three ratios in DirectionRatios indices 0, 1 and 2. That array must already hold
    /// at least three entries; a direction read with two ratios then keeps only the first two.
    /// </summary>
    internal class IfcDirectionMapper
        : IfcDirectionBaseMapper<Items.IfcDirection>
    {
        /// <summary>
        /// Always writes all three slots, including zeros supplied for ratios that were missing.
        /// </summary>
        protected override void SetValues (Items.IfcDirection inItem, double inX, double inY, double inZ)
        {
            inItem.DirectionRatios[0] = inX;
            inItem.DirectionRatios[1] = inY;
            inItem.DirectionRatios[2] = inZ;
        }

        protected override double GetX (Items.IfcDirection inItem) => inItem.DirectionRatios[0];
        protected override double GetY (Items.IfcDirection inItem) => inItem.DirectionRatios[1];
        protected override double GetZ (Items.IfcDirection inItem) => inItem.DirectionRatios[2];

        protected override int GetDim (Items.IfcDirection inItem) => inItem.DirectionRatios.Length;

        protected override void SetDim (Items.IfcDirection inItem, int inDim)
        {
            if (inDim == 2)
                inItem.DirectionRatios = new[] { inItem.DirectionRatios[0], inItem.DirectionRatios[1] };
        }
    }
}
