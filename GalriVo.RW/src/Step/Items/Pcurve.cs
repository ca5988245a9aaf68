namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Представляет кривую в пространстве параметров поверхности.
    /// </summary>
    class Pcurve<TDefinitionalRepresentation> : Curve, PcurveOrSurface
        where TDefinitionalRepresentation : class
    {
        /// <summary>
        /// Null until assigned, as is ReferenceToCurve.
        /// </summary>
        public Surface BasisSurface { get; set; } = null;
        public TDefinitionalRepresentation ReferenceToCurve { get; set; } = null;
    }
}
