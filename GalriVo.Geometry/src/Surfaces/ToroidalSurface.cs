/*
 * Models a torus placed in a frame, with a major radius from the frame origin to the tube centre
 * and a minor tube radius, both kept as fields that every geometry method reads. Parameters map to
 * points through GetPoint, and the reverse mapping (GetParameters, To2DSpace) projects a point
 * into the frame's XY plane to find U, then measures V around the tube in a meridional frame.
 * Radius changes made through the properties, ApplyUnits or Equalise pass through SetLength with a
 * change callback, while the Raw setters, constructors and ReadRaw assign the fields directly.
 * Persistence writes base data before the two radii by name, and ReadRaw and the reader
 * constructor read them back in that same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Surfaces
{
  /// <summary>
  /// Represents a toric surface.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class ToroidalSurface : ElementarySurface, IEquatable<ToroidalSurface>
  {
    #region Static members

    /// <summary>
    /// Returned by GetTypeIdentifier for every instance, so it identifies this surface type rather
    /// than any single object.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("C763A769-1D9C-43F9-951A-08DE10154E3F");

    #endregion

    #region Fields

    /// <summary>
    /// Distance from the frame origin to the tube centre circle, in the frame's XY plane; GetPoint,
    /// GetSize and both GetParameters take its absolute value, so a negative value places points as
    /// if it were positive.
    /// </summary>
    private double majorRadius;
    /// <summary>
    /// Tube radius; no method here takes its absolute value, so its sign flows straight into
    /// points, sizes, boxes and derivatives, and TryGetOffsetSurface changes only this value.
    /// </summary>
    private double minorRadius;

    /// <summary>
    /// One full turn in radians, used to bring a negative U into [0, 2π) in To2DSpace and to push
    /// seam values onto 2π in the batch GetParameters.
    /// </summary>
    private const double TwoPI = 2 * Math.PI;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ToroidalSurface"/> class.
    /// </summary>
    public ToroidalSurface()
    {
      // Defaults give a ring torus: 15 and 5 leave a central hole of radius 10; frame and reversal
      // come from the base parameterless constructor.
      majorRadius = 15;
      minorRadius = 5;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ToroidalSurface"/> class.
    /// </summary>
    /// <param name="inIsReversed">True to reverse the surface.</param>
    /// <param name="inFrame">The frame.</param>
    /// <param name="inMajorRadius">Major radius</param>
    /// <param name="inMinorRadius">Minor radius.</param>
    public ToroidalSurface(bool inIsReversed, FrameRef inFrame, double inMajorRadius, double inMinorRadius)
      : base(inIsReversed, inFrame)
    {
      // Stored as given with no check and no SetLength call, so no undo entry or change
      // notification is produced.
      majorRadius = inMajorRadius;
      minorRadius = inMinorRadius;
    }

    /// <summary>
    /// Used by the reader factory delegate; the base reads its part first, then the radii are read
    /// by the same names and in the same order as WriteRaw writes them.
    /// </summary>
    protected ToroidalSurface(IReader inReader)
      : base(inReader)
    {
      majorRadius = inReader.ReadDouble("MajorRadius");
      minorRadius = inReader.ReadDouble("MinorRadius");
    }

    #endregion

    #region Copy Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ToroidalSurface"/> class.
    /// Copy constructor.
    /// </summary>
    /// <param name="inToroidalSurface">The toroidalSurface.</param>
    public ToroidalSurface(ToroidalSurface inToroidalSurface)
      : this(inToroidalSurface, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ToroidalSurface"/> class.
    /// Copy constructor.
    /// </summary>
    /// <param name="inToroidalSurface">The toroidalSurface.</param>
    /// <param name="inInfos">The copying informations.</param>
    public ToroidalSurface(ToroidalSurface inToroidalSurface, CopyingInfos inInfos)
      : base(inToroidalSurface, inInfos)
    {
      // Private fields are copied directly, bypassing SetLength, so building a copy raises no
      // notification on either object.
      majorRadius = inToroidalSurface.majorRadius;
      minorRadius = inToroidalSurface.minorRadius;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets/sets the major radius.
    /// </summary>
    [LengthParameterType(Name = "ToroidalSurface_MajorRadius",
                         ResourceType = typeof(Resources))]
    [DataMember]
    public double MajorRadius
    {
      get
      {
        return majorRadius;
      }
      set
      {
        // Setting the property always asks SetLength to manage undo/redo; use SetMajorRadius with
        // false to skip that.
        this.SetMajorRadius(value, true);
      }
    }

    /// <summary>
    /// Gets/sets the minor radius.
    /// </summary>
    [LengthParameterType(Name = "ToroidalSurface_MinorRadius",
                         ResourceType = typeof(Resources))]
    [DataMember]
    public double MinorRadius
    {
      get
      {
        return minorRadius;
      }
      set
      {
        // Same as MajorRadius: the property setter always requests undo/redo handling.
        this.SetMinorRadius(value, true);
      }
    }

    #endregion

    #region Set value methods

    /// <summary>
    /// Hands SetLength the current value, the new value, a callback that stores it and the property
    /// name; the flag is passed on as the undo/redo choice.
    /// </summary>
    public void SetMajorRadius(double inValue,
                               bool inManageUndoRedo)
    {
      SetLength(majorRadius,
                inValue,
                (v) =>
                {
                  // The field is assigned before the notification so that listeners reading
                  // MajorRadius already see the new value.
                  majorRadius = v;
                  OnPropertyChanged("MajorRadius", PropertyModifications.Value);
                },
                "MajorRadius",
                inManageUndoRedo);
    }

    /// <summary>
    /// Sets the major radius.
    /// </summary>
    public void SetMajorRadiusRaw(double inValue)
    {
      // Plain assignment with no SetLength, no undo record and no change notification;
      // ApplyUnitsRaw relies on this.
      majorRadius = inValue;
    }

    /// <summary>
    /// Same pattern as SetMajorRadius, for the tube radius and the "MinorRadius" property name.
    /// </summary>
    public void SetMinorRadius(double inValue,
                               bool inManageUndoRedo)
    {
      SetLength(minorRadius,
                inValue,
                (v) =>
                {
                  minorRadius = v;
                  OnPropertyChanged("MinorRadius", PropertyModifications.Value);
                },
                "MinorRadius",
                inManageUndoRedo);
    }

    /// <summary>
    /// Sets the minor radius.
    /// </summary>
    public void SetMinorRadiusRaw(double inValue)
    {
      minorRadius = inValue;
    }

    #endregion

    #region Inherited methods

    /// <summary>
    /// Determines whether the specified object is equal to this instance.
    /// </summary>
    /// <param name="obj">The other object.</param>
    /// <returns>True if the objects are equal.</returns>
    public override bool Equals(object obj)
    {
      // A null or non-toroidal object becomes null here, which the typed Equals rejects.
      return this.Equals(obj as ToroidalSurface);
    }

    /// <summary>
    /// Gets hash code for this instance.
    /// </summary>
    /// <returns>Hash code.</returns>
    public override int GetHashCode()
    {
      // Identity-based hash, independent of the radii.
      return RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Applies units on all fields contained in this.
    /// </summary>
    public override bool ApplyUnits(UnitsConfiguration inConfiguration)
    {
      // Scales both radii by the configuration's length factor, e.g. factor 10 turns 15 and 5 into
      // 150 and 50; false keeps the conversion out of undo/redo, then the base scales its own
      // data.
      double aLengthFactor = inConfiguration.LengthFactorFromUnit();

      SetMajorRadius(majorRadius * aLengthFactor, false);
      SetMinorRadius(minorRadius * aLengthFactor, false);
      return base.ApplyUnits(inConfiguration);
    }

    /// <summary>
    /// Same scaling as ApplyUnits but through the Raw setters, so neither radius raises a change
    /// notification.
    /// </summary>
    public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
    {
      double aLengthFactor = inConfiguration.LengthFactorFromUnit();

      SetMajorRadiusRaw(majorRadius * aLengthFactor);
      SetMinorRadiusRaw(minorRadius * aLengthFactor);
      return base.ApplyUnitsRaw(inConfiguration);
    }

    /// <summary>
    /// The frame's Z axis is the axis of revolution; without a frame OZ is returned as a
    /// placeholder and false tells the caller it is not real.
    /// </summary>
    public override bool TryGetAxis(out Axis outAxis)
    {
      outAxis = Frame != null
        ? Frame.Az
        : Axis.OZ;

      return Frame != null;
    }

    /// <summary>
    /// Same fallback as TryGetAxis: without a frame the outputs are VZ and P0 and the result is
    /// false.
    /// </summary>
    public override bool TryGetDirection(out UnitVector outDirection,
                                         out Point outOrigin)
    {
      outDirection = Frame != null
        ? Frame.Vz
        : UnitVector.VZ;

      outOrigin = Frame != null
        ? Frame.Po
        : Point.P0;

      return Frame != null;
    }

    /// <summary>
    /// The triangulator is created per call and bound to this instance.
    /// </summary>
    public override ISurfaceTriangulator GetSurfaceTriangulator()
    {
      return new ToroidalSurfaceTriangulator(this);
    }

    public override Topology GetTopology()
    {
      return Topology.Torus;
    }

    /// <see cref="Surface.TryGetOffsetSurface"/>.
    public override bool TryGetOffsetSurface(double inDistance,
                                             out Surface outSurface)
    {
      // The copy keeps frame and major radius and moves only the tube radius; for a reversed
      // surface the distance is subtracted, e.g. minor 5 and distance 2 give 7, or 3 when
      // reversed. The initializer writes the field directly, so no SetLength call occurs.
      var aOffsetSurface =
        new ToroidalSurface(this)
          {
            minorRadius = minorRadius + (IsReversed ? -inDistance : inDistance),
          };

      outSurface = aOffsetSurface;
      return true;
    }

    /// <summary>
    /// Gets point from parameters.
    /// </summary>
    /// <param name="inU">The parameter on U.</param>
    /// <param name="inV">The parameter on V.</param>
    /// <returns>The corresponding point.</returns>
    public override Point GetPoint(double inU,
                                   double inV)
    {
      // The local point is (d cos u, d sin u, r sin v) with d = |R| + r cos v, the distance from
      // the axis; e.g. R 15, r 5, u 0: v 0 gives (20, 0, 0) and v π/2 gives (15, 0, 5).
      // Frame.GetPoint then takes the local coordinates into the frame.
      double aMajorRadius = (majorRadius < 0) ? -majorRadius : majorRadius;

      double aError = aMajorRadius + Math.Cos(inV) * minorRadius;
      return Frame.GetPoint(aError * Math.Cos(inU),
                            aError * Math.Sin(inU),
                            minorRadius * Math.Sin(inV));
    }

    /// <summary>
    /// Gets normal from parameters.
    /// </summary>
    /// <param name="inU">The parameter on U.</param>
    /// <param name="inV">The parameter on V.</param>
    /// <returns>The normal.</returns>
    public override Vector GetNormal(double inU,
                                     double inV)
    {
      // The normal is the direction from the tube centre circle to the point, (cos v cos u, cos v
      // sin u, sin v) in frame axes, so it does not depend on either radius; it is negated when
      // the surface is reversed.
      double aCos = Math.Cos(inV);
      Vector aResult = Frame.GetVector(aCos * Math.Cos(inU),
                                       aCos * Math.Sin(inU),
                                       Math.Sin(inV));
      if (IsReversed)
      {
        aResult *= (-1);
      }

      return aResult;
    }

    /// <summary>
    /// Gets the size of the surface specified by its UVRange.
    /// </summary>
    /// <param name="inUVRange">The UVRange.</param>
    /// <param name="outWidth">The width of the portion described by UVRange.</param>
    /// <param name="outHeight">The height of the portion described by UVRange.</param>
    public override void GetSize(Range2D inUVRange,
                                 out double outWidth,
                                 out double outHeight)
    {
      // Width is arc length along the centre circle (U span × |R|) and height arc length around
      // the tube (V span × r); e.g. a full U span 2π with R 15 gives a width of about 94.25.
      double aMajorRadius = (majorRadius < 0) ? -majorRadius : majorRadius;

      outWidth = inUVRange.Span.X * aMajorRadius;
      outHeight = inUVRange.Span.Y * minorRadius;
    }

    /// <summary>
    /// Computes the box containing the surface.
    /// </summary>
    /// <returns>A box.</returns>
    public override Range3D ComputeBox()
    {
      // The local box has half-width R + r in X and Y and half-height r in Z; its 8 corners are
      // taken to absolute coordinates and accumulated, so the result encloses the rotated local
      // box. With R 15 and r 5 the corners are (±20, ±20, ±5).
      Range3D aResult = Range3D.Empty;

      double aRadiusXY = majorRadius + minorRadius;
      double aRadiusZ = minorRadius;

      //Evaluates the 8 box points contained in the absolute axis
      aResult.Extend(Frame.ToAbsolute(new Point(-aRadiusXY, +aRadiusXY, -aRadiusZ)));
      aResult.Extend(Frame.ToAbsolute(new Point(-aRadiusXY, -aRadiusXY, -aRadiusZ)));
      aResult.Extend(Frame.ToAbsolute(new Point(+aRadiusXY, +aRadiusXY, -aRadiusZ)));
      aResult.Extend(Frame.ToAbsolute(new Point(+aRadiusXY, -aRadiusXY, -aRadiusZ)));
      aResult.Extend(Frame.ToAbsolute(new Point(-aRadiusXY, +aRadiusXY, +aRadiusZ)));
      aResult.Extend(Frame.ToAbsolute(new Point(-aRadiusXY, -aRadiusXY, +aRadiusZ)));
      aResult.Extend(Frame.ToAbsolute(new Point(+aRadiusXY, +aRadiusXY, +aRadiusZ)));
      aResult.Extend(Frame.ToAbsolute(new Point(+aRadiusXY, -aRadiusXY, +aRadiusZ)));

      return aResult;
    }

    /// <summary>
    /// Same 8 local corners as ComputeBox, taken to absolute coordinates and then expressed in
    /// inFrame before being accumulated.
    /// </summary>
    public override Range3D ComputeOrientedBox(Frame inFrame)
    {
      Range3D aResult = Range3D.Empty;

      double aRadiusXY = majorRadius + minorRadius;
      double aRadiusZ = minorRadius;

      //Evaluates the 8 box points contained in axis specified in parameter
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-aRadiusXY, +aRadiusXY, -aRadiusZ))));
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-aRadiusXY, -aRadiusXY, -aRadiusZ))));
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+aRadiusXY, +aRadiusXY, -aRadiusZ))));
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+aRadiusXY, -aRadiusXY, -aRadiusZ))));
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-aRadiusXY, +aRadiusXY, +aRadiusZ))));
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-aRadiusXY, -aRadiusXY, +aRadiusZ))));
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+aRadiusXY, +aRadiusXY, +aRadiusZ))));
      aResult.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+aRadiusXY, -aRadiusXY, +aRadiusZ))));

      return aResult;
    }

    /// <see cref="Surface.FullRanges"/>
    public static Periodicities FullRanges(out Range1D outURange,
                                           out Range1D outVRange)
    {
      // U spans the trigonometric range and V the centred one, and both directions are flagged
      // periodic; GetFullRanges forwards here.
      outURange = Range1D.Trigonometric;
      outVRange = Range1D.TrigonometricCentered;
      return Periodicities.UPeriodic | Periodicities.VPeriodic;
    }

    /// <see cref="Surface.GetFullRanges"/>.
    public override Periodicities GetFullRanges(out Range1D outURange,
                                                out Range1D outVRange)
    {
      return FullRanges(out outURange,
                        out outVRange);
    }

    /// <summary>
    /// Gets the parameters for a specified point.
    /// The point is supposed to belong on the surface.
    /// </summary>
    /// <param name="inPoint">The input point.</param>
    /// <param name="outU">The U parameter.</param>
    /// <param name="outV">The V parameter.</param>
    /// <returns>False if the input point doesn't fit on the surface (even slightly.</returns>
    public override bool GetParameters(Point inPoint,
                                       out double outU,
                                       out double outV)
    {
      // Finds U from the projection onto the frame's XY plane, then V in a meridional frame, and
      // finally checks the guess by evaluating GetPoint.
      double aMajorRadius = (majorRadius < 0) ? -majorRadius : majorRadius;
      outU = 0;
      outV = 0;
      var aRelativePoint = Frame.ToRelative(inPoint);
      var aVectorXY = new Vector(aRelativePoint.X,
                                aRelativePoint.Y,
                                0);

      // On the axis the projection has no direction: U 0 and V -π are returned, and success is
      // reported only when |R| equals r, because GetPoint(0, -π) lies on the axis exactly then.
      if (aVectorXY.IsNull() == true)
      {
        outU = 0;
        outV = -Math.PI;
        return aMajorRadius.EqualsWithTolFast(minorRadius);
      }

      // A and B are the centre-circle points on the point's side and on the opposite side; the one
      // whose distance to the point is closer to r wins, which lets B be chosen when the tubes
      // cross the axis (r larger than |R|).
      aVectorXY.MakeUnit();
      var aPointA = Point.P0 + (aVectorXY * aMajorRadius);
      var aPointB = Point.P0 + ((-aVectorXY) * aMajorRadius);
      var aErrorA = minorRadius - aRelativePoint.GetDistance(aPointA);
      var aErrorB = minorRadius - aRelativePoint.GetDistance(aPointB);
      var aPointInPlane = aPointA;

      if (Math.Abs(aErrorB) < Math.Abs(aErrorA))
      {
        aPointInPlane = aPointB;
      }
      // U is the angle of the chosen centre point on the circle of radius |R|.
      outU = CircleUtilities.GetParameter(aPointInPlane.X,
                                          aPointInPlane.Y,
                                          aMajorRadius);

      // The meridional frame sits at the chosen centre point, built from the outward direction
      // from the frame origin and the frame's Z vector; V is read from the point's X and Y in that
      // frame with radius r.
      var aInMeridional = Frame.ToAbsolute(aPointInPlane);
      var aMeridionalFrameInDir = new Frame(aInMeridional,
                                            new UnitVector(Frame.Po,
                                                           aInMeridional),
                                            Frame.Vz);
      var aNewRelativePoint = aMeridionalFrameInDir.ToRelative(inPoint);
      outV = CircleUtilities.GetParameter(aNewRelativePoint.X,
                                          aNewRelativePoint.Y,
                                          minorRadius,
                                          false);
      // Parameters are always written, but true is returned only when the point they give
      // coincides with the input, so off-surface points yield false.
      return GetPoint(outU, outV).CoincidesWith(inPoint);
    }

    /// <summary>
    /// Gets the parameters for a set of 3D points.
    /// </summary>
    /// <param name="inPointList">The input points.</param>
    /// <param name="outU">The U parameters.</param>
    /// <param name="outV">The V parameters.</param>
    public override void GetParameters(IList<Point> inPointList,
                                       out double[] outU,
                                       out double[] outV)
    {
      // Same projection as the single-point version, one result per input point, with no
      // coincidence check; on-axis points get U 0 and V -π whatever the radii.
      outU = new double[inPointList.Count];
      outV = new double[inPointList.Count];

      double aMajorRadius = (majorRadius < 0) ? -majorRadius : majorRadius;
      var aFrame = Frame.Fr;

      for (int i = 0; i < inPointList.Count; i++)
      {
        var aCurrentPoint = inPointList[i];
        var aRelativePoint = aFrame.ToRelative(aCurrentPoint);
        var aVectorXY = new Vector(aRelativePoint.X,
                                  aRelativePoint.Y,
                                  0);
        if (aVectorXY.IsNull() == true)
        {
          outU[i] = 0;
          outV[i] = -Math.PI;
        }
        else
        {
          aVectorXY.MakeUnit();
          var aPointA = Point.P0 + (aVectorXY * aMajorRadius);
          var aPointB = Point.P0 + ((-aVectorXY) * aMajorRadius);
          var aErrorA = minorRadius - aRelativePoint.GetDistance(aPointA);
          var aErrorB = minorRadius - aRelativePoint.GetDistance(aPointB);
          var aPointInPlane = aPointA;

          if (Math.Abs(aErrorB) < Math.Abs(aErrorA))
          {
            aPointInPlane = aPointB;
          }

          // After the smaller-error choice, a candidate whose distance equals r within 1e-7
          // overrides it; B is tested last, so it wins when both match.
          if (aRelativePoint.GetDistance(aPointA).EqualsWithTol(minorRadius, 1e-07))
          {
            aPointInPlane = aPointA;
          }

          if (aRelativePoint.GetDistance(aPointB).EqualsWithTol(minorRadius, 1e-07))
          {
            aPointInPlane = aPointB;
          }

          outU[i] = CircleUtilities.GetParameter(aPointInPlane.X,
                                                 aPointInPlane.Y,
                                                 aMajorRadius);

          var aInMeridional = Frame.ToAbsolute(aPointInPlane);
          var aMeridionalFrameInDir = new Frame(aInMeridional,
                                                new UnitVector(Frame.Po,
                                                               aInMeridional),
                                                Frame.Vz);
          var aNewRelativePoint = aMeridionalFrameInDir.ToRelative(aCurrentPoint);
          outV[i] = CircleUtilities.GetParameter(aNewRelativePoint.X,
                                                 aNewRelativePoint.Y,
                                                 minorRadius,
                                                 false);
        }
      }

      //Corrects the cases on U parameters when the point is at the origin of trigo
      //It is not possible to compute a unique V parameter in these case
      //Need to use the previous point if the point is at the origin of trigo
      //Then computes the V form X,Y,Z points to have a V unique
      bool isToTranslate = true;
      // Scans backwards past U values within 0.001° of zero; aLastOrigin ends on the last point
      // off the seam, or stays -1 when all U are near zero, in which case no correction runs.
      int aLastOrigin = -1;
      for (int i = outU.Length - 1; i >= 0; i--)
      {
        if (outU[i].EqualsWithTolFast(0,
                                      0.001.DegToRad()) == true)
        {
          isToTranslate = true;
          continue;
        }

        aLastOrigin = i;
        break;
      }

      //All points are at the origin of the trigo so nothing to do
      if ((isToTranslate == true) && (aLastOrigin != -1))
      {
        // Walks forward tracking where a run of near-zero U starts; aLastOrigin is the point
        // before the run, and for a run at the list start it is the last non-seam point, so the
        // path wraps round from the end.
        int aNullUIndex = -1;
        for (int i = 0; i < outU.Length; i++)
        {
          var aCurrentU = outU[i];
          var aIsZero = aCurrentU.EqualsWithTolFast(0,
                                                    0.001.DegToRad());
          if (aIsZero == true)
          {
            if (aNullUIndex == -1)
            {
              aNullUIndex = i;
            }
          }
          else
          {
            if (aNullUIndex != -1)
            {
              // x > 2π − x means x > π; when the points on both sides of the run are above π the
              // path reaches and leaves the seam from the 2π side, so the run is set to 2π. E.g.
              // neighbours at 350° and 355° lift the run, while 10° and 350° leave it at 0.
              double aLastU = outU[aLastOrigin];

              //Determines if the circle will be like [-PI,0] or [0,PI]
              bool isIntoNegativesValues = (aLastU > (TwoPI - aLastU));
              bool isIntoPositivesValues = (aCurrentU > (TwoPI - aCurrentU));

              if (isIntoNegativesValues && isIntoPositivesValues)
              {
                //Determines the translation in order to work only with positive or negative values

                int sTranslation = aLastOrigin + 1;
                if (sTranslation >= outU.Length)
                {
                  sTranslation = 0;
                }

                if (sTranslation > i)
                {
                  for (int it = sTranslation; it < outU.Length; it++)
                  {
                    outU[it] = TwoPI;
                  }

                  sTranslation = 0;
                }

                for (int it = sTranslation; it < i; it++)
                {
                  outU[it] = TwoPI;
                }
              }

              // Closes the run; the current point becomes the left neighbour for the next run.
              aNullUIndex = -1;
            }
            aLastOrigin = i;
          }
        }
      }
    }

    /// <summary>
    /// Gets partial derivative on U or V at parameter.
    /// </summary>
    /// <param name="inUDegree">The partial U degree.</param>
    /// <param name="inVDegree">The partial V degree.</param>
    /// <param name="inU">The U parameter.</param>
    /// <param name="inV">The V parameter.</param>
    public override Vector GetDerivative(Degree inUDegree,
                                         Degree inVDegree,
                                         double inU,
                                         double inV)
    {
      // At least one degree must be set; each case is the closed-form partial of GetPoint in frame
      // axes, e.g. d/du = (R + r cos v)(-sin u Vx + cos u Vy), and mixed partials do not involve
      // R. Degrees above III throw when the other direction is a valid one.
      if (inUDegree == Degree.None && inVDegree == Degree.None)
      {
        throw new InvalidOperationException("Invalid degree.");
      }
      Vector aResult = Vector.V0;
      double aCosU = Math.Cos(inU);
      double aCosV = Math.Cos(inV);

      double aSinU = Math.Sin(inU);
      double aSinV = Math.Sin(inV);

      switch (inUDegree)
      {
        case (Degree.None):
        {
          switch (inVDegree)
          {
            case (Degree.I):
            {
              aResult = (-1) * minorRadius * aSinV * (aCosU * Frame.Vx + aSinU * Frame.Vy) + minorRadius * aCosV * Frame.Vz;
              break;
            }
            case (Degree.II):
            {
              aResult = (-1) * minorRadius * aCosV * (aCosU * Frame.Vx + aSinU * Frame.Vy) - minorRadius * aSinV * Frame.Vz;
              break;
            }
            case (Degree.III):
            {
              aResult = minorRadius * aSinV * (aCosU * Frame.Vx + aSinU * Frame.Vy) - minorRadius * aCosV * Frame.Vz;
              break;
            }
            default:
            {
              throw new ArgumentOutOfRangeException("inVDegree", inVDegree, null);
            }
          }
          break;
        }
        case (Degree.I):
        {
          switch (inVDegree)
          {
            case (Degree.None):
            {
              aResult = (majorRadius + minorRadius * aCosV) * ((-1) * aSinU * Frame.Vx + aCosU * Frame.Vy);
              break;
            }
            case (Degree.I):
            {
              aResult = (-1) * minorRadius * aSinV * ((-1) * aSinU * Frame.Vx + aCosU * Frame.Vy);
              break;
            }
            case (Degree.II):
            {
              aResult = (-1) * minorRadius * aCosV * ((-1) * aSinU * Frame.Vx + aCosU * Frame.Vy);
              break;
            }
            case (Degree.III):
            {
              aResult = minorRadius * aSinV * ((-1) * aSinU * Frame.Vx + aCosU * Frame.Vy);
              break;
            }
            default:
            {
              throw new ArgumentOutOfRangeException("inVDegree", inVDegree, null);
            }
          }
          break;
        }
        case (Degree.II):
        {
          switch (inVDegree)
          {
            case (Degree.None):
            {
              aResult = (majorRadius + minorRadius * aCosV) * ((-1) * aCosU * Frame.Vx - aSinU * Frame.Vy);
              break;
            }
            case (Degree.I):
            {
              aResult = minorRadius * aSinV * (aCosU * Frame.Vx + aSinU * Frame.Vy);
              break;
            }
            case (Degree.II):
            {
              aResult = minorRadius * aCosV * (aCosU * Frame.Vx + aSinU * Frame.Vy);
              break;
            }
            case (Degree.III):
            {
              aResult = (-1) * minorRadius * aSinV * (aCosU * Frame.Vx + aSinU * Frame.Vy);
              break;
            }
            default:
            {
              throw new ArgumentOutOfRangeException("inVDegree", inVDegree, null);
            }
          }
          break;
        }
        case (Degree.III):
        {
          switch (inVDegree)
          {
            case (Degree.None):
            {
              aResult = (majorRadius + minorRadius * aCosV) * (aSinU * Frame.Vx - aCosU * Frame.Vy);
              break;
            }
            case (Degree.I):
            {
              aResult = (-1) * minorRadius * aSinV * (aSinU * Frame.Vx - aCosU * Frame.Vy);
              break;
            }
            case (Degree.II):
            {
              aResult = (-1) * minorRadius * aCosV * (aSinU * Frame.Vx - aCosU * Frame.Vy);
              break;
            }
            case (Degree.III):
            {
              aResult = minorRadius * aSinV * (aSinU * Frame.Vx - aCosU * Frame.Vy);
              break;
            }
            default:
            {
              throw new ArgumentOutOfRangeException("inVDegree", inVDegree, null);
            }
          }
          break;
        }
        default:
        {
          // An unhandled U degree throws only with V degree None; with any other V degree the zero
          // vector is returned.
          if (inVDegree == Degree.None)
          {
            throw new ArgumentOutOfRangeException("inUDegree", inUDegree, null);
          }
          break;
        }
      }
      return aResult;
    }
    /// <see cref="Surface.To2DSpace(GalriVo.Base.Geometry.Point)"/>.
    public override Point2D To2DSpace(Point inPoint)
    {
      //X,Y.Z points correspond to U,V points
      Point aInRelative = Frame.ToRelative(inPoint);

      //Computes U
      double aU = UnitVector.VX.GetAngle(new UnitVector(Point.P0, new Point(aInRelative.X, aInRelative.Y, 0)), UnitVector.VZ);
      // U is the signed angle about Z from frame X to the point's XY projection, shifted into [0,
      // 2π): e.g. -π/2 becomes 3π/2.
      if (aU < 0)
      {
        aU = TwoPI + aU;
      }

      //With U, we can obtain the point in middle axis
      var aInMiddleAxis = new Point2D(majorRadius * Math.Cos(aU), majorRadius * Math.Sin(aU));

      // V is the angle between the outward radial direction at the centre-circle point for U and
      // the direction from that point to the input point.
      double aV = new UnitVector(Point.P0, new Point(aInMiddleAxis.X, aInMiddleAxis.Y, 0)).GetAngle(new UnitVector(new Point(aInMiddleAxis.X, aInMiddleAxis.Y, 0),
                                                                                                                    new Point(aInRelative.X, aInRelative.Y, aInRelative.Z)));

      return new Point2D(aU, aV);
    }

    /// <see cref="Surface.From2DSpace(GalriVo.Base.Geometry.Point2D, out double, out double)"/>.
    public override Point From2DSpace(Point2D inPoint2D,
                                      out double outU,
                                      out double outV)
    {
      // The 2D coordinates are used directly as U and V, without checks.
      outU = inPoint2D.X;
      outV = inPoint2D.Y;
      return GetPoint(inPoint2D.X, inPoint2D.Y);
    }

    /// <summary>
    /// Named by the KnownType attribute, so DataContract serialization finds it by that string;
    /// renaming it breaks that lookup.
    /// </summary>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// Gets characteristics for current instance as a <see cref="StringBuilder"/>.
    /// </summary>
    /// <returns><see cref="StringBuilder"/> containing descriptive informations for current instance.</returns>
    public override bool GetInformations(StringBuilder inStringBuilder)
    {
      // Appends a title line followed by radius and diameter lines for both radii, each ending in
      // a newline; diameters are twice the stored radii, and the result is always true.
      inStringBuilder.Append(Resources.ToroidalSurface_Title);
      inStringBuilder.Append(Environment.NewLine);
      inStringBuilder.Append(Resources.ToroidalSurface_MajorRadius);
      inStringBuilder.Append(" = ");
      inStringBuilder.Append(FormatLengths.FormatLength(majorRadius));
      inStringBuilder.Append(Environment.NewLine);
      inStringBuilder.Append(Resources.ToroidalSurface_MajorDiameter);
      inStringBuilder.Append(" = ");
      inStringBuilder.Append(FormatLengths.FormatLength(majorRadius * 2));
      inStringBuilder.Append(Environment.NewLine);
      inStringBuilder.Append(Resources.ToroidalSurface_MinorRadius);
      inStringBuilder.Append(" = ");
      inStringBuilder.Append(FormatLengths.FormatLength(minorRadius));
      inStringBuilder.Append(Environment.NewLine);
      inStringBuilder.Append(Resources.ToroidalSurface_MinorDiameter);
      inStringBuilder.Append(" = ");
      inStringBuilder.Append(FormatLengths.FormatLength(minorRadius * 2));
      inStringBuilder.Append(Environment.NewLine);
      return true;
    }

    /// <summary>
    /// Rejects other types, then compares both radii within 1e-9 before delegating to the base
    /// comparison.
    /// </summary>
    public override bool IsSimilar(object inOther)
    {
      var aOther = inOther as ToroidalSurface;

      if (aOther == null)
      {
        return false;
      }

      //MajorRadius
      if (majorRadius.EqualsWithTol(aOther.majorRadius, 1e-09) == false)
      {
        return false;
      }

      //MinorRadius
      if (minorRadius.EqualsWithTol(aOther.minorRadius, 1e-09) == false)
      {
        return false;
      }

      return base.IsSimilar(aOther);
    }

    /// <summary>
    /// Determines whether is this instance equals another instance.
    /// </summary>
    /// <param name="other">The other parameter.</param>
    /// <returns>True if this equals other.</returns>
    public bool Equals(ToroidalSurface other)
    {
      // Same tolerance checks as IsSimilar, then the base Equals decides the rest.
      if (other == null)
      {
        return false;
      }

      if (majorRadius.EqualsWithTol(other.majorRadius, 1e-09) == false)
      {
        return false;
      }

      if (minorRadius.EqualsWithTol(other.minorRadius, 1e-09) == false)
      {
        return false;
      }


      return base.Equals(other);
    }

    /// <summary>
    /// Initializes the properties of this instance by copy against another compatible instance (moment of instance creation).
    /// Compare type and forward to strongly typed method.
    /// </summary>
    /// <param name="inOther">The other instance.</param>
    /// <returns>True if this has changed.</returns>
    public override bool Equalise(object inOther)
    {
      var aOther = inOther as ToroidalSurface;
      if (aOther == null)
      {
        return false;
      }

      bool aIsModified = false;

      // Only radii that differ beyond 1e-9 are assigned, through the public properties, so each
      // change goes through SetLength with undo/redo.
      if (majorRadius.EqualsWithTol(aOther.majorRadius, 1e-09) == false)
      {
        MajorRadius = aOther.majorRadius;
        aIsModified = true;
      }

      if (minorRadius.EqualsWithTol(aOther.minorRadius, 1e-09) == false)
      {
        MinorRadius = aOther.minorRadius;
        aIsModified = true;
      }

      // The non-short-circuit | makes base.Equalise run even when a radius already changed.
      return aIsModified | base.Equalise(inOther);
    }

    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return delegate
      {
        // Parameterless creation yields the default radii 15 and 5.
        return new ToroidalSurface();
      };
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return delegate(IReader inReader)
      {
        return new ToroidalSurface(inReader);
      };
    }

    public override Type[] GetKnownTypes()
    {
      return
        new Type[]
        {
          typeof(ToroidalSurface)
        };
    }

    public override object Clone()
    {
      // Same as Copy with null copying informations.
      return new ToroidalSurface(this);
    }

    public override object Copy(CopyingInfos inInfos)
    {
      return new ToroidalSurface(this, inInfos);
    }

    protected override long WriteRaw(IWriter inWriter)
    {
      // Base data first, then the two radii; the summed sizes come from the writer, and names and
      // order must match ReadRaw and the reader constructor.
      long aWriteSize = base.WriteRaw(inWriter);
      aWriteSize += inWriter.WriteDouble("MajorRadius", majorRadius);
      aWriteSize += inWriter.WriteDouble("MinorRadius", minorRadius);
      return aWriteSize;
    }

    protected override void ReadRaw(IReader inReader)
    {
      // Mirrors WriteRaw: base first, then the radii by name, assigned directly with no
      // notification.
      base.ReadRaw(inReader);
      majorRadius = inReader.ReadDouble("MajorRadius");
      minorRadius = inReader.ReadDouble("MinorRadius");
    }
    #endregion
  }
}
