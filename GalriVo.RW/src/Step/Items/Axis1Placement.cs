namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Только z координата указано.
    /// 180° чтобы оси полета в 0 в 180°.
    /// </summary>
    public class Axis1Placement : Placement
    {
        /// <summary>
        /// Not initialised, so it may be null.
        /// </summary>
        public Direction Axis { get; set; }
    }
}
