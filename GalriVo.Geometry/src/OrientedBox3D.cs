using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Providers;


namespace GalriVo.Geometry
{
	[DataContract]
	[KnownType("GetKnownType")]
	public struct OrientedBox3D : IEquatable<OrientedBox3D>, IKnownObject, IWritable, IReadable
	{
		/// <summary>
		/// Identifier handed out through GetTypeIdentifier to the known-object machinery, so it has
		/// to stay the same for stored boxes to be matched to this type again.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("2B537435-FED1-43D0-87E9-7F2290999CE6");

		#region Members
		/// <summary>
		/// The frame of this Box.
		/// </summary>
		[DataMember]
		public Frame Frame;

		/// <summary>
		/// The semiSpan's size in the Box's frame's Vx dir.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public double XSemiSpan;

		/// <summary>
		/// The semiSpan's size in the Box's frame's Vy dir.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public double YSemiSpan;

		/// <summary>
		/// The semiSpan's size in the Box's frame's Vz dir.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public double ZSemiSpan;
		#endregion

		#region Constructors
		/// <summary>
		/// Builds an OrientedBox3D
		/// </summary>
		public OrientedBox3D(
			double inXSpan,
			double inYSpan,
			double inZSpan
		)
		{
			// The box is centred on the origin of Frame.OXYZ, and each value is stored as given,
			// so callers pass half sizes here.
			Frame = Frame.OXYZ;

			XSemiSpan = inXSpan;
			YSemiSpan = inYSpan;
			ZSemiSpan = inZSpan;
		}

		/// <summary>
		/// Builds an OrientedBox3D
		/// </summary>
		public OrientedBox3D(
			Frame inFrame,
			double inXSpan,
			double inYSpan,
			double inZSpan
		)
		{
			Frame = inFrame;

			XSemiSpan = inXSpan;
			YSemiSpan = inYSpan;
			ZSemiSpan = inZSpan;
		}

		/// <summary>
		/// Create OrientedBox3D from a Range3D
		/// </summary>
		/// <param name="inFrame"></param>
		/// <param name="inRange"></param>
		public OrientedBox3D(
			Frame inFrame,
			Range3D inRange
		)
		{
			Frame = inFrame;
			// Semi-spans are set first because the three origin shifts below read them.
			XSemiSpan = inRange.XSpan / 2.0;
			YSemiSpan = inRange.YSpan / 2.0;
			ZSemiSpan = inRange.ZSpan / 2.0;
			// The range is read in the axes of inFrame, so the centre moves along Vx, Vy and Vz by
			// min plus half span. Example: XMin = 2 and XSpan = 6 give XSemiSpan = 3, and the
			// origin moves 5 along Vx.
			Frame.Po +=  Frame.Vx * (inRange.XMin + XSemiSpan);
			Frame.Po += Frame.Vy * (inRange.YMin + YSemiSpan);
			Frame.Po += Frame.Vz * (inRange.ZMin + ZSemiSpan);
		}

		/// <summary>
		/// Builds an OrientedBox3D from a reader
		/// </summary>
		/// <param name="inReader"></param>
		private OrientedBox3D(IReader inReader)
		{
			// Field names and order must match Write and Read, or stored boxes will not load.
			Frame = inReader.ReadReadableStruct<Frame>("Frame");
			XSemiSpan = inReader.ReadDouble("XSemiSpan");
			YSemiSpan = inReader.ReadDouble("YSemiSpan");
			ZSemiSpan = inReader.ReadDouble("ZSemiSpan");
		}

		/// <summary>
		/// Creates a new instance of OrientedBox3D.
		/// </summary>
		public OrientedBox3D(OrientedBox3D inOrientedBox3D)
		{
			Frame = inOrientedBox3D.Frame;
			XSemiSpan = inOrientedBox3D.XSemiSpan;
			YSemiSpan = inOrientedBox3D.YSemiSpan;
			ZSemiSpan = inOrientedBox3D.ZSemiSpan;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Tests whether the specified object is an OrientedBox3D structure and is equivalent to
		/// this OrientedBox3D structure.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is OrientedBox3D && Equals((OrientedBox3D) obj);
		}

