namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// позитивное значение длины.
    /// </summary>
    public class PositiveLengthMeasure : NonNegativeLengthMeasure, SizeSelect
    {
    }
}
