using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Представляет кривую, которая ограничена одной кривой в двух круговых параметрических координатах или двух точках.
    /// (Круговая параметрическая координата–угол)
    /// </summary>
    public class TrimmedCurve<TCurve> : BoundedCurve
        where TCurve : class
    {
        /// <summary>
        /// Направление определенной обрезка усеченной кривой будет либо такое же, как для неудавшихся, или он возьмет обратный направление
        /// исходная кривая.
        /// </summary>
        public TCurve BasisCurve { get; set; }
        /// <summary>
        /// Выбор между точкой и параметра обрезанной кривой начале.
        /// Список TrimmingSelect содержит только одно значение.
        /// </summary>
        public List<TrimmingSelect> Trim1 { get; set; }
        /// <summary>
        /// Выбор между точкой и параметра обрезанной кривой конце.
        /// Список TrimmingSelect содержит только одно значение.
        /// </summary>
        public List<TrimmingSelect> Trim2 { get; set; }
        /// <summary>
        /// Индикация обрезанной кривой в том же направлении, исходная кривая (ИСТИНЫ) или направление, как обратное (ЛОЖЬ).
        /// </summary>
        public bool SenseAgreement { get; set; }
        /// <summary>
        /// Логическое значение показывает предпочтительность MasterRepresentation.
        ///
        /// </summary>
        public TrimmingPreference MasterRepresentation { get; set; }

        /// <summary>
        /// Trim1 and Trim2 start empty rather than null; BasisCurve stays null until assigned.
        /// </summary>
        public TrimmedCurve() {
            BasisCurve = default;
            Trim1 = new();
            Trim2 = new();
            // The default is false, that is, the opposite direction to the basis curve, until it
            // is set.
            SenseAgreement = false;
            // Unspecified until read from data.
            MasterRepresentation = TrimmingPreference.Unspecified;
        }
    }
}
