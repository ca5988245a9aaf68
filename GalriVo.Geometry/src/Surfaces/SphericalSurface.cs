/*
 * Models a sphere of a given radius centred on the origin of a frame, as a parametric surface with
 * U as longitude and V as latitude. Points, normals and derivatives are computed in frame-local
 * coordinates and mapped to absolute space through Frame. GetParameters inverts that mapping.
 * To2DSpace and From2DSpace pair a stereographic projection with its inverse. Radius edits go
 * through SetRadius, which uses the base SetLength with a change notification and optional undo,
 * or through SetRadiusRaw, which only writes the field.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.Maths;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Properties;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Text;

namespace GalriVo.Geometry.Surfaces
{
	/// <summary>
	/// KnownType points at GetKnownType, so the data contract serializer gets the known-object
	/// factory's type list.
	/// </summary>
	[DataContract]
	[KnownType("GetKnownType")]
	public sealed class SphericalSurface : ElementarySurface, IEquatable<SphericalSurface>
	{
		#region Private fields
		/// <summary>
		/// Sphere radius, read by every geometric method below; nothing here rejects zero or
		/// negative values.
		/// </summary>
		private double radius;
		#endregion

		#region Public properties
		[LengthParameterType(Name = "SphericalSurface_Radius", ResourceType = typeof(Resources))]
		[DataMember]
		public double Radius
		{
			get
			{
				return radius;
			}
			set
			{
				// The property setter always requests undo/redo handling; call SetRadius(value,
				// false) or SetRadiusRaw to avoid it.
				SetRadius(value, true);
			}
		}

		public void SetRadius(double inValue, bool inManageUndoRedo)
		{
			// SetLength in the base receives the old and new values and a setter delegate; the
			// delegate writes the field and raises a "Radius" change flagged as a topology
			// modification.
			SetLength(radius, inValue,
			delegate(double v) { radius = v; OnPropertyChanged("Radius", PropertyModifications.TopologyModified); },
			  "Radius", inManageUndoRedo);
		}

		public void SetRadiusRaw(double inValue)
		{
			// Writes the field only: no change notification and no undo entry, so callers must
			// refresh dependent state themselves.
			radius = inValue;
		}
		#endregion

		#region Constructors
		public SphericalSurface() : base()
		{
			// Default radius for instances created empty, such as by the factory delegate.
			radius = 15.0;
		}

		public SphericalSurface(bool inIsReversed, FrameRef inFrame, double inRadius) : base(inIsReversed, inFrame)
		{
			radius = inRadius;
		}

		#region Serialization Constructor
		private SphericalSurface(IReader inReader) : base(inReader)
		{
			// Read after the base constructor has consumed its own fields, matching the order in
			// WriteRaw.
			radius = inReader.ReadDouble("Radius");
		}
		#endregion

		#region Cloning Constructor
		public SphericalSurface(SphericalSurface inSphericalSurface) : this(inSphericalSurface, null)
		{
		}
		#endregion

		#region Copying Constructor
		public SphericalSurface(SphericalSurface inSphericalSurface, CopyingInfos inInfos) : base(inSphericalSurface, inInfos)
		{
			radius = inSphericalSurface.radius;
		}
		#endregion
		#endregion

		#region Public methods

		#region IEquatable

		public override bool Equals(object obj)
		{
			return Equals(obj as SphericalSurface);
		}

		public override int GetHashCode()
		{
			// The hash comes from object identity, not from the radius or the frame.
			return RuntimeHelpers.GetHashCode(this);
		}
		#endregion

		#region ILengthUserUnits

		public override bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			double lengthFactorFromUnitMm = inConfiguration.LengthFactorFromUnit();
			// Scales the radius by the unit factor, so radius 15 with factor 10 gives 150; passing
			// false records no undo step but still raises the property change.
			SetRadius(radius * lengthFactorFromUnitMm, false);
			return base.ApplyUnits(inConfiguration);
		}

		public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
		{
			double lengthFactorFromUnitMm = inConfiguration.LengthFactorFromUnit();
			// Same scaling through the raw setter, so no notification is raised.
			SetRadiusRaw(radius * lengthFactorFromUnitMm);
			return base.ApplyUnitsRaw(inConfiguration);
		}
		#endregion

		#region ElementaryCurve
		public override ISurfaceTriangulator GetSurfaceTriangulator()
		{
			return new SphericalSurfaceTriangulator(this);
		}
		#endregion

		#region Surface

		// Methods

		public override Topology GetTopology()
		{
			return Topology.Sphere;
		}

		public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
		{
			// The clone keeps its frame and orientation; only the radius changes. A reversed
			// sphere's normal points inward, so radius 10 offset by 2 gives 12 normally and 8 when
			// reversed; true is returned whatever the resulting radius.
			SphericalSurface sphericalSurface = new SphericalSurface(this);
			sphericalSurface.SetRadiusRaw(sphericalSurface.radius + (IsReversed ? -inDistance : inDistance));
			outSurface = sphericalSurface;
			return true;
		}
		public override bool TryGetPoint(out Point outPoint)
		{
			// The sphere's centre is the frame origin; without a frame the out point falls back to
			// Point.P0 and the method reports false.
			outPoint = Frame != null ? Frame.Po : Point.P0;
			return Frame != null;
		}

		public override Point GetPoint(double inU, double inV)
		{
			// Parametrisation in frame coordinates is (r cos v cos u, r cos v sin u, r sin v):
			// u=0, v=0 gives (r,0,0) and v=π/2 gives the pole (0,0,r).
			double rcosv = radius * Math.Cos(inV);
			return Frame.GetPoint(rcosv * Math.Cos(inU),
								  rcosv * Math.Sin(inU),
								  radius * Math.Sin(inV));
		}

		public override Vector GetNormal(double inU, double inV)
		{
			double cosv = Math.Cos(inV);
			// Same direction as the point's position, without the radius factor, so it points
			// outward unless the surface is reversed.
			Vector normal = Frame.GetVector(cosv * Math.Cos(inU),
											   cosv * Math.Sin(inU),
											   Math.Sin(inV));

			if (IsReversed)
			{
				normal = -1 * normal;
			}
			return normal;
		}

		public override void GetSize(Range2D inUVRange, out double outWidth, out double outHeight)
		{
			// Sizes are arc lengths along the equator and a meridian: a U span of π on radius 10
			// gives width 10π. The cos v shrinking of parallels is not applied.
			outWidth = inUVRange.Span.X * radius;
			outHeight = inUVRange.Span.Y * radius;
		}

		public override Range3D ComputeBox()
		{
			Range3D range = Range3D.Empty;

			// The eight corners of the cube of half-side radius around the centre are taken to
			// absolute space and accumulated, so the box holds the sphere whatever the frame's
			// rotation.
			range.Extend(Frame.ToAbsolute(new Point(-radius, +radius, -radius)));
			range.Extend(Frame.ToAbsolute(new Point(-radius, -radius, -radius)));
			range.Extend(Frame.ToAbsolute(new Point(+radius, +radius, -radius)));
			range.Extend(Frame.ToAbsolute(new Point(+radius, -radius, -radius)));

			range.Extend(Frame.ToAbsolute(new Point(-radius, +radius, +radius)));
			range.Extend(Frame.ToAbsolute(new Point(-radius, -radius, +radius)));
			range.Extend(Frame.ToAbsolute(new Point(+radius, +radius, +radius)));
			range.Extend(Frame.ToAbsolute(new Point(+radius, -radius, +radius)));

			return range;
		}

		public override Range3D ComputeOrientedBox(Frame inFrame)
		{
			Range3D range = Range3D.Empty;

			// Same cube corners, taken to absolute space and then into inFrame, giving a box
			// aligned with inFrame's axes.
			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-radius, +radius, -radius))));
			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-radius, -radius, -radius))));
			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+radius, +radius, -radius))));
			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+radius, -radius, -radius))));

			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-radius, +radius, +radius))));
			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(-radius, -radius, +radius))));
			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+radius, +radius, +radius))));
			range.Extend(inFrame.ToRelative(Frame.ToAbsolute(new Point(+radius, -radius, +radius))));

			return range;
		}

		public override bool GetParameters(Point inPoint, out double outU, out double outV)
		{
			Point p = Frame.ToRelative(inPoint);
			outU = 0.0;
			outV = 0.0;

			// Rejects points whose squared distance from the centre differs from radius squared
			// beyond tolerance; the outputs then stay 0.
			if (!p.SqrNorm.EqualsWithTol(radius * radius))
			{
				return false;
			}

			// U is the polar angle of the point's projection on the frame's XY plane; V is the
			// arcsine of z over radius, so it lies in [-π/2, π/2].
			outU = CircleUtilities.GetParameter(p.X, p.Y, Math.Sqrt(p.X * p.X + p.Y * p.Y));
			outV = Trigo.RobustAsin(p.Z / radius);

			return true;
		}

		public override void GetParameters(IList<Point> inPointList, out double[] outU, out double[] outV)
		{
			outU = new double[inPointList.Count];
			outV = new double[inPointList.Count];
			Frame fr = Frame.Fr;

			byte[] isTrigPeriodic = new byte[inPointList.Count]; // 0: not in P0.PO, 1: in P0.P0, 2: too close from 0.

			for (int i = 0; i < inPointList.Count; i++)
			{
				isTrigPeriodic[i] = 0; // unknown
				Point p = fr.ToRelative(inPointList[i]);
				double x = p.X;
				double y = p.Y;
				double z = p.Z;
				double x2 = x * x;
				double y2 = y * y;

				double u = 0.0;
				// Points on the polar axis have no defined longitude; they are marked, and the
				// second loop fills in their U.
				if (x.EqualsWithTolFast(0.0) && y.EqualsWithTolFast(0.0)) // Very special
				{
					isTrigPeriodic[i] = 1;
				}
				else
				{
					u = CircleUtilities.GetParameter(x, y, Math.Sqrt(x2 + y2));
				}

				double v = Trigo.RobustAsin(z / radius);

				outU[i] = u;
				outV[i] = v;
			}

			// Try to manage singular point whith extrapolation with close points.
			for (int i = 0; i < isTrigPeriodic.Length; i++)
			{
				if (isTrigPeriodic[i] != 0) // Only with ordered polygone
				{
					// Find a not singular
					int j = -1;
					// Scans forward cyclically from the next index for the first unmarked point.
					// Reaching i again ends the search, so if every point is marked, j stays -1
					// and their U stays 0.
					int k = i + 1 == isTrigPeriodic.Length ? 0 : i + 1;
					while (k != i)
					{
						if (k == isTrigPeriodic.Length)
						{
							k = 0;
							if (k == i)
							{
								break;
							}
						}

						if (isTrigPeriodic[k] == 0)
						{
							j = k;
							break;
						}

						++k;
					}

					if (j != -1)
					{
						// Extrapolation of first trig value with close points
						double v = outU[j];
						if (isTrigPeriodic[i] == 2) // Special case, very close of periodicity.
						{
							v = Math.Abs(v) < Math.Abs(Math.PI - v) ? 0.0 : 2.0 * Math.PI;
						}
						// The marked point copies its neighbour's longitude and is unmarked, so a
						// later search that wraps around can use it: for [pole, A] with A at U
						// 0.5, the pole gets 0.5.
						outU[i] = v;
						isTrigPeriodic[i] = 0;
					}
				}
			}
		}
		#endregion

		#region ITopology2D

		public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
		{
			// U spans a full turn and is periodic; V covers only the half-turn between the poles
			// and is not periodic.
			outURange = Range1D.Trigonometric;
			outVRange = Range1D.SemiTrigonometricCentered;
			return Periodicities.UPeriodic;
		}
		#endregion

		#region IDerivative
		public override Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV)
		{
			// Degree O in both directions would be the point itself rather than a derivative, so
			// it is rejected.
			if (inUDegree == Degree.O && inVDegree == Degree.O)
			{
				throw new InvalidOperationException("Invalid degree.");
			}

			double cosu = Math.Cos(inU);
			double sinu = Math.Sin(inU);

			double cosv = Math.Cos(inV);
			double sinv = Math.Sin(inV);

			double tUx, tUy, tUz;
			switch (inUDegree)
			{
				case Degree.O:
					tUx = cosu;
					tUy = sinu;
					tUz = 1.0;
					break;

				case Degree.I:
					tUx = -sinu;
					tUy = cosu;
					tUz = 0.0;
					break;

				case Degree.II:
					tUx = -cosu;
					tUy = -sinu;
					tUz = 0.0;
					break;

				case Degree.III:
					tUx = sinu;
					tUy = -cosu;
					tUz = 0.0;
					break;

				default:
					tUx = 0.0;
					tUy = 0.0;
					tUz = 0.0;
					break;
			}

			double tVx;
			double tVy;
			double tVz;
			switch (inVDegree)
			{
				case Degree.O:
					tVx = cosv;
					tVy = cosv;
					tVz = sinv;
					break;

				case Degree.I:
					tVx = -sinv;
					tVy = -sinv;
					tVz = cosv;
					break;

				case Degree.II:
					tVx = -cosv;
					tVy = -cosv;
					tVz = -sinv;
					break;

				case Degree.III:
					tVx = sinv;
					tVy = sinv;
					tVz = -cosv;
					break;

				default:
					tVx = 0.0;
					tVy = 0.0;
					tVz = 0.0;
					break;
			}

			// Combined on the frame axes, so the vector is in absolute space and scaled by the
			// radius.
			return Radius * (tUx * tVx * Frame.Vx + tUy * tVy * Frame.Vy + tUz * tVz * Frame.Vz);
		}
		#endregion

		#region Surface2D

		public override Point2D To2DSpace(Point inPoint)
		{
			// Scaled onto the unit sphere before projecting.
			Point p = Frame.ToRelative(inPoint);
			p /= radius;

			double x2d;
			double y2d;
			if (p.CoincidesWith(Point.NorthPole))
			{
				x2d = p.X < 0.0 ? Double.NegativeInfinity : Double.PositiveInfinity;
				y2d = p.Y < 0.0 ? Double.NegativeInfinity : Double.PositiveInfinity;
				throw new NotImplementedException("Manage NegativeInfinity and PositiveInfinity in Partition");
			}
			else
			{
				// Stereographic projection from the north pole (0,0,1) onto the equatorial plane:
				// the south pole maps to (0,0) and (1,0,0) maps to (1,0).
				x2d = p.X / (1.0 - p.Z);
				y2d = p.Y / (1.0 - p.Z);
			}
			return new Point2D(x2d, y2d);
		}

		public override Point From2DSpace(Point2D inPoint2D, out double outU, out double outV)
		{
			Point p;
			// Infinite 2D points stand for the projection pole.
			if (inPoint2D.CoincidesWith(Point2D.PositiveInfinity) || inPoint2D.CoincidesWith(Point2D.NegativeInfinity))
			{
				p = Point.NorthPole;
			}
			else
			{
				// Inverse stereographic projection onto the unit sphere: (0,0) gives (0,0,−1), and
				// (1,0) gives denominator 2 and the point (1,0,0).
				double denominator = 1.0 + inPoint2D.X * inPoint2D.X + inPoint2D.Y * inPoint2D.Y;
				double x = 2.0 * inPoint2D.X / denominator;
				double y = 2.0 * inPoint2D.Y / denominator;
				double z = ((inPoint2D.X * inPoint2D.X + inPoint2D.Y * inPoint2D.Y) - 1.0) / denominator;
				p = new Point(x, y, z);
			}
			// Scaled back to the radius and moved to absolute space; GetParameters then supplies U
			// and V, and its on-sphere result is ignored.
			p *= radius;
			p = Frame.ToAbsolute(p);

			GetParameters(p, out outU, out outV);
			return p;
		}
		#endregion

		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region Internal methods

		#region IObjectInfo
		public override bool GetInformations(StringBuilder inStringBuilder)
		{
			inStringBuilder.Append(Resources.SphericalSurface_Title);
			inStringBuilder.Append(Environment.NewLine);
			inStringBuilder.Append(Resources.SphericalSurface_Radius);
			inStringBuilder.Append(" = ");
			// The radius is shown with the application's length formatting, after a title line.
			inStringBuilder.Append(FormatLengths.FormatLength(radius));
			inStringBuilder.Append(Environment.NewLine);
			return true;
		}
		#endregion

		#region ISimilar
		public override bool IsSimilar(object inOther)
		{
			SphericalSurface spherical = inOther as SphericalSurface;

			if (spherical == null)
			{
				return false;
			}
			// Radii are compared with a fixed absolute tolerance of 1e-09 before the base
			// comparison runs.
			if (!radius.EqualsWithTol(spherical.radius, 1e-09))
			{
				return false;
			}
			return base.IsSimilar(spherical);
		}
		#endregion

		#region IEquatable

		public bool Equals(SphericalSurface other)
		{
			if (other == null)
			{
				return false;
			}

			// Same tolerance as IsSimilar; a null argument is unequal.
			if (!radius.EqualsWithTol(other.radius, 1e-09))
			{
				return false;
			}
			return base.Equals(other);
		}
		#endregion

		#region IEqualise
		public override bool Equalise(object inOther)
		{
			SphericalSurface spherical = inOther as SphericalSurface;

			if (spherical == null)
			{
				return false;
			}

			bool isModified = false;
			if (!radius.EqualsWithTol(spherical.radius, 1e-09))
			{
				// Goes through the property, so the change is notified and recorded for undo.
				Radius = spherical.radius;
				isModified = true;
			}
			// The non-short-circuit | makes base.Equalise run even when the radius has already
			// changed.
			return isModified | base.Equalise(inOther);
		}
		#endregion

		#region IKnownObject
		private static readonly Guid TypeIdentifier = new Guid("EC7C1634-7509-48DB-BF47-69997B1452D5");

		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate {
				// The factory delegate yields a default sphere of radius 15.
				return new SphericalSurface();
			};
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate (IReader reader)
			{
				// The reader delegate reaches the private serialization constructor.
				return new SphericalSurface(reader);
			};
		}

		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(SphericalSurface) };
		}
		#endregion

		#region ICloneable
		public override object Clone()
		{
			return new SphericalSurface(this);
		}
		#endregion

		#region ICopyable
		public override object Copy(CopyingInfos inInfos)
		{
			return new SphericalSurface(this, inInfos);
		}
		#endregion

		#region ISerializable
		protected override long WriteRaw(IWriter inWriter)
		{
			long res = base.WriteRaw(inWriter);
			// The radius is written after the base data, and its byte count is added to the base
			// total.
			res += inWriter.WriteDouble("Radius", radius);
			return res;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			// Must mirror WriteRaw's order: base data first, then the radius.
			radius = inReader.ReadDouble("Radius");
		}
		#endregion
		#endregion
	}
}
