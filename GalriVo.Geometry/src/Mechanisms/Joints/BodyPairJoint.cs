using System.Collections.Generic;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
	/// <summary>
	/// <para>Represents a joint between two bodies</para>
	/// <para>(derived from Joint).</para>
	/// </summary>

	public abstract class BodyPairJoint : Joint
	{
		//
		// Members
		//

		private Body firstBody;
		private Body secondBody;


		//
		// Constructors
		//

		/// <summary>
		/// Constructs the joint
		/// </summary>

		internal BodyPairJoint( Body inFirstBody, Body inSecondBody )
			: base( inFirstBody.Mechanism )
		{
			// Both bodies must share one mechanism and be distinct, or the joint's equations would
			// have no meaning; either violation throws at construction.
			if(inSecondBody.Mechanism != inFirstBody.Mechanism)
			{
				throw new System.Exception( "The bodies do not belong to the same mechanism." );
			}

			if(inFirstBody == inSecondBody)
			{
				throw new System.Exception( "The second body is equal to the first body." );
			}

			this.firstBody	= inFirstBody;
			this.secondBody	= inSecondBody;
		}


		//
		// Overrides
		//

		/// <summary>
		/// First body of the joint
		/// </summary>

		public Body FirstBody
		{
			get
			{
				return firstBody;
			}
		}

		/// <summary>
		/// Second body of the joint
		/// </summary>

		public Body SecondBody
		{
			get
			{
				return secondBody;
			}
		}

		/// <summary>
		/// Returns the bodies that the joint links
		/// </summary>

		public override IEnumerable<Body> Bodies
		{
			get
			{
				yield return this.firstBody;
				yield return this.secondBody;
			}
		}

		/// <summary>
		/// Returns the number of bodies
		/// </summary>

		public override int BodyCount
		{
			get
			{
				return 2;
			}
		}

		//

		/// <summary>
		/// Returns the body at index
		/// </summary>

		public override Body GetBody( int inIx )
		{
			switch(inIx)
			{
			case 0:
				return this.firstBody;
			case 1:
				return this.secondBody;
			default:
				throw new System.Exception( "Invalid body index." );
			}
		}

		//
		// Helpers
		//

		public bool AddDistanceEquation(Point inPt1, Plane inPl2, double inDistance, double inVelocity)
		{
			return this.Mechanism.AddDistanceEquation(this.firstBody, inPt1, this.secondBody, inPl2, inDistance, inVelocity);
		}

		/// <summary>
		/// Returns true when a reversal equation was added in place of the normal ones.
		/// </summary>
		internal bool AddReversalEquation( UnitVector inV1, UnitVector inV2 )
		{
			return this.Mechanism.AddReversalEquation(this.firstBody, inV1, this.secondBody, inV2);
		}

		//

		/// <summary>
		/// Tests if the joint has the same bodies as another
		/// </summary>

		public bool HasSameBodiesThan( BodyPairJoint inJoint )
		{
			// The order of the bodies doesn't matter: (A,B) matches both (A,B) and (B,A).
			if(this.firstBody == inJoint.firstBody)
			{
				return this.secondBody == inJoint.secondBody;
			}
			else
			{
				return this.firstBody == inJoint.secondBody && this.secondBody == inJoint.firstBody;
			}
		}
	}
}
