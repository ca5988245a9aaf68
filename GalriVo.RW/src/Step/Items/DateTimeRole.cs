/*
 * Representation item with no members of its own beyond its base.
 */
namespace GalriVo.RW.Step.Items
{
    public class DateTimeRole :
        RepresentationItem
    {
        public DateTimeRole() : base()
        {
        }
    }
}
