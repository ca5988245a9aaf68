/*
 * Representation item for an organization with an id and description, both starting empty.
 */
namespace GalriVo.RW.Step.Items
{
    public class Organization : RepresentationItem
    {
        //ATTRIBUTES
        public string Id { get; set; }
        public string Description { get; set; }

        public Organization() : base()
        {
            Id = string.Empty;
            Description = string.Empty;
        }
    }
}
