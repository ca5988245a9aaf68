namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the fonts of a curve style.
    /// </summary>
    public interface CurveFontOrScaledCurveFontSelect
    {
    }
}
