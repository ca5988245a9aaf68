/*
 * Four actuation values numbered 0 to 3; Bidirectional is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum ActuatedDirection
    {
        Bidirectional = 0,
        Positive_Only = 1,
        Negative_Only = 2,
        Not_Actuated = 3
    }
}
