/*
 * Unit built from a list of DerivedUnitElement entries; Elements starts null rather than empty.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class DerivedUnit : Unit, IDerivedUnit, NameAttributeSelect
    {
        public List<DerivedUnitElement> Elements { get; set; }

        public DerivedUnit()
        {
            Elements = null;
        }
    }
}
