/*
 * Binds the generic degenerate toroidal surface mapping to the DegenerateToroidalSurface item type
 * and the Axis2Placement3D placement. Each accessor the base chain declares is implemented as a
 * plain property read or write. The setters are called while a record is read and the getters
 * while one is written, so each pair must address the same property, or a read followed by a write
 * would move values between fields.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper class representing mapping of <see cref="DegenerateToroidalSurface"/> item to text form in STEP-file
    /// </summary>
    class DegenerateToroidalSurfaceMapper : DegenerateToroidalSurfaceBaseMapper<DegenerateToroidalSurface, Axis2Placement3D>
    {
        protected override void SetName(DegenerateToroidalSurface inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetPosition(DegenerateToroidalSurface inItem, Axis2Placement3D inPosition)
        {
            inItem.Position = inPosition;
        }

        protected override void SetMajorRadius(DegenerateToroidalSurface inItem, double inMajorRadius)
        {
            inItem.MajorRadius = inMajorRadius;
        }

        protected override void SetMinorRadius(DegenerateToroidalSurface inItem, double inMinorRadius)
        {
            inItem.MinorRadius = inMinorRadius;
        }

        /// <summary>
        /// Receives the trailing boolean that the base Read parses after the toroidal attributes;
        /// GetSelectOuter below supplies the value written back in that position.
        /// </summary>
        protected override void SetSelectOuter(DegenerateToroidalSurface inItem, bool inSelectOuter)
        {
            inItem.SelectOuter = inSelectOuter;
        }

        protected override string GetName(DegenerateToroidalSurface inItem)
        {
            return inItem.Name;
        }

        protected override Axis2Placement3D GetPosition(DegenerateToroidalSurface inItem)
        {
            return inItem.Position;
        }

        protected override double GetMajorRadius(DegenerateToroidalSurface inItem)
        {
            return inItem.MajorRadius;
        }

        protected override double GetMinorRadius(DegenerateToroidalSurface inItem)
        {
            return inItem.MinorRadius;
        }

        protected override bool GetSelectOuter(DegenerateToroidalSurface inItem)
        {
            return inItem.SelectOuter;
        }
    }
}
