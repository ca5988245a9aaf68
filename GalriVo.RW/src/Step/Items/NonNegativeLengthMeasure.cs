namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// не отрицательное значение длины.
    /// </summary>
    public class NonNegativeLengthMeasure : LengthMeasure
    {
    }
}
