/*
 * Turns each B-Rep face into triangles. CreateMeshOnFace polygonizes the face bounds into closed
 * 3D loops, sorts them into outer and inner lists, packs the per-face settings into a
 * BrepMeshMakerFaceParameters value and dispatches on the surface topology to one of the Tesselate
 * methods. Those methods map the loops into the surface's UV space, cut or merge them along
 * periodic seams, and seed interior grid points no farther apart than a tolerance. They then
 * triangulate each outer region against the holes, usually with the thread's QualityMesher first
 * and Delaunay2D or Poly2Tri as fallback. Region results are merged with UnionWith and passed to
 * AddFacetsToMesh; several methods mutate the 3D loop lists they receive, and most new points are
 * numbered from one per-face ioUniqueId counter.
 */
using Poly2Tri;
using GalriVo.Base.Comparers;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Core.Logs;
using GalriVo.Geometry.Algos.Splitting;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using GalriVo.Geometry.Algos.TriangleNet.Meshing;
using GalriVo.Geometry.Algos.Triangulation;
using Contour = GalriVo.Geometry.Algos.TriangleNet.Geometry.Contour;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;
using System;
using System.Linq;
using System.Threading;

namespace GalriVo.Geometry.Meshes.Makers {

    /// <summary>
    /// Meshes the faces of a B-Rep, one tessellation strategy per surface topology.
    /// </summary>
    public abstract class BrepMeshMaker<TFacesContainer> : BaseBrepMeshMaker<TFacesContainer> where TFacesContainer : class, IFacesContainer {

        /// <summary>
        /// One QualityMesher per thread, created the first time Value is read in CreateMeshOnFace;
        /// trackAllValues is false, so the instances are not gathered into a Values list. Every
        /// face meshed on a thread reuses that thread's instance, so an instance is reused across
        /// faces but never shared between threads.
        /// </summary>
        private readonly ThreadLocal<QualityMesher> qualityMeshers;

        /// <summary>
        /// Meshes a face whose surface is a RevoluteSurface, either directly or as the basis of an
        /// OffsetSurface; any other surface returns null. Loops are mapped to UV and cut along
        /// periodic seams by CutLoops. Each cut piece gets its own interior grid, sized from that
        /// piece's extent, and is triangulated with the quality mesher only. A piece that fails
        /// adds nothing and the successful pieces are unioned; null comes back when CutLoops gives
        /// no pieces or none triangulates.
        /// </summary>
        private MeshMakerTriangulation TesselateRevolvedSurface(BrepMeshMakerFaceParameters inParameters,
          System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {
            RevoluteSurface revolvedSurface;
            var of = inSurface as OffsetSurface;
            if (of != null) revolvedSurface = of.BasisSurface as RevoluteSurface;
            else revolvedSurface = inSurface as RevoluteSurface;
            if (revolvedSurface == null) return null;

            // Outer and inner UV loops go into one list, differing only by the flag passed to
            // ToUVSpace (false for outer loops, true for inner ones). CutLoops later hands them
            // back regrouped as pieces to triangulate and a shared hole list. Loops that ToUVSpace
            // cannot map come back null and are dropped.
            System.Collections.Generic.List<MeshMakerPointList> outers = new System.Collections.Generic.List<MeshMakerPointList>(inOuterLoops3D.Count + inInnerLoops3D.Count);
            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var loop = inOuterLoops3D[i].ToUVSpace(inSurface, false, ref ioUniqueId);

                if (loop != null) {
                    // Outer loops are reversed when the face is NOT reversed, while the inner
                    // loops below are reversed when it is. This is the opposite of the other
                    // Tesselate methods, which reverse both kinds only for reversed faces. The
                    // facet orientation used later in this method is also the flipped one.
                    if (!inParameters.FaceIsReversed) loop.Reverse();

                    outers.Add(loop);
                }
            }
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var loop = inInnerLoops3D[i].ToUVSpace(inSurface, true, ref ioUniqueId);

                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();

                    outers.Add(loop);
                }
            }

            System.Collections.Generic.List<MeshMakerPointList> split, to2DSpace;
            // CutLoops receives the full U and V ranges twice and the angular tolerance as both
            // sampling steps. It fills split with the outer pieces and to2DSpace with the loops
            // passed as holes to every piece. Its boolean result is ignored here; only a null
            // split stops the method.
            MeshMaker.CutLoops(outers, inParameters.Periodicities, inParameters.URange, inParameters.VRange,
                inParameters.URange, inParameters.VRange, inParameters.AngularTolerance, inParameters.AngularTolerance,
                ref ioUniqueId, out split, out to2DSpace);

            if (split == null) return null;

            MeshMakerTriangulation result = null;
            for (int i = 0; i < split.Count; i++) {
                MeshMakerPointList internal2DPoints = null;
                MeshMakerPointList outer = split[i];
                // The four values are seeded with MaxValue and MinValue, and GetDelta widens them
                // over this piece's points. The code then treats base* as minima and delta* as
                // maxima, and takes the spans as their differences.
                double baseU = Double.MaxValue, deltaU = Double.MinValue, baseV = Double.MaxValue, deltaV = Double.MinValue;
                outer.GetDelta(ref baseU, ref deltaU, ref baseV, ref deltaV);

                var surDeltaU = inParameters.AngularTolerance;
                var surDeltaV = inParameters.AngularTolerance;

                var spanU = deltaU - baseU;
                var spanV = deltaV - baseV;
                // The division count truncates span over tolerance, and the step is recomputed
                // from it. Example: span 1.0 and tolerance 0.3 give count 3 and step 0.333; 0.333
                // exceeds 0.3, so the count becomes 4 and the step 0.25. A span below the
                // tolerance truncates to 0: a positive span divided by 0 is infinity, so the check
                // raises the count to 1. A zero span gives NaN, which fails the check and leaves
                // 0.
                int uCount = (int)(spanU / surDeltaU);
                int vCount = (int)(spanV / surDeltaV);
                var uStep = spanU / uCount;
                var vStep = spanV / vCount;
                if (uStep > surDeltaU) {
                    uCount++;
                    uStep = spanU / uCount;
                }
                if (vStep > surDeltaV) {
                    vCount++;
                    vStep = spanV / vCount;
                }
                // Interior seed points are made only when both counts exceed 1. They sit on the
                // grid lines strictly inside the extent (indices 1 to count-1), so none lies on
                // the box edge. With counts 4 and 3 this adds 3 × 2 = 6 points, each taking the
                // next ioUniqueId. The grid fills the whole bounding box, so points outside the
                // loop's shape are passed to Triangulate as well.
                if (uCount > 1 && vCount > 1) {
                    internal2DPoints = new MeshMakerPointList((uCount - 1) * (vCount - 1));
                    for (int j = 1; j < uCount; j++) {
                        double u = baseU + j * uStep;
                        for (int k = 1; k < vCount; k++) {
                            var v = baseV + k * vStep;
                            var p2D = new Point2D(u, v);
                            internal2DPoints.Add(new MeshMakerPoint(ioUniqueId++, p2D));
                        }
                    }
                }

                // Pieces with fewer than 3 points are logged and skipped. This method has no
                // Delaunay2D fallback: a piece whose Triangulate call fails contributes nothing
                // and logs nothing.
                if (outer.Count < 3) Log($"Too less point(s) in outer loop #{i} sector#{i} face #{inParameters.FaceId} {Surface.Topology.BSpline}", LogType.LOGTYPE_WARNING);
                else {

                    // Uses the orientation opposite to the one derived in CreateMeshOnFace; CCW
                    // becomes CW and CW becomes CCW.
                    var facetOrien = inParameters.FacetOrientation == FacetOrientation.CCW ? FacetOrientation.CW : FacetOrientation.CCW;
                    if (Triangulate(inParameters.FaceId, inSurface, outer, to2DSpace, internal2DPoints, facetOrien, inQualityMesher, ref ioUniqueId,
                        out var triangulation)) {
                        // The first successful piece becomes the result object itself, and later
                        // pieces are unioned into it.
                        if (result == null) result = triangulation;
                        else result.UnionWith(triangulation);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Meshes a cylindrical face in UV. Loops are mapped, reversed together for reversed faces,
        /// and cut by CutLoops. One interior grid spanning all outer pieces is built once and
        /// shared by every piece. Each piece is triangulated with the quality mesher, then with
        /// Delaunay2D, and is skipped with a warning if both fail.
        /// </summary>
        private MeshMakerTriangulation TesselateCylindricalSurface(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            // Outer and inner loops share one list and are both reversed only for reversed faces;
            // loops that fail to map (null) are dropped.
            var outers = new System.Collections.Generic.List<MeshMakerPointList>(inOuterLoops3D.Count + inInnerLoops3D.Count);
            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var loop = inOuterLoops3D[i].ToUVSpace(inSurface, false, ref ioUniqueId);

                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();

                    outers.Add(loop);
                }
            }
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var loop = inInnerLoops3D[i].ToUVSpace(inSurface, true, ref ioUniqueId);

                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();

                    outers.Add(loop);
                }
            }

            var surDeltaU = inParameters.AngularTolerance;
            var surDeltaV = inParameters.AngularTolerance;

            // Recovery runs only when CutLoops reports failure, produced no outer piece and did
            // produce an inner list; one of the inner loops is then promoted to be the outer. With
            // no inner loop at all, it throws MeshMakerTessellationException. When CutLoops
            // succeeds, its output is used as it stands.
            if (!MeshMaker.CutLoops(outers, inParameters.Periodicities, inParameters.URange, inParameters.VRange,
                inParameters.URange, inParameters.VRange, surDeltaU, surDeltaV,
                ref ioUniqueId, out System.Collections.Generic.List<MeshMakerPointList> outersCLC, out System.Collections.Generic.List<MeshMakerPointList> innersCLC)
                && outersCLC.Count == 0 && innersCLC != null) {

                // A lone inner loop becomes the outer loop, and the hole list is emptied.
                if (innersCLC.Count == 1) {
                    outersCLC.Add(innersCLC[0]);
                    innersCLC.Clear();
                }
                else if (innersCLC.Count > 1) {
                    // With several inner loops, the scan keeps whichever loop's box contains the
                    // current best box. Example: boxes A, then B containing A, then C inside B. A
                    // starts as best, B replaces it, C does not, so B is promoted and removed from
                    // the holes. Each box is compared only with the current best.
                    var poly = 0;
                    var box_ = innersCLC[0].ComputeBox();
                    for (int i = 1; i < innersCLC.Count; i++) {
                        var cand = innersCLC[i].ComputeBox();
                        if (cand.Contains(box_)) {
                            box_ = cand;
                            poly = i;
                        }
                    }
                    outersCLC = new System.Collections.Generic.List<MeshMakerPointList>(1) { innersCLC[poly] };
                    innersCLC.RemoveAt(poly);
                }
                else throw new MeshMakerTessellationException($"A cylidrical face must have one outer loop");
            }

            // A null outer list means CutLoops produced nothing usable, so the face gets no
            // triangulation.
            if (outersCLC == null) return null;

            MeshMakerPointList internal2DPoints = null;
            // RangeUV widens the four running bounds over every outer piece. The grid below
            // therefore spans the union of all pieces, and the same point list goes to each
            // Triangulate call.
            double totalMinU = Double.MaxValue, totalMaxU = Double.MinValue, totalMinV = Double.MaxValue, totalMaxV = Double.MinValue;
            for (int i = 0; i < outersCLC.Count; i++) outersCLC[i].RangeUV(ref totalMinU, ref totalMaxU, ref totalMinV, ref totalMaxV);

            var spanU = totalMaxU - totalMinU;
            var spanV = totalMaxV - totalMinV;
            // Same count rule as elsewhere: truncate span over tolerance, then add one division if
            // the step still exceeds the tolerance. Example: span π with tolerance 0.5 truncates
            // to 6; the step 0.524 exceeds 0.5, so there are 7 divisions of about 0.449.
            int uCount = (int)(spanU / surDeltaU);
            int vCount = (int)(spanV / surDeltaV);
            var uStep = spanU / uCount;
            var vStep = spanV / vCount;
            if (uStep > surDeltaU) {
                uCount++;
                uStep = spanU / uCount;
            }
            if (vStep > surDeltaV) {
                vCount++;
                vStep = spanV / vCount;
            }
            if (uCount > 1 && vCount > 1) {
                internal2DPoints = new MeshMakerPointList((uCount - 1) * (vCount - 1));
                for (int i = 1; i < uCount; i++) {
                    double u = totalMinU + i * uStep;
                    for (int j = 1; j < vCount; j++) {
                        var v = totalMinV + j * vStep;
                        var p2D = new Point2D(u, v);
                        internal2DPoints.Add(new MeshMakerPoint(ioUniqueId++, p2D));
                    }
                }
            }

