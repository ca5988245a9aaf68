/*
 * Abstract colour that adds a name, which starts as an empty string.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class ColourSpecification : Colour
    {
        public string Name { get; set; }

        protected ColourSpecification() : base()
        {
            Name = string.Empty;
        }
    }
}