		/// <summary>
		/// Returns the hashcode for this OrientedBox3D structure.
		/// </summary>
		public override int GetHashCode()
		{
#pragma warning disable 660,661
			// Equals compares the frame and the spans within a tolerance, so only a constant hash
			// stays consistent with it.
			return 0;
#pragma warning restore 660,661
		}
		#endregion

		#region Operators
		/// <summary>
		/// Tests whether two specified OrientedBox3D structures are equivalent.
		/// </summary>
		public static bool operator ==(OrientedBox3D obj1, OrientedBox3D obj2)
		{
			return obj1.Equals(obj2);
		}

		/// <summary>
		/// Tests whether two specified OrientedBox3D structures are different.
		/// </summary>
		public static bool operator !=(OrientedBox3D obj1, OrientedBox3D obj2)
		{
			return !obj1.Equals(obj2);
		}

		/// <summary>
		/// Return the Xth (X=0,Y=1,Z=2) x,y or z dimension
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public double this[int i]
		{
			// Only 0, 1 and 2 are valid indexes. Any other value throws in both get and set.
			get
			{
				switch (i)
				{
					case 0:
						return XSemiSpan;
					case 1:
						return YSemiSpan;
					case 2:
						return ZSemiSpan;
					default:
						throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch (i)
				{
					case 0:
						XSemiSpan = value;
						break;
					case 1:
						YSemiSpan = value;
						break;
					case 2:
						ZSemiSpan = value;
						break;
					default:
						throw new IndexOutOfRangeException();
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// get the bounding box
		/// </summary>
		/// <returns></returns>
		public Range3D GetBox()
		{
			// The range is in the box's own frame and centred on zero. Frame position and turn are
			// not part of it.
			return new Range3D(-XSemiSpan, XSemiSpan, -YSemiSpan, YSemiSpan, -ZSemiSpan, ZSemiSpan);
		}

		/// <summary>
		/// Transform from reference Frame pf = Frame.
		/// </summary>
		public OrientedBox3D ToAbsolute(Frame inFrame)
		{
			// Only the frame changes. The semi-spans are copied unchanged, since a change of frame
			// keeps sizes.
			OrientedBox3D newObox = new OrientedBox3D(this);
			newObox.Frame = inFrame.ToAbsolute(newObox.Frame);
			return newObox;
		}

		/// <summary>
		/// Transform to reference Frame pf = Frame.
		/// </summary>
		public OrientedBox3D ToRelative(Frame inFrame)
		{
			OrientedBox3D newObox = new OrientedBox3D(this);
			newObox.Frame = inFrame.ToRelative(newObox.Frame);
			return newObox;
		}

		/// <summary>
		/// Retrun the providge sides where the Point is on.
		/// If Point in not on the plane of one of the sides, an empty List is returned.
		/// </summary>
		public List<ProvidedPlaneType> IsOnPlane(Point inPoint, double inTolerance)
		{
			//We have max 3 sides
			List<ProvidedPlaneType> pts = new List<ProvidedPlaneType>(3);

			//We need the point relative to the sides
			Point rp = Frame.ToRelative(inPoint);

			//will contain the intersection if any
			//size depends on tolerance: what is intended to be on or not
			//px, py, pz should be at least one null
			if (rp.X.EqualsWithTol(-XSemiSpan, inTolerance))
				pts.Add(ProvidedPlaneType.BoxNegativeX);
			else if (rp.X.EqualsWithTol(XSemiSpan, inTolerance))
				pts.Add(ProvidedPlaneType.BoxPositiveX);

			// X, Y and Z are tested independently, so a point on an edge gets two faces and a
			// point on a corner gets three. Within each axis the negative face is tested first. So
			// when a span is within tolerance of zero, only the negative face of that axis is
			// reported.
			if (rp.Y.EqualsWithTol(-YSemiSpan, inTolerance))
				pts.Add(ProvidedPlaneType.BoxNegativeY);
			else if (rp.Y.EqualsWithTol(YSemiSpan, inTolerance))
				pts.Add(ProvidedPlaneType.BoxPositiveY);

			//if pz is on both after tol, it is indicating a two axis so a 2D rect
			if (ZSemiSpan.EqualsWithTol(0, inTolerance) && rp.Z.EqualsWithTol(0, inTolerance))
			{
				pts.Add(ProvidedPlaneType.BoxPositiveZ);
				pts.Add(ProvidedPlaneType.BoxNegativeZ);
			}
			else if (rp.Z.EqualsWithTol(-ZSemiSpan, inTolerance))
				pts.Add(ProvidedPlaneType.BoxNegativeZ);
			else if (rp.Z.EqualsWithTol(ZSemiSpan, inTolerance))
				pts.Add(ProvidedPlaneType.BoxPositiveZ);

			return pts;
		}

		/// <summary>
		/// Retrun the provide corner where the Point is on.
		/// If Point in not on one of the corners, Unknown is returned.
		/// </summary>
		public ProvidedPointType IsOnPoint(Point inPoint, double inTolerance)
		{
			// The first match wins. If corners lie within tolerance of each other, as in a flat
			// box, the corner tested earlier is returned.
			if (GetCorner(ProvidedPointType.OOO).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.OOO;
			if (GetCorner(ProvidedPointType.XOO).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.XOO;
			if (GetCorner(ProvidedPointType.OYO).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.OYO;
			if (GetCorner(ProvidedPointType.OOZ).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.OOZ;
			if (GetCorner(ProvidedPointType.XYO).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.XYO;
			if (GetCorner(ProvidedPointType.XOZ).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.XOZ;
			if (GetCorner(ProvidedPointType.OYZ).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.OYZ;
			if (GetCorner(ProvidedPointType.XYZ).CoincidesWith(inPoint, inTolerance))
				return ProvidedPointType.XYZ;
			return ProvidedPointType.Unknown;
		}

		/// <summary>
		/// Retrun the provided axis where the Point is on.
		/// If Point in not on the axis of one of the sides, an empty List is returned.
		/// </summary>
		public List<ProvidedAxisType> IsOnAxis(Point inPoint, double inTolerance)
		{
			//We have max 3 sides
			List<ProvidedAxisType> axs = new List<ProvidedAxisType>(3);

			//We need the point relative to the local frame of the box
			Point rp = Frame.ToRelative(inPoint);

			//Create the axes
			if(new Axis(GetRelativeCorner(ProvidedPointType.OOZ), UnitVector.VX).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.MiddleBottomLeft);
			if(new Axis(GetRelativeCorner(ProvidedPointType.OOO), UnitVector.VX).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.MiddleBottomRight);

			if(new Axis(GetRelativeCorner(ProvidedPointType.OOO), UnitVector.VZ).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.FrontBottom);
			if(new Axis(GetRelativeCorner(ProvidedPointType.XOO), UnitVector.VZ).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.BackBottom);

			if(new Axis(GetRelativeCorner(ProvidedPointType.OYZ), UnitVector.VX).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.MiddleTopLeft);
			if(new Axis(GetRelativeCorner(ProvidedPointType.OYO), UnitVector.VX).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.MiddleTopRight);

			if(new Axis(GetRelativeCorner(ProvidedPointType.OYO), UnitVector.VZ).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.FrontTop);
			if(new Axis(GetRelativeCorner(ProvidedPointType.XYO), UnitVector.VZ).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.BackTop);

			if(new Axis(GetRelativeCorner(ProvidedPointType.OOZ), UnitVector.VY).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.FrontLeft);
			if(new Axis(GetRelativeCorner(ProvidedPointType.XOZ), UnitVector.VY).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.FrontRight);

			if(new Axis(GetRelativeCorner(ProvidedPointType.OOO), UnitVector.VY).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.BackLeft);
			if(new Axis(GetRelativeCorner(ProvidedPointType.XOO), UnitVector.VY).Contains(rp, inTolerance))
				axs.Add(ProvidedAxisType.BackRight);

			return axs;
		}

		/// <summary>
		/// Return the direction of the provided axis in absolute.
		/// </summary>
		public UnitVector GetAxisDirection(ProvidedAxisType inProvidedAxisType)
		{
			// Each axis name maps to one frame direction, and Unknown and unlisted values fall
			// back to Z. The result is turned into absolute by the box frame.
			UnitVector dir = UnitVector.VZ;
			switch (inProvidedAxisType)
			{
				case ProvidedAxisType.Unknown:
					dir = UnitVector.VZ;
					break;
				case ProvidedAxisType.FrontTop:
				case ProvidedAxisType.FrontBottom:
				case ProvidedAxisType.BackTop:
				case ProvidedAxisType.BackBottom:
					dir = UnitVector.VZ;
					break;
				case ProvidedAxisType.MiddleTopLeft:
				case ProvidedAxisType.MiddleTopRight:
				case ProvidedAxisType.MiddleBottomLeft:
				case ProvidedAxisType.MiddleBottomRight:
					dir = UnitVector.VX;
					break;
				case ProvidedAxisType.FrontLeft:
				case ProvidedAxisType.FrontRight:
				case ProvidedAxisType.BackLeft:
				case ProvidedAxisType.BackRight:
					dir = UnitVector.VY;
					break;
				default:
					break;
			}

			return Frame.ToAbsolute(dir);
		}

		/// <summary>
		/// Returns an empty list of provided plane and point pairs.
		/// </summary>
		public List<Tuple<ProvidedPlaneType, ProvidedPointType>> IsOnn(Point inPoint)
		{
			//We have max 3 sides
			return new List<Tuple<ProvidedPlaneType, ProvidedPointType>>(3);
		}

		/// <summary>
		/// Find the provided point (corner) on the inProvided plane which is the nearest to the given inPoint
		/// </summary>
		public ProvidedPointType NearestPoint(ProvidedPlaneType inPlaneType, Point inPoint)
		{
			//get the plane's corners
			ProvidedPointType[] pptsa;
			// The out array pairs each corner point with its name at the same index. That pairing
			// is what lets the index of the nearest point be mapped back.
			Point[] ptsa = GetPlaneCorners(inPlaneType, out pptsa);

			//protect against null
			if (ptsa == null)
			{
				// Unknown plane gives a null array, so there is no corner to choose from.
				return ProvidedPointType.Unknown;
			}

			//Find the closest point
			int ic = -1;
			// Squared distance keeps the same ordering as distance without a square root. The
			// strict < keeps the first of equally near corners.
			double length = double.MaxValue;
			for (int i = 0; i < ptsa.Length; ++i)
			{
				double newl = inPoint.GetSqrDistance(ptsa[i]);
				if (newl < length)
				{
					ic = i;
					length = newl;
				}
			}

			//return the guessed property
			return pptsa[ic];
		}

		/// <summary>
		/// Reduce the size of a side by a length
		/// </summary>
		public void ReduceSize(ProvidedPlaneType inProvidedPlaneType, double inLength)
		{
			switch (inProvidedPlaneType)
			{
				case ProvidedPlaneType.BoxPositiveX:
					// Moving the centre by half the length keeps the opposite face where it was.
					// Example: XSemiSpan = 5 and inLength = 2 give XSemiSpan = 4 and a centre
					// moved 1 toward -X, so the -X face stays 5 from the old centre. Nothing here
					// stops a length greater than the full span, which gives a negative semi-span.
					// Unknown and unlisted planes leave the box untouched.
					Frame.Po -= (inLength / 2.0) * Frame.Vx;
					XSemiSpan = ((2 * XSemiSpan) - inLength) / 2.0;
					break;
				case ProvidedPlaneType.BoxNegativeX:
					Frame.Po += (inLength / 2.0) * Frame.Vx;
					XSemiSpan = ((2 * XSemiSpan) - inLength) / 2.0;
					break;
				case ProvidedPlaneType.BoxPositiveY:
					Frame.Po -= (inLength / 2.0) * Frame.Vy;
					YSemiSpan = ((2 * YSemiSpan) - inLength) / 2.0;
					break;
				case ProvidedPlaneType.BoxNegativeY:
					Frame.Po += (inLength / 2.0) * Frame.Vy;
					YSemiSpan = ((2 * YSemiSpan) - inLength) / 2.0;
					break;
				case ProvidedPlaneType.BoxPositiveZ:
					Frame.Po -= (inLength / 2.0) * Frame.Vz;
					ZSemiSpan = ((2 * ZSemiSpan) - inLength) / 2.0;
					break;
				case ProvidedPlaneType.BoxNegativeZ:
					Frame.Po += (inLength / 2.0) * Frame.Vz;
					ZSemiSpan = ((2 * ZSemiSpan) - inLength) / 2.0;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Get the normal of the provided plane
		/// </summary>
		public UnitVector GetPlaneNormal(ProvidedPlaneType inProvidedPlaneType)
		{
			// Unknown and unlisted planes give the frame's Z direction.
			UnitVector uv = UnitVector.VZ;

			switch (inProvidedPlaneType)
			{
				case ProvidedPlaneType.Unknown:
					uv = UnitVector.VZ;
					break;
				case ProvidedPlaneType.BoxPositiveX:
					uv = UnitVector.VX;
					break;
				case ProvidedPlaneType.BoxNegativeX:
					uv = -UnitVector.VX;
					break;
				case ProvidedPlaneType.BoxPositiveY:
					uv = UnitVector.VY;
					break;
				case ProvidedPlaneType.BoxNegativeY:
					uv = -UnitVector.VY;
					break;
				case ProvidedPlaneType.BoxPositiveZ:
					uv = UnitVector.VZ;
					break;
				case ProvidedPlaneType.BoxNegativeZ:
					uv = -UnitVector.VZ;
					break;
				default:
					break;
			}

			return Frame.ToAbsolute(uv);
		}

		/// <summary>
		/// Find the area of the provided surface
		/// </summary>
		public double GetPlaneArea(ProvidedPlaneType inProvidedPlaneType)
		{
			// Unknown and unlisted planes give an area of 0. Each face area is the product of the
			// two full spans that lie in it. Example: YSemiSpan = 1 and ZSemiSpan = 2 give 2 × 4 =
			// 8 for an X face.
			double area = 0.0;

			switch (inProvidedPlaneType)
			{
				case ProvidedPlaneType.BoxPositiveX:
				case ProvidedPlaneType.BoxNegativeX:
					area =
					(
							(YSemiSpan * 2.0) *
							(ZSemiSpan * 2.0)
					);
					break;
				case ProvidedPlaneType.BoxPositiveY:
				case ProvidedPlaneType.BoxNegativeY:
					area =
					(
						(XSemiSpan * 2.0) *
						(ZSemiSpan * 2.0)
					);
					break;
				case ProvidedPlaneType.BoxPositiveZ:
				case ProvidedPlaneType.BoxNegativeZ:
					area =
					(
						(XSemiSpan * 2.0) *
						(YSemiSpan * 2.0)
					);
					break;
				default:
					break;
			}
			return area;
		}

		/// <summary>
		/// Get the frame of the provided plane
		/// </summary>
		public Frame GetPlaneFrame(ProvidedPlaneType inProvidedPlaneType)
		{
			// The origin is moved using the absolute frame axes, so it is already absolute. The
			// normal is built in local axes and only turned at the end. Unknown gives the box
			// centre with the frame's Z as normal.
			Point p = Frame.Po;
			UnitVector n = UnitVector.VZ;

			switch (inProvidedPlaneType)
			{
				case ProvidedPlaneType.BoxPositiveX:
					p += XSemiSpan * Frame.Vx;
					n = UnitVector.VX;
					break;
				case ProvidedPlaneType.BoxNegativeX:
					p -= XSemiSpan * Frame.Vx;
					n = -UnitVector.VX;
					break;
				case ProvidedPlaneType.BoxPositiveY:
					p += YSemiSpan * Frame.Vy;
					n = UnitVector.VY;
					break;
				case ProvidedPlaneType.BoxNegativeY:
					p -= YSemiSpan * Frame.Vy;
					n = -UnitVector.VY;
					break;
				case ProvidedPlaneType.BoxPositiveZ:
					p += ZSemiSpan * Frame.Vz;
					n = UnitVector.VZ;
					break;
				case ProvidedPlaneType.BoxNegativeZ:
					p -= ZSemiSpan * Frame.Vz;
					n = -UnitVector.VZ;
					break;
				default:
					break;
			}

			n = Frame.ToAbsolute(n);
			return new Frame(p, n);
		}

		/// <summary>
		/// Find the 4 corners of a provided box plane
		/// </summary>
		public Point[] GetPlaneCorners(ProvidedPlaneType inProvidedPlaneType)
		{
			// The corners are built around the local origin and turned into absolute at the end.
			// Index 0 is the corner with both in-plane coordinates at their minimum, 1 and 2 add
			// the first and second in-plane span, and 3 adds both. So 0, 1, 3, 2 walks round the
			// face.
			Point[] pts = new Point[4];

			double xs = XSemiSpan * 2.0;
			double ys = YSemiSpan * 2.0;
			double zs = ZSemiSpan * 2.0;

			Point p = Point.P0;


			switch (inProvidedPlaneType)
			{
				case ProvidedPlaneType.Unknown:
					// Unknown returns null rather than an array, and callers must check for it.
					return null;
				case ProvidedPlaneType.BoxPositiveX:
					{
						p += XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + ys * UnitVector.VY;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + ys * UnitVector.VY + zs * UnitVector.VZ;
					}
					break;
				case ProvidedPlaneType.BoxNegativeX:
					{
						p -= XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + ys * UnitVector.VY;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + ys * UnitVector.VY + zs * UnitVector.VZ;
					}
					break;
				case ProvidedPlaneType.BoxPositiveY:
					{
						p += YSemiSpan * UnitVector.VY;
						p -= XSemiSpan * UnitVector.VX;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + xs * UnitVector.VX + zs * UnitVector.VZ;
					}
					break;
				case ProvidedPlaneType.BoxNegativeY:
					{
						p -= YSemiSpan * UnitVector.VY;
						p -= XSemiSpan * UnitVector.VX;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + xs * UnitVector.VX + zs * UnitVector.VZ;
					}
					break;
				case ProvidedPlaneType.BoxPositiveZ:
					{
						p += ZSemiSpan * UnitVector.VZ;
						p -= XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + ys * UnitVector.VY;
						pts[3] = p + xs * UnitVector.VX + ys * UnitVector.VY;
					}
					break;
				case ProvidedPlaneType.BoxNegativeZ:
					{
						p -= ZSemiSpan * UnitVector.VZ;
						p -= XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + ys * UnitVector.VY;
						pts[3] = p + xs * UnitVector.VX + ys * UnitVector.VY;
					}
					break;
				default:
					break;
			}

			//Get the vertices in absolute
			for (int i = 0; i < pts.Length; ++i)
				pts[i] = Frame.ToAbsolute(pts[i]);

			return pts;
		}

		/// <summary>
		/// Find the 4 vertices of a plane and return them following the desc order
		/// </summary>
		public Point[] GetPlaneCorners(ProvidedPlaneType inProvidedPlaneType, out ProvidedPointType[] outCorners)
		{
			// Same corner layout as the overload above, plus the corner name at each index.
			Point[] pts = new Point[4];
			outCorners = new ProvidedPointType[4];

			double xs = XSemiSpan * 2.0;
			double ys = YSemiSpan * 2.0;
			double zs = ZSemiSpan * 2.0;

			Point p = Point.P0;


			switch (inProvidedPlaneType)
			{
				case ProvidedPlaneType.Unknown:
					return null;
				case ProvidedPlaneType.BoxPositiveX:
					{
						p += XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + ys * UnitVector.VY;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + ys * UnitVector.VY + zs * UnitVector.VZ;

						// These names must stay aligned with the point indices above, because
						// NearestPoint returns the name at the index of the nearest point.
						outCorners[0] = ProvidedPointType.XOO;
						outCorners[1] = ProvidedPointType.XYO;
						outCorners[2] = ProvidedPointType.XOZ;
						outCorners[3] = ProvidedPointType.XYZ;
					}
					break;
				case ProvidedPlaneType.BoxNegativeX:
					{
						p -= XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + ys * UnitVector.VY;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + ys * UnitVector.VY + zs * UnitVector.VZ;

						outCorners[0] = ProvidedPointType.OOO;
						outCorners[1] = ProvidedPointType.OYO;
						outCorners[2] = ProvidedPointType.OOZ;
						outCorners[3] = ProvidedPointType.OYZ;
					}
					break;
				case ProvidedPlaneType.BoxPositiveY:
					{
						p += YSemiSpan * UnitVector.VY;
						p -= XSemiSpan * UnitVector.VX;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + xs * UnitVector.VX + zs * UnitVector.VZ;

						outCorners[0] = ProvidedPointType.OYO;
						outCorners[1] = ProvidedPointType.XYO;
						outCorners[2] = ProvidedPointType.OYZ;
						outCorners[3] = ProvidedPointType.XYZ;
					}
					break;
				case ProvidedPlaneType.BoxNegativeY:
					{
						p -= YSemiSpan * UnitVector.VY;
						p -= XSemiSpan * UnitVector.VX;
						p -= ZSemiSpan * UnitVector.VZ;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + zs * UnitVector.VZ;
						pts[3] = p + xs * UnitVector.VX + zs * UnitVector.VZ;

						outCorners[0] = ProvidedPointType.OOO;
						outCorners[1] = ProvidedPointType.XOO;
						outCorners[2] = ProvidedPointType.OOZ;
						outCorners[3] = ProvidedPointType.XOZ;
					}
					break;
				case ProvidedPlaneType.BoxPositiveZ:
					{
						p += ZSemiSpan * UnitVector.VZ;
						p -= XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + ys * UnitVector.VY;
						pts[3] = p + xs * UnitVector.VX + ys * UnitVector.VY;

						outCorners[0] = ProvidedPointType.OOZ;
						outCorners[1] = ProvidedPointType.XOZ;
						outCorners[2] = ProvidedPointType.OYZ;
						outCorners[3] = ProvidedPointType.XYZ;
					}
					break;
				case ProvidedPlaneType.BoxNegativeZ:
					{
						p -= ZSemiSpan * UnitVector.VZ;
						p -= XSemiSpan * UnitVector.VX;
						p -= YSemiSpan * UnitVector.VY;

						pts[0] = p;
						pts[1] = p + xs * UnitVector.VX;
						pts[2] = p + ys * UnitVector.VY;
						pts[3] = p + xs * UnitVector.VX + ys * UnitVector.VY;

						outCorners[0] = ProvidedPointType.OOO;
						outCorners[1] = ProvidedPointType.XOO;
						outCorners[2] = ProvidedPointType.OYO;
						outCorners[3] = ProvidedPointType.XYO;
					}
					break;
				default:
					break;
			}

			//Get the vertices in absolute
			for (int i = 0; i < pts.Length; ++i)
				pts[i] = Frame.ToAbsolute(pts[i]);

			return pts;
		}

		/// <summary>
		/// Gives the point in relative
		/// </summary>
		public Point GetRelativeCorner(ProvidedPointType inProvidedPointType)
		{
			double xs = XSemiSpan * 2.0;
			double ys = YSemiSpan * 2.0;
			double zs = ZSemiSpan * 2.0;
			// The start is the all-negative corner OOO. In a corner name, X, Y or Z means that
			// axis is at its positive side and O means its negative side. Example: semi-spans 1,
			// 2, 3 give XYO = (1, 2, -3).
			Point p = Point.P0;

			//go negatif
			p -= XSemiSpan * UnitVector.VX;
			p -= YSemiSpan * UnitVector.VY;
			p -= ZSemiSpan * UnitVector.VZ;

			switch (inProvidedPointType)
			{
				case ProvidedPointType.XOO:
					p += xs * UnitVector.VX;
					break;
				case ProvidedPointType.OYO:
					p += ys * UnitVector.VY;
					break;
				case ProvidedPointType.OOZ:
					p += zs * UnitVector.VZ;
					break;
				case ProvidedPointType.XYO:
					p += xs * UnitVector.VX;
					p += ys * UnitVector.VY;
					break;
				case ProvidedPointType.XOZ:
					p += xs * UnitVector.VX;
					p += zs * UnitVector.VZ;
					break;
				case ProvidedPointType.OYZ:
					p += ys * UnitVector.VY;
					p += zs * UnitVector.VZ;
					break;
				case ProvidedPointType.XYZ:
					p += xs * UnitVector.VX;
					p += ys * UnitVector.VY;
					p += zs * UnitVector.VZ;
					break;
				case ProvidedPointType.OOO:
				// OOO and any unlisted value return the all-negative corner.
				default:
					break;
			}

			return p;
		}

		/// <summary>
		/// Gives the point
		/// </summary>
		public Point GetCorner(ProvidedPointType inProvidedPointType)
		{
			Point p = GetRelativeCorner(inProvidedPointType);

			//Get the vertices in absolute
			return Frame.ToAbsolute(p);
		}

		/// <summary>
		/// Apply the current units to the box, units should be the one the box was created in
		/// </summary>
		public bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			// The frame converts its own values. The semi-spans are lengths and are scaled by the
			// same factor. The return value only reports what the frame did. Each call scales
			// again, so applying the units twice scales twice.
			bool modified = Frame.ApplyUnits(inConfiguration);
			double coeff = inConfiguration.LengthFactorFromUnit();

			XSemiSpan *= coeff;
			YSemiSpan *= coeff;
			ZSemiSpan *= coeff;

			return modified;
		}
		#endregion

		#region Static
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Lets the data contract serializer accept every type the current application's
			// known-object factory lists.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region IKnownObject interface
		public Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// A parameterless struct has a default Frame and zero spans, not Frame.OXYZ as the
			// constructors set.
			return () => new OrientedBox3D();
		}

		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return (IReader reader) => new OrientedBox3D(reader);
		}

		public Type[] GetKnownTypes()
		{
			return new Type[] { typeof(OrientedBox3D) };
		}
		#endregion

		#region IEquatable interface
		/// <summary>
		/// Determines whether this OrientedBox3D equals another one.
		/// </summary>
		/// <param name="other">The other OrientedBox3D to compare</param>
		/// <returns>true if this OrientedBox3D is equal to other, false otherwise.</returns>
		public bool Equals(OrientedBox3D other)
		{
			// The frames are compared with Frame.Equals. The spans are compared within 1e-09 of
			// each other, so values this close count as equal.
			if (Frame.Equals(other.Frame) == false)
				return false;

			if (XSemiSpan.EqualsWithTol(other.XSemiSpan, 1e-09) == false)
				return false;

			if (YSemiSpan.EqualsWithTol(other.YSemiSpan, 1e-09) == false)
				return false;

			return ZSemiSpan.EqualsWithTol(other.ZSemiSpan, 1e-09);
		}
		#endregion

		#region IWritable interface
		/// <summary>
		/// Writes this object to a writer
		/// </summary>
		/// <param name="inWriter">the writer to write to</param>
		/// <returns>written bytes</returns>
		public long Write(IWriter inWriter)
		{
			// Names and order must match Read and the reader constructor. The frame is passed by
			// ref as the writer asks.
			long written = inWriter.WriteWritableStruct("Frame", ref Frame);
			written += inWriter.WriteDouble("XSemiSpan", XSemiSpan);
			written += inWriter.WriteDouble("YSemiSpan", YSemiSpan);
			written += inWriter.WriteDouble("ZSemiSpan", ZSemiSpan);
			return written;
		}

		/// <summary>
		/// Reads this object of a reader
		/// </summary>
		/// <param name="inReader">the reader to read from</param>
		public void Read(IReader inReader)
		{
			// Overwrites every field. Keep it in step with the private reader constructor.
			Frame = inReader.ReadReadableStruct<Frame>("Frame");
			XSemiSpan = inReader.ReadDouble("XSemiSpan");
			YSemiSpan = inReader.ReadDouble("YSemiSpan");
			ZSemiSpan = inReader.ReadDouble("ZSemiSpan");
		}

		/// <summary>
		/// This method is called after Read to give the object a chance to finalize
		/// </summary>
		/// <param name="inReader">the reader.</param>
		public void AfterRead(IReader inReader)
		{
		}
		#endregion
	}
}