            MeshMakerTriangulation result = null;
            for (int i = 0; i < outersCLC.Count; i++) {
                MeshMakerTriangulation triangulation = null;
                var outer = outersCLC[i];

                if (outer.Count < 3) {
                    Log($"Too less point(s) in outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                    continue;
                }

                // The quality mesher is tried first with the outer piece, the hole list and the
                // shared grid. If it fails, Delaunay2D gets the same inputs. A failure of both
                // only skips this piece with a warning.
                if (!Triangulate(inParameters.FaceId, inSurface, outer, innersCLC, internal2DPoints, inParameters.FacetOrientation, inQualityMesher,
                    ref ioUniqueId, out triangulation)) {
                    if (!Delaunay2D.Triangulate(inParameters.FaceId, inSurface, outer, innersCLC, internal2DPoints, inParameters.FacetOrientation, ref ioUniqueId, out triangulation)) {
                        Log($"Fail to create mesh on outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                        continue;
                    }
                }

                if (result == null) result = triangulation;
                else result.UnionWith(triangulation);
            }

            return result;
        }

        /// <summary>
        /// Forwards unchanged to the sector-splitting overload of TesselateOncePeriodicSurface.
        /// </summary>
        private MeshMakerTriangulation TesselateCylindricalSurfaceOld(BrepMeshMakerFaceParameters inParameters,
                System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            return TesselateOncePeriodicSurface(inParameters, inOuterLoops3D, inInnerLoops3D, inSurface, inQualityMesher, ref ioUniqueId);
        }

        /// <summary>
        /// Meshes a surface that is periodic in one direction, using SectorSplitting. Loops go
        /// through the surface's UV transformer into 2D outers and inners, and the splitter
        /// produces shared triangles plus leftover polygons. Each polygon is triangulated with the
        /// quality mesher, mapped back through the transformer and unioned into the shared
        /// triangulation. Returns null when splitting fails; otherwise the shared triangulation is
        /// returned even if every polygon fails.
        /// </summary>
        private MeshMakerTriangulation TesselateOncePeriodicSurface(BrepMeshMakerFaceParameters inParameters,
                         System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D,
                Surface inSurface, QualityMesher inQualityMesher, ref int ioUniqueId) {

            // Facets are built with the orientation opposite to the one from CreateMeshOnFace.
            FacetOrientation facetOrientation = inParameters.FacetOrientation == FacetOrientation.CCW ? FacetOrientation.CW : FacetOrientation.CCW;

            // With no outer loops, exactly two bounds that are both inner are moved into the
            // caller's outer list, so the caller's lists are changed and the two are meshed as
            // outers. Any other inner-only case goes to the overload that works from inner loops
            // alone.
            if (inOuterLoops3D.Count == 0) {
                if (inParameters.FaceBoundCount == 2 && inInnerLoops3D.Count == 2) {
                    // Degenerate UV trick !
                    inOuterLoops3D.Add(inInnerLoops3D[0]);
                    inOuterLoops3D.Add(inInnerLoops3D[1]);
                    inInnerLoops3D.Clear();
                }
                else {
                    return TesselateOncePeriodicSurface(inParameters, inInnerLoops3D, inSurface, inQualityMesher,
                        ref ioUniqueId);
                }
            }

            // The transformer is built from both tolerances and used twice: To2DSpace uses it to
            // make the 2D loops, and ToTriangulation uses the same instance to map each polygon
            // mesh back.
            var tr = inSurface.GetTransformer(inParameters.LinearTolerance, inParameters.AngularTolerance);

            To2DSpace(tr, inOuterLoops3D, inInnerLoops3D, ref ioUniqueId, out var outers, out var inners);

            #region Try Sector Splitting

            // The splitter takes the angular tolerance and the debug-curve setting from
            // Parameters. When Split returns false, the face is abandoned with a null result.
            SectorSplitting splitting = new SectorSplitting(outers, inners, inParameters.AngularTolerance) { DebugCurves = Parameters.DebugCurves };
            if (!splitting.Split()) return null;

            // Creation of SHARED triangulation
            MeshMakerTriangulation result = new MeshMakerTriangulation(splitting.GetTriangles(), facetOrientation);

            // GetTriangles seeds the result with triangles made directly by the splitter.
            // ToPolygonList(true, true) returns the remaining regions. If it returns null, only
            // the shared triangles are returned.
            var polygons = splitting.ToPolygonList(true, true);

            // Creation of others triangulations
            if (polygons != null) {
                for (int i = 0; i < polygons.Count; i++) {
                    // A polygon is skipped without logging when Triangulate returns null, when
                    // conversion fails, or when conversion yields null. All other polygons are
                    // unioned into the shared triangulation.
                    var mesh = Triangulate(polygons[i], inQualityMesher);
                    if (mesh == null || !ToTriangulation(mesh, facetOrientation, tr, ref ioUniqueId, out MeshMakerTriangulation triangulation) || triangulation == null)
                        continue;
                    result.UnionWith(triangulation);
                }
            }

            #endregion

            return result;
        }

        /// <summary>
        /// Variant for faces with inner loops only. Every bound is mapped to UV as an inner loop,
        /// reversed for reversed faces, and CutLoops regroups them into outer pieces and holes; a
        /// CutLoops failure throws instead of returning null. Each non-empty piece is triangulated
        /// without interior grid points, quality mesher first and Delaunay2D second, and the
        /// successful pieces are unioned.
        /// </summary>
        private MeshMakerTriangulation TesselateOncePeriodicSurface(BrepMeshMakerFaceParameters inParameters,
         System.Collections.Generic.List<PolylineCurve> inInnerLoops3D,
                Surface inSurface, QualityMesher inQualityMesher, ref int ioUniqueId) {

            System.Collections.Generic.List<MeshMakerPointList> outers, inners;
            MeshMakerTriangulation result = null;

            System.Collections.Generic.List<MeshMakerPointList> innerPointLists = new System.Collections.Generic.List<MeshMakerPointList>(inInnerLoops3D.Count);
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var loop = inInnerLoops3D[i].ToUVSpace(inSurface, true, ref ioUniqueId);

                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();
                    innerPointLists.Add(loop);
                }
            }

            if (!MeshMaker.CutLoops(innerPointLists, inParameters.Periodicities, inParameters.URange, inParameters.VRange,
                inParameters.URange, inParameters.VRange, inParameters.AngularTolerance, inParameters.AngularTolerance,
                ref ioUniqueId, out outers, out inners))
                throw new MeshMakerTessellationException("TesselateOncePeriodicSurface - CutLoops");

            for (int i = 0; i < outers.Count; i++) {
                var outer = outers[i];
                // Only empty pieces are skipped here; there is no minimum point count before
                // triangulating.
                if (outer.Count == 0) continue;

                MeshMakerTriangulation triangulation = null;

                // No interior seed points are made in this overload, so null goes to both
                // triangulators.
                MeshMakerPointList internal2DPoints = null;

                if (!Triangulate(inParameters.FaceId, inSurface, outer, inners, internal2DPoints, inParameters.FacetOrientation, inQualityMesher,
                    ref ioUniqueId, out triangulation)) {
                    if (!Delaunay2D.Triangulate(inParameters.FaceId, inSurface, outer, inners, internal2DPoints, inParameters.FacetOrientation, ref ioUniqueId, out triangulation)) {
                        Log($"Fail to create mesh on outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                        continue;
                    }
                }

                if (result == null) result = triangulation;
                else result.UnionWith(triangulation);

            }

            return result;
        }

        /// <summary>
        /// Cones use the once-periodic sector path. The case of two bounds that are both inner is
        /// first turned into two outers in the caller's lists, so TesselateOncePeriodicSurface does
        /// not take its no-outer branch.
        /// </summary>
        private MeshMakerTriangulation TesselateConicalSurface(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            if (inParameters.FaceBoundCount == 2 && inOuterLoops3D.Count == 0 && inInnerLoops3D.Count == 2) {
                // Degenerate UV trick !
                inOuterLoops3D.Add(inInnerLoops3D[0]);
                inOuterLoops3D.Add(inInnerLoops3D[1]);
                inInnerLoops3D.Clear();
            }

            return TesselateOncePeriodicSurface(inParameters, inOuterLoops3D, inInnerLoops3D, inSurface, inQualityMesher, ref ioUniqueId);
        }


