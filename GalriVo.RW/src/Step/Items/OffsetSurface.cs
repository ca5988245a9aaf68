namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Смещает исходную с заданным расстоянием вдоль нормали D.
    /// </summary>
    class OffsetSurface : Surface
    {
        /// <summary>
        /// Поверхность-основание.
        /// </summary>
        public Surface BasisSurface { get; set; } = null;
        /// <summary>
        /// Расстояние смещения D.
        /// Значение смещения положительно вдоль векторного произведения du x dv.
        /// </summary>
        public double Distance { get; set; }
        /// <summary>
        /// Параметр смещения Flag - представляет простое логическое значение (false = нет самопересечения; true = самопересечение),
        /// которое везде либо истинно, либо ложно.
        /// </summary>
        public bool SelfIntersect { get; set; }
    }
}
