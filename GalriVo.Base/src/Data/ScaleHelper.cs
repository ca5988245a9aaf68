/*
 * Lists the Scale values and maps each one to a size multiplier, from 0.75 for seventy-five
 * percent up to 2.0 for two hundred percent.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Helper permettant de récupérer un facteur d’échelle en fonction d’une échelle
    /// </summary>
    public static class ScaleHelper
    {
        /// <summary>
        /// Yields the values lazily, in the order Enum.GetValues returns them, which is sorted by
        /// underlying value.
        /// </summary>
        public static IEnumerable<Scale> GetScales()
        {
            foreach (var scale in Enum.GetValues(typeof(Scale)))
            {
                yield return (Scale)scale;
            }
        }

        /// <summary>
        /// Any value without a case, including an integer cast to Scale, falls back to 1.0. For
        /// example, HundredAndTwentyFivePercent gives 1.25, so a 40-unit size becomes 50.
        /// </summary>
        public static float GetFactor(Scale inScale)
        {
            switch (inScale)
            {
                case Scale.SeventyFivePercent:
                    return 0.75f;
                case Scale.HundredPercent:
                    return 1.0f;
                case Scale.HundredAndTwentyFivePercent:
                    return 1.25f;
                case Scale.HundredAndFiftyPercent:
                    return 1.5f;
                case Scale.HundredAndSeventyFivePercent:
                    return 1.75f;
                case Scale.TwoHundredPercent:
                    return 2.0f;
                default:
                    return 1.0f;
            }
        }
    }
}