        /// <summary>
        /// Meshes a spherical face, periodic in both directions. It first decides which 2D loops
        /// act as outers (features2DPoints) and which as holes (innerPointLists). With no outer,
        /// the longest inner becomes the outer. Otherwise full-range inner loops are promoted, a
        /// single wrapping outer gets a copy flattened onto a domain edge, and then 0, 1 or 2
        /// outers are handled case by case. One grid over all outers is then triangulated against
        /// the holes, quality mesher first and Delaunay2D second.
        /// </summary>
        private MeshMakerTriangulation TesselateSphericalSurface(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            // Counts outer loops as the sphere logic sees them. It grows when inner loops are
            // promoted or a flattened copy is added, and it picks the switch case below. It can
            // differ from inOuterLoops3D.Count, because the flattened copy is added only to the 2D
            // list.
            int outerLoopsCount3D = inOuterLoops3D.Count;
            System.Collections.Generic.List<MeshMakerPointList> features2DPoints = null;
            System.Collections.Generic.List<MeshMakerPointList> innerPointLists;

            #region If Only Inners Present

            // With only inner loops, the longest one in 3D is marked as not inner before CutLoops,
            // so it acts as the outer boundary. The case handling further down is skipped.
            if (outerLoopsCount3D == 0 && inInnerLoops3D.Count != 0) {

                var outers2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(inInnerLoops3D.Count);
                double maxLength = 0;
                int indexMaxLength = -1;
                // The strict greater-than keeps the first of several equally long loops. If every
                // length is 0, the index stays -1 and no loop is marked as outer.
                for (int j = 0; j < inInnerLoops3D.Count; j++) {
                    var length = inInnerLoops3D[j].ComputeLength();
                    if (length > maxLength) {
                        maxLength = length;
                        indexMaxLength = j;
                    }
                }

                for (int i = 0; i < inInnerLoops3D.Count; i++) {
                    var loop = inInnerLoops3D[i].ToUVSpace(inSurface, true, ref ioUniqueId);

                    if (loop != null) {
                        if (inParameters.FaceIsReversed) loop.Reverse();

                        // indexMaxLength is a position in inInnerLoops3D, so the match is by that
                        // position even when earlier loops failed to map.
                        if (i == indexMaxLength)
                            loop.IsInnerLoop = false;

                        outers2DPoints.Add(loop);
                    }
                }

                // The return value of CutLoops is not checked here; features2DPoints receives the
                // outer pieces and innerPointLists the holes.
                MeshMaker.CutLoops(outers2DPoints, inParameters.Periodicities, inParameters.URange, inParameters.VRange,
                    inParameters.URange, inParameters.VRange, inParameters.AngularTolerance, inParameters.AngularTolerance,
                    ref ioUniqueId, out features2DPoints, out innerPointLists);
            }

            #endregion

            else {
                // The capacity is the total bound count, which is an upper bound on the number of
                // holes.
                innerPointLists = new System.Collections.Generic.List<MeshMakerPointList>(inParameters.FaceBoundCount);

                // Iterates backwards so that RemoveAt(i) only shifts entries already visited. The
                // hole lists therefore end up in reverse bound order.
                for (int i = inInnerLoops3D.Count - 1; i >= 0; i--) {
                    var loop = inInnerLoops3D[i];
                    var clc = inSurface.ToUVSpace(loop, ref ioUniqueId);
                    // Each inner loop is mapped to UV, its periodic coordinates are normalized
                    // against the full ranges, and it is then tested for covering the whole U or V
                    // range.
                    clc.CleanPeriodicUV(inParameters.URange, inParameters.VRange);
                    clc.IsFullRange(inParameters.URange, inParameters.VRange, out var fullRangeU, out var fullRangeV);
                    // A loop spanning the full U or V range cannot be kept as a hole. It is moved
                    // to the outer lists in both 2D and 3D and counted as an outer.
                    if (fullRangeU | fullRangeV) {
                        // Append as outer
                        if (features2DPoints == null) features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(2);
                        features2DPoints.Add(clc);
                        inOuterLoops3D.Add(loop);
                        outerLoopsCount3D++;
                        inInnerLoops3D.RemoveAt(i);
                    }
                    else innerPointLists.Add(clc);
                }

                #region If Single Outer Present

                // A single outer loop that wraps the full period in U or V gets a copy flattened
                // onto one edge of the domain, added as a second outer. This raises the count to
                // 2, so case 2 below merges the pair into one loop.
                if (inOuterLoops3D.Count == 1) {
                    MeshMakerPointList outer2DPoints;
                    // If the single outer came from a promoted inner, its 2D form is already the
                    // only entry in features2DPoints and is reused. Otherwise it is mapped now and
                    // added.
                    if (features2DPoints != null && features2DPoints.Count == 1) outer2DPoints = features2DPoints[0];
                    else {
                        outer2DPoints = inSurface.ToUVSpace(inOuterLoops3D[0], ref ioUniqueId);
                        if (features2DPoints == null) features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(2);
                        features2DPoints.Add(outer2DPoints);
                    }

                    var overlapClosedU = false;
                    var overlapClosedV = false;

                    // GetDeltaPeriodicUV returns signed deltas in U and V. Their sign picks the
                    // orientation below, and their size is compared with the range spans.
                    outer2DPoints.GetDeltaPeriodicUV(inParameters.URange, inParameters.VRange,
                            out var deltaU, out var deltaV);

                    var deltaUAbs = deltaU < 0 ? -deltaU : deltaU;
                    var deltaVAbs = deltaV < 0 ? -deltaV : deltaV;

                    // A loop counts as wrapping when its delta equals the span within tolerance or
                    // exceeds it. Example: a U span of 2π and |deltaU| of 6.2832 sets
                    // overlapClosedU; a delta of 3.0 does not.
                    if (deltaUAbs.EqualsWithTolFast(inParameters.URange.Span) || deltaUAbs > inParameters.URange.Span) {
                        overlapClosedU = true;
                    }
                    if (deltaVAbs.EqualsWithTolFast(inParameters.VRange.Span) || deltaVAbs > inParameters.VRange.Span) {
                        overlapClosedV = true;
                    }

                    // Only the copy is flattened, and the loop itself is kept. Each copied point
                    // keeps its id and gets a new position.
                    var clc = outer2DPoints.Copy(true, ref ioUniqueId);

                    if (overlapClosedU) {
                        // The orientation follows the sign of deltaU and is inverted for reversed
                        // faces. Example: deltaU = +2π on a non-reversed face gives CW, so every
                        // copied point's V is set to VRange.Max. On a reversed face the same delta
                        // gives CCW and VRange.Min.
                        var orientation = deltaU > 0 ? MeshMakerPointList.Orientation.CW : MeshMakerPointList.Orientation.CCW;
                        if (inParameters.FaceIsReversed)
                            orientation = orientation == MeshMakerPointList.Orientation.CCW ? MeshMakerPointList.Orientation.CW : MeshMakerPointList.Orientation.CCW;

                        var bound = orientation == MeshMakerPointList.Orientation.CCW ? inParameters.VRange.Min : inParameters.VRange.Max;
                        for (int i = 0; i < clc.Count; i++) {
                            var o = clc[i];
                            var p = o.Po2D;
                            p.Y = bound;
                            clc[i] = new MeshMakerPoint(o.Id, p);
                        }
                        features2DPoints.Add(clc);
                        outerLoopsCount3D++;
                    }
                    else if (overlapClosedV) {
                        // For wrapping in V the sign test is inverted relative to U: a negative
                        // deltaV gives CW. The copied points' U is set to URange.Max for CW and
                        // URange.Min for CCW.
                        var orientation = deltaV < 0 ? MeshMakerPointList.Orientation.CW : MeshMakerPointList.Orientation.CCW;
                        if (inParameters.FaceIsReversed)
                            orientation = orientation == MeshMakerPointList.Orientation.CCW ? MeshMakerPointList.Orientation.CW : MeshMakerPointList.Orientation.CCW;

                        var bound = orientation == MeshMakerPointList.Orientation.CCW ? inParameters.URange.Min : inParameters.URange.Max;
                        for (int i = 0; i < clc.Count; i++) {
                            var o = clc[i];
                            var p = o.Po2D;
                            p.X = bound;
                            clc[i] = new MeshMakerPoint(o.Id, p);
                        }
                        features2DPoints.Add(clc);
                        outerLoopsCount3D++;
                    }
                }

                #endregion

                // Dispatches on the number of outer loops after promotion and flattened copies;
                // more than 2 throws.
                switch (outerLoopsCount3D) {

                case 0: {
                        // No outer loop: a single hole becomes the outer, and no holes remain.
                        if (innerPointLists != null && innerPointLists.Count == 1) {
                            features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(innerPointLists.Count);
                            features2DPoints.AddRange(innerPointLists);
                            innerPointLists.Clear();
                        }
                        else {
                            // With exactly two holes, the one whose box contains the other's
                            // becomes the outer. The break here leaves the whole switch statement,
                            // so the full-domain border below is skipped.
                            if (innerPointLists != null && innerPointLists.Count == 2) {
                                var box1 = innerPointLists[0].ComputeBox();
                                var box2 = innerPointLists[1].ComputeBox();
                                if (box1.Contains(box2)) {
                                    features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(1) { innerPointLists[0] };
                                    innerPointLists.RemoveAt(0);
                                    break;
                                }
                                if (box2.Contains(box1)) {
                                    features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(1) { innerPointLists[1] };
                                    innerPointLists.RemoveAt(1);
                                    break;
                                }
                            }

                            // Whole parametric domain as outer loop
                            var uMin = inParameters.URange.Min;
                            var uMax = inParameters.URange.Max;
                            var vMin = inParameters.VRange.Min;
                            var vMax = inParameters.VRange.Max;
                            var uSpan = uMax - uMin;
                            var vSpan = vMax - vMin;
                            // Border division counts round span over tolerance up. Example: a U
                            // span of 2π with tolerance 0.5 truncates to 12; 12 × 0.5 = 6 is below
                            // 6.283, so the count is 13. A V span of π gives 6, then 7.
                            var uCount = (int)(uSpan / inParameters.AngularTolerance);
                            if (uCount * inParameters.AngularTolerance < uSpan) uCount++;
                            var vCount = (int)(vSpan / inParameters.AngularTolerance);
                            if (vCount * inParameters.AngularTolerance < vSpan) vCount++;
                            var uStep = uSpan / uCount;
                            var vStep = vSpan / vCount;

                            // The border visits each domain corner once. It runs down the uMin
                            // edge (j = vCount to 0), along vMin (j = 1 to uCount, ending at
                            // uMax), up the uMax edge to vMax, then back along vMax with both
                            // corners left out. With counts 13 and 7 that is 8 + 13 + 7 + 12 = 40
                            // points, matching the capacity 2·13 + 2·7.
                            var border = new MeshMakerPointList(uCount * 2 + vCount * 2);
                            for (int j = vCount; j >= 0; j--) border.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(uMin, vMin + vStep * j)));
                            for (int j = 1; j <= uCount; j++) border.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(uMin + uStep * j, vMin)));
                            for (int j = 1; j <= vCount; j++) border.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(uMax, vMin + vStep * j)));
                            for (int j = uCount - 1; j > 0; j--) border.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(uMin + uStep * j, vMax)));
                            // The first and last points are not repeated, and IsPeriodic is set as
                            // on the other closed loops.
                            border.IsPeriodic = true;

                            features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(1) { border };

                            // When no holes remain, the 3D inner loops still in inInnerLoops3D are
                            // mapped again with CW orientation; cases 1 and 2 end with the same
                            // refill.
                            if (innerPointLists.Count == 0) {
                                for (int i = 0; i < inInnerLoops3D.Count; i++)
                                    innerPointLists.Add(inInnerLoops3D[i].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CW, true, ref ioUniqueId));
                            }
                        }
                        break;
                    }

                case 1: {
                        // Single outer: mapped CCW and cut together with the holes by TryCut. If
                        // TryCut fails on a U-periodic surface, the loop is split by hand at its U
                        // seam into two periodic CCW sub-lists. Otherwise the uncut loop is the
                        // only outer.
                        var ptToCut2 = inOuterLoops3D[0].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId);
                        var closed = new System.Collections.Generic.List<MeshMakerPointList>(1 + innerPointLists.Count);
                        closed.Add(ptToCut2);
                        closed.AddRange(innerPointLists);
                        if (!MeshMaker.TryCut(closed, inParameters.Periodicities, inParameters.URange, inParameters.VRange, inParameters.AngularTolerance,
                            ref ioUniqueId, out features2DPoints)) {
                            if (inParameters.Periodicities.IsUPeriodic()) {
                                var min = inParameters.URange.Min;
                                var max = inParameters.URange.Max;
                                // FirstUDiscontinuity returns -1 when it finds no jump. The code
                                // then uses the first point at URange.Min (if U increases from
                                // there) or at URange.Max. FirstOrDefault on that index sequence
                                // gives 0 when no such point exists, and then no rotation happens.
                                var positive = ptToCut2.FirstUDiscontinuity(min, max);
                                if (positive == -1) {
                                    var increased = ptToCut2.IsUIncreasing(min);
                                    positive = ptToCut2.FindU(increased ? min : max).FirstOrDefault();
                                }
                                // The list is rotated by minus the found index, and the
                                // discontinuity is searched again on the rotated list. If one is
                                // found, the list is cut there into the points from 0 up to that
                                // index and the points from that index to Count.
                                if (positive != 0) ptToCut2.Rotate(-positive);

                                positive = ptToCut2.FirstUDiscontinuity(min, max);
                                if (positive != -1) {
                                    features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(2);
                                    MeshMakerPointList sub = new MeshMakerPointList(ptToCut2, 0, positive);
                                    sub.SetIsPeriodic(true);
                                    sub.SetOrientation(MeshMakerPointList.Orientation.CCW);
                                    features2DPoints.Add(sub);
                                    sub = new MeshMakerPointList(ptToCut2, positive, ptToCut2.Count);
                                    sub.SetIsPeriodic(true);
                                    sub.SetOrientation(MeshMakerPointList.Orientation.CCW);
                                    features2DPoints.Add(sub);
                                }
                                else features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { ptToCut2 };
                            }
                            else features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { ptToCut2 };
                        }

                        if (innerPointLists.Count == 0) {
                            for (int i = 0; i < inInnerLoops3D.Count; i++)
                                innerPointLists.Add(inInnerLoops3D[i].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CW, true, ref ioUniqueId));
                        }
                        break;
                    }

                case 2: {
                        // The two outers are merged into one loop. If they are already in 2D as
                        // two entries, the merge starts from those. Otherwise the 3D curves are
                        // examined first.
                        bool merge = features2DPoints != null && features2DPoints.Count == 2;
                        if (!merge) {
                            var curve1 = inOuterLoops3D[0];
                            var curve2 = inOuterLoops3D[1];
                            // Both 3D outer curves must be periodic; otherwise the merge throws
                            // MeshMakerTessellationException.
                            if (!curve1.IsPeriodic || !curve2.IsPeriodic)
                                throw new MeshMakerTessellationException($"Face #{inParameters.FaceId} {inParameters.Topology} : Can not merge 2 outer loops on once periodic face if there are not periodic");

                            // A one-point curve is merged into the other curve. The other curve
                            // gets SetIsPeriodic(false, false), then its first point and the
                            // single point are appended, then SetIsPeriodic(true, false). The
                            // one-point curve is removed, and the merged curve, mapped CCW,
                            // becomes the single outer.
                            if (curve1.Count == 1 || curve2.Count == 1) {
                                // Merge the pole into the other loop
                                if (curve1.Count == 1) {
                                    curve2.SetIsPeriodic(false, false);
                                    curve2.Add(curve2[0]);
                                    curve2.AddRange(curve1);
                                    curve2.SetIsPeriodic(true, false);
                                    inOuterLoops3D.RemoveAt(0);
                                }
                                else {
                                    curve1.SetIsPeriodic(false, false);
                                    curve1.Add(curve1[0]);
                                    curve1.AddRange(curve2);
                                    curve1.SetIsPeriodic(true, false);
                                    inOuterLoops3D.RemoveAt(1);
                                }

                                features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { inOuterLoops3D[0].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId) };
                            }
                            else
                                merge = true;
                        }

                        if (merge) {
                            MeshMakerPointList outer1, outer2;
                            // Uses the existing 2D pair, or maps both 3D curves CCW. From here on
                            // both lists are modified in place.
                            if (features2DPoints != null && features2DPoints.Count == 2) {
                                outer1 = features2DPoints[0];
                                outer2 = features2DPoints[1];
                            }
                            else {
                                outer1 = inOuterLoops3D[0].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId);
                                outer2 = inOuterLoops3D[1].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId);
                            }

                            bool overlapClosedU = false, overlapClosedV = false;
                            // The combined U and V extents of both loops decide the alignment. If
                            // together they span the full U range, the loops are aligned on U;
                            // otherwise on V.
                            double minU = Double.MaxValue, maxU = Double.MinValue, minV = Double.MaxValue, maxV = Double.MinValue;
                            outer1.GetDelta(ref minU, ref maxU, ref minV, ref maxV);
                            outer2.GetDelta(ref minU, ref maxU, ref minV, ref maxV);
                            var deltaU = maxU - minU;
                            var deltaV = maxV - minV;

                            if (deltaU.EqualsWithTolFast(inParameters.URange.Span) || deltaU > inParameters.URange.Span) {
                                overlapClosedU = true;
                            }
                            if (deltaV.EqualsWithTolFast(inParameters.VRange.Span) || deltaV > inParameters.VRange.Span) {
                                overlapClosedV = true;
                            }

                            bool increasedIn1, increasedIn2;
                            // Each loop is rotated to start at its first U discontinuity or, if it
                            // has none, at its first point on URange.Min (when U increases) or
                            // URange.Max. The direction flags are read after the rotation.
                            if (overlapClosedU) {
                                minU = inParameters.URange.Min;
                                maxU = inParameters.URange.Max;

                                var posFirstU = outer1.FirstUDiscontinuity(minU, maxU);
                                if (posFirstU == -1) {
                                    var increased = outer1.IsUIncreasing(minU);
                                    posFirstU = outer1.FindFirstU(increased ? minU : maxU);
                                }
                                if (posFirstU > 0) outer1.Rotate(-posFirstU);

                                posFirstU = outer2.FirstUDiscontinuity(minU, maxU);
                                if (posFirstU == -1) {
                                    var increased = outer2.IsUIncreasing(minU);
                                    posFirstU = outer2.FindFirstU(increased ? minU : maxU);
                                }
                                if (posFirstU > 0) outer2.Rotate(-posFirstU);

                                increasedIn1 = outer1.IsUIncreasing(minU);
                                increasedIn2 = outer2.IsUIncreasing(minU);
                            }
                            else {
                                // This V branch also runs when neither direction spans its full
                                // range.
                                minV = inParameters.VRange.Min;
                                maxV = inParameters.VRange.Max;

                                var posFirstV = outer1.FirstVDiscontinuity(minV, maxV);
                                if (posFirstV == -1) {
                                    var increased = outer1.IsVIncreasing(minV);
                                    posFirstV = outer1.FindFirstV(increased ? minV : maxV);
                                }
                                if (posFirstV > 0) outer1.Rotate(-posFirstV);

                                posFirstV = outer2.FirstVDiscontinuity(minV, maxV);
                                if (posFirstV == -1) {
                                    var increased = outer2.IsVIncreasing(minV);
                                    posFirstV = outer2.FindFirstV(increased ? minV : maxV);
                                }
                                if (posFirstV > 0) outer2.Rotate(-posFirstV);

                                increasedIn1 = outer1.IsVIncreasing(minV);
                                increasedIn2 = outer2.IsVIncreasing(minV);
                            }

                            // Both loops are made non-periodic, open chains so they can be
                            // concatenated.
                            outer1.IsPeriodic = false;
                            outer2.IsPeriodic = false;

                            // If both loops run the same way in the alignment coordinate, the
                            // second one is reversed. The chain outer1, then outer2, then back to
                            // outer1's start then goes along one loop and returns along the other.
                            if (increasedIn1 == increasedIn2) outer2.Reverse();

                            // Only the V extent is recomputed after the reversal; overlapClosedV
                            // now says whether the two loops together span the V range.
                            minU = Double.MaxValue; maxU = Double.MinValue; minV = Double.MaxValue; maxV = Double.MinValue;
                            outer1.GetDelta(ref minU, ref maxU, ref minV, ref maxV);
                            outer2.GetDelta(ref minU, ref maxU, ref minV, ref maxV);
                            deltaV = maxV - minV;

                            if (deltaV.EqualsWithTolFast(inParameters.VRange.Span) || deltaV > inParameters.VRange.Span) {
                                overlapClosedV = true;
                            }
                            else {
                                overlapClosedV = false;
                            }

                            // The names refer to the two gaps to bridge. Gap 1 runs from the end
                            // of outer1 (firstPointIn1) to the start of outer2 (lastPointIn1). Gap
                            // 2 runs from the end of outer2 (firstPointIn2) to the start of outer1
                            // (lastPointIn2).
                            var firstPointIn1 = outer1[outer1.Count - 1].Po2D;
                            var lastPointIn1 = outer2[0].Po2D;

                            var firstPointIn2 = outer2[outer2.Count - 1].Po2D;
                            var lastPointIn2 = outer1[0].Po2D;

                            // Each flag is true when its gap's end lies below its start in V.
                            var isVIncreasingIn1 = lastPointIn2.Y < firstPointIn1.Y;
                            var isVIncreasingIn2 = lastPointIn1.Y < firstPointIn2.Y;

                            // When the loops span the V range, one of them may be shifted right by
                            // URange.Span. Which one depends on whether gap 2 runs right or left
                            // in U, on the two V flags and on face reversal. If no pattern
                            // matches, nothing moves.
                            if (overlapClosedV) {
                                MeshMakerPointList overlapper = null;
                                if (lastPointIn2.X > firstPointIn2.X) {
                                    if ((!inParameters.FaceIsReversed && !isVIncreasingIn1) && isVIncreasingIn2 ||
                                        (inParameters.FaceIsReversed && isVIncreasingIn1) && !isVIncreasingIn2)
                                        overlapper = outer2;
                                }
                                else {
                                    if ((inParameters.FaceIsReversed && !isVIncreasingIn1) && isVIncreasingIn2 ||
                                        (!inParameters.FaceIsReversed && isVIncreasingIn1) && !isVIncreasingIn2)
                                        overlapper = outer1;
                                }
                                if (overlapper != null) for (int i = 0; i < overlapper.Count; i++) {
                                        var o = overlapper[i];
                                        var p = o.Po2D;
                                        p.X += inParameters.URange.Span;
                                        overlapper[i] = new MeshMakerPoint(o.Id, p);
                                    }
                            }

                            // merge them
                            firstPointIn1 = outer1[outer1.Count - 1].Po2D;
                            lastPointIn1 = outer2[0].Po2D;

                            firstPointIn2 = outer2[outer2.Count - 1].Po2D;
                            lastPointIn2 = outer1[0].Po2D;

                            // Each gap is filled with evenly spaced points, at most the angular
                            // tolerance apart along its longer axis, and its endpoints are not
                            // repeated. Example: a gap of (0, 1.0) with tolerance 0.3 gives 3
                            // divisions; 1/3 exceeds 0.3, so 4, with step (0, 0.25) and new points
                            // at 0.25, 0.5 and 0.75.
                            deltaU = lastPointIn1.X - firstPointIn1.X;
                            deltaV = lastPointIn1.Y - firstPointIn1.Y;
                            var longestDelta = Math.Abs(deltaU) > Math.Abs(deltaV) ? Math.Abs(deltaU) : Math.Abs(deltaV);
                            var numberOfDeltaU = (int)(longestDelta / inParameters.AngularTolerance);
                            // A gap shorter than the tolerance truncates to 0 divisions; its
                            // length divided by 0 is infinity, so the count becomes 1 and no
                            // points are added. A zero gap gives NaN, keeps 0, and the loop adds
                            // nothing.
                            if (longestDelta / numberOfDeltaU > inParameters.AngularTolerance) numberOfDeltaU++;
                            deltaU /= numberOfDeltaU;
                            deltaV /= numberOfDeltaU;
                            for (int i = 1; i < numberOfDeltaU; i++) {
                                var p2D = firstPointIn1 + new Vector2D(deltaU * i, deltaV * i);
                                var meshMakerP = new MeshMakerPoint(ioUniqueId++, p2D);
                                outer1.Add(meshMakerP);
                            }

                            // The capacity is raised before AddRange. outer2's points follow the
                            // first bridge, and the second bridge leads back toward outer1's
                            // start.
                            outer1.Capacity += outer2.Count;
                            outer1.AddRange(outer2);

                            deltaU = lastPointIn2.X - firstPointIn2.X;
                            deltaV = lastPointIn2.Y - firstPointIn2.Y;
                            longestDelta = Math.Abs(deltaU) > Math.Abs(deltaV) ? Math.Abs(deltaU) : Math.Abs(deltaV);
                            numberOfDeltaU = (int)(longestDelta / inParameters.AngularTolerance);
                            if (longestDelta / numberOfDeltaU > inParameters.AngularTolerance) numberOfDeltaU++;
                            deltaU /= numberOfDeltaU;
                            deltaV /= numberOfDeltaU;
                            for (int i = 1; i < numberOfDeltaU; i++) {
                                var p2D = firstPointIn2 + new Vector2D(deltaU * i, deltaV * i);
                                var meshMakerP = new MeshMakerPoint(ioUniqueId++, p2D);
                                outer1.Add(meshMakerP);
                            }

                            // The merged loop is made periodic again, set to CCW, and becomes the
                            // single outer.
                            outer1.IsPeriodic = true;
                            outer1.SetOrientation(MeshMakerPointList.Orientation.CCW);

                            features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { outer1 };
                        }

                        if (innerPointLists.Count == 0) {
                            for (int i = 0; i < inInnerLoops3D.Count; i++)
                                innerPointLists.Add(inInnerLoops3D[i].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CW, true, ref ioUniqueId));
                        }
                        break;
                    }

                // Three or more outers are not handled and abort the face with
                // MeshMakerTessellationException.
                default: throw new MeshMakerTessellationException($"Face #{inParameters.FaceId} {inParameters.Topology} : Can not manage more than 2 outer loops on twice periodic face");
                }
            }

            #region Triangulation

            // Same grid rule as the other methods, over the union of all outer loops' UV ranges;
            // every outer shares the one grid.
            MeshMakerPointList internal2DPoints = null;
            double totalMinU = Double.MaxValue, totalMaxU = Double.MinValue, totalMinV = Double.MaxValue, totalMaxV = Double.MinValue;
            for (int i = 0; i < features2DPoints.Count; i++) features2DPoints[i].RangeUV(ref totalMinU, ref totalMaxU, ref totalMinV, ref totalMaxV);

            var angularU = inParameters.AngularTolerance;
            var angularV = inParameters.AngularTolerance;
            var gridSpanU = totalMaxU - totalMinU;
            var gridSpanV = totalMaxV - totalMinV;
            var gridUCount = (int)(gridSpanU / angularU);
            var gridVCount = (int)(gridSpanV / angularV);
            var gridUStep = gridSpanU / gridUCount;
            var gridVStep = gridSpanV / gridVCount;
            if (gridUStep > angularU) {
                gridUCount++;
                gridUStep = gridSpanU / gridUCount;
            }
            if (gridVStep > angularV) {
                gridVCount++;
                gridVStep = gridSpanV / gridVCount;
            }
            if (gridUCount > 1 && gridVCount > 1) {
                internal2DPoints = new MeshMakerPointList((gridUCount - 1) * (gridVCount - 1));
                for (int i = 1; i < gridUCount; i++) {
                    double u = totalMinU + i * gridUStep;
                    for (int j = 1; j < gridVCount; j++) {
                        var v = totalMinV + j * gridVStep;
                        var p2D = new Point2D(u, v);
                        internal2DPoints.Add(new MeshMakerPoint(ioUniqueId++, p2D));
                    }
                }
            }

            MeshMakerTriangulation result = null;
            for (int i = 0; i < features2DPoints.Count; i++) {
                MeshMakerTriangulation triangulation = null;
                var loop = features2DPoints[i];

                if (loop.Count < 3) {
                    Log($"Too less point(s) in outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                    continue;
                }

                // Loops with fewer than 3 points were skipped above. The others try the quality
                // mesher and then Delaunay2D, both with the holes and the shared grid.
                if (!Triangulate(inParameters.FaceId, inSurface, loop, innerPointLists, internal2DPoints, inParameters.FacetOrientation, inQualityMesher,
                    ref ioUniqueId, out triangulation)) {
                    if (!Delaunay2D.Triangulate(inParameters.FaceId, inSurface, loop, innerPointLists, internal2DPoints, inParameters.FacetOrientation, ref ioUniqueId, out triangulation)) {
                        Log($"Fail to create mesh on outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                        continue;
                    }
                }

                if (result == null) result = triangulation;
                else result.UnionWith(triangulation);
            }

            #endregion

            return result;
        }

        /// <summary>
        /// Meshes a torus in UV. The facet orientation flips for a negative major radius, and the V
        /// range used for cutting is narrowed for degenerate tori or when the minor radius exceeds
        /// the major one. Sampling steps come from the chord-height formula for each radius, capped
        /// by the angular tolerance. Loops are cut, one grid is built over all pieces, and each
        /// piece is triangulated with the quality mesher and then Delaunay2D.
        /// </summary>
        private MeshMakerTriangulation TesselateToroidalSurface(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {
            // Both casts come from the same surface; the degenerate branch below reads the radii
            // through torus.
            ToroidalSurface torus = inSurface as ToroidalSurface;
            DegenerateToroidalSurface degenerateTorus = inSurface as DegenerateToroidalSurface;

            FacetOrientation facetOrientation = inParameters.FacetOrientation;
            if (torus.MajorRadius < 0d)
                facetOrientation = facetOrientation == FacetOrientation.CW ? FacetOrientation.CCW : FacetOrientation.CW;

            System.Collections.Generic.List<MeshMakerPointList> outers = new System.Collections.Generic.List<MeshMakerPointList>(inOuterLoops3D.Count + inInnerLoops3D.Count);
            // verticalRange replaces VRange only as the second V range given to CutLoops; the full
            // VRange is still passed as the first.
            Range1D verticalRange = inParameters.VRange;
            if (degenerateTorus != null) {
                // vAngle is the v at which cos v equals -MajorRadius/MinorRadius, so R + r·cos v =
                // 0. Example: R = 1, r = 2 gives acos(-0.5) ≈ 2.094. SelectOuter keeps [-2.094,
                // 2.094]; otherwise the range is [2.094, 4.189]. Acos returns NaN when |R/r|
                // exceeds 1.
                double vAngle = Math.Acos(-torus.MajorRadius / torus.MinorRadius);
                Range1D rangeForSplit;
                if (degenerateTorus.SelectOuter) rangeForSplit = new Range1D(-vAngle, vAngle);
                else rangeForSplit = new Range1D(vAngle, 2 * Math.PI - vAngle);

                verticalRange = rangeForSplit;
            }
            else if (torus.MinorRadius > torus.MajorRadius && !inParameters.FaceIsReversed) {
                // When MinorRadius exceeds MajorRadius on a non-reversed face, the range is [-π +
                // acos(R/r), π - acos(R/r)]. Example: R = 1, r = 2 gives acos(0.5) ≈ 1.047 and the
                // range [-2.094, 2.094].
                double vAngle = Math.Acos(torus.MajorRadius / torus.MinorRadius);
                Range1D rangeForSplit = new Range1D(-Math.PI + vAngle, Math.PI - vAngle);
                verticalRange = rangeForSplit;
            }
            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var loop = inOuterLoops3D[i].ToUVSpace(inSurface, false, ref ioUniqueId);
                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();
                    outers.Add(loop);
                }
            }
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var loop = inInnerLoops3D[i].ToUVSpace(inSurface, true, ref ioUniqueId);
                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();
                    outers.Add(loop);
                }
            }


            // The step 2·acos(1 - tol/radius) is the angle whose chord stays within tol of a
            // circle of that radius, since the chord height is r·(1 - cos(θ/2)). Example: radius
            // 10 and tol 0.01 give 2·acos(0.999) ≈ 0.0894 rad. A radius not above tol uses π. In
            // every case the step is capped at the angular tolerance.
            double surDeltaU = inParameters.AngularTolerance;
            double surDeltaV = inParameters.AngularTolerance;
            if (torus != null) {
                if (torus.MajorRadius > inParameters.LinearTolerance) surDeltaU = 2 * Math.Acos(1 - inParameters.LinearTolerance / torus.MajorRadius);
                else surDeltaU = Math.PI;
                if (surDeltaU > inParameters.AngularTolerance) surDeltaU = inParameters.AngularTolerance;
                if (torus.MinorRadius > inParameters.LinearTolerance) surDeltaV = 2 * Math.Acos(1 - inParameters.LinearTolerance / torus.MinorRadius);
                else surDeltaV = Math.PI;
                if (surDeltaV > inParameters.AngularTolerance) surDeltaV = inParameters.AngularTolerance;
            }

            // Cutting uses the full U range with the narrowed verticalRange as the second range
            // pair, and the radius-based steps instead of the angular tolerance.
            MeshMaker.CutLoops(outers, inParameters.Periodicities, inParameters.URange, inParameters.VRange, inParameters.URange, verticalRange, surDeltaU, surDeltaV, ref ioUniqueId,
                out System.Collections.Generic.List<MeshMakerPointList> split, out System.Collections.Generic.List<MeshMakerPointList> to2DSpace);
            if (split == null) return null;

            MeshMakerPointList internal2DPoints = null;
            double baseU = Double.MaxValue, deltaU = Double.MinValue, baseV = Double.MaxValue, deltaV = Double.MinValue;
            for (int i = 0; i < split.Count; i++) split[i].RangeUV(ref baseU, ref deltaU, ref baseV, ref deltaV);

            var spanU = deltaU - baseU;
            var spanV = deltaV - baseV;
            int uCount = (int)(spanU / surDeltaU);
            int vCount = (int)(spanV / surDeltaV);
            var uStep = spanU / uCount;
            var vStep = spanV / vCount;
            if (uStep > surDeltaU) {
                uCount++;
                uStep = spanU / uCount;
            }
            if (vStep > surDeltaV) {
                vCount++;
                vStep = spanV / vCount;
            }
            if (uCount > 1 && vCount > 1) {
                internal2DPoints = new MeshMakerPointList((uCount - 1) * (vCount - 1));
                for (int i = 1; i < uCount; i++) {
                    double u = (baseU + uStep * i);
                    for (int j = 1; j < vCount; j++) {
                        var v = (baseV + vStep * j);
                        var p2D = new Point2D(u, v);
                        internal2DPoints.Add(new MeshMakerPoint(ioUniqueId++, p2D));
                    }
                }
            }

            MeshMakerTriangulation result = null;
            for (int i = 0; i < split.Count; i++) {
                MeshMakerTriangulation triangulation = null;
                var outer = split[i];

                if (outer.Count < 3) {
                    Log($"Too less point(s) in outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                    continue;
                }

                // Both triangulators get the local facetOrientation, which may be flipped, not the
                // value in the parameters.
                if (!Triangulate(inParameters.FaceId, inSurface, outer, to2DSpace, internal2DPoints,
                    facetOrientation, inQualityMesher, ref ioUniqueId, out triangulation)) {
                    if (!Delaunay2D.Triangulate(inParameters.FaceId, inSurface, outer, to2DSpace, internal2DPoints,
                    facetOrientation, ref ioUniqueId, out triangulation)) {

                        Log($"Fail to create mesh on outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                        continue;
                    }
                }
                if (result == null) result = triangulation;
                else result.UnionWith(triangulation);
            }

            return result;
        }

        /// <summary>
        /// Meshes a toroidal surface. 
        /// </summary>
        private MeshMakerTriangulation TesselateToroidalSurfaceold(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            // Two bounds that are both inner become two outers in the caller's lists. Inner loops
            // spanning a full range are promoted. Then 0 outers throws; 1 outer is cut by TryCut
            // or split at its U seam; 2 outers are merged with bridged gaps. A shared grid is then
            // built and each outer is triangulated.
            if (inParameters.FaceBoundCount == 2 && inOuterLoops3D.Count == 0 && inInnerLoops3D.Count == 2) {
                // Degenerate UV trick !
                inOuterLoops3D.Add(inInnerLoops3D[0]);
                inOuterLoops3D.Add(inInnerLoops3D[1]);
                inInnerLoops3D.Clear();
            }

            int outerLoopsCount3D = inOuterLoops3D.Count;
            System.Collections.Generic.List<MeshMakerPointList> features2DPoints = null;

            System.Collections.Generic.List<MeshMakerPointList> innerPointLists = new System.Collections.Generic.List<MeshMakerPointList>(inParameters.FaceBoundCount);

            #region Can selection Top or/and Bottoms

            // Inner loops are mapped CW and scanned backwards so RemoveAt leaves the unvisited
            // indices valid; innerPointLists ends in reverse bound order.
            for (int i = inInnerLoops3D.Count - 1; i >= 0; i--) {
                var loop = inInnerLoops3D[i];
                var clc = loop.ToUVSpace(inSurface, MeshMakerPointList.Orientation.CW, true, ref ioUniqueId);

                bool overlapClosedU = false, overlapClosedV = false;
                double minU = Double.MaxValue, maxU = Double.MinValue, minV = Double.MaxValue, maxV = Double.MinValue;
                clc.GetDelta(ref minU, ref maxU, ref minV, ref maxV);
                var deltaUAbs = maxU - minU;
                var deltaVAbs = maxV - minV;

                // A loop whose extent equals or exceeds a full range is promoted to outer; it is
                // reversed first because it was mapped CW.
                if (deltaUAbs.EqualsWithTolFast(inParameters.URange.Span) || deltaUAbs > inParameters.URange.Span) {
                    overlapClosedU = true;
                }
                if (deltaVAbs.EqualsWithTolFast(inParameters.VRange.Span) || deltaVAbs > inParameters.VRange.Span) {
                    overlapClosedV = true;
                }
                if (overlapClosedU | overlapClosedV) {
                    // Append as outer
                    if (features2DPoints == null) features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(2);
                    clc.Reverse();
                    features2DPoints.Add(clc);
                    inOuterLoops3D.Add(loop);
                    outerLoopsCount3D++;
                    inInnerLoops3D.RemoveAt(i);
                }
                else innerPointLists.Add(clc);
            }

            #endregion

            switch (outerLoopsCount3D) {

            case 0:
                // Zero outers after promotion are rejected with MeshMakerTessellationException.
                throw new MeshMakerTessellationException($"Face #{inParameters.FaceId} {inParameters.Topology} : Can not manage 0 outer loop on twice periodic face");

            case 1: {
                    // First loop is the outer loop
                    MeshMakerPointList ptToCut2 = inOuterLoops3D[0].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId);
                    // Same single-outer handling as the sphere's case 1: TryCut with the holes;
                    // failing that, a split at the first U discontinuity on U-periodic surfaces;
                    // otherwise the loop alone.
                    var closed = new System.Collections.Generic.List<MeshMakerPointList>(1 + innerPointLists.Count);
                    closed.Add(ptToCut2);
                    closed.AddRange(innerPointLists);
                    if (!MeshMaker.TryCut(closed, inParameters.Periodicities, inParameters.URange, inParameters.VRange, inParameters.AngularTolerance,
                        ref ioUniqueId, out features2DPoints)) {
                        if (inParameters.Periodicities.IsUPeriodic()) {
                            var min = inParameters.URange.Min;
                            var max = inParameters.URange.Max;
                            var positive = ptToCut2.FirstUDiscontinuity(min, max);
                            if (positive == -1) {
                                var increased = ptToCut2.IsUIncreasing(min);
                                positive = ptToCut2.FindU(increased ? min : max).FirstOrDefault();
                            }
                            if (positive != 0) ptToCut2.Rotate(-positive);

                            positive = ptToCut2.FirstUDiscontinuity(min, max);
                            if (positive != -1) {
                                features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(2);
                                MeshMakerPointList sub = new MeshMakerPointList(ptToCut2, 0, positive);
                                sub.SetIsPeriodic(true);
                                sub.SetOrientation(MeshMakerPointList.Orientation.CCW);
                                features2DPoints.Add(sub);
                                sub = new MeshMakerPointList(ptToCut2, positive, ptToCut2.Count);
                                sub.SetIsPeriodic(true);
                                sub.SetOrientation(MeshMakerPointList.Orientation.CCW);
                                features2DPoints.Add(sub);
                            }
                            else {
                                features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { ptToCut2 };
                            }
                        }
                        else {
                            features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { ptToCut2 };
                        }
                    }
                    break;
                }

            case 2: {
                    // Same two-outer handling as the sphere. A one-point curve is merged into its
                    // partner. Otherwise both loops are aligned at their seam, one is reversed if
                    // needed, and the gaps are bridged.
                    bool merge = features2DPoints != null && features2DPoints.Count == 2;
                    if (!merge) {
                        var curve1 = inOuterLoops3D[0];
                        var curve2 = inOuterLoops3D[1];
                        if (!curve1.IsPeriodic || !curve2.IsPeriodic)
                            throw new MeshMakerTessellationException($"Face #{inParameters.FaceId} {inParameters.Topology} : Can not merge 2 outer loops on once periodic face if there are not periodic");

                        if (curve1.Count == 1 || curve2.Count == 1) {
                            if (curve1.Count == 1) {
                                curve2.SetIsPeriodic(false, false);
                                curve2.Add(curve2[0]);
                                curve2.AddRange(curve1);
                                curve2.SetIsPeriodic(true, false);
                                inOuterLoops3D.RemoveAt(0);
                            }
                            else {
                                curve1.SetIsPeriodic(false, false);
                                curve1.Add(curve1[0]);
                                curve1.AddRange(curve2);
                                curve1.SetIsPeriodic(true, false);
                                inOuterLoops3D.RemoveAt(1);
                            }

                            features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { inOuterLoops3D[0].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId) };
                        }
                        else
                            merge = true;
                    }

                    if (merge) {
                        MeshMakerPointList outer1, outer2;
                        if (features2DPoints != null && features2DPoints.Count == 2) {
                            outer1 = features2DPoints[0];
                            outer2 = features2DPoints[1];
                        }
                        else {
                            outer1 = inOuterLoops3D[0].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId);
                            outer2 = inOuterLoops3D[1].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, false, ref ioUniqueId);
                        }

                        bool overlapClosedU = false, overlapClosedV = false;
                        double deltaU1 = Double.MaxValue, deltaU2 = Double.MinValue, deltaV1 = Double.MaxValue, deltaV2 = Double.MinValue;
                        outer1.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);
                        outer2.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);

                        var deltaU = deltaU2 - deltaU1;
                        var deltaV = deltaV2 - deltaV1;

                        if (deltaU.EqualsWithTolFast(inParameters.URange.Span) || deltaU > inParameters.URange.Span) {
                            overlapClosedU = true;
                        }
                        if (deltaV.EqualsWithTolFast(inParameters.VRange.Span) || deltaV > inParameters.VRange.Span) {
                            overlapClosedV = true;
                        }

                        bool increasedIn1, increasedIn2;
                        if (overlapClosedU) {
                            deltaU1 = inParameters.URange.Min;
                            deltaU2 = inParameters.URange.Max;

                            var posFirstUIn1 = outer1.FirstUDiscontinuity(deltaU1, deltaU2);
                            if (posFirstUIn1 == -1) {
                                var increased = outer1.IsUIncreasing(deltaU1);
                                posFirstUIn1 = outer1.FindFirstU(increased ? deltaU1 : deltaU2);
                            }
                            if (posFirstUIn1 > 0) outer1.Rotate(-posFirstUIn1);

                            var posFirstUIn2 = outer2.FirstUDiscontinuity(deltaU1, deltaU2);
                            if (posFirstUIn2 == -1) {
                                var increased = outer2.IsUIncreasing(deltaU1);
                                posFirstUIn2 = outer2.FindFirstU(increased ? deltaU1 : deltaU2);
                            }
                            if (posFirstUIn2 > 0) outer2.Rotate(-posFirstUIn2);

                            increasedIn1 = outer1.IsUIncreasing(deltaU1);
                            increasedIn2 = outer2.IsUIncreasing(deltaU1);
                        }
                        else {
                            deltaV1 = inParameters.VRange.Min;
                            deltaV2 = inParameters.VRange.Max;

                            var posFirstVIn1 = outer1.FirstVDiscontinuity(deltaV1, deltaV2);
                            if (posFirstVIn1 == -1) {
                                var increased = outer1.IsVIncreasing(deltaV1);
                                posFirstVIn1 = outer1.FindFirstV(increased ? deltaV1 : deltaV2);
                            }
                            if (posFirstVIn1 > 0) outer1.Rotate(-posFirstVIn1);

                            var posFirstVIn2 = outer2.FirstVDiscontinuity(deltaV1, deltaV2);
                            if (posFirstVIn2 == -1) {
                                var increased = outer2.IsVIncreasing(deltaV1);
                                posFirstVIn2 = outer2.FindFirstV(increased ? deltaV1 : deltaV2);
                            }
                            if (posFirstVIn2 > 0) outer2.Rotate(-posFirstVIn2);

                            increasedIn1 = outer1.IsVIncreasing(deltaV1);
                            increasedIn2 = outer2.IsVIncreasing(deltaV1);
                        }

                        outer1.IsPeriodic = false;
                        outer2.IsPeriodic = false;

                        // After the reversal both the U and V extents are recomputed, so both
                        // period shifts below may apply.
                        if (increasedIn1 == increasedIn2) outer2.Reverse();

                        deltaU1 = Double.MaxValue; deltaU2 = Double.MinValue; deltaV1 = Double.MaxValue; deltaV2 = Double.MinValue;

                        outer1.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);
                        outer2.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);

                        deltaU = deltaU2 - deltaU1;
                        deltaV = deltaV2 - deltaV1;

                        if (deltaU.EqualsWithTolFast(inParameters.URange.Span) || deltaU > inParameters.URange.Span) {
                            overlapClosedU = true;
                        }
                        else {
                            overlapClosedU = false;
                        }
                        if (deltaV.EqualsWithTolFast(inParameters.VRange.Span) || deltaV > inParameters.VRange.Span) {
                            overlapClosedV = true;
                        }
                        else {
                            overlapClosedV = false;
                        }

                        var firstPointIn1 = outer1[outer1.Count - 1].Po2D;
                        var lastPointIn1 = outer2[0].Po2D;

                        var firstPointIn2 = outer2[outer2.Count - 1].Po2D;
                        var lastPointIn2 = outer1[0].Po2D;

                        var isUIncreasingIn1 = lastPointIn2.X < firstPointIn1.X;
                        var isVIncreasingIn1 = lastPointIn2.Y < firstPointIn1.Y;
                        var isUIncreasingIn2 = lastPointIn1.X < firstPointIn2.X;
                        var isVIncreasingIn2 = lastPointIn1.Y < firstPointIn2.Y;

                        // When the loops span the U range, and the topology is not Sphere, one
                        // loop may be moved up by VRange.Span. The choice depends on gap 2's V
                        // direction, the U flags and face reversal.
                        if (overlapClosedU && (inParameters.Topology != Surface.Topology.Sphere)) {
                            MeshMakerPointList overlapper = null;
                            if (lastPointIn2.Y > firstPointIn2.Y) {
                                if ((inParameters.FaceIsReversed && !isUIncreasingIn1) && isUIncreasingIn2 ||
                                    (!inParameters.FaceIsReversed && isUIncreasingIn1) && !isUIncreasingIn2)
                                    overlapper = outer2;
                            }
                            else {
                                if ((!inParameters.FaceIsReversed && !isUIncreasingIn1) && isUIncreasingIn2 ||
                                    (inParameters.FaceIsReversed && isUIncreasingIn1) && !isUIncreasingIn2)
                                    overlapper = outer1;
                            }
                            if (overlapper != null) for (int i = 0; i < overlapper.Count; i++) {
                                    var o = overlapper[i];
                                    var p = o.Po2D;
                                    p.Y += inParameters.VRange.Span;
                                    overlapper[i] = new MeshMakerPoint(o.Id, p);
                                }
                        }

                        // Same as the V-span shift in the sphere case: one loop may be moved right
                        // by URange.Span.
                        if (overlapClosedV) {
                            MeshMakerPointList overlapper = null;
                            if (lastPointIn2.X > firstPointIn2.X) {
                                if ((!inParameters.FaceIsReversed && !isVIncreasingIn1) && isVIncreasingIn2 ||
                                    (inParameters.FaceIsReversed && isVIncreasingIn1) && !isVIncreasingIn2)
                                    overlapper = outer2;
                            }
                            else {
                                if ((inParameters.FaceIsReversed && !isVIncreasingIn1) && isVIncreasingIn2 ||
                                    (!inParameters.FaceIsReversed && isVIncreasingIn1) && !isVIncreasingIn2)
                                    overlapper = outer1;
                            }
                            if (overlapper != null) for (int i = 0; i < overlapper.Count; i++) {
                                    var o = overlapper[i];
                                    var p = o.Po2D;
                                    p.X += inParameters.URange.Span;
                                    overlapper[i] = new MeshMakerPoint(o.Id, p);
                                }
                        }

                        // merge them
                        firstPointIn1 = outer1[outer1.Count - 1].Po2D;
                        lastPointIn1 = outer2[0].Po2D;

                        firstPointIn2 = outer2[outer2.Count - 1].Po2D;
                        lastPointIn2 = outer1[0].Po2D;

                        // Gap bridging is the same as in the sphere case: new points at most the
                        // angular tolerance apart, with the endpoints not repeated.
                        var uDistance = lastPointIn1.X - firstPointIn1.X;
                        var vDistance = lastPointIn1.Y - firstPointIn1.Y;
                        var longestDelta = System.Math.Abs(uDistance) > System.Math.Abs(vDistance) ? System.Math.Abs(uDistance) : System.Math.Abs(vDistance);
                        var numberOfDeltaU = (int)(longestDelta / inParameters.AngularTolerance);
                        if (longestDelta / numberOfDeltaU > inParameters.AngularTolerance) numberOfDeltaU++;
                        uDistance /= numberOfDeltaU;
                        vDistance /= numberOfDeltaU;

                        for (int i = 1; i < numberOfDeltaU; i++) {
                            outer1.Add(new MeshMakerPoint(ioUniqueId++, firstPointIn1 + new Vector2D(uDistance * i, vDistance * i)));
                        }

                        outer1.Capacity += outer2.Count;
                        outer1.AddRange(outer2);

                        uDistance = lastPointIn2.X - firstPointIn2.X;
                        vDistance = lastPointIn2.Y - firstPointIn2.Y;
                        longestDelta = System.Math.Abs(uDistance) > System.Math.Abs(vDistance) ? System.Math.Abs(uDistance) : System.Math.Abs(vDistance);
                        numberOfDeltaU = (int)(longestDelta / inParameters.AngularTolerance);
                        if (longestDelta / numberOfDeltaU > inParameters.AngularTolerance) numberOfDeltaU++;
                        uDistance /= numberOfDeltaU;
                        vDistance /= numberOfDeltaU;
                        for (int i = 1; i < numberOfDeltaU; i++) {
                            outer1.Add(new MeshMakerPoint(ioUniqueId++, firstPointIn2 + new Vector2D(uDistance * i, vDistance * i)));
                        }

                        outer1.IsPeriodic = true;
                        outer1.SetOrientation(MeshMakerPointList.Orientation.CCW);

                        features2DPoints = new System.Collections.Generic.List<MeshMakerPointList>() { outer1 };
                    }
                    break;
                }

            default: throw new MeshMakerTessellationException($"Face #{inParameters.FaceId} {inParameters.Topology} : Can not manage more than 2 outer loops on twice periodic face");
            }

            // Holes are mapped again with CW orientation only when none were kept.
            if (innerPointLists.Count == 0) {
                for (int i = 0; i < inInnerLoops3D.Count; i++)
                    innerPointLists.Add(inInnerLoops3D[i].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CW, true, ref ioUniqueId));
            }

            MeshMakerTriangulation result = null;

            double totalMinU = Double.MaxValue, totalMaxU = Double.MinValue, totalMinV = Double.MaxValue, totalMaxV = Double.MinValue;
            for (int i = 0; i < features2DPoints.Count; i++) features2DPoints[i].RangeUV(ref totalMinU, ref totalMaxU, ref totalMinV, ref totalMaxV);


            var angularU = inParameters.AngularTolerance;
            var angularV = inParameters.AngularTolerance;

            // Here uStep and vStep hold the spans, and uMove and vMove hold the steps; the
            // division rule is the same as elsewhere.
            var uStep = totalMaxU - totalMinU;
            var vStep = totalMaxV - totalMinV;
            var uCount = (int)(uStep / angularU);
            var vCount = (int)(vStep / angularV);

            var uMove = uStep / uCount;
            var vMove = vStep / vCount;

            if (uMove > angularU) {
                uCount++;
                uMove = uStep / uCount;
            }
            if (vMove > angularV) {
                vCount++;
                vMove = vStep / vCount;
            }

            // additionnalFrontier is the interior grid passed to both triangulators; it stays null
            // when either count is 1 or less.
            MeshMakerPointList additionnalFrontier = null;

            if (uCount > 1 && vCount > 1) {
                additionnalFrontier = new MeshMakerPointList((uCount - 1) * (vCount - 1));

                for (int i = 1; i < uCount; i++) {
                    double u = totalMinU + i * uMove;
                    for (int j = 1; j < vCount; j++) {
                        var v = totalMinV + j * vMove;
                        var p = new Point2D(u, v);
                        additionnalFrontier.Add(new MeshMakerPoint(ioUniqueId++, p));
                    }
                }
            }

            for (int i = 0; i < features2DPoints.Count; i++) {
                var loop = features2DPoints[i];

                if (loop.Count < 3) {
                    Log($"Too less point(s) in outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                    continue;
                }

                MeshMakerTriangulation triangulation = null;

                if (!Triangulate(inParameters.FaceId, inSurface, loop, innerPointLists, additionnalFrontier,
                     inParameters.FacetOrientation, inQualityMesher, ref ioUniqueId, out triangulation)) {
                    if (!Delaunay2D.Triangulate(inParameters.FaceId, inSurface, loop, innerPointLists, additionnalFrontier,
                    inParameters.FacetOrientation, ref ioUniqueId, out triangulation)) {
                        Log($"Fail to create mesh on outer loop #{i} face #{inParameters.FaceId} {inParameters.Topology}", LogType.LOGTYPE_WARNING);
                        continue;
                    }
                }

                if (result == null) result = triangulation;
                else result.UnionWith(triangulation);

            }

            return result;
        }

        /// <summary>
        /// Meshes a planar face. A single outer of 3 or 4 points with no holes gets one or two
        /// facets directly. Otherwise loops become Poly2Tri polygons, the loop that is longest in
        /// 3D becomes the outer and the rest become holes. Each hole must lie strictly inside the
        /// outer's box, and Poly2Tri does the triangulation. Failing the box test or the
        /// triangulation falls back to TesselatePlanarSurface.
        /// </summary>
        private MeshMakerTriangulation TesselatePlanarSurface2(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D,
            Surface inSurface, QualityMesher inQualityMesher, ref int ioUniqueId) {


            if (inOuterLoops3D.Count == 1 && inInnerLoops3D.Count == 0) {
                var outers = inOuterLoops3D[0];
                // A quad is meshed directly only when its UV diagonals a–c and b–d intersect;
                // otherwise it drops to the general path below.
                if (outers.Count == 4) {
                    inSurface.GetParameters(outers, out var us, out var vs);
                    var au = new Point2D(us[0], vs[0]);
                    var bu = new Point2D(us[1], vs[1]);
                    var cu = new Point2D(us[2], vs[2]);
                    var du = new Point2D(us[3], vs[3]);
                    // These points use the fixed ids 0 to 3 and carry their 3D points; ioUniqueId
                    // is not advanced.
                    var aq = new MeshMakerPoint(0, au, outers[0]);
                    var bq = new MeshMakerPoint(1, bu, outers[1]);
                    var cq = new MeshMakerPoint(2, cu, outers[2]);
                    var dq = new MeshMakerPoint(3, du, outers[3]);

                    var res = new MeshMakerTriangulation();
                    // Facets are added only if the diagonals a-c and b-d intersect. If they do
                    // not, the general path below is used.
                    if (Point2D.Intersects(ref au, ref cu, ref bu, ref du)) {
                        // If the a–c diagonal is reported to intersect any of the four sides, the
                        // quad is split along b–d into abd and dcb. Otherwise it is split along
                        // a–c into abc and acd.
                        if (Point2D.Intersects(ref au, ref cu, ref au, ref bu) ||
                            Point2D.Intersects(ref au, ref cu, ref bu, ref cu) ||
                            Point2D.Intersects(ref au, ref cu, ref cu, ref du) ||
                            Point2D.Intersects(ref au, ref cu, ref du, ref au)) {
                            res.AddFacet(aq, bq, dq, inParameters.FacetOrientation);
                            res.AddFacet(dq, cq, bq, inParameters.FacetOrientation);
                        }
                        else {
                            res.AddFacet(aq, bq, cq, inParameters.FacetOrientation);
                            res.AddFacet(aq, cq, dq, inParameters.FacetOrientation);
                        }
                        return res;
                    }
                }
                else if (outers.Count == 3) {
                    inSurface.GetParameters(outers, out var us, out var vs);
                    var au = new Point2D(us[0], vs[0]);
                    var bu = new Point2D(us[1], vs[1]);
                    var cu = new Point2D(us[2], vs[2]);
                    // Three points whose UV vectors ab and ac are parallel are collinear; the face
                    // is logged and gets no facets.
                    if (new Vector2D(au, bu).IsParallelTo(new Vector2D(au, cu), false)) {
                        LogHelper.Log("TesselatePlanarSurface2", "Points are aligned!", LogType.LOGTYPE_WARNING);
                        return null;
                    }
                    var aq = new MeshMakerPoint(0, au, outers[0]);
                    var bq = new MeshMakerPoint(1, bu, outers[1]);
                    var cq = new MeshMakerPoint(2, cu, outers[2]);

                    var bv = new MeshMakerTriangulation();
                    bv.AddFacet(aq, bq, cq, inParameters.FacetOrientation);
                    return bv;
                }
            }

            // The surface itself serves as the UV transformer for both planar paths.
            IUVSpaceTransformer tr = inSurface;
            // Polygons are keyed by reference, so each polygon's UV box is looked up for exactly
            // that instance.
            var polygons = new System.Collections.Generic.Dictionary<Poly2Tri.Polygon, Range2D>(new ReferenceEqualityComparer<Poly2Tri.Polygon>());

            var largest = 0d;
            PolylineCurve longestLine = null;
            // The loop that is longest in 3D, across both lists, becomes the only outer candidate.
            // Every other loop, even one given as outer, is treated as a hole. The strict
            // comparison keeps the first of equal lengths.
            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var candidat = inOuterLoops3D[i];
                var l = candidat.ComputeLength();
                if (l > largest) {
                    largest = l;
                    longestLine = candidat;
                }
            }
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var candidat = inInnerLoops3D[i];
                var l = candidat.ComputeLength();
                if (l > largest) {
                    largest = l;
                    longestLine = candidat;
                }
            }

            var outers22 = new System.Collections.Generic.List<Poly2Tri.Polygon>(inOuterLoops3D.Count);
            var inners22 = new System.Collections.Generic.List<Poly2Tri.Polygon>(inInnerLoops3D.Count);

            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var outer = inOuterLoops3D[i];
                // Loops with fewer than 3 points, and polygons that ToUVSpacePoly2Tri cannot
                // build, are dropped.
                if (outer.Count < 3) continue;
                Range2D cec;
                var p = ToUVSpacePoly2Tri(outer, tr, out cec);
                if (p != null) {
                    if (outer == longestLine) outers22.Add(p);
                    else inners22.Add(p);
                    polygons.Add(p, cec);
                }
            }
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var inner = inInnerLoops3D[i];
                if (inner.Count < 3) continue;
                Range2D dsds;
                var p = ToUVSpacePoly2Tri(inner, tr, out dsds);
                if (p != null) {
                    if (inner == longestLine) outers22.Add(p);
                    else inners22.Add(p);
                    polygons.Add(p, dsds);
                }
            }

            // If no outer polygon survived, one hole is promoted using the same box rule as the
            // cylinder method; with no polygon at all the method throws.
            if (outers22.Count == 0) {
                if (inners22.Count == 1) {
                    outers22.Add(inners22[0]);
                    inners22.Clear();
                }
                else if (inners22.Count > 1) {
                    var poly = 0;
                    var box_ = inners22[0].ComputeBox();
                    for (int i = 1; i < inners22.Count; i++) {
                        var cand = inners22[i].ComputeBox();
                        if (cand.Contains(box_)) {
                            box_ = cand;
                            poly = i;
                        }
                    }
                    outers22 = new System.Collections.Generic.List<Poly2Tri.Polygon>(1) { inners22[poly] };
                    inners22.RemoveAt(poly);
                }
                else throw new MeshMakerTessellationException($"A not periodic face must have one outer loop");
            }

            // With two outers and no holes, the one whose box contains the other stays outer. If
            // neither box contains the other, both stay and only outers22[0] is triangulated. Any
            // other case with several outers throws.
            if (outers22.Count > 1) {
                if (outers22.Count == 2 && inners22.Count == 0) {
                    var box1 = outers22[0].ComputeBox();
                    var box2 = outers22[1].ComputeBox();
                    if (box1.Contains(box2)) {
                        inners22.Add(outers22[1]);
                        outers22.RemoveAt(1);
                    }
                    else if (box2.Contains(box1)) {
                        inners22.Add(outers22[0]);
                        outers22.RemoveAt(0);
                    }
                }
                else {
                    throw new MeshMakerTessellationException($"A not periodic face can not have more than one outer loop");
                }
            }

            // Every hole's UV box must lie strictly inside the outer box, within Poly2TriDistance.
            // A single failure switches the whole face to the contour-based
            // TesselatePlanarSurface.
            var box = polygons[outers22[0]];
            for (int i = 0; i < inners22.Count; i++) {
                var inner = inners22[i];
                var iBOx = polygons[inner];
                if (!box.ContainsStrictly(iBOx, Poly2TriDistance)) {
                    LogHelper.Log("BrepMeshMaker", "Inner loop is on or/and is bigger than outer loop!", LogType.LOGTYPE_WARNING);
                    return TesselatePlanarSurface(inParameters, inOuterLoops3D, inInnerLoops3D, inSurface, inQualityMesher, ref ioUniqueId);
                }
            }

            // Poly2Tri triangulation with no extra points, mapped back through the surface; on
            // failure the contour-based path is tried.
            if (!Triangulate(outers22[0], inners22, null, inParameters.FacetOrientation, inParameters.LinearTolerance, inParameters.Topology, tr, ref ioUniqueId, out MeshMakerTriangulation _result)) {
                return TesselatePlanarSurface(inParameters, inOuterLoops3D, inInnerLoops3D, inSurface, inQualityMesher, ref ioUniqueId);
            }

            return _result;
        }

        /// <summary>
        /// Contour-based planar meshing with the quality mesher. Loops become contours through the
        /// surface transformer. A missing outer is replaced by a hole, and two nested outers are
        /// resolved by their boxes. A failed triangulation returns null.
        /// </summary>
        private MeshMakerTriangulation TesselatePlanarSurface(BrepMeshMakerFaceParameters inParameters,
      System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D,
            Surface inSurface, QualityMesher inQualityMesher, ref int ioUniqueId) {
            // count numbers contour points locally, starting at 1, and is separate from
            // ioUniqueId, which is passed only to Triangulate.
            var count = 1;
            IUVSpaceTransformer tr = inSurface;
            var outers = new System.Collections.Generic.List<Contour>(inOuterLoops3D.Count);

            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var closedLoopUVSpace = ToUVSpace(inOuterLoops3D[i], tr, ref count);
                outers.Add(closedLoopUVSpace);
            }
            var inners = new System.Collections.Generic.List<Contour>(inInnerLoops3D.Count);
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var cantina = ToUVSpace(inInnerLoops3D[i], tr, ref count);
                // Holes with fewer than 3 points are dropped; outer contours are kept whatever
                // their size.
                if (cantina.Points.Count < 3)
                    continue;
                inners.Add(cantina);
            }

            if (outers.Count == 0) {
                if (inners.Count == 1) {
                    outers.Add(inners[0]);
                    inners.Clear();
                    // When the single hole is promoted, inners becomes null. outers then holds one
                    // entry, so the inners.Count check further down is not reached.
                    inners = null;
                }
                else if (inners.Count > 1) {
                    var poly = 0;
                    var box_ = inners[0].ComputeBox();
                    for (int i = 1; i < inners.Count; i++) {
                        var cand = inners[i].ComputeBox();
                        if (cand.Contains(box_)) {
                            box_ = cand;
                            poly = i;
                        }
                    }
                    outers = new System.Collections.Generic.List<Contour>(1);
                    outers.Add(inners[poly]);
                    inners.RemoveAt(poly);
                }
                else throw new MeshMakerTessellationException($"A not periodic face must have one outer loop");
            }

            // Same nested-box rule as TesselatePlanarSurface2: two outers and no holes keep the
            // containing one; any other case with several outers throws.
            if (outers.Count > 1) {
                if (outers.Count == 2 && inners.Count == 0) {
                    var box1 = outers[0].ComputeBox();
                    var box2 = outers[1].ComputeBox();
                    if (box1.Contains(box2)) {
                        inners.Add(outers[1]);
                        outers.RemoveAt(1);
                    }
                    else if (box2.Contains(box1)) {
                        inners.Add(outers[0]);
                        outers.RemoveAt(0);
                    }
                }
                else {
                    throw new MeshMakerTessellationException($"A not periodic face can not have more than one outer loop");
                }
            }

            // outers[0] is triangulated with the remaining holes by the quality mesher; a failure
            // returns null with no further fallback.
            if (!Triangulate(outers[0], inners, inQualityMesher, inParameters.FacetOrientation, tr,
                 ref ioUniqueId, out var triangulation)) {
                return null;
            }
            return triangulation;
        }

        /// <summary>
        /// Meshes a B-spline face, resolved directly or through an OffsetSurface basis. Loops are
        /// cut as for other periodic surfaces. Each piece gets a grid whose division counts come
        /// from the control-point counts, refined by AddMiddle where the surface bulges. The
        /// quality mesher runs first, and a Poly2Tri fallback reuses the grid as extra points.
        /// CreateMeshOnFace later applies ManageCurvature to the result.
        /// </summary>
        private MeshMakerTriangulation TesselateBSplineSurface(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            BSplineSurface bspline;
            var of = inSurface as OffsetSurface;
            if (of != null) bspline = of.BasisSurface as BSplineSurface;
            else bspline = inSurface as BSplineSurface;
            if (bspline == null) return null;

            var periodicity = inParameters.Periodicities;

            // A non-periodic face with only holes promotes its longest hole in 3D to outer.
            if (periodicity == 0 && inOuterLoops3D.Count == 0) {
                var maxLength = 0.0;
                PolylineCurve found = null;
                for (int i = 0; i < inInnerLoops3D.Count; i++) {
                    var loop = inInnerLoops3D[i];
                    var len = loop.ComputeLength();
                    if (len > maxLength) {
                        maxLength = len;
                        found = loop;
                    }
                }
                inOuterLoops3D.Add(found);
                inInnerLoops3D.Remove(found);
            }

            System.Collections.Generic.List<MeshMakerPointList> outers = new System.Collections.Generic.List<MeshMakerPointList>(inOuterLoops3D.Count + inInnerLoops3D.Count);
            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var loop = inOuterLoops3D[i].ToUVSpace(inSurface, false, ref ioUniqueId);
                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();
                    outers.Add(loop);
                }
            }
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var loop = inInnerLoops3D[i].ToUVSpace(inSurface, true, ref ioUniqueId);
                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();
                    outers.Add(loop);
                }
            }

            MeshMaker.CutLoops(outers, periodicity, inParameters.URange, inParameters.VRange,
                inParameters.URange, inParameters.VRange, inParameters.AngularTolerance, inParameters.AngularTolerance,
                ref ioUniqueId, out System.Collections.Generic.List<MeshMakerPointList> split, out System.Collections.Generic.List<MeshMakerPointList> to2DSpace);
            if (split == null) return null;

            // tea is the squared linear tolerance; AddMiddle compares it with squared distances,
            // so no square roots are needed.
            var tea = inParameters.LinearTolerance * inParameters.LinearTolerance;

            var rangeU = bspline.UBs.GetRange();
            var rangeV = bspline.VBs.GetRange();
            // Division counts are the control-point counts plus one. Example: 4 control points in
            // U give 5 divisions and 4 interior columns.
            var uLen = bspline.UCptsCount + 1;
            var vLen = bspline.VCptsCount + 1;

            MeshMakerTriangulation result = null;

            for (int i = 0; i < split.Count; i++) {

                var outer = split[i];
                double minU = Double.MaxValue, maxU = Double.MinValue, minV = Double.MaxValue, maxV = Double.MinValue;
                outer.GetDelta(ref minU, ref maxU, ref minV, ref maxV);

                // U is divided over this piece's own extent, while V always uses the whole V knot
                // range.
                var stepU = (maxU - minU) / uLen;
                var stepV = rangeV.Span / vLen;

                var internal2DPoints = new MeshMakerPointList(uLen * vLen);
                for (int j = 1; j < vLen; j++) {
                    var v = rangeV.Min + stepV * j;
                    var u1 = minU;

                    for (int k = 1; k < uLen; k++) {
                        var u = minU + stepU * k;

                        // Between neighbouring interior columns, from the second column on,
                        // AddMiddle inserts midpoints wherever the surface between them bends away
                        // from the straight chord by at least the tolerance. These points are
                        // added before the column point itself.
                        if (k > 1) AddMiddle(bspline, u1, v, u, v, tea, internal2DPoints, ref ioUniqueId);

                        // Each grid point gets u and v twice: once as its 2D position and once as
                        // the extra arguments.
                        internal2DPoints.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(u, v), u, v));
                        u1 = u;
                    }
                }

                if (outer.Count < 3) {
                    Log($"Too less point(s) in outer loop #{i} sector#{i} face #{inParameters.FaceId} {Surface.Topology.BSpline}", LogType.LOGTYPE_WARNING);
                    continue;
                }

                MeshMakerTriangulation triangulation = null;

                if (!Triangulate(inParameters.FaceId, inSurface, outer, to2DSpace, internal2DPoints,
                    inParameters.FacetOrientation, inQualityMesher, ref ioUniqueId, out triangulation)) {
                    // The quality mesher's failure is logged as info only; the Poly2Tri path below
                    // is the fallback.
                    Log($"Can not triangulate face #{inParameters.FaceId} {Surface.Topology.BSpline}", LogType.LOGTYPE_INFO);

                    // The fallback converts the piece, and each hole, to Poly2Tri polygons with
                    // coincident points removed; a piece that yields no polygon is skipped.
                    var outerPoly = ToPoly2TriPolygon(outer);
                    if (outerPoly == null) continue;
                    if (outerPoly.Points.Count < 3) {
                        Log($"Too less point(s) in outer loop #{i} sector#{i} face #{inParameters.FaceId} {Surface.Topology.BSpline}", LogType.LOGTYPE_WARNING);
                        continue;
                    }
                    var innerPoly = to2DSpace?.Select(ToPoly2TriPolygon).ToList();

                    // Grid points are passed to Poly2Tri as TriangulationPoint extra points, using
                    // their 2D position only.
                    var bbbSs = internal2DPoints != null ? new System.Collections.Generic.List<TriangulationPoint>(internal2DPoints.Count) : null;
                    if (internal2DPoints != null)
                        for (int j = 0; j < internal2DPoints.Count; j++) {
                            var p = internal2DPoints[j];
                            bbbSs.Add(new TriangulationPoint(p.Po2D.X, p.Po2D.Y));
                        }

                    // The B-spline itself is the transformer from UV back to 3D; a failure logs a
                    // warning and drops the piece.
                    if (!Triangulate(outerPoly, innerPoly, bbbSs, inParameters.FacetOrientation,
                        inParameters.LinearTolerance, inParameters.Topology, bspline,
                        ref ioUniqueId, out triangulation)) {
                        Log($"Can not triangulate face #{inParameters.FaceId} {Surface.Topology.BSpline}", LogType.LOGTYPE_WARNING);
                        continue;
                    }
                }

                if (result == null) result = triangulation;
                else result.UnionWith(triangulation);
            }

            return result;
        }

        /// <summary>
        /// Builds a Poly2Tri polygon from a point list. It drops consecutive coincident points,
        /// then a final point that coincides with the one before it, then a final point that
        /// coincides with the first. Example: A, A, B, C, A becomes A, B, C, A and then A, B, C.
        /// Fewer than 3 remaining points give null.
        /// </summary>
        private static Poly2Tri.Polygon ToPoly2TriPolygon(MeshMakerPointList inMeshMakerPointList) {
            var list = new System.Collections.Generic.List<PolygonPoint>(inMeshMakerPointList.Count);
            PolygonPoint last = null;
            for (int i = 0; i < inMeshMakerPointList.Count; i++) {
                var ppp = inMeshMakerPointList[i];
                var p = new PolygonPoint(ppp.Po2D.X, ppp.Po2D.Y);
                if (last == null || !CoincidesWith(p, last)) {
                    list.Add(p);
                    last = p;
                }
            }
            if (list.Count > 2 &&
                    list[list.Count - 2].CoincidesWith(list[list.Count - 1])) list.RemoveAt(list.Count - 1);
            if (list.Count > 2 && list[0].CoincidesWith(list[list.Count - 1])) list.RemoveAt(list.Count - 1);
            if (list.Count < 3) return null;
            return new Poly2Tri.Polygon(list);
        }

        /// <summary>
        /// Recursively inserts parameter midpoints between (u1, v1) and (u2, v2). It continues
        /// while the surface point at the midpoint lies at least the tolerance away from the 3D
        /// midpoint of the two end points. Points are appended midpoint first, then the left
        /// half's, then the right half's, so the list is not sorted by u. Example: tolerance 0.1
        /// (squared 0.01) and a deviation of 0.2 (squared 0.04) adds the midpoint and recurses.
        /// </summary>
        private static void AddMiddle(BSplineSurface inSurface, double inU1, double inV1, double inU2, double inV2,
            double inSqrLinearTolerance, System.Collections.Generic.List<MeshMakerPoint> inList, ref int ioUniqueId) {

            var p1 = inSurface.GetPoint(inU1, inV1);
            var p2 = inSurface.GetPoint(inU2, inV2);

            var u = inU1 + (inU2 - inU1) / 2;
            var v = inV1 + (inV2 - inV1) / 2;

            var p22 = inSurface.GetPoint(u, v);
            var p1p2 = (p2 + p1) / 2;

            var dist = p22.GetSqrDistance(p1p2);

            // Stops this branch of the recursion once the surface lies close enough to the chord.
            if (dist < inSqrLinearTolerance) return;

            inList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(u, v), u, v));

            AddMiddle(inSurface, inU1, inV1, u, v, inSqrLinearTolerance, inList, ref ioUniqueId);
            AddMiddle(inSurface, u, v, inU2, inV2, inSqrLinearTolerance, inList, ref ioUniqueId);
        }

        /// <summary>
        /// Meshing of a B-Spline surface.
        /// </summary>
        private MeshMakerTriangulation TesselateBSplineSurfaceOld(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            // Maps outers CCW and holes CW. One outer is used as it stands; two are merged with
            // MergeTwoOuterLoops. A grid over the full knot ranges is seeded, and the outer is
            // triangulated with the quality mesher and then Delaunay2D. More than two outers, or
            // an empty outer, give null.
            System.Collections.Generic.List<MeshMakerPointList> outer2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(inOuterLoops3D.Count);
            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                outer2DPoints.Add(inOuterLoops3D[i].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CCW, true, ref ioUniqueId));
            }
            System.Collections.Generic.List<MeshMakerPointList> inner2DPoints = new System.Collections.Generic.List<MeshMakerPointList>(inInnerLoops3D.Count);
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                inner2DPoints.Add(inInnerLoops3D[i].ToUVSpace(inSurface, MeshMakerPointList.Orientation.CW, true, ref ioUniqueId));
            }

            BSplineSurface bspline;
            var of = inSurface as OffsetSurface;
            if (of != null) bspline = of.BasisSurface as BSplineSurface;
            else bspline = inSurface as BSplineSurface;

            var rangeU = bspline.UBs.GetRange();
            var rangeV = bspline.VBs.GetRange();

            MeshMakerPointList outer2DPoints_ = null;

            switch (outer2DPoints.Count) {

                #region Manage one loop only

                case 1:
                    outer2DPoints_ = outer2DPoints[0];
                    break;

                #endregion

                #region Merge two loops to one loop

                case 2:
                    // The two outers become one periodic CCW loop; both input lists are modified.
                    outer2DPoints_ = MergeTwoOuterLoops(inParameters, outer2DPoints[0], outer2DPoints[1], bspline, ref ioUniqueId);
                    break;

                #endregion

                default:
                    Log($"Face #{inParameters.FaceId} {Surface.Topology.BSpline} : TODO : Manage more than two outer loops", LogType.LOGTYPE_WARNING);
                    return null;
            }

            var outer = outer2DPoints_;
            if (outer.Count == 0) {
                Log($"Face #{inParameters.FaceId} {Surface.Topology.BSpline} : Empty outer loop", LogType.LOGTYPE_WARNING);
                return null;
            }

            // The grid spans the whole knot range in both directions, whatever the loop extents
            // are.
            var uLen = bspline.UCptsCount + 1;
            var vLen = bspline.VCptsCount + 1;

            var stepU = rangeU.Span / uLen;
            var stepV = rangeV.Span / vLen;

            var internal2DPoints = new MeshMakerPointList(uLen * vLen);
            for (int i = 1; i < vLen; i++) {
                double v = rangeV.Min + stepV * i;
                for (int j = 1; j < uLen; j++) {
                    double u = rangeU.Min + stepU * j;
                    internal2DPoints.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(u, v), u, v));
                }
            }

            MeshMakerTriangulation triangulation = null;
            // If the quality mesher fails, Delaunay2D's output is returned whatever its result, so
            // it may be null.
            if (!Triangulate(inParameters.FaceId, inSurface, outer, inner2DPoints, internal2DPoints,
                inParameters.FacetOrientation, inQualityMesher, ref ioUniqueId, out triangulation))
                Delaunay2D.Triangulate(inParameters.FaceId, inSurface, outer, inner2DPoints, internal2DPoints,
                    inParameters.FacetOrientation, ref ioUniqueId, out triangulation);

            return triangulation;
        }

        /// <summary>
        /// Joins two outer UV loops into one. Both are rotated to start at their seam discontinuity
        /// in the direction they span fully, opened, made to run in opposite directions, and
        /// possibly shifted by a full period. They are then connected by bridges of points no
        /// farther apart than the angular tolerance. outer1 is extended in place and returned, and
        /// outer2 is modified too.
        /// </summary>
        private static MeshMakerPointList MergeTwoOuterLoops(BrepMeshMakerFaceParameters inParameters,
            MeshMakerPointList inFirst, MeshMakerPointList inSecond, BSplineSurface inSurface, ref int ioUniqueId) {

            var outer1 = inFirst;
            var outer2 = inSecond;


            double deltaU1 = Double.MaxValue, deltaU2 = Double.MinValue, deltaV1 = Double.MaxValue, deltaV2 = Double.MinValue;
            bool overlapClosedU = false, overlapClosedV = false;

            outer1.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);
            outer2.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);

            var deltaU = deltaU2 - deltaU1;
            var deltaV = deltaV2 - deltaV1;

            if (deltaU.EqualsWithTolFast(inParameters.URange.Span) || deltaU > inParameters.URange.Span) {
                overlapClosedU = true;
            }
            if (deltaV.EqualsWithTolFast(inParameters.VRange.Span) || deltaV > inParameters.VRange.Span) {
                overlapClosedV = true;
            }

            bool increasedIn1, increasedIn2;
            // If the loops together span the full U range they are aligned on U, otherwise on V.
            // Rotation uses the first discontinuity or, failing that, the first point on the range
            // bound matching the loop's direction.
            if (overlapClosedU) {

                deltaU1 = inParameters.URange.Min;
                deltaU2 = inParameters.URange.Max;

                var posFirstUIn1 = outer1.FirstUDiscontinuity(deltaU1, deltaU2);
                if (posFirstUIn1 == -1) {
                    var increased = outer1.IsUIncreasing(deltaU1);
                    posFirstUIn1 = outer1.FindFirstU(increased ? deltaU1 : deltaU2);
                }
                if (posFirstUIn1 > 0) outer1.Rotate(-posFirstUIn1);

                var posFirstUIn2 = outer2.FirstUDiscontinuity(deltaU1, deltaU2);
                if (posFirstUIn2 == -1) {
                    var increased = outer2.IsUIncreasing(deltaU1);
                    posFirstUIn2 = outer2.FindFirstU(increased ? deltaU1 : deltaU2);
                }
                if (posFirstUIn2 > 0) outer2.Rotate(-posFirstUIn2);

                increasedIn1 = outer1.IsUIncreasing(deltaU1);
                increasedIn2 = outer2.IsUIncreasing(deltaU1);
            }
            else {
                deltaV1 = inParameters.VRange.Min;
                deltaV2 = inParameters.VRange.Max;

                var posFirstVIn1 = outer1.FirstVDiscontinuity(deltaV1, deltaV2);

                if (posFirstVIn1 == -1) {
                    var increased = outer1.IsVIncreasing(deltaV1);
                    posFirstVIn1 = outer1.FindFirstV(increased ? deltaV1 : deltaV2);
                }

                if (posFirstVIn1 > 0) outer1.Rotate(-posFirstVIn1);


                var posFirstVIn2 = outer2.FirstVDiscontinuity(deltaV1, deltaV2);

                if (posFirstVIn2 == -1) {
                    var increased = outer2.IsVIncreasing(deltaV1);
                    posFirstVIn2 = outer2.FindFirstV(increased ? deltaV1 : deltaV2);
                }

                if (posFirstVIn2 > 0) outer2.Rotate(-posFirstVIn2);

                increasedIn1 = outer1.IsVIncreasing(deltaV1);
                increasedIn2 = outer2.IsVIncreasing(deltaV1);
            }

            outer1.IsPeriodic = false;
            outer2.IsPeriodic = false;

            // Reversing outer2 when both loops run the same way makes the concatenation go along
            // one boundary and come back along the other.
            if (increasedIn1 == increasedIn2) outer2.Reverse();

            deltaU1 = Double.MaxValue; deltaU2 = Double.MinValue; deltaV1 = Double.MaxValue; deltaV2 = Double.MinValue;

            outer1.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);
            outer2.GetDelta(ref deltaU1, ref deltaU2, ref deltaV1, ref deltaV2);

            deltaU = deltaU2 - deltaU1;
            deltaV = deltaV2 - deltaV1;
            if (deltaU.EqualsWithTolFast(inParameters.URange.Span) || deltaU > inParameters.URange.Span) {
                overlapClosedU = true;
            }
            else {
                overlapClosedU = false;
            }
            if (deltaV.EqualsWithTolFast(inParameters.VRange.Span) || deltaV > inParameters.VRange.Span) {
                overlapClosedV = true;
            }
            else {
                overlapClosedV = false;
            }

            var firstPointIn1 = outer1[outer1.Count - 1].Po2D;
            var lastPointIn1 = outer2[0].Po2D;

            var firstPointIn2 = outer2[outer2.Count - 1].Po2D;
            var lastPointIn2 = outer1[0].Po2D;

            var isUIncreasingIn1 = lastPointIn2.X < firstPointIn1.X;
            var isVIncreasingIn1 = lastPointIn2.Y < firstPointIn1.Y;
            var isUIncreasingIn2 = lastPointIn1.X < firstPointIn2.X;
            var isVIncreasingIn2 = lastPointIn1.Y < firstPointIn2.Y;

            // When the full U range is spanned (except for Sphere topology), one loop may be
            // shifted up by VRange.Span. When the full V range is spanned, below, one loop may be
            // shifted right by URange.Span. The choice depends on gap 2's direction, the per-gap
            // direction flags and face reversal.
            if (overlapClosedU && (inParameters.Topology != Surface.Topology.Sphere)) {
                MeshMakerPointList overlapper = null;
                if (lastPointIn2.Y > firstPointIn2.Y) {
                    if ((inParameters.FaceIsReversed && !isUIncreasingIn1) && isUIncreasingIn2 ||
                        (!inParameters.FaceIsReversed && isUIncreasingIn1) && !isUIncreasingIn2)
                        overlapper = outer2;
                }
                else {
                    if ((!inParameters.FaceIsReversed && !isUIncreasingIn1) && isUIncreasingIn2 ||
                        (inParameters.FaceIsReversed && isUIncreasingIn1) && !isUIncreasingIn2)
                        overlapper = outer1;
                }
                if (overlapper != null) for (int i = 0; i < overlapper.Count; i++) {
                        var o = overlapper[i];
                        var p = o.Po2D;
                        p.Y += inParameters.VRange.Span;
                        overlapper[i] = new MeshMakerPoint(o.Id, p);
                    }
            }

            if (overlapClosedV) {
                MeshMakerPointList overlapper = null;
                if (lastPointIn2.X > firstPointIn2.X) {
                    if ((!inParameters.FaceIsReversed && !isVIncreasingIn1) && isVIncreasingIn2 ||
                        (inParameters.FaceIsReversed && isVIncreasingIn1) && !isVIncreasingIn2)
                        overlapper = outer2;
                }
                else {
                    if ((inParameters.FaceIsReversed && !isVIncreasingIn1) && isVIncreasingIn2 ||
                        (!inParameters.FaceIsReversed && isVIncreasingIn1) && !isVIncreasingIn2)
                        overlapper = outer1;
                }
                if (overlapper != null) for (int i = 0; i < overlapper.Count; i++) {
                        var o = overlapper[i];
                        var p = o.Po2D;
                        p.X += inParameters.URange.Span;
                        overlapper[i] = new MeshMakerPoint(o.Id, p);
                    }
            }

            // merge them
            firstPointIn1 = outer1[outer1.Count - 1].Po2D;
            lastPointIn1 = outer2[0].Po2D;

            firstPointIn2 = outer2[outer2.Count - 1].Po2D;
            lastPointIn2 = outer1[0].Po2D;


            // Gap 1 bridges the end of outer1 to the start of outer2, and gap 2 bridges the end of
            // outer2 to the start of outer1. Each gets interior points at most the angular
            // tolerance apart along the longer axis.
            deltaU = lastPointIn1.X - firstPointIn1.X;
            deltaV = lastPointIn1.Y - firstPointIn1.Y;
            var longestDelta = Math.Abs(deltaU) > Math.Abs(deltaV) ? Math.Abs(deltaU) : Math.Abs(deltaV);
            var numberOfDeltaU = (int)(longestDelta / inParameters.AngularTolerance);
            if (longestDelta / numberOfDeltaU > inParameters.AngularTolerance) numberOfDeltaU++;
            deltaU /= numberOfDeltaU;
            deltaV /= numberOfDeltaU;
            for (int i = 1; i < numberOfDeltaU; i++) {
                var p2D = firstPointIn1 + new Vector2D(deltaU * i, deltaV * i);
                var meshMakerP = new MeshMakerPoint(ioUniqueId++, p2D);
                outer1.Add(meshMakerP);
            }

            outer1.Capacity += outer2.Count;
            outer1.AddRange(outer2);

            deltaU = lastPointIn2.X - firstPointIn2.X;
            deltaV = lastPointIn2.Y - firstPointIn2.Y;
            longestDelta = Math.Abs(deltaU) > Math.Abs(deltaV) ? Math.Abs(deltaU) : Math.Abs(deltaV);
            numberOfDeltaU = (int)(longestDelta / inParameters.AngularTolerance);
            if (longestDelta / numberOfDeltaU > inParameters.AngularTolerance) numberOfDeltaU++;
            deltaU /= numberOfDeltaU;
            deltaV /= numberOfDeltaU;
            for (int i = 1; i < numberOfDeltaU; i++) {
                var p2D = firstPointIn2 + new Vector2D(deltaU * i, deltaV * i);
                var meshMakerP = new MeshMakerPoint(ioUniqueId++, p2D);
                outer1.Add(meshMakerP);
            }

            outer1.IsPeriodic = true;
            outer1.SetOrientation(MeshMakerPointList.Orientation.CCW);

            // The returned list is outer1 itself, now periodic and CCW.
            return outer1;
        }

        /// <summary>
        /// Meshing of a sweeped profile.
        /// </summary>
        private MeshMakerTriangulation TesselateExtrudedSurface(BrepMeshMakerFaceParameters inParameters,
            System.Collections.Generic.List<PolylineCurve> inOuterLoops3D, System.Collections.Generic.List<PolylineCurve> inInnerLoops3D, Surface inSurface,
            QualityMesher inQualityMesher, ref int ioUniqueId) {

            // Extruded faces: loops are mapped and cut like other periodic surfaces. Each piece of
            // at least 3 points is triangulated with the quality mesher and no interior grid.
            // Failures are logged and skipped, with no fallback.
            System.Collections.Generic.List<MeshMakerPointList> outers = new System.Collections.Generic.List<MeshMakerPointList>(inOuterLoops3D.Count + inInnerLoops3D.Count);
            for (int i = 0; i < inOuterLoops3D.Count; i++) {
                var loop = inOuterLoops3D[i].ToUVSpace(inSurface, false, ref ioUniqueId);
                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();
                    outers.Add(loop);
                }
            }
            for (int i = 0; i < inInnerLoops3D.Count; i++) {
                var loop = inInnerLoops3D[i].ToUVSpace(inSurface, true, ref ioUniqueId);
                if (loop != null) {
                    if (inParameters.FaceIsReversed) loop.Reverse();
                    outers.Add(loop);
                }
            }

            MeshMaker.CutLoops(outers, inParameters.Periodicities, inParameters.URange, inParameters.VRange,
                inParameters.URange, inParameters.VRange, inParameters.AngularTolerance, inParameters.AngularTolerance,
                ref ioUniqueId, out System.Collections.Generic.List<MeshMakerPointList> split, out System.Collections.Generic.List<MeshMakerPointList> to2DSpace);

            MeshMakerTriangulation result = null;

            if (split == null) return null;

            for (int i = 0; i < split.Count; i++) {
                var outer = split[i];
                if (outer.Count < 3) {
                    Log($"Too less point(s) in outer loop #{i} sector#{i} face #{inParameters.FaceId} {Surface.Topology.Extruded}", LogType.LOGTYPE_WARNING);
                    continue;
                }

                MeshMakerTriangulation triangulation = null;

                if (!Triangulate(inParameters.FaceId, inSurface, outer, to2DSpace, null,
                    inParameters.FacetOrientation, inQualityMesher, ref ioUniqueId, out triangulation)) {
                    Log($"Fail to create mesh on outer loop #{i} sector#{i} face #{inParameters.FaceId} {Surface.Topology.Extruded}", LogType.LOGTYPE_WARNING);
                }
                else {
                    if (result == null) result = triangulation;
                    else result.UnionWith(triangulation);
                }
            }

            return result;
        }

        /// <summary>
        /// The QualityMesher factory runs lazily, once per thread, on first access.
        /// </summary>
        public BrepMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, TFacesContainer inFacesContainer) : base(inParameters, inOwner, inFacesContainer) {
            qualityMeshers = new ThreadLocal<QualityMesher>(() => new QualityMesher(), false);
        }

        /// <summary>
        /// Returns true; CreateMeshOnFace passes the tolerances through surface.AdjustTolerances
        /// before meshing bounded faces.
        /// </summary>
        public override bool IsTolerancesManaged => true;

        /// <summary>
        /// Meshes one face. Faces without a surface are skipped, and faces without bounds use the
        /// surface's own triangulator. Otherwise the bounds are polygonized into outer and inner 3D
        /// loops and the topology selects a Tesselate method. Ids restart at 0 for each face, and
        /// any non-null result is added under inFaceId.
        /// </summary>
        protected override void CreateMeshOnFace(IFace inFace, int inFaceId, IBrepSimplifier inBrepSimplifier) {
            Surface surface = inFace.GetSurface();
            if (surface == null) {
                Log($"For now, just manage face that has surface representation... Face #{inFaceId}", LogType.LOGTYPE_INFO);
                return;
            }

            double linearTolerance = Parameters.LinearTolerance;
            double angularTolerance = Parameters.AngularTolerance;
            int uniqueId = 0;
            MeshMakerTriangulation triangulation = null;
            int faceBoundCount = inFace.FaceBoundCount;

            // With no bounds, the whole surface is meshed by its triangulator, if it has one,
            // using the unadjusted tolerances.
            if (faceBoundCount == 0) {
                var triangulator = surface.GetSurfaceTriangulator();
                if (triangulator == null) {
                    Log($"Face #{inFaceId} without loop", LogType.LOGTYPE_WARNING);
                    return;
                }
                triangulation = triangulator.Triangulate(linearTolerance, angularTolerance, ref uniqueId);
                if (triangulation != null) AddFacetsToMesh(inFaceId, triangulation);
                return;
            }

            // GetFullRanges fills the parameter ranges and returns which directions are periodic.
            var topology = surface.GetTopology();
            var periodicities = surface.GetFullRanges(out Range1D uRange, out Range1D vRange);
            bool surfaceIsReversed = surface.IsReversed;
            bool faceIsReversed = inFace.GetIsReversed();
            // Facets are CW when exactly one of surface and face is reversed, and CCW otherwise.
            // Both reversed gives CCW; only the face reversed gives CW.
            var facetOrientation = surfaceIsReversed ^ faceIsReversed ? FacetOrientation.CW : FacetOrientation.CCW;

            // Tolerances are adjusted after the boundless case, so only bounded faces use the
            // adjusted values.
            surface.AdjustTolerances(ref linearTolerance, ref angularTolerance);

            var parameters = new BrepMeshMakerFaceParameters() {
                LinearTolerance = linearTolerance,
                AngularTolerance = angularTolerance,
                FaceId = inFaceId,
                SurfaceIsReversed = surfaceIsReversed,
                FaceIsReversed = faceIsReversed,
                FacetOrientation = facetOrientation,
                Periodicities = periodicities,
                Topology = topology,
                FaceBoundCount = faceBoundCount,
                URange = uRange,
                VRange = vRange
            };

            var outerLoops3D = new System.Collections.Generic.List<PolylineCurve>(2);
            var innerLoops3D = new System.Collections.Generic.List<PolylineCurve>(2);

            // The surface may supply a checker whose Decompose method is passed to GetPolyline;
            // without one, decompose stays null.
            var polylineChecker = surface.GetPolylineChecker(linearTolerance, angularTolerance);
            Func<Curve, GalriVo.Base.Geometry.Point, GalriVo.Base.Geometry.Point, bool> decompose = null;
            if (polylineChecker != null) decompose = polylineChecker.Decompose;

            for (int i = 0; i < faceBoundCount; i++) {
                var faceBound = inFace.GetFaceBound(i);
                // A simplifier can drop individual bounds; FaceBoundCount still counts them.
                if (inBrepSimplifier != null && inBrepSimplifier.SkipFaceBound(faceBound)) continue;

                var polyline = faceBound.GetPolyline(linearTolerance, angularTolerance, decompose);
                if (polyline == null) continue;

                // A closing point equal to the first is removed, so loops are stored without the
                // repeated point, and the polyline is then marked periodic.
                if (polyline.Count > 1 && polyline[0].CoincidesWith(polyline[polyline.Count - 1]))
                    polyline.RemoveAt(polyline.Count - 1);

                polyline.SetIsPeriodicRaw(true);

                if (faceBound.IsOuter) outerLoops3D.Add(polyline);
                else innerLoops3D.Add(polyline);
            }

            // A face whose only bound is inner is treated as having that bound as outer, except on
            // spheres, whose method handles inner-only faces itself.
            if (faceBoundCount == 1 && outerLoops3D.Count == 0 && innerLoops3D.Count == 1 && topology != Surface.Topology.Sphere) {
                outerLoops3D.Add(innerLoops3D[0]);
                innerLoops3D.Clear();
            }

            // If every bound was skipped or failed to polygonize, there is nothing to mesh.
            if (outerLoops3D.Count == 0 && innerLoops3D.Count == 0) {
                Log($"Can not generate triangle(s) without loops... Face #{inFaceId} {topology}", LogType.LOGTYPE_INFO);
                return;
            }

            // A lone outer with fewer than 3 points and no holes is skipped.
            if (outerLoops3D.Count == 1 && innerLoops3D.Count == 0 && outerLoops3D[0].Count < 3) {
                Log($"Can not generate triangle(s) with less than 2 points... Face #{inFaceId} {topology}", LogType.LOGTYPE_INFO);
                return;
            }

            // The thread's QualityMesher is fetched once and handed to whichever method runs.
            var qualityMesher = qualityMeshers.Value;

            // Unknown topology only logs; any topology value not listed leaves triangulation null.
            switch (topology) {
            case Surface.Topology.Unknown:
                Log($"TODO : Manage face #{inFaceId} {Surface.Topology.Unknown}", LogType.LOGTYPE_WARNING);
                break;
            case Surface.Topology.Plane:
                triangulation = TesselatePlanarSurface2(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                break;
            case Surface.Topology.Cylinder:
                triangulation = TesselateCylindricalSurface(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                break;
            case Surface.Topology.Cone:
                triangulation = TesselateConicalSurface(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                break;
            case Surface.Topology.Torus:
                triangulation = TesselateToroidalSurface(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                break;
            case Surface.Topology.Sphere:
                triangulation = TesselateSphericalSurface(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                break;
            case Surface.Topology.Extruded:
                triangulation = TesselateExtrudedSurface(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                break;
            case Surface.Topology.Revolved:
                triangulation = TesselateRevolvedSurface(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                break;
            case Surface.Topology.BSpline:
                triangulation = TesselateBSplineSurface(parameters, outerLoops3D, innerLoops3D, surface, qualityMesher, ref uniqueId);
                if (triangulation != null) {
                    bool hasTwoOuterLoops = outerLoops3D != null && outerLoops3D.Count == 2;
                    // B-spline results get a curvature pass, told whether two outer loops remain
                    // in the list after meshing. A failed pass is logged as info, and the
                    // triangulation is still added.
                    if (!triangulation.ManageCurvature(surface, hasTwoOuterLoops, parameters.LinearTolerance, parameters.AngularTolerance, ref uniqueId))
                        Log($"Can not manage vurvature Face #{inFaceId} {topology}", LogType.LOGTYPE_INFO);
                }
                break;
            }

            if (triangulation != null) AddFacetsToMesh(inFaceId, triangulation);
        }

        /// <summary>
        /// Per-face settings computed once in CreateMeshOnFace and passed by value to the Tesselate
        /// methods. The tolerances are already adjusted by the surface.
        /// </summary>
        private struct BrepMeshMakerFaceParameters {
            public int FaceId;
            public double LinearTolerance;
            public double AngularTolerance;
            public Surface.Topology Topology;
            public Surface.Periodicities Periodicities;
            public bool SurfaceIsReversed;
            public bool FaceIsReversed;
            /// <summary>
            /// Orientation derived from surface and face reversal; several methods use its
            /// opposite.
            /// </summary>
            public FacetOrientation FacetOrientation;
            /// <summary>
            /// Number of bounds on the face, including any the simplifier skipped; the checks for
            /// two inner-only bounds compare against it.
            /// </summary>
            public int FaceBoundCount;
            public Range1D URange;
            public Range1D VRange;
        }
    }
}
