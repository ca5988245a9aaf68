/*
 * Holds a list of units, which starts null until assigned.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcUnitAssignment
    {
        public List<IfcUnit> Units { get; set; }

        public IfcUnitAssignment()
        {
            this.Units = null;
        }
    }
}
