namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Подробности параметра, который указывает смещение в любой точке, по которой определяется кривая.
    /// ParameterValue = curve.GetParameterAt(point).
    /// point = curve.GetPointAt(ParameterValue).
    /// </summary>
    public class ParameterValue : TrimmingSelect
    {
        /// <summary>
        /// Parameter position on the basis curve, with no range check.
        /// </summary>
        public double Value { get; set; }
    }
}
