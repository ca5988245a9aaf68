/*
 * Describes a document by id, name, description and DocumentType; every field starts null until
 * assigned.
 */
namespace GalriVo.RW.Step.Items
{
    public class Document : Item
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DocumentType Kind { get; set; }

        public Document()
        {
            Id = null;
            Name = null;
            Description = null;
            Kind = null;
        }
    }
}
