/*
 * Presentation style holding only a NullStyleEnum value.
 */
namespace GalriVo.RW.Step.Items
{
    public class NullStyle : PresentationStyleSelect
    {
        public NullStyleEnum Value { get;set; }
    }
}
