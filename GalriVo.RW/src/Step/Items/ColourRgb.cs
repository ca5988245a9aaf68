/*
 * Named RGB colour that overrides the Colour accessors to return its stored channels.
 */
namespace GalriVo.RW.Step.Items
{
    public class ColourRgb :
        ColourSpecification
    {
        /// <summary>
        /// Always true, so the channel getters return the stored properties instead of the base
        /// zeros.
        /// </summary>
        public override bool HasColourValue() { return true; }

        public override double GetRed() { return Red; }
        public override double GetGreen() { return Green; }
        public override double GetBlue() { return Blue; }

        /// <summary>
        /// Channel values are kept exactly as set, with no range check.
        /// </summary>
        public double Red { get; set; }
        public double Green { get; set; }
        public double Blue { get; set; }
    }
}
