using System.Collections.Generic;
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Список определяет последовательный обход кривой, которая был разделен на ограниченные кривые
    /// (<see cref="CompositeCurveSegment"/>), которая сама может быть составлена ​​из ограниченных кривых и срок действия ограничений
    /// передача условий.
    /// </summary>
    /// <typeparam name="TCompositeCurveSegment"></typeparam>
    public class CompositeCurve<TCompositeCurveSegment> : BoundedCurve
        where TCompositeCurveSegment : class
    {
        /// <summary>
        /// Список равен нулю, если полную композитную кривую нельзя записать без пересечения.
        /// Обычно это означает, что набор объекта, которые подключены к объекту CompositeCurveSegment, перекрытие друг друга.
        /// Это определенное пересечение и не включает в себя пунктов, которые почти на себя.
        /// </summary>
        public List<TCompositeCurveSegment> Segments { get; set; }
        /// <summary>
        /// Список определяет последовательный обход кривой, которая была разделен на ограниченные кривые
        /// <see cref="CompositeCurveSegment"/>
        /// </summary>
        public bool? SelfIntersect { get; set; }

        /// <summary>
        /// Segments starts empty rather than null.
        /// </summary>
        public CompositeCurve() {
            Segments = new();
            // Null means self-intersection is unknown, as distinct from false.
            SelfIntersect = null;
        }
    }
}
