/*
 * An abstract base for topological items. Both constructors only forward to RepresentationItem,
 * and the parameterless one leaves the name empty.
 */
namespace GalriVo.RW.Step.Items
{
    abstract class TopologicalRepresentationItem : RepresentationItem, ShapeRepresentationItem
    {
        #region Constructors

        protected TopologicalRepresentationItem()
            : base()
        {

        }

        protected TopologicalRepresentationItem(string inName)
            : base(inName)
        {
        }

        #endregion
    }
}
