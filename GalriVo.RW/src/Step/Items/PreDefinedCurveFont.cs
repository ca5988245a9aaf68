namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Описание шрифта кривой, который спроектирован с использованием различной концепции шрифта.
    /// </summary>
    public class PreDefinedCurveFont : PreDefinedItem, CurveStyleFontSelect, CurveFontOrScaledCurveFontSelect
    {
    }
}
