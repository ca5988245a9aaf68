/*
 * Base colour that reports no value: HasColourValue is false and each channel reads 0.0, so
 * callers should check the flag before reading channels.
 */
namespace GalriVo.RW.Step.Items
{
    public class Colour :
        IColour
    {
        public virtual bool HasColourValue() { return false; }

        public virtual double GetRed() { return 0.0; }
        public virtual double GetGreen() { return 0.0; }
        public virtual double GetBlue() { return 0.0; }
    }
}
