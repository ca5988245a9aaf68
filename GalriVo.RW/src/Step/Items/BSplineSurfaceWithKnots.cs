using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Поверхность сплайновой (внутренней) решетки определяется его узлами, весом и контрольными полигональными координатами расстояниями.
    /// </summary>
    public class BSplineSurfaceWithKnots<TCartesianPoint> : BSplineSurface<TCartesianPoint>
        where TCartesianPoint : class
    {
        /// <summary>
        /// каждый мультиуел (Umultiplicities) множественность и куль координатных узлких (Uknots) подкладки числовой список из положительных целых чисел
        /// UKnotMultiplicities1 [ 1: UUpperIndexOnKnots ].
        /// </summary>
        public List<int> Umultiplicities { get; set; } = new();
        /// <summary>
        /// каждый мультиуел (Vmultiplicities) множественность и куль координатных узлких (Vknots) подкладки числовой список из положительных целых чисел
        /// VKnotMultiplicities1 [ 1: VUpperIndexOnKnots ].
        /// </summary>
        public List<int> Vmultiplicities { get; set; } = new();
        /// <summary>
        /// Элемент в U ​​направление.
        /// Список узлов для коллекции Umultiplicities.
        /// </summary>
        public List<double> Uknots { get; set; } = new();
        /// <summary>
        /// Элемент в V-направление.
        /// Список узлов для коллекции Vmultiplicities.
        /// </summary>
        public List<double> Vknots { get; set; } = new();
        /// <summary>
        /// Unspecified until set; knot and multiplicity lists start empty, so their lengths match
        /// only once filled.
        /// </summary>
        public KnotType KnotSpec { get; set; } = KnotType.Unspecified;
    }
}
