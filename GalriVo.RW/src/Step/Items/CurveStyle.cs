namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Определяет стиль для кривой настройки свойств рендеринга.
    /// </summary>
    public class CurveStyle<TCurveFontOrScaledCurveFontSelect, TSizeSelect, TColour> : PresentationStyleSelect
        where TCurveFontOrScaledCurveFontSelect : class
        where TSizeSelect : class
        where TColour : class
    {
        /// <summary>
        /// Имя.
        /// </summary>
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Описывает образец непрерывных и отсутствующих сегментов штрихов, которые отображают кривую.
        /// </summary>
        public TCurveFontOrScaledCurveFontSelect CurveFont { get; set; } = null;
        /// <summary>
        /// Определяет ширину кривой.
        /// </summary>
        public TSizeSelect CurveWidth { get; set; } = null;
        /// <summary>
        /// Определяет цвет кривой.
        /// </summary>
        public TColour CurveColour { get; set; } = null;
    }
}
