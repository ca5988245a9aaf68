/*
 * Fits the generic ellipse mapper to the Ellipse item with Axis2Placement positions, forwarding
 * name, position and both semi-axes to plain Ellipse properties.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class EllipseMapper : EllipseBaseMapper<Ellipse, Axis2Placement>
    {
        protected override void SetName(Ellipse inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetPosition(Ellipse inItem, Axis2Placement inPosition)
        {
            inItem.Position = inPosition;
        }

        /// <summary>
        /// Receives the first real after the position reference. It is not compared with the second
        /// axis here.
        /// </summary>
        protected override void SetSemiAxis1(Ellipse inItem, double inSemiAxis1)
        {
            inItem.SemiAxis1 = inSemiAxis1;
        }

        /// <summary>
        /// Receives the last real of the record, and it is stored as given.
        /// </summary>
        protected override void SetSemiAxis2(Ellipse inItem, double inSemiAxis2)
        {
            inItem.SemiAxis2 = inSemiAxis2;
        }

        protected override string GetName(Ellipse inItem)
        {
            return inItem.Name;
        }

        protected override Axis2Placement GetPosition(Ellipse inItem)
        {
            return inItem.Position;
        }

        protected override double GetSemiAxis1(Ellipse inItem)
        {
            return inItem.SemiAxis1;
        }

        protected override double GetSemiAxis2(Ellipse inItem)
        {
            return inItem.SemiAxis2;
        }
    }
}
