/*
 * Extends DateAndTimeAssignment with a list of DateAndTimeItem entries, which starts out null
 * rather than empty.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class AppliedDateAndTimeAssignment : DateAndTimeAssignment
    {
        public List<DateAndTimeItem> Items { get; set; }

        public AppliedDateAndTimeAssignment()
        {
            Items = null;
        }
    }
}
