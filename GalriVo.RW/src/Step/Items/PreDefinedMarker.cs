/*
 * Predefined item that can also be used where a MarkerSelect is expected.
 */
namespace GalriVo.RW.Step.Items
{
    public class PreDefinedMarker : PreDefinedItem, MarkerSelect
    {
        public PreDefinedMarker() : base()
        {

        }
    }
}
