/*
 * Fits the generic circle mapper to the Circle item, with Axis2Placement as the position type, by
 * forwarding each name, position and radius accessor straight to the matching Circle property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class CircleMapper : CircleBaseMapper<Circle, Axis2Placement>
    {
        protected override void SetName(Circle inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetPosition(Circle inItem, Axis2Placement inPosition)
        {
            inItem.Position = inPosition;
        }

        /// <summary>
        /// The radius is stored as given, with no range check here.
        /// </summary>
        protected override void SetRadius(Circle inItem, double inRadius)
        {
            inItem.Radius = inRadius;
        }

        protected override string GetName(Circle inItem)
        {
            return inItem.Name;
        }

        protected override Axis2Placement GetPosition(Circle inItem)
        {
            return inItem.Position;
        }

        protected override double GetRadius(Circle inItem)
        {
            return inItem.Radius;
        }
    }
}
