/*
 * Abstract named style assignment; Name starts null and subclasses supply the style list.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcPresentationStyle:
		IfcStyleAssignment
	{
        public string Name { get; set; }

        protected IfcPresentationStyle()
        {
            this.Name = null;
        }
    }
}
