
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    ///  задает количество в измерительной системе через ValueComponent и единицы измерения через UnitComponent.
    /// </summary>
    public class MeasureRepresentationItem : RepresentationItem
    {
        /// <summary>
        /// Neither property is initialised, so both may be null.
        /// </summary>
        public MeasureValue ValueComponent { get; set; }
        public Unit UnitComponent { get; set; }
    }
}
