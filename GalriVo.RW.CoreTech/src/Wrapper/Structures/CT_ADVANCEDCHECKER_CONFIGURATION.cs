/*
 * Defines the fixed-size configuration block that is passed by value across the native boundary to
 * set up an advanced geometry and data check. The struct holds no logic: each field is one option,
 * marshaled in declaration order. Options come in groups: on/off flags followed by the tolerances
 * or min/max bounds they use, covering curves, surfaces, faces, topology, the many comparison
 * flags, correspondence links, JT- and tessellation-specific checks, and element counts. Because
 * the layout is sequential with fixed marshaling types, a field's position decides its byte offset
 * in the native block, so fields must not be reordered, inserted or retyped casually.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GalriVo.RW.CoreTech.Wrapper.Structures {
    /// <summary>
    /// Sequential layout keeps declaration order as native order, Pack = 8 lets doubles sit on
    /// 8-byte boundaries, and Size = 1968 fixes the marshaled block at 1968 bytes. By these rules
    /// the declared fields end at offset 1258, so the bytes after the last field up to 1968 have no
    /// managed field. No field is a string or char, so CharSet.Ansi changes no field's layout here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 8, Size = 1968)]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:Element should begin with upper-case letter", Justification = "<Pending>")]
    internal struct CT_ADVANCEDCHECKER_CONFIGURATION {
        /// <summary>
        /// Each bool field in this struct is marshaled as I1, one byte. Without it the default bool
        /// marshaling would use a 4-byte value and shift every later offset. The nine curve flags
        /// fill offsets 0 to 8.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinyElementCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinySegmentCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinyRelativeSegmentCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkOverlappingElementCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkG1ContinuityCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkG2ContinuityCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkDegreeCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkKnotDistanceCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSelfIntersectionCurve;
        /// <summary>
        /// The first double needs 8-byte alignment, so 7 padding bytes follow the nine curve flags
        /// and this field starts at offset 16. The six doubles up to TolG2ContinuityCurve fill
        /// offsets 16 to 63.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinyElementCurve;
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinySegmentCurve;
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinyRelativeSegmentCurve;
        [MarshalAs(UnmanagedType.R8)]
        public double TolOverlappingElementCurve;
        [MarshalAs(UnmanagedType.R8)]
        public double TolG1ContinuityCurve;
        [MarshalAs(UnmanagedType.R8)]
        public double TolG2ContinuityCurve;
        /// <summary>
        /// This tolerance is a 4-byte int, not a double, and sits at offset 64. The next double is
        /// padded up to offset 72, so changing this field's type to double would move every later
        /// field.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int TolDegreeCurve;
        /// <summary>
        /// TolKnotDistanceCurve lands at offset 72 and TolSelfIntersectionCurve at 80, so the curve
        /// group ends at offset 88.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TolKnotDistanceCurve;
        [MarshalAs(UnmanagedType.R8)]
        public double TolSelfIntersectionCurve;
        /// <summary>
        /// The fourteen surface flags take offsets 88 to 101. Their order is not the same as the
        /// curve group's: the surface block has no overlapping-element flag and adds boundary,
        /// curvature, corner, fold, patch-count and twist flags. Values must therefore be matched
        /// by name, not copied by position from the curve block.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinyElementSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinySegmentSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinyRelativeSegmentSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkG1ContinuitySurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkG2ContinuitySurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkDegreeSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkKnotDistanceSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSelfIntersectionSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinyBoundarySurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCurvatureRadiusSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCornerSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkFoldSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPatchNumberSurface;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTwistSurface;
        /// <summary>
        /// Padding moves this first surface tolerance to offset 104. The five doubles through
        /// TolG2ContinuitySurface fill offsets 104 to 143.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinyElementSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinySegmentSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinyRelativeSegmentSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolG1ContinuitySurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolG2ContinuitySurface;
        /// <summary>
        /// This is an int at offset 144, followed by 4 padding bytes so TolKnotDistanceSurface
        /// starts at 152.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int TolDegreeSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolKnotDistanceSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolSelfIntersectionSurface;
        /// <summary>
        /// TolSelfIntersectionSurface sits at 160, then the four doubles from here through
        /// TolFoldSurface occupy 168 to 199.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinyBoundarySurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolCurvatureRadiusSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolCornerSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolFoldSurface;
        /// <summary>
        /// This is an int at offset 200. It is followed by 4 padding bytes, so TolTwistSurface
        /// lands at 208 and the surface group ends at 216.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int TolPatchNumberSurface;
        [MarshalAs(UnmanagedType.R8)]
        public double TolTwistSurface;
        /// <summary>
        /// The seven face flags occupy offsets 216 to 222, and a single padding byte aligns the
        /// first face tolerance to 224.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinyElementFace;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTinyEdgeFace;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkOverlappingElementFace;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkOverlappingFacesWithinSameBody;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSelfIntersectionFace;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkEdgeProximityFace;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkArcNumberFace;
        /// <summary>
        /// The five face doubles fill offsets 224 to 263, and TolArcNumberFace, an int, follows at
        /// 264.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinyElementFace;
        [MarshalAs(UnmanagedType.R8)]
        public double TolTinyEdgeFace;
        [MarshalAs(UnmanagedType.R8)]
        public double TolOverlappingElementFace;
        [MarshalAs(UnmanagedType.R8)]
        public double TolSelfIntersectionFace;
        [MarshalAs(UnmanagedType.R8)]
        public double TolEdgeProximityFace;
        [MarshalAs(UnmanagedType.I4)]
        public int TolArcNumberFace;
        /// <summary>
        /// Bools need only 1-byte alignment, so the five topology flags follow the int directly at
        /// offsets 268 to 272.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkFreeEdgesTopology;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkG0ContinuityTopology;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkG1ContinuityTopology;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkG2ContinuityTopology;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkKnifeEdgeTopology;
        /// <summary>
        /// The topology doubles are padded to offset 280 and run to 319. G1 takes a min and max
        /// pair here, so the five tolerances do not line up one-to-one with the five topology flags
        /// above.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TolG0ContinuityTopology;
        [MarshalAs(UnmanagedType.R8)]
        public double TolG1MinContinuityTopology;
        [MarshalAs(UnmanagedType.R8)]
        public double TolG1MaxContinuityTopology;
        [MarshalAs(UnmanagedType.R8)]
        public double TolG2ContinuityTopology;
        [MarshalAs(UnmanagedType.R8)]
        public double TolKnifeEdgeTopology;
        /// <summary>
        /// This is a plain int with no MarshalAs, which still marshals as 4 bytes. It sits at
        /// offset 320, is not limited to 0 or 1 like the flags, and whatever values it accepts are
        /// defined outside this struct.
        /// </summary>
        public int ChkCriteriaCode;
        /// <summary>
        /// A run of 128 consecutive one-byte flags starts here at offset 324 and continues through
        /// ChkSVPAffectedLengthDeviationPercentage, ending at 451. It has no padding inside, so
        /// adding or removing one flag shifts every later field by one byte.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkMSBHeal;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkMSBNS;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkMSBDeg;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkMSBInv;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkBWVHeal;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkBWVNS;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkBWVDeg;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkBWVInv;
        /// <summary>
        /// The GVP flags from here through ChkGVPMomentOfInertia are a block of thirteen adjacent
        /// bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPVolume;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPArea;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCurveLength;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCurveCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCOPS;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPBBOX;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentPointCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentSurfaceArea;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentSurfaceCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPNumberOfIndependentPoint;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPMass;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPMomentOfInertia;

        /// <summary>
        /// These two AVP flags sit between the GVP and PVP flag runs, with no gap on either side.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkAVPNumberOfChildren;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkAVPNotionalCentroid;

        /// <summary>
        /// Fifteen PVP flags follow. Unlike the deviation flags further down, these are single
        /// switches with no percentage or absolute split.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPCurveLength;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPAffectedArea;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPAffectedLengthCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPVisibleSurfaceArea;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPVisibleLengthCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPNumberOfAnnotation;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPNumberOfView;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPNumberOfPMIPerView;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessCurveLength;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessCurveCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessSurfaceCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessNbOfFacet;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessNbOfSegment;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessSurfaceArea;

        /// <summary>
        /// The seven TVP flags come next, then the CVP and SVP groups, all contiguous.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPPointCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPCurveCentroid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPSurfaceArea;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPLengthSegments;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPNumberOfFacets;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPNumberOfSegments;

        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCVPNumberOfCutPiece;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCVPNumberOfPly;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCVPNumberOfMaterial;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCVPNumberOfCore;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCVPNumberOfTable;

        /// <summary>
        /// Thirteen SVP flags follow. Each one is one byte, and their order here is their order in
        /// the native block.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfSemanticPMI;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfPMIPerType;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfDimensionalLocation;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfDimensionalSize;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfGeometricTolerance;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfCompositeTolerance;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfDatumFeature;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfDatumTarget;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfDatumReference;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPAffectedArea;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPAffectedLength;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPEquivalentUnicodeString;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPNumberOfLinkedPMIPrensentation;

        /// <summary>
        /// These three report-output flags sit in the same flag run as the checks. Their bytes lie
        /// between the SVP flags and ChkDataToCheck.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPReport;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkCSVReport;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTXTReport;

        /// <summary>
        /// ChkDataToCheck and ChkGVPHealing are lone flags placed just before the sixty deviation
        /// flags that start after them.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkDataToCheck;

        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPHealing;

        ///reference
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPVolumeDeviationPercentage;
        /// <summary>
        /// The deviation flags mostly come in Percentage and Absolute pairs. The order inside a
        /// pair varies: for centroid the Absolute flag comes first, for volume the Percentage flag
        /// does. Fill them by name.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPVolumeDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPAreaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPAreaDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCurveLengthDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCurveLengthDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCurveCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCurveCentroidDeviationAbsolute;
        /// <summary>
        /// In this pair Absolute comes before Percentage, the opposite of the volume, area and
        /// curve-length pairs just above.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCentroidDeviationPercentage;

        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCOPSDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPCOPSDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPBBOXDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPBBOXDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentPointCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentPointCentroidDeviationAbsolute;

        /// <summary>
        /// Here too Absolute precedes Percentage, while the mass and moment-of-inertia pairs below
        /// put Percentage first.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentSurfaceAreaDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentSurfaceAreaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentSurfaceCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPIndependentSurfaceCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPMassDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPMassDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPMomentOfInertiaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkGVPMomentOfInertiaDeviationAbsolute;

        [MarshalAs(UnmanagedType.I1)]
        public bool ChkAVPNotionalCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkAVPNotionalCentroidDeviationAbsolute;

        /// <summary>
        /// This is the start of twenty PVP deviation flags, ten pairs. Centroid again lists
        /// Absolute first, while the other pairs list Percentage first.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPCurveLengthDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPCurveLengthDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPAffectedAreaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPAffectedAreaDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPAffectedLengthDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPAffectedLengthDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPVisibleSurfaceAreaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPVisibleSurfaceAreaDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPVisibleLengthCurveDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPVisibleLengthCurveDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessCurveLengthDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessCurveLengthDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessCurveCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessCurveCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessSurfaceCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessSurfaceCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessSurfaceAreaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkPVPTessSurfaceAreaDeviationAbsolute;
        /// <summary>
        /// Ten TVP deviation flags follow. Area and length-segment pairs list Percentage first,
        /// while the three centroid pairs list Absolute first.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPAreaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPAreaDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPLengthSegmentDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPLengthSegmentDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPPointCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPPointCentroidDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPCurveCentroidDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTVPCurveCentroidDeviationPercentage;
        /// <summary>
        /// These four SVP deviation flags close the 128-byte flag run at offset 451.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPAffectedAreaDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPAffectedAreaDeviationPercentage;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPAffectedLengthDeviationAbsolute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkSVPAffectedLengthDeviationPercentage;

        /// <summary>
        /// Four padding bytes after the flag run align this first bound to offset 456. From here,
        /// 72 consecutive doubles run to offset 1031.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double GVPVolumeDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPVolumeDeviationMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPAreaDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPAreaDeviationMax;
        /// <summary>
        /// Centroid bounds use five slots rather than two: an absolute min and max, a percentage
        /// min and max, and a ThresholdSize. This matches the separate Absolute and Percentage
        /// flags above.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCentroidDeviationAbsoluteMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCentroidDeviationAbsoluteMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCentroidDeviationPercentageMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCentroidDeviationPercentageMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCentroidDeviationThresholdSize;
        /// <summary>
        /// Curve bounds keep the two-slot min and max pattern, while curve centroid uses the same
        /// five-slot form as the plain centroid.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCurveDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCurveDeviationMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCurveCentroidDeviationAbsoluteMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCurveCentroidDeviationAbsoluteMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCurveCentroidDeviationPercentageMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCurveCentroidDeviationPercentageMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCurveCentroidDeviationThresholdSize;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCOPSDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPCOPSDeviationMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPBBOXDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPBBOXDeviationMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentPointCentroidDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentPointCentroidDeviationMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentSurfaceAreaDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentSurfaceAreaDeviationMax;
        /// <summary>
        /// Independent surface centroid also uses the five-slot absolute, percentage and
        /// ThresholdSize form. Only the other independent measures use a single min and max pair.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentSurfaceCentroidDeviationAbsoluteMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentSurfaceCentroidDeviationAbsoluteMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentSurfaceCentroidDeviationPercentageMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentSurfaceCentroidDeviationPercentageMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPIndependentSurfaceCentroidDeviationThresholdSize;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPMassDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPMassDeviationMax;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPMomentOfInertiaDeviationMin;
        [MarshalAs(UnmanagedType.R8)]
        public double GVPMomentOfInertiaDeviationMax;

        /// <summary>
        /// These AVP centroid bounds are a single min and max pair, even though two AVP centroid
        /// deviation flags exist above.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double AVPCentroidMin;
        [MarshalAs(UnmanagedType.R8)]
        public double AVPCentroidMax;

        /// <summary>
        /// The twelve PVP bounds are six min and max pairs in a row. The names here differ from the
        /// matching flags, for example PVPVisibleCurveLength against ChkPVPVisibleLengthCurve, so
        /// the link is by position in meaning, not by identical names.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double PVPCurveLengthMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPCurveLengthMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPCentroidMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPCentroidMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPAffectedAreaMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPAffectedAreaMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPAffectedLengthCurveMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPAffectedLengthCurveMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPVisibleSurfaceAreaMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPVisibleSurfaceAreaMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPVisibleCurveLengthMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPVisibleCurveLengthMax;

        /// <summary>
        /// The TVP bounds run from here to TVPSurfaceAreaDeviationThresholdSize. Surface area uses
        /// the five-slot form and the three centroid measures use plain pairs.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TVPCentroidMin;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPCentroidMax;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPPointCentroidMin;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPPointCentroidMax;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPCurveCentroidMin;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPCurveCentroidMax;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPSurfaceAreaDeviationAbsoluteMin;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPSurfaceAreaDeviationAbsoluteMax;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPSurfaceAreaDeviationPercentageMin;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPSurfaceAreaDeviationPercentageMax;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPSurfaceAreaDeviationThresholdSize;

        /// <summary>
        /// The PVP tessellation bounds sit after the TVP bounds rather than next to the other PVP
        /// bounds. Their native offsets follow this order, not the order of the flags.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessCurveCentroidMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessCurveCentroidMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessSurfaceCentroidMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessSurfaceCentroidMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessCurveLengthMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessCurveLengthMax;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessSurfaceAreaMin;
        [MarshalAs(UnmanagedType.R8)]
        public double PVPTessSurfaceAreaMax;

        /// <summary>
        /// TVPLengthMin and TVPLengthMax form a separate pair placed after the tessellation bounds.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TVPLengthMin;
        [MarshalAs(UnmanagedType.R8)]
        public double TVPLengthMax;

        /// <summary>
        /// These four SVP bounds are the last doubles of the 72-double run, ending at offset 1031.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double SVPAffectedAreaMin;
        [MarshalAs(UnmanagedType.R8)]
        public double SVPAffectedAreaMax;
        [MarshalAs(UnmanagedType.R8)]
        public double SVPAffectedLengthMin;
        [MarshalAs(UnmanagedType.R8)]
        public double SVPAffectedLengthMax;

        ///correspondence
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkReferencedFile;
        /// <summary>
        /// The eight link flags start at offset 1032 with ChkLinkReferencedFile and end at 1039. No
        /// padding is needed because they follow doubles.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkPipesAndConnector;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkFlattenedAnd3DAssembly;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkDrawingAnd3D;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkFeatureLink;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkBundleSegment;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkPMIWithGeometry;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkLinkAllPMISemantic;

        ///specific to JT
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTAdditionalAttributes;
        /// <summary>
        /// The JT flag run holds 35 one-byte flags, from ChkJTAdditionalAttributes at 1040 through
        /// ChkJTXTBodyPerPart at 1074.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTAngularExist;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTAngularValid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTBrepType;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTBodyType;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTCADAttribute;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTCADMassUnitExist;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTCADMassUnitValid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTChordalExist;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTChordalValidJT;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTChordalValidXT;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTComponentPath;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTComponentUnit;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTDiffuse;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTIsoMatrix;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTLODConsistency;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMasterdataExist;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMasterdataValid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMasterdataVersion;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMeasurementUnitExist;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMeasurementUnitValid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTModelName;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTModelType;
        /// <summary>
        /// The missing- and duplicated-moniker checks are two independent bytes, so enabling one
        /// does not imply the other.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMissingMoniker;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTDuplicatedMoniker;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTNumberOfSolid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTTransparency;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTRequiredAttributes;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTRevisionTextNoteRemarkExist;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTRevisionTextNoteRemarkValid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTSpecialCharacter;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTVersion;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTVersionMetadata;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTTXTReport;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTXTBodyPerPart;

        /// <summary>
        /// Five padding bytes align the JT doubles to offset 1080. The fifteen values here fill
        /// offsets 1080 to 1199.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double JTAngularLOD1;
        [MarshalAs(UnmanagedType.R8)]
        public double JTAngularLOD2;
        [MarshalAs(UnmanagedType.R8)]
        public double JTAngularLOD3;
        /// <summary>
        /// The chordal values are split into JT and XT pairs, matching the separate
        /// ChkJTChordalValidJT and ChkJTChordalValidXT flags.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double JTChordalJTLOD1;
        [MarshalAs(UnmanagedType.R8)]
        public double JTChordalJTLOD2;
        [MarshalAs(UnmanagedType.R8)]
        public double JTChordalXTLOD1;
        [MarshalAs(UnmanagedType.R8)]
        public double JTChordalXTLOD2;
        /// <summary>
        /// Transparency, diffuse and version each take a min and max pair. JTVersionMetadataValue
        /// and JTWorkingArea are single values.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double JTTranparencyMin;
        [MarshalAs(UnmanagedType.R8)]
        public double JTTranparencyMax;
        [MarshalAs(UnmanagedType.R8)]
        public double JTDiffuseMin;
        [MarshalAs(UnmanagedType.R8)]
        public double JTDiffuseMax;
        [MarshalAs(UnmanagedType.R8)]
        public double JTVersionMin;
        [MarshalAs(UnmanagedType.R8)]
        public double JTVersionMax;
        [MarshalAs(UnmanagedType.R8)]
        public double JTVersionMetadataValue;
        [MarshalAs(UnmanagedType.R8)]
        public double JTWorkingArea;

        ///specific to JT+CGR
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTessSag;
        /// <summary>
        /// The tessellation and UDAVP flags hold fifteen bytes, from ChkTessSag at 1200 through
        /// ChkUDAVPSumMatch at 1214.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTessLength;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTessAngle;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkTessWatertight;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPBoolean;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPEdge;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPFace;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPInstance;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPInteger;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPPart;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPReal;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPSolid;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPText;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPVertex;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkUDAVPSumMatch;

        /// <summary>
        /// One padding byte aligns TessSag to offset 1216. The three tessellation doubles end at
        /// 1240 and pair by name with the ChkTessSag, ChkTessLength and ChkTessAngle flags.
        /// </summary>
        [MarshalAs(UnmanagedType.R8)]
        public double TessSag;
        [MarshalAs(UnmanagedType.R8)]
        public double TessLength;
        [MarshalAs(UnmanagedType.R8)]
        public double TessAngle;

        ///Same for all formats
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfBody;
        /// <summary>
        /// The eight count flags start at offset 1240 with ChkNumberOfBody, directly after the
        /// tessellation doubles.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfFace;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfFacet;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfCurve;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfPoint;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfTriangle;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfPMI;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkNumberOfCSYS;

        /// <summary>
        /// Ten more JT flags follow the count flags rather than the earlier JT block. Their bytes
        /// run from 1248 to 1257, so a new JT flag added to the earlier block would move all of
        /// them.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTLODLabelValues;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTBrepIdentifier;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMasterInterieur;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTInconsisTopo;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTFragmentedPart;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTMonikerIdentifier;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTCogInsideBoundingBox;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTStt;
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTFaceGroup;
        /// <summary>
        /// This is the final declared field, the byte at offset 1257. The fixed Size keeps the
        /// marshaled block at 1968 bytes whatever the field total.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool ChkJTGeomInWorkingArea;
    };
}
