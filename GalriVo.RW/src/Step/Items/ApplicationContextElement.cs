/*
 * Representation item that points to an ApplicationContext as its frame of reference; the link
 * stays null until assigned.
 */
namespace GalriVo.RW.Step.Items
{
    public class ApplicationContextElement :
        RepresentationItem
    {
        public ApplicationContext FrameOfReference { get; set; }

        public ApplicationContextElement() : base()
        {
            FrameOfReference = null;
        }
    }
}
