using System;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Задается тремя параметрами: Placement, MajorRadius и MinorRadius, и Boolean SelectOuter, значение которого ИСТИНА,
    /// если внешняя часть тора используется (область, где MinorRadius больше MajorRadius), и значение ЛОЖЬ, если используется внутренняя часть (область, где MinorRadius меньше MajorRadius).
    /// Его параметры (u, v) определены точно так же, как торообразная поверхность, но только для точек, удовлетворяющих условия вырождения: если U≠0, то V=0 иначе V может иметь любое значение.
    /// </summary>
    class DegenerateToroidalSurface : ToroidalSurface
    {
        /// <summary>
        /// True selects the outer part of the torus, false the inner part.
        /// </summary>
        public bool SelectOuter { get; set; }
    }
}
