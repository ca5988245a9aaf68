namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Шрифт кривой, который используется для замены до тех пор, пока шрифты не становятся доступными.
    /// </summary>
    public class DraughtingPreDefinedCurveFont : PreDefinedCurveFont
    {
    }
}
