/*
 * Declares Diagonal, a pair of vertex indexes, and DPState2, which holds a visibility flag, a
 * 64-bit weight and a list of diagonals. A new DPState2 is not visible, weighs 0 and has no list.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Makers;
using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.Algos
{
    internal struct Diagonal
    {
        public Int32 Index1;
        public Int32 Index2;

        public Diagonal(Int32 inIndex1, Int32 inIndex2)
        {
            this.Index1 = inIndex1;
            this.Index2 = inIndex2;
        }
    }

    internal class DPState2
    {
        public Boolean               Visible;
        public Int64                 Weight;
        public List<Diagonal> Pairs;

        public DPState2()
        {
            this.Visible = false;
            this.Weight  = 0;
            this.Pairs   = null;
        }
    }
}
