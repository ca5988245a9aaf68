/*
 * Keeps a list of constrainables whose IndexOf treats an entry as a match when it is the searched
 * object itself or when it reports containing it. This lets a nested item find the position of the
 * entry that holds it.
 */
using GalriVo.Geometry.Mechanisms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriVo.Geometry.Positioning.Constraints
{
    public class ConstrainableList : List<IConstrainable>
    {
        #region Constructors

        public ConstrainableList()
            : base()
        { }

        public ConstrainableList(Int32 inCapacity)
            : base(inCapacity)
        { }

        #endregion

        #region Functions

        /// <summary>
        /// Scans from the start and returns the first match, or -1. A null argument returns -1 at
        /// once, and null entries are skipped rather than asked about Contains.
        /// </summary>
        public Int32 IndexOf(IConstrainable inConstrainable)
        {
            if (inConstrainable == null)
                return -1;

            for (Int32 i = 0; i < this.Count; i++)
            {
                IConstrainable item = this[i];
                if (item != null)
                {
                    if (item == inConstrainable || item.Contains(inConstrainable))
                        return i;
                }
            }

            return -1;
        }

        #endregion
    }
}
