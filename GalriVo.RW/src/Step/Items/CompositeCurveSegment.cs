/*
 * One segment of a composite curve: a transition code, a parent curve and a SameSens flag that
 * starts true while ParentCurve starts null.
 */
namespace GalriVo.RW.Step.Items
{
    public class CompositeCurveSegment<TTransitionCode, TCurve>
        where TTransitionCode : struct
        where TCurve : class
    {
        public TTransitionCode Transition { get; set; }
        public bool SameSens { get; set; }
        public TCurve ParentCurve { get; set; }

        public CompositeCurveSegment()
        {
            SameSens = true;
            ParentCurve = null;
        }
    }
}
