namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the curve style fonts.
    /// </summary>
    public interface CurveStyleFontSelect
    {
    }
}
