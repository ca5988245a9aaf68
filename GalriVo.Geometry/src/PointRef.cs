using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using System.Runtime.Serialization;
using System.Text;

namespace GalriVo.Geometry
{
	/// <summary>
	/// Every query below goes through the abstract GetPoint, so each call re-evaluates the point; a
	/// caller needing several coordinates should fetch Pt once.
	/// </summary>
	[DebuggerDisplay("({X}, {Y}, {Z})")]
	[DataContract]
	[KnownType("GetKnownType")]
	public abstract class PointRef : Referenceable, IPoint, IGeometryItem, IGeometricalInformationsProvider, ITrimmingPoint, IEquatable<PointRef>, IPointRefProvider
	{
		/// <summary>
		/// Does the <see cref="PointRef"/> have a valid <see cref="Point"/> w.r.t the input <see cref="ProvidedPointType"/>
		/// </summary>
		/// <param name="inPointType"></param> The required type of <see cref="Point"/>
		/// <returns></returns> Boolean expressing whether the <see cref="PointRef"/> has a valid point. 
		public abstract bool HasPoint(ProvidedPointType inPointType);

		#region IPoint Members

		/// <summary>
		/// Returns a copy of the point.
		/// Modifying the returned point is not actually changing the current instance of the geometric reference.
		/// </summary>
		public abstract Point GetPoint();

		/// <summary>
		/// Returns a copy of the relative point.
		/// Modifying the returned point is not actually changing the current instance of the geometric reference.
		/// </summary>
		public abstract Point GetRelativePoint(ProvidedPointType inPointType);

		/// <summary>
		/// Returns the copy made by GetPoint, so assigning to its members leaves this reference
		/// unchanged.
		/// </summary>
		public Point Pt => GetPoint();

		/// <summary>
		/// Accesses the X coordinate of the point.
		/// </summary>
		public double X => GetPoint().X;

		/// <summary>
		/// Accesses the Y coordinate of the point.
		/// </summary>
		public double Y => GetPoint().Y;

		/// <summary>
		/// Accesses the Z coordinate of the point.
		/// </summary>
		public double Z => GetPoint().Z;

		/// <summary>
		/// Returns the distance between the current instance and the origin of the current coordinate system.
		/// </summary>
		public double Norm => GetPoint().Norm;

		/// <summary>
		/// Squared distance between the current instance and the origin of the current coordinate system.
		/// </summary>
		public double SqrNorm => GetPoint().SqrNorm;

		/// <summary>
		/// Does the current instance coincide with the point given as a input?
		/// </summary>
		public bool CoincidesWith(Point inPoint)
		{
			return GetPoint().CoincidesWith(inPoint);
		}

		/// <summary>
		/// Does the current instance coincide with the point given as a input ?
		/// You can specify a tolerance for the points proximity.
		/// </summary>
		public bool CoincidesWith(Point inPoint, double inTolerance)
		{
			return GetPoint().CoincidesWith(inPoint, inTolerance);
		}

		/// <summary>
		/// Gets angle.
		/// </summary>
		public double GetAngle(Point inPoint1, Point inPoint2)
		{
			return GetPoint().GetAngle(inPoint1, inPoint2);
		}

		/// <summary>
		/// Gets angle.
		/// </summary>
		public double GetAngle(Point inPoint1, Point inPoint2, Vector inNormalVector)
		{
			return GetPoint().GetAngle(inPoint1, inPoint2, inNormalVector);
		}

		/// <summary>
		/// Evaluation the distance squared between the current instance and another point.
		/// </summary>
		public double GetSqrDistance(Point inPoint)
		{
			return GetPoint().GetSqrDistance(inPoint);
		}

		/// <summary>
		/// Evaluation the distance between the current instance and another point.
		/// </summary>
		public double GetDistance(Point inPoint)
		{
			return GetPoint().GetDistance(inPoint);
		}

		/// <summary>
		/// Gets the cylindrical coordinates of the point
		/// </summary>
		public void GetCylindricalCoordinates(out double outR, out double outA, out double outZ)
		{
			GetPoint().GetCylindricalCoordinates(out outR, out outA, out outZ);
		}

        /// <summary>
        /// Derived types that support moving their point must override this; the base version
        /// always throws.
        /// </summary>
        public virtual void ShiftRaw(Vector inTranslation)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Projects the current point onto the curve; the result is a parameter of that curve, not
        /// a distance.
        /// </summary>
        public double GetTrimmingParameter(ICurve inCurve)
		{
			return inCurve.FindParameterOfProjection(Pt);
		}

        /// <summary>
        /// Produces a standalone BasicPointRef holding the absolute coordinates, so the copy no
        /// longer follows this reference.
        /// </summary>
        public ITrimmingPoint CopyAbsolute(Frame inFrame)
	    {
            return new BasicPointRef(inFrame.ToAbsolute(Pt));
	    }

        #endregion

        #region IGeometricalInformationsProvider

		/// <summary>
		/// Provided geometry types.
		/// </summary>
		public GeometryProviderTypes GeometryTypes => GeometryProviderTypes.Point;

		/// <summary>
		/// Gets point informations.
		/// </summary>
		public virtual bool GetInformations(StringBuilder inStringBuilder)
		{
			// The label comes from the localized resources, so the text depends on the current UI
			// culture.
			inStringBuilder.Append(Resources.PointRef_Origin);
			inStringBuilder.Append(" = ");
			GetPoint().ToString(inStringBuilder);

			// Always reports that information was added, since a point can always describe its
			// origin.
			return true;
		}

		#endregion

		#region IItemWithTransformation

		/// <summary>
		/// Gets the item defined transformation frame.
		/// </summary>
		/// <returns> The item defined transformation frame. </returns>		
		public Frame GetItemDefinedTransformationFrame()
		{
			// The frame is built at the current point only, so it reflects the position at the
			// moment of the call.
			return new Frame(GetPoint());
		}
		#endregion

		public override bool IsSimilar(object inOther)
		{
			var otherp = inOther as PointRef;

			// Anything that is not a PointRef, including null, is never similar.
			if (otherp == null)
				return false;

			return base.IsSimilar(otherp);
		}

		#region IEquatable<PointRef> Members

		public bool Equals(PointRef other)
		{
			if (other == null)
				return false;

			// Equality is decided by the base Referenceable, not by comparing coordinates.
			return base.Equals(other);
		}

		#endregion

		public override bool Equalise(object inOther)
		{
			var other = inOther as PointRef;

			if (other == null)
				return false;

			// The base receives the original object, which the check above has shown to be a
			// PointRef.
			return base.Equalise(inOther);
		}

		#region Infrastructure

		[PreserveAttribute]
		static IEnumerable<Type> GetKnownType()
		{
			// Serialization asks for the known types at run time, so ApplicationContext.Current
			// must be set before any serializer touches this type.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(PointRef) };
		}

		#region RI/RC/R

		protected PointRef()
		{
		}

		protected PointRef(IReader inReader) : base(inReader)
		{
		}

		protected PointRef(PointRef inPointRef, CopyingInfos inInfos) : base(inPointRef, inInfos)
		{
		}

		#endregion

		public override bool Equals(object obj)
		{
			return Equals(obj as PointRef);
		}

		public override int GetHashCode()
		{
			// The hash is by identity, so two references with the same coordinates normally hash
			// differently.
			return RuntimeHelpers.GetHashCode(this);
		}

		#endregion
	}
}
