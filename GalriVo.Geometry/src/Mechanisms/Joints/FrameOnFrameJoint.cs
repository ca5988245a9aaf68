using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// A frame on frame joint
	/// </summary>

	public sealed class FrameOnFrameJoint : BodyPairJoint
	{
		//
		// Members
		//

		private Frame frame1;
		private Point point1X;		// frame1.Po + dist*frame1.Vx
		private Point point1Z;		// frame1.Po + dist*frame1.Vz
		private Frame frame2;
		private Plane plane2XY;
		private Plane plane2XZ;
		private Plane plane2YZ;


		//
		// Constructors
		//

		public FrameOnFrameJoint( Body inFirstBody, Body inSecondBody, Frame inFrame1, Frame inFrame2 )
			: base( inFirstBody, inSecondBody )
		{
			this.FirstFrame		= inFrame1;
			this.SecondFrame	= inFrame2;
		}


		//
		// Accessors
		//

		public Frame FirstFrame
		{
			get
			{
				return frame1;
			}
			set
			{
				frame1 = value;
				// The reference points are computed once, from the Mechanism's AngularDistance at
				// the time the frame is set; changing AngularDistance later leaves them stale.
				this.point1X = frame1.Po + this.Mechanism.AngularDistance*frame1.Vx;
				this.point1Z = frame1.Po + this.Mechanism.AngularDistance*frame1.Vz;
			}
		}

		public Frame SecondFrame
		{
			get
			{
				return frame2;
			}
			set
			{
				frame2	= value;
				// The three planes are cached copies, so replacing SecondFrame is the only way to
				// refresh them.
				plane2XY = frame2.Pxy;
				plane2XZ = frame2.Pxz;
				plane2YZ = frame2.Pyz;
			}
		}


		//
		// Overrides
		//

		/// <summary>
		/// Indicates if the joint is a rigid body constraint
		/// </summary>

		public override bool IsRigid
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the maximum count of equations
		/// </summary>

		internal override int EquationsMaxCount
		{
			get
			{
				return 6;
			}
		}

		/// <summary>
		/// Solves the joint rigid body constraint
		/// </summary>

		internal override void SolveRigid( bool inMovesFirst )
		{
			// Both frames are taken to absolute coordinates first, so the transformation maps one
			// frame exactly onto the other in world space.
			Frame frame1	= this.FirstBody.SolverFrame.ToAbsolute( this.frame1 );
			Frame frame2	= this.SecondBody.SolverFrame.ToAbsolute( this.frame2 );

			if(inMovesFirst)
			{
				// CHANGE FRAME 1

				Matrix4x4 lMatrix = Matrix4x4.CreatePositionChangingTransformation( frame1, frame2 );

				this.FirstBody.SolverFrame = lMatrix*this.FirstBody.SolverFrame;
			}
			else
			{
				// CHANGE FRAME 2

				Matrix4x4 lMatrix = Matrix4x4.CreatePositionChangingTransformation( frame2, frame1 );

				this.SecondBody.SolverFrame = lMatrix*this.SecondBody.SolverFrame;
			}
		}

		/// <summary>
		/// Builds the equations for the current iteration
		/// </summary>

		internal override void AddEquations( ref double ioLinearStep, ref double ioAngularStep )
		{
			// The three origin equations pin frame1's origin onto frame2's origin: one plane per
			// axis gives the three translational constraints.
			this.IsSatisfied = this.AddDistanceEquation( this.frame1.Po, this.plane2XZ, 0.0, 0.0 );
			{
				this.IsSatisfied &= this.AddDistanceEquation( this.frame1.Po, this.plane2YZ, 0.0, 0.0 );
				this.IsSatisfied &= this.AddDistanceEquation( this.frame1.Po, this.plane2XY, 0.0, 0.0 );

				Frame frame1 = this.FirstBody.SolverFrame.ToAbsolute( this.frame1 );
				Frame frame2 = this.SecondBody.SolverFrame.ToAbsolute( this.frame2 );

				// The residual rotation between the frames picks which angular equations to add.
				Matrix4x4 lMatrix		= Matrix4x4.CreatePositionChangingTransformation( frame1, frame2 );
				Quaternion lQuaternion	= Quaternion.CreateFromRotationMatrix( lMatrix );

				Vector lEulerAngles		= lQuaternion.ToEulerAngles();			// The 3 unit angles needed to make frame1 coincide with frame2
				UnitVector angleVector	= UnitVector.VX;						// The chosen unit vector about which the rotation will be cancelled
				double lAbs				= System.Math.Abs( lEulerAngles.X );	// The value of the chosen unit angle.

				// Find greatest angle

				if(System.Math.Abs(lEulerAngles.Y) > lAbs + GalriVo.Base.Maths.Tolerances.AngleRadian)
				{
					angleVector = UnitVector.VY;
					lAbs = System.Math.Abs( lEulerAngles.Y );
				}

				if(System.Math.Abs(lEulerAngles.Z) > lAbs + GalriVo.Base.Maths.Tolerances.AngleRadian)
				{
					angleVector = UnitVector.VZ;
					lAbs = System.Math.Abs( lEulerAngles.Z );
				}

				// Reverse current motion if more than 90 degrees

				if(lAbs > System.Math.PI/2.0)
				{
					Vector lAxisOfRotation	= (Vector)(-this.FirstBody.SolverFrame.ToRelative(angleVector));
					Vector lAxisOfRotation2	= (Vector)this.SecondBody.SolverFrame.ToRelative(angleVector);

					this.Mechanism.AddEquation(
						this.FirstBody, lAxisOfRotation, Vector.V0,
						this.SecondBody, lAxisOfRotation2, Vector.V0,
						-this.Mechanism.AngularStep, 0.0 );

					// Forces another iteration, because the rotation has only been partly undone.
					this.Mechanism.isSolverReversing = true;
					this.IsSatisfied = false;
				}
				else
				{
					// Three further equations fix rotation: two keep point1Z on frame2's Z axis
					// and one keeps point1X in the XZ plane, giving 6 in all, matching
					// EquationsMaxCount.
					this.IsSatisfied &= this.AddDistanceEquation( this.point1Z, this.plane2XZ, 0, 0 );
					this.IsSatisfied &= this.AddDistanceEquation( this.point1Z, this.plane2YZ, 0, 0 );
					this.IsSatisfied &= this.AddDistanceEquation( this.point1X, this.plane2XZ, 0, 0 );
				}
			}
		}
	}
}
