namespace GalriVo.Geometry.Meshes.Makers
{
    #region Imports

    using System.Collections.Generic;
    using GalriVo.Base.Extensions;
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Faces;
    using GalriVo.Geometry.Loops;
    using GalriVo.Geometry.Surfaces;


    #endregion Imports

    /// <summary>
    /// Handlers for simplifie Brep geometry.
    /// </summary>
    public class BrepSimplifier : IBrepSimplifier
    {
        #region Classes

        /// <summary>
        /// Gives a total order over circles for the sorted set of hole rims, comparing radius, then
        /// centre X, Y, Z, then axis X, Y, Z.
        /// </summary>
        private sealed class CircleCurveComparer : IComparer<CircleCurve>
        {
            #region Fields

            private readonly double tolerance;

            #endregion Fields

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the CircleCurveComparer
            /// using a default tolerance of 1e-9.
            /// </summary>
            public CircleCurveComparer()
            {
                // Values closer than this tolerance count as equal, so two rims stored with tiny
                // numeric drift fall on one set entry.
                tolerance = 0.000000001d;
            }

            /// <summary>
            /// Initializes a new instance of the CircleCurveComparer.
            /// </summary>
            /// <param name="inTolerance">Tolerance for comparing values.</param>
            public CircleCurveComparer(double inTolerance)
            {
                tolerance = inTolerance;
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Compares two CircleCurve.
            /// </summary>
            /// <param name="x">The first CircleCurve to compare.</param>
            /// <param name="y">The second CircleCurve to compare.</param>
            /// <returns>-1 if x is less than y, 0 if x equals y, 1 if x is greater than y.</returns>
            public int Compare(CircleCurve x, CircleCurve y)
            {
                // Each key is compared with tolerance first; only when it differs beyond tolerance
                // does its sign decide the order, and later keys are looked at only on a tie.
                if (x.Radius.EqualsWithTolFast(y.Radius, tolerance))
                {
                    Base.Geometry.Point aPosition = x.Frame.Po;
                    Base.Geometry.Point bPosition = y.Frame.Po;

                    if (aPosition.X.EqualsWithTolFast(bPosition.X, tolerance))
                    {
                        if (aPosition.Y.EqualsWithTolFast(bPosition.Y, tolerance))
                        {
                            if (aPosition.Z.EqualsWithTolFast(bPosition.Z, tolerance))
                            {
                                // The axis direction is part of the key, so two circles with the
                                // same centre and radius but opposite axes are different entries.
                                Base.Geometry.UnitVector aVector = x.Frame.Vz;
                                Base.Geometry.UnitVector bVector = y.Frame.Vz;

                                if (aVector.X.EqualsWithTolFast(bVector.X, tolerance))
                                {
                                    if (aVector.Y.EqualsWithTolFast(bVector.Y, tolerance))
                                    {
                                        if (aVector.Z.EqualsWithTolFast(bVector.Z, tolerance))
                                            return 0;
                                        else if (aVector.Z < bVector.Z)
                                            return -1;
                                        else
                                            return 1;
                                    }
                                    else if (aVector.Y < bVector.Y)
                                        return -1;
                                    else
                                        return 1;
                                }
                                else if (aVector.X < bVector.X)
                                    return -1;
                                else
                                    return 1;
                            }
                            else if (aPosition.Z < bPosition.Z)
                                return -1;
                            else
                                return 1;
                        }
                        else if (aPosition.Y < bPosition.Y)
                            return -1;
                        else
                            return 1;
                    }
                    else if (aPosition.X < bPosition.X)
                        return -1;
                    else
                        return 1;
                }
                else if (x.Radius < y.Radius)
                    return -1;
                else
                    return 1;
            }

            #endregion Methods
        }

        #endregion Classes

        #region Fields

        /// <summary>
        /// One flag per face index, filled by Prepare; FaceIsHole and SkipFace read it and must not
        /// be called before Prepare.
        /// </summary>
        private bool[] faceIsHole;

        /// <summary>
        /// Holes arranged by Circle Center,
        /// on hole has its upper and lower Circle.
        /// </summary>
        private SortedSet<CircleCurve> holesCircles;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Indicates if the holes has to be simplified or not.
        /// </summary>
        public bool RemoveHoles { get; set; }

