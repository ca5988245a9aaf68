/*
 * Holds an ordered loop of mesh-maker points and works on their 2D coordinates, read as (u, v)
 * surface parameters. Most methods treat the list as closed, pairing the last point with the
 * first, and those that start from this[Count - 1] need a non-empty list. The methods measure
 * parameter ranges, detect steps that jump a whole parameter span across a periodic seam, compute
 * orientation from signed area, remove near-duplicate and seam points in place, copy or slice
 * loops, and write loops as polylines to JSON for debugging. IsPeriodic is carried into copies,
 * polylines and similarity checks.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Maths;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Meshes;

namespace GalriVo.Geometry.Meshes.Makers
{
    public sealed class MeshMakerPointList : List<MeshMakerPoint>, GalriVo.Base.Editables.ISimilar
    {
        /// <summary>
        /// Sign of the loop's signed area: positive is CCW, negative is CW, and Unknown means the
        /// area is zero within tolerance.
        /// </summary>
        public enum Orientation
        {
            Unknown = 0,
            CCW = 1,
            CW = -1,
        }

        public bool IsInnerLoop;
        /// <summary>
        /// When true, the loop is closed without repeating its first point at the end. Clean then
        /// also compares the last point with the first, and SetIsPeriodic removes such a repeat.
        /// </summary>
        public bool IsPeriodic;
        

        /// <summary>
        /// Only widens the caller's bounds, so the outputs must be seeded first, for example with
        /// double.MaxValue for the minima and double.MinValue for the maxima. An empty list leaves
        /// them unchanged.
        /// </summary>
        public void GetDelta(ref double outMinU, ref double outMaxU, ref double outMinV, ref double outMaxV)
        {
            for (int i = 0; i < this.Count; i++)
            {
                MeshMakerPoint point = this[i];
                double u = point.Po2D.X;
                double v = point.Po2D.Y;
                if (outMinU > u)
                {
                    outMinU = u;
                }
                if (outMaxU < u)
                {
                    outMaxU = u;
                }
                if (outMinV > v)
                {
                    outMinV = v;
                }
                if (outMaxV < v)
                {
                    outMaxV = v;
                }
            }
        }

        /// <summary>
        /// Walks every edge of the closed loop, starting with last-to-first, and adds positive and
        /// negative steps to separate totals while tracking the u and v extent. A direction counts
        /// as full range when forward and backward travel match and the extent equals the given
        /// span. Example: u values 0, 1, 2 with a span of 2 give steps -2, +1, +1, so 2 forward, 2
        /// back and an extent of 2, hence true.
        /// </summary>
        public void IsFullRange(Range1D inRangeU, Range1D inRangeV, out bool outFullRangeU, out bool outFullRangeV)
        {
            double deltaPosU = 0.0;
            double deltaPosV = 0.0;
            double deltaNegU = 0.0;
            double deltaNegV = 0.0;
            double minU = double.MaxValue;
            double maxU = double.MinValue;
            double minV = double.MaxValue;
            double maxV = double.MinValue;

            MeshMakerPoint iPoint = this[this.Count - 1];
            for (int i = 0; i < this.Count; i++)
            {
                MeshMakerPoint jPoint = this[i];

                double iu = iPoint.Po2D.X;
                double iv = iPoint.Po2D.Y;
                double ju = jPoint.Po2D.X;
                double jv = jPoint.Po2D.Y;

                double deltaU = ju - iu;
                double deltaV = jv - iv;

                if (deltaU < 0)
                {
                    deltaNegU += deltaU;
                }
                else
                {
                    deltaPosU += deltaU;
                }

                if (deltaV < 0)
                {
                    deltaNegV += deltaV;
                }
                else
                {
                    deltaPosV += deltaV;
                }

                if (minU > ju)
                {
                    minU = ju;
                }
                if (maxU < ju)
                {
                    maxU = ju;
                }
                if (minV > jv)
                {
                    minV = jv;
                }
                if (maxV < jv)
                {
                    maxV = jv;
                }
                iPoint = jPoint;
            }

            deltaNegU = System.Math.Abs(deltaNegU);
            deltaPosU = System.Math.Abs(deltaPosU);
            deltaNegV = System.Math.Abs(deltaNegV);
            deltaPosV = System.Math.Abs(deltaPosV);

            outFullRangeU = deltaPosU.EqualsWithTolFast(deltaNegU) && inRangeU.Span.EqualsWithTolFast((System.Math.Abs(maxU - minU)));
            outFullRangeV = deltaPosV.EqualsWithTolFast(deltaNegV) && inRangeV.Span.EqualsWithTolFast((System.Math.Abs(maxV - minV)));
        }

        /// <summary>
        /// Sums the net u and v steps around the closed loop, skipping any step whose size equals
        /// the whole span, as a jump across a seam does. For u values 0, 0.5, 1 with span 1, the
        /// closing step from 1 to 0 is skipped and the result is 1, one full turn. A loop that
        /// never wraps sums to zero.
        /// </summary>
        public void GetDeltaPeriodicUV(Range1D inRangeU, Range1D inRangeV, out double outDeltaU, out double outDeltaV)
        {
            double deltaU = 0.0;
            double deltaV = 0.0;
            MeshMakerPoint iPoint = this[this.Count - 1];
            for (int i = 0; i < this.Count; i++)
            {
                MeshMakerPoint jPoint = this[i];

                double iu = iPoint.Po2D.X;
                double iv = iPoint.Po2D.Y;
                double ju = jPoint.Po2D.X;
                double jv = jPoint.Po2D.Y;

                double tmpDeltaU = ju - iu;
                double tmpDeltaV = jv - iv;

                bool uIsPeriodic = System.Math.Abs(tmpDeltaU).EqualsWithTolFast(inRangeU.Span);
                bool vIsPeriodic = System.Math.Abs(tmpDeltaV).EqualsWithTolFast(inRangeV.Span);

                if (!uIsPeriodic)
                {
                    deltaU += tmpDeltaU;
                }

                if (!vIsPeriodic)
                {
                    deltaV += tmpDeltaV;
                }

                iPoint = jPoint;
            }
            outDeltaU = deltaU;
            outDeltaV = deltaV;
        }

        /// <summary>
        /// Starts at the first point whose u matches inMinU, or at index 0 when none does, since
        /// FirstOrDefault then returns 0. It then compares the u of the two points that GetNext
        /// yields in turn from that index.
        /// </summary>
        public bool IsUIncreasing(double inMinU)
        {
            int index = FindU(inMinU).FirstOrDefault();
            double u0 = this.GetNext(index, out index).Po2D.X;
            double u1 = this.GetNext(index, out index).Po2D.X;
            return u1 > u0;
        }

        /// <summary>
        /// Same test on v, starting from the first point whose v matches inMinV.
        /// </summary>
        public bool IsVIncreasing(double inMinV)
        {
            int index = FindV(inMinV).FirstOrDefault();
            double v0 = this.GetNext(index, out index).Po2D.Y;
            double v1 = this.GetNext(index, out index).Po2D.Y;
            return v1 > v0;
        }

        /// <summary>
        /// Lazily yields, in increasing order, each index whose u equals inU within EqualsWithTol.
        /// FindFirstU and IsUIncreasing use only the first one.
        /// </summary>
        public IEnumerable<int> FindU(double inU)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Po2D.X.EqualsWithTol(inU))
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// Returns -1 when no point matches, which callers can test for, whereas FirstOrDefault in
        /// IsUIncreasing falls back to 0.
        /// </summary>
        public int FindFirstU(double inU)
        {
            foreach (int index in FindU(inU))
            {
                return index;
            }
            return -1;
        }

        public int FindFirstV(double inV)
        {
            foreach (int index in FindV(inV))
            {
                return index;
            }
            return -1;
        }

        /// <summary>
        /// Looks for a step between consecutive points that is larger than half the given width,
        /// and returns the index after it, or -1 if there is none. With bounds 0 and 1 the
        /// threshold is 0.5, so u values 0.9, 0.95, 0.02 return 2. The closing step from last to
        /// first is not checked, and both branches test the absolute step.
        /// </summary>
        public int FirstUDiscontinuity(double inUMin, double inUMax)
        {
            double tolU = (System.Math.Abs(inUMax - inUMin)) / 2.0;
            for (int i = 0; i < this.Count - 1; i++)
            {
                double u0 = this[i].Po2D.X;
                double u1 = this[i + 1].Po2D.X;
                if (u0 < u1)
                {
                    if (u1 - u0 > tolU)
                    {
                        return i + 1;
                    }
                }
                else
                {
                    if (u0 - u1 > tolU)
                    {
                        return i + 1;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same search on v.
        /// </summary>
        public int FirstVDiscontinuity(double inVMin, double inVMax)
        {
            double tolV = (System.Math.Abs(inVMax - inVMin)) / 2.0;
            for (int i = 0; i < this.Count - 1; i++)
            {
                double v0 = this[i].Po2D.Y;
                double v1 = this[i + 1].Po2D.Y;
                if (v0 < v1)
                {
                    if (v1 - v0 > tolV)
                    {
                        return i + 1;
                    }
                }
                else
                {
                    if (v0 - v1 > tolV)
                    {
                        return i + 1;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Lazily yields each index whose v equals inV within EqualsWithTol.
        /// </summary>
        public IEnumerable<int> FindV(double inV)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Po2D.Y.EqualsWithTol(inV))
                {
                    yield return i;
                }
            }
        }

        public double GetU(int inId)
        {
            return this[inId].Po2D.X;
        }

        /// <summary>
        /// Neighbours come from GetPrevious and GetNext, so how the ends of the list are handled
        /// depends on those helpers.
        /// </summary>
        public double GetPreviousU(int inId)
        {
            return this.GetPrevious(inId).Po2D.X;
        }

        public double GetNextU(int inId)
        {
            return this.GetNext(inId).Po2D.X;
        }

        public double GetV(int inId)
        {
            return this[inId].Po2D.Y;
        }

        public double GetPreviousV(int inId)
        {
            return this.GetPrevious(inId).Po2D.Y;
        }

        public double GetNextV(int inId)
        {
            return this.GetNext(inId).Po2D.Y;
        }

        public MeshMakerPointList()
        {
            IsInnerLoop = false;
            IsPeriodic = false;
        }

        public MeshMakerPointList(int inCapacity) : base(inCapacity)
        {
            IsInnerLoop = false;
            IsPeriodic = false;
        }
        public MeshMakerPointList(IList<MeshMakerPoint> inList) : base(inList)
        {
            IsInnerLoop = false;
            IsPeriodic = false;
        }

        /// <summary>
        /// A meshmakerpoint list starting from node inStartIndex and ended by node inEndIndex.
        /// </summary>
        public MeshMakerPointList(MeshMakerPointList inMeshMakerPointList, int inStartIndex, int inEndIndex)
        {
            IsInnerLoop = false;
            IsPeriodic = false;
            // The end index is exclusive. When inEndIndex is not greater than inStartIndex, the
            // copy wraps past the end: for Count 6, start 4 and end 2 it takes indices 4, 5, 0, 1,
            // and a start equal to the end takes the whole loop beginning at start. IsPeriodic and
            // IsInnerLoop start false whatever the source holds.
            bool directFill = inEndIndex > inStartIndex;
            int count = directFill ? inEndIndex - inStartIndex : (inMeshMakerPointList.Count - inStartIndex) + inEndIndex;
            count += 2; // Ajout pour sécupérer des points 
            this.Capacity = count;
            if (directFill)
            {
                for (int i = inStartIndex; i < inEndIndex; i++)
                {
                    this.Add(inMeshMakerPointList[i]);
                }
            }
            else
            {
                for (int i = inStartIndex; i < inMeshMakerPointList.Count; i++)
                {
                    this.Add(inMeshMakerPointList[i]);
                }

                for (int i = 0; i < inEndIndex; i++)
                {
                    this.Add(inMeshMakerPointList[i]);
                }
            }
        }

        /// <summary>
        /// Widens the caller's u bounds only, so they must be seeded before the call.
        /// </summary>
        public void RangeU(ref double ioMinU, ref double ioMaxU)
        {
            for (int i = 0; i < this.Count; i++)
            {
                MeshMakerPoint point = this[i];
                double u = point.Po2D.X;
                if (u > ioMaxU)
                {
                    ioMaxU = u;
                }
                if (u < ioMinU)
                {
                    ioMinU = u;
                }
            }
        }

        public void RangeUV(ref double ioMinU, ref double ioMaxU, ref double ioMinV, ref double ioMaxV)
        {
            for (int i = 0; i < this.Count; i++)
            {
                Point2D point = this[i].Po2D;
                double u = point.X;
                if (u > ioMaxU)
                {
                    ioMaxU = u;
                }
                if (u < ioMinU)
                {
                    ioMinU = u;
                }
                // The same local is reused for v.
                u = point.Y;
                if (u > ioMaxV)
                {
                    ioMaxV = u;
                }
                if (u < ioMinV)
                {
                    ioMinV = u;
                }
            }
        }

        /// <summary>
        /// Walks the open edges, keeping running sums of the u and v steps. Each flag turns true
        /// the first time its running sum is nonzero within tolerance. After the closing step from
        /// last to first is added, a direction is full range when its flag is set and its total is
        /// zero within tolerance.
        /// </summary>
        public void IsFullRange(out bool outIsFullRangeU, out bool outIsFullRangeV)
        {
            double sumU = 0.0;
            double sumV = 0.0;

            bool hasOnlyPositiveOrZeroU = false;
            bool hasOnlyPositiveOrZeroV = false;

            Point2D u, v;
            for (int i = 0; i + 1 < this.Count; i++)
            {
                u = this[i].Po2D;
                v = this[i + 1].Po2D;
                sumU += v.X - u.X;
                sumV += v.Y - u.Y;

                if (!hasOnlyPositiveOrZeroU)
                {
                    hasOnlyPositiveOrZeroU = !sumU.EqualsWithTolFast(0.0);
                }
                if (!hasOnlyPositiveOrZeroV)
                {
                    hasOnlyPositiveOrZeroV = !sumV.EqualsWithTolFast(0.0);
                }
            }

            // Traiter le senement de retours
            u = this[this.Count - 1].Po2D;
            v = this[0].Po2D;
            sumU += v.X - u.X;
            sumV += v.Y - u.Y;

            outIsFullRangeU = hasOnlyPositiveOrZeroU && sumU.EqualsWithTolFast(0.0);
            outIsFullRangeV = hasOnlyPositiveOrZeroV && sumV.EqualsWithTolFast(0.0);
        }

        public void Clean()
        {
            // Uses a default tolerance of 1e-9 in the 2D coordinates.
            Clean(1e-9);
        }

        /// <summary>
        /// Check the proximity of 2 points and remove in case of similarity
        /// </summary>
        public void Clean(double inLinearTolerance)
        {
            if (Count == 0)
            {
                return;
            }
            // Squared distances are compared with the squared tolerance, which avoids a square
            // root. A tolerance of 0.01 gives 1e-4, so (0, 0) and (0.005, 0), at 2.5e-5 apart,
            // count as one point.
            double sqrTol = inLinearTolerance * inLinearTolerance;
            // Going backward keeps the indices still to be visited valid after RemoveAt. In a run
            // of close points each point is compared with its predecessor, so the run shrinks
            // toward its first point.
            for (int i = this.Count - 1; i >= 1; i--)
            {
                Point2D p2d0 = this[i - 1].Po2D;
                Point2D p2d1 = this[i].Po2D;

                double dx = (p2d0.X - p2d1.X);
                double dy = (p2d0.Y - p2d1.Y);
                if ((dx * dx + dy * dy) < sqrTol)
                {
                    this.RemoveAt(i);
                }
            }
            // A periodic loop also closes from last to first, so a last point lying on top of the
            // first is dropped as well.
            if (IsPeriodic)
            {
                Point2D p2d0 = this[0].Po2D;
                Point2D p2d1 = this[this.Count - 1].Po2D;

                double dx = (p2d0.X - p2d1.X);
                double dy = (p2d0.Y - p2d1.Y);

                if ((dx * dx + dy * dy) < sqrTol)
                {
                    this.RemoveAt(this.Count - 1);
                }
            }
        }

        /// <summary>
        /// Copies each point through its own Copy, passing inShift along in output order, and
        /// reverses the point order when asked. IsPeriodic is kept but IsInnerLoop is not.
        /// </summary>
        public MeshMakerPointList Copy(bool inReverse, ref int inShift)
        {
            MeshMakerPointList result = new MeshMakerPointList(this.Count) { IsPeriodic = IsPeriodic };
            if (inReverse)
            {
                for (int i = this.Count - 1; i >= 0; i--)
                {
                    result.Add(this[i].Copy(ref inShift));
                }
            }
            else
            {
                for (int i = 0; i < this.Count; i++)
                {
                    result.Add(this[i].Copy(ref inShift));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the bounding rectangle of the 2D coordinates only.
        /// </summary>
        public Range2D ComputeBox()
        {
            return new Range2D(this.Select((p) => p.Po2D));
        }

        /// <summary>
        /// Turning periodicity on drops a last point that has the same Id as the first, so the
        /// closing point is not stored twice; this needs a non-empty list. Turning it off changes
        /// nothing else.
        /// </summary>
        public void SetIsPeriodic(bool inIsPeriodic)
        {
            this.IsPeriodic = inIsPeriodic;
            if (IsPeriodic)
            {
                if (this[0].Id == this[this.Count - 1].Id)
                {
                    this.RemoveAt(this.Count - 1);
                }
            }
        }

        /// <summary>
        /// Shoelace sum over all edges including last-to-first, which equals twice the signed area.
        /// For the square (0,0), (1,0), (1,1), (0,1) the terms are 0, 1, 1, 0, giving a sum of 2
        /// and so CCW. An empty list or a degenerate loop gives Unknown.
        /// </summary>
        public Orientation GetOrientation()
        {
            double area = 0.0;
            int nextIndex = 0;
            for (int i = 0; i < this.Count; i++)
            {
                Point2D p0 = this[i].Po2D;
                nextIndex = i == this.Count - 1 ? 0 : i + 1;
                Point2D p1 = this[nextIndex].Po2D;

                area += p0.X * p1.Y - p0.Y * p1.X;
            }

            if (area.EqualsWithTol(0.0)) return Orientation.Unknown;
            return area > 0 ? Orientation.CCW : Orientation.CW;
        }

        /// <summary>
        /// Finds steps that jump a whole span in one parameter while the other parameter stays put,
        /// and records one end of each. It then removes pairs of adjacent recorded points in place.
        /// A u jump takes precedence, and v is checked only when u did not jump.
        /// </summary>
        public void CleanPeriodicUV(Range1D inRangeU, Range1D inRangeV)
        {
            Point2D point0, point1;

            // On détecte les points périodiques. 
            List<int> periodicIndexes = new List<int>(2);
            for (int i = 0; i < this.Count; i++)
            {
                point0 = this[i].Po2D;
                point1 = (i == this.Count - 1) ? this[0].Po2D : this[i + 1].Po2D;

                double u0 = point0.X;
                double u1 = point1.X;
                double v0 = point0.Y;
                double v1 = point1.Y;

                bool uIsPeriodic = false;
                bool vIsPeriodic = false;
                double deltaU = u1 - u0;
                double deltaV = v1 - v0;
                if (System.Math.Abs(deltaU).EqualsWithTolFast(inRangeU.Span) && v1.EqualsWithTolFast(v0))
                {
                    uIsPeriodic = true;
                    
                }
                if (System.Math.Abs(deltaV).EqualsWithTolFast(inRangeV.Span) && u1.EqualsWithTolFast(u0))
                {
                    vIsPeriodic = true;
                }
                if (uIsPeriodic)
                {
                    // Walks back from the point before i, wrapping from 0 to Count - 1 and
                    // skipping indices already recorded, to find a reference point that is not
                    // itself on the seam.
                    int index = i - 1 >= 0 ? i - 1 : this.Count - 1;
                    while (periodicIndexes.Contains(index))
                    {
                        index = index - 1 >= 0 ? index - 1 : this.Count - 1;
                    }
                    double uPrevious = this[index].Po2D.X;


                    double deltaIp1 = u1 - uPrevious;
                    double deltaI = u0 - uPrevious;

                    // Records whichever end of the jump lies farther from the reference point.
                    // Example: with reference u 0.1, u0 0 and u1 1 on span 1, |0.9| is greater
                    // than |-0.1|, so i + 1 is recorded.
                    if (System.Math.Abs(deltaIp1) > System.Math.Abs(deltaI))
                    {
                        // i + 1 wraps to 0 when the jump is on the closing edge.
                        periodicIndexes.Add(i + 1 == this.Count ? 0 : i + 1);
                    }
                    else
                    {
                        periodicIndexes.Add(i);
                    }
                }
                else
                {
                    if (vIsPeriodic)
                    {
                        int index = i - 1 >= 0 ? i - 1 : this.Count - 1;
                        while (periodicIndexes.Contains(index))
                        {
                            index = index - 1 >= 0 ? index - 1 : this.Count - 1;
                        }
                        double vPrevious = this[index].Po2D.Y;


                        double deltaIp1 = v1 - vPrevious;
                        double deltaI = v0 - vPrevious;

                        if (System.Math.Abs(deltaIp1) > System.Math.Abs(deltaI))
                        {
                            periodicIndexes.Add(i + 1 == this.Count ? 0 : i + 1);
                        }
                        else
                        {
                            periodicIndexes.Add(i);
                        }
                    }
                }
            }

            // On détecte les points periodiques correspondant à des retours. 
            // On obtient une liste de valeur du type 2 , 3, 4 ,5 par exemple
            // Parcourus de droite à gauche
            if (periodicIndexes.Count > 1)
            {
                // Descending order means removals at higher indices leave the lower ones valid.
                // Recorded indices 4 and 5 become [5, 4]; they are adjacent, so RemoveAt(4) twice
                // removes the original points 4 and 5. Pairs whose indices are not adjacent are
                // left as they are.
                periodicIndexes.Sort();
                periodicIndexes.Reverse();

                // On parcourt 
                for (int i = 0; i + 1 < periodicIndexes.Count; i += 2)
                {
                    int iIndex = periodicIndexes[i];
                    // The pairing assumes an even number of recorded indices. With an odd count, the
                    // last recorded index is left unpaired.
                    int jIndex = periodicIndexes[i + 1];
                    if (iIndex == jIndex + 1)
                    {
                        this.RemoveAt(jIndex);
                        this.RemoveAt(jIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same shoelace sum as GetOrientation, but a step that jumps a whole span is
        /// treated as standing still in that parameter, so seam jumps add no area.
        /// </summary>
        public Orientation GetOrientationPeriodicUV(Range1D inRangeU, Range1D inRangeV)
        {
            double area = 0.0;
            int nextIndex = 0;
            double deltaU = 0.0;
            double deltaV = 0.0;
            for (int i = 0; i < this.Count; i++)
            {
                Point2D p0 = this[i].Po2D;
                nextIndex = i == this.Count - 1 ? 0 : i + 1;
                Point2D p1 = this[nextIndex].Po2D;

                double u0 = p0.X;
                double u1 = p1.X;

                double v0 = p0.Y;
                double v1 = p1.Y;

                deltaU = u1 - u0;
                deltaV = v1 - v0;
                if (System.Math.Abs(deltaU).EqualsWithTolFast(inRangeU.Span))
                {
                    u1 = u0;
                }

                if (System.Math.Abs(deltaV).EqualsWithTolFast(inRangeV.Span))
                {
                    v1 = v0;
                }

                area += u0 * v1 - v0 * u1;
            }

            if (area.EqualsWithTol(0.0)) return Orientation.Unknown;
            return area > 0 ? Orientation.CCW : Orientation.CW;
        }

        /// <summary>
        /// Reverses in place only when the current orientation is known and differs. The current
        /// orientation comes from GetOrientation rather than the periodic form, and Unknown leaves
        /// the list untouched.
        /// </summary>
        public void SetOrientation(Orientation inOrientation)
        {
            Orientation current = GetOrientation();
            if (current != Orientation.Unknown && current != inOrientation)
            {
                this.Reverse();
            }
        }

        /// <summary>
        /// Scales u and v by separate factors and copies IsPeriodic to the polyline.
        /// </summary>
        public PolylineCurve2D GetPolyline2D(double inFactorX, double inFactorY)
        {
            PolylineCurve2D polyline = new PolylineCurve2D(this.Count);
            for (int i = 0; i < this.Count; i++)
            {
                MeshMakerPoint point = this[i];
                polyline.Add(new Point2D(point.Po2D.X * inFactorX, point.Po2D.Y * inFactorY));
            }
            polyline.IsPeriodic = IsPeriodic;
            return polyline;
        }


        /// <summary>
        /// Requires the same type, periodic flag and count, plus pairwise similar points at equal
        /// indices. A rotated or reversed copy of the same loop is therefore not similar, and
        /// IsInnerLoop is not compared.
        /// </summary>
        public bool IsSimilar(object inOther)
        {
            MeshMakerPointList other = inOther as MeshMakerPointList;
            if (other == null)
            {
                return false;
            }
            if (IsPeriodic != other.IsPeriodic)
            {
                return false;
            }
            if (Count != other.Count)
            {
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                if (!Editable.AreSimilar(this[i], other[i]))
                {
                    return false;
                }
            }
            return true;
        }


        #region Debug

        /// <summary>
        /// Writes the loop as a single scaled polyline to a JSON file.
        /// </summary>
        internal static void Dump(MeshMakerPointList inMeshMakerPointList, string inFilename, double inXFactor, double inYFactor)
        {
            List<PolylineCurve2D> polylines = new List<PolylineCurve2D>()
            {
                inMeshMakerPointList.GetPolyline2D(inXFactor, inYFactor)
            };
            polylines.WriteToJsonFile(inFilename);
        }

        /// <summary>
        /// Writes the first loop, when it is not null, followed by each loop of the list.
        /// </summary>
        internal static void Dump(MeshMakerPointList inMeshMakerPointList, List<MeshMakerPointList> inMeshMakerPointListList, string inFilename, double inXFactor, double inYFactor)
        {
            List<PolylineCurve2D> polylines = new List<PolylineCurve2D>((inMeshMakerPointListList?.Count ?? 0) + 1);
            if (inMeshMakerPointList != null)
            {
                polylines.Add(inMeshMakerPointList.GetPolyline2D(inXFactor, inYFactor));
            }

            if (inMeshMakerPointListList != null)
            {
                for (int i = 0; i < inMeshMakerPointListList.Count; i++)
                {
                    polylines.Add(inMeshMakerPointListList[i].GetPolyline2D(inXFactor, inYFactor));
                }
            }
            polylines.WriteToJsonFile(inFilename);
        }

        /// <summary>
        /// Works like the two-loop form, and also writes each point of the third list as its own
        /// one-point, non-periodic polyline.
        /// </summary>
        internal static void Dump(MeshMakerPointList inMeshMakerPointList, List<MeshMakerPointList> inMeshMakerPointListList, MeshMakerPointList inMeshMakerPointList2, string inFilename, double inXFactor, double inYFactor)
        {
            List<PolylineCurve2D> polylines = new List<PolylineCurve2D>();
            if (inMeshMakerPointList != null)
            {
                polylines.Add(inMeshMakerPointList.GetPolyline2D(inXFactor, inYFactor));
            }

            if (inMeshMakerPointListList != null)
            {
                for (int i = 0; i < inMeshMakerPointListList.Count; i++)
                {
                    polylines.Add(inMeshMakerPointListList[i].GetPolyline2D(inXFactor, inYFactor));
                }
            }
            if (inMeshMakerPointList2 != null)
            {
                for (int i = 0; i < inMeshMakerPointList2.Count; i++)
                {
                    MeshMakerPoint point = inMeshMakerPointList2[i];
                    PolylineCurve2D polyline = new PolylineCurve2D(1) { IsPeriodic = false };
                    polyline.Add(new Point2D(point.Po2D.X * inXFactor, point.Po2D.Y * inYFactor));
                    polylines.Add(polyline);
                }
            }
            polylines.WriteToJsonFile(inFilename);
        }

        /// <summary>
        /// Writes every loop of the list; the list must not be null.
        /// </summary>
        internal static void Dump(List<MeshMakerPointList> inMeshMakerPointListList, string inFilename, double inXFactor, double inYFactor)
        {
            List<PolylineCurve2D> polylines = new List<PolylineCurve2D>(inMeshMakerPointListList.Count);
            for (int i = 0; i < inMeshMakerPointListList.Count; i++)
            {
                polylines.Add(inMeshMakerPointListList[i].GetPolyline2D(inXFactor, inYFactor));
            }
            polylines.WriteToJsonFile(inFilename);
        }

        #endregion
    }
}
