/*
 * Abstract root carrying a global id, an owner history, a name and a description.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcRoot
    {
        public string GlobalId { get; set; }
        public IfcOwnerHistory OwnerHistory { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        protected IfcRoot()
        {
            // GlobalId starts empty rather than null; the other three members start null.
            this.GlobalId = string.Empty;
            this.OwnerHistory = null;
            this.Name = null;
            this.Description = null;
        }
    }
}
