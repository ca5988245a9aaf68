/*
 * Extends ManifoldSolidBrep with a list of void shells, typed separately from its closed shell
 * type; Voids starts null, not empty.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    internal class BrepWithVoids<TOrientedClosedShell, TClosedShell> : ManifoldSolidBrep<TClosedShell> 
        where TOrientedClosedShell : class
        where TClosedShell : class
    {
        public List<TOrientedClosedShell> Voids { get; set; }

        public BrepWithVoids()
        {
            Voids = null;
        }
    }
}
