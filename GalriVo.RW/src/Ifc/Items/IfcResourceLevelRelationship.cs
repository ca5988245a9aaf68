/*
 * Abstract relationship base with an optional name and description, both starting null.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcResourceLevelRelationship
    {
        public string Name { get; set; }
        public string Description { get; set; }

        protected IfcResourceLevelRelationship()
        {
            this.Name = null;
            this.Description = null;
        }
    }
}
