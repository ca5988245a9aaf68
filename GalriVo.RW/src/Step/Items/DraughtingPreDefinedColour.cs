
/*
 * Maps a predefined colour name to RGB components of 0 or 1, and HasColourValue always reports
 * true. GetRed, GetGreen and GetBlue each switch on the same eight lowercase names. Matching is
 * exact and case-sensitive, so "Red", an empty name or any unknown name gives 0 on every channel,
 * which is black.
 */
namespace GalriVo.RW.Step.Items
{
    public class DraughtingPreDefinedColour : PreDefinedColour
    {
        public override bool HasColourValue() { return true; }

        /// <summary>
        /// Example: yellow gives red 1, green 1 and blue 0.
        /// </summary>
        public override double GetRed() { return Name switch
        {
            "red" => 1,
            "green" => 0,
            "blue" => 0,
            "yellow" => 1,
            "magenta" => 1,
            "cyan" => 0,
            "black" => 0,
            "white" => 1,
            _ => 0,
        };
        }
        public override double GetGreen() { return Name switch
        {
            "red" => 0,
            "green" => 1,
            "blue" => 0,
            "yellow" => 1,
            "magenta" => 0,
            "cyan" => 1,
            "black" => 0,
            "white" => 1,
            _ => 0,
        };
        }
        public override double GetBlue() { return Name switch
        {
            "red" => 0,
            "green" => 0,
            "blue" => 1,
            "yellow" => 0,
            "magenta" => 1,
            "cyan" => 1,
            "black" => 0,
            "white" => 1,
            _ => 0,
        };
        }
    }
}
