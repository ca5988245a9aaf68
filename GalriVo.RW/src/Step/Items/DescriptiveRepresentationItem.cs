/*
 * Representation item that carries only free text, defaulting to empty.
 */
namespace GalriVo.RW.Step.Items
{
    public class DescriptiveRepresentationItem : RepresentationItem
    {
        public string Description { get; set; } = string.Empty;
    }
}