        /// <summary>
        /// Radius used to identify the holes.
        /// </summary>
        public double RemoveHolesRadius { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the BrepSimplifier.
        /// </summary>
        public BrepSimplifier()
        {
            RemoveHoles = true;
            // Default hole radius limit is 0.005 in model units; cylinders with a larger radius
            // are never treated as holes.
            RemoveHolesRadius = 5.0e-3d;
        }

        /// <summary>
        /// Initializes a new instance of the BrepSimplifier.
        /// </summary>
        /// <param name="inRemoveHoles">Indicates if the holes has to be simplified or not.</param>
        /// <param name="inRemoveHolesRadius">Radius used to identify the holes.</param>
        public BrepSimplifier(bool inRemoveHoles, double inRemoveHolesRadius)
        {
            RemoveHoles = inRemoveHoles;
            RemoveHolesRadius = inRemoveHolesRadius;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Prepare brep simplifier for generation.
        /// </summary>
        /// <param name="inFacesContainer">The faces to analyse.</param>
        public bool Prepare(IFacesContainer inFacesContainer)
        {
            // Prepare rebuilds both the flags and the rim set from scratch, so calling it again
            // discards results of an earlier container.
            int aNumberFaces = inFacesContainer.FacesCount;

            faceIsHole = new bool[aNumberFaces];
            holesCircles = new SortedSet<CircleCurve>(new CircleCurveComparer());

            for (int i = 0; i < aNumberFaces; i++)
            {
                IFace aFace = inFacesContainer.GetFace(i);

                // Flags are computed even when RemoveHoles is false; only SkipFace and
                // SkipFaceBound look at RemoveHoles.
                faceIsHole[i] = CanBeHole(aFace, RemoveHolesRadius);
            }

            return true;
        }

        /// <summary>
        /// Indicates if wanted face if a hole.
        /// </summary>
        /// <param name="inFaceId">Face Identifier.</param>
        /// <returns>True if is hole else false.</returns>
        public bool FaceIsHole(int inFaceId)
        {
            return faceIsHole[inFaceId];
        }

        /// <summary>
        /// Indicates if wanted face can be skiped.
        /// </summary>
        /// <param name="inFaceId">Face Identifier.</param>
        /// <returns>True if face can be skiped else false.</returns>
        public bool SkipFace(int inFaceId)
        {
            // A hole face is skipped only while RemoveHoles is set, so the flag can be switched
            // after Prepare without rerunning it.
            return RemoveHoles && faceIsHole[inFaceId];
        }

        /// <summary>
        /// Indicates if wanted face bound can be skiped.
        /// </summary>
        /// <param name="inFaceBound">The face bound to check.</param>
        /// <returns>True if face can be skiped else false.</returns>
        public bool SkipFaceBound(IFaceBound inFaceBound)
        {
            bool aIsReversed;
            ILoop aLoop = inFaceBound.GetLoop(out aIsReversed);
            if (aLoop == null)
                return false;

            CircleCurve aCircle;
            // Passing 0 as radius lets any full circle match; whether it is a hole rim is decided
            // by the set lookup with the comparer tolerance.
            if (!aLoop.IsFullCircle(0.0d, out aCircle))
                return false;

            // A bound is skipped only when its circle matches a rim stored by Prepare, so this
            // relies on Prepare having run first.
            return RemoveHoles && holesCircles.Contains(aCircle);
        }

        private bool CanBeHole(IFace inFace, double inRadius)
        {
            // Only reversed faces qualify, since the cylinder wall of a hole faces inward.
            if (!inFace.GetIsReversed())
            {
                return false;
            }

            Surface aSurface = inFace.GetSurface();
            if (aSurface == null)
            {
                return false;
            }
            if (aSurface.GetTopology() != Surface.Topology.Cylinder)
            {
                return false;
            }

            var aCylindricalSurface = aSurface as CylindricalSurface;

            if (aCylindricalSurface == null)
                return false;

            // A radius equal to the limit still counts as a hole; only a strictly larger one is
            // rejected.
            if (aCylindricalSurface.Radius > inRadius)
                return false;

            // To be a hole, face need to have given rules.
            // Rules are :
            //   two circles linked by a wall (aSurface is cylinder, aFaceBounds is circles)
            //   all faces are outer faces type,
            //   face is reversed.

            // Look for circle.
            int aNumberFaceBounds = inFace.FaceBoundCount;
            if (aNumberFaceBounds == 0)
                return false;

            int aNumbeOuterFaceBounds = 0;
            CircleCurve aCircleLeft = null;
            CircleCurve aCircleRight = null;

            // Inner bounds are ignored; only outer bounds are counted and inspected for circles.
            for (int j = 0; j < aNumberFaceBounds; j++)
            {
                IFaceBound aFaceBound = inFace.GetFaceBound(j);

                if (aFaceBound.IsOuter)
                {
                    aNumbeOuterFaceBounds++;

                    bool aIsReversed;
                    ILoop aLoop = aFaceBound.GetLoop(out aIsReversed);
                    if (aLoop != null)
                    {
                        CircleCurve aCircle;
                        // Check circle is full.
                        if (!aLoop.IsFullCircle(aCylindricalSurface.Radius, out aCircle))
                            return false;

                        if (aCircleLeft == null)
                            aCircleLeft = aCircle;
                        else if (aCircleRight == null)
                            aCircleRight = aCircle;
                        else
                            return false;
                    }
                }
            }

            // Outer bounds with no loop are still counted, so exactly two outer bounds and two
            // circles are both required.
            if (aNumbeOuterFaceBounds != 2)
                return false;
            if (aCircleLeft == null)
                return false;
            if (aCircleRight == null)
                return false;

            // Rims are added only after all checks pass, so a rejected face leaves no entries; a
            // rim shared by two holes is stored once because the set drops duplicates.
            holesCircles.Add(aCircleLeft);
            holesCircles.Add(aCircleRight);

            return true;
        }

        #endregion Methods
    }
}
