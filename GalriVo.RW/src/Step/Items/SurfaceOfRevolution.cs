
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Поверхность вращения определяется посредством перемещения образующей кривой.
    /// </summary>
    public class SurfaceOfRevolution : SweptSurface
    {
        /// <summary>
        /// Ось, которая ограниченный набор положений продолжается и определяет оси вращения неограниченной поверхности вращения.
        /// </summary>
        public Axis1Placement AxisPosition { get; set; }
    }
}
