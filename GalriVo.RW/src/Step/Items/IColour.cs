/*
 * Exposes red, green and blue as doubles, beside a HasColourValue test.
 */
namespace GalriVo.RW.Step.Items
{
    public interface IColour
    {
        bool HasColourValue();
        double GetRed();
        double GetGreen();
        double GetBlue();
    }
}
