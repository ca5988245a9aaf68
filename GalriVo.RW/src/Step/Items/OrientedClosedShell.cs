namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Представляет поверхность.
    /// “Грани остаются неизменными, но роли внутреннего и внешнего меняются местами”.
    /// </summary>
    class OrientedClosedShell : ClosedShell
    {
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ClosedShell ClosedShellElement { get; set; } = null;
        public bool Orientation { get; set; }
    }
}
