/*
 * Internal vertex subtype that passes an empty string to the Vertex constructor.
 */
namespace GalriVo.RW.Step.Items
{
    class KinematicLink : Vertex
    {
        public KinematicLink() : base(string.Empty) {

        }
    }
}
