/*
 * Representation item holding one application string, and usable as a description or id attribute
 * select.
 */
namespace GalriVo.RW.Step.Items
{
    public class ApplicationContext :
        RepresentationItem,
        DescriptionAttributeSelect,
        IdAttributeSelect
    {
        public string Application { get; set; }

        public ApplicationContext() : base()
        {
            // Starts as an empty string rather than null.
            Application = string.Empty;
        }
    }
}
