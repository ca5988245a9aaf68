/*
 * Abstract loop base that only forwards its name; EdgeLoop derives from it.
 */
namespace GalriVo.RW.Step.Items
{
    internal abstract class Loop :
        TopologicalRepresentationItem
    {
        public Loop(string name) : base(name)
        {
        }
    }
}
