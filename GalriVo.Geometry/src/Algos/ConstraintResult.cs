/*
 * Abstract generic base for a result tied to one pair constraint, exposed to callers through
 * IConstraintResult. Subclasses supply the source plane, axis and point types, the destination
 * plane and normal, and the comparison and distance logic. Boxes, distance and closest points are
 * plain settable state that callers fill in after construction.
 */
using GalriVo.Base;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning.Constraints;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Algos
{
	public abstract class ConstraintResult<TContraint>
		: IConstraintResult
		where TContraint:class,IPairConstraint
	{
		public bool CanDelete
		{
			get;set;
		}
		public abstract ProvidedPlaneType PlaneTypeSource
		{
			get;
		}
		public abstract ProvidedAxisType AxisTypeSource
		{
			get;
		}
		public abstract ProvidedPointType PointTypeSource
		{
			get;
		}
		public abstract ProvidedPlaneType PlaneTypeDestination
		{
			get;
		}
		public abstract IPlaneProviderReference PlaneDestination
		{
			get;
		}
		public OrientedBox3D BoxSource
		{
			get;
			set;
		}
		public OrientedBox3D BoxDestination
		{
			get;
			set;
		}
		public abstract UnitVector NormalDestination
		{
			get;
		}

		public double Distance
		{
			get;
			set;
		}
		public Point ClosestPointBoxSource
		{
			get;
			set;
		}
		public Point ClosestPointBoxDestination
		{
			get;
			set;
		}
		/// <summary>
		/// Starts in the Unknown solve state, deletable, with zero distance and both closest points
		/// at Point.P0 until callers overwrite them.
		/// </summary>
		protected ConstraintResult(TContraint inConstraint)
		{
			this.ConstraintSolveState = ConstraintSolveState.Unknown;
			this.CanDelete = true;
			this.Distance = 0;
			this.ClosestPointBoxSource = Point.P0;
			this.ClosestPointBoxDestination = Point.P0;
			this.Constraint = inConstraint;
		}
		/// <summary>
		/// Returns the typed Constraint property, so reassigning Constraint also changes what
		/// interface callers see.
		/// </summary>
		IPairConstraint IConstraintResult.Constraint
		{
			get {
				return this.Constraint;
			}
		}
		public TContraint Constraint
		{
			get;set;
		}
		public ConstraintSolveState ConstraintSolveState
		{
			get; set;
		}
		public abstract bool IsSame(IAssembly assemblyToConstrain, IConstrainable constrainableDestination,IShape intersectedShape, ProvidedPlaneType plane0,ProvidedPointType point0,ProvidedPlaneType plane1,bool reverseNormal,bool inTakeAccountSourcePointType);
		public abstract bool CanCheck();
		public abstract double GetDistance(OrientedBox3D box0, out ProvidedPlaneType[] outProvidedPlaneTypes);
		public abstract bool IsSimilar(IConstraintResult inConstraintResult);
	}
}
