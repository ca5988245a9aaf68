/*
 * Angle helpers: conversion between degrees and radians by multiplying by π/180 or 180/π. They
 * also compute the sweep from one angle to another when turning in a chosen direction, in either
 * unit.
 */
using System;
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Maths
{
	public static class Angle
	{
		private const double TwoPi = 2*Math.PI;

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double DegreesToRadians( this double inDegrees )
		{
			return inDegrees*0.017453292519943295;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double RadiansToDegrees( this double inRadians )
		{
			return inRadians*57.29577951308232;
		}

		/// <summary>
		/// Degree uses the 360 variant; every other unit value uses the radian one.
		/// </summary>
		public static double GetDeltaWithSens( double inPreviousAngle, double inCurrentAngle, int inSens, Base.Parameters.Units.Angle inUnit )
		{
			if( inUnit == Parameters.Units.Angle.Degree )
			{
				return GetDeltaWithSensDegree( inPreviousAngle, inCurrentAngle, inSens );
			}
			else
			{
				return GetDeltaWithSensRadian( inPreviousAngle, inCurrentAngle, inSens );
			}
		}

		/// <summary>
		/// Returns the non-negative sweep from previous to current when turning with inSens 1
		/// (increasing) or -1 (decreasing). From 10 to 30 it is 20 with sens 1 and 340 with sens
		/// -1; from 30 to 10 it is 340 with sens 1 and 20 with sens -1. A full-turn difference such
		/// as 0 to 360 stays 360. Any other sens value gives the plain absolute difference.
		/// </summary>
		public static double GetDeltaWithSensDegree( double inPreviousAngle, double inCurrentAngle, int inSens )
		{
			if( inPreviousAngle.EqualsWithTol( inCurrentAngle, Tolerances.AngleDegree ) )
			{
				return 0.0;
			}

			double delta = inCurrentAngle - inPreviousAngle;
			if( inPreviousAngle < inCurrentAngle )
			{
				if( !delta.EqualsWithTol( 360.0, Tolerances.AngleDegree ) && inSens == -1 )
				{
					return 360.0 - delta;
				}
				return delta;
			}
			else
			{
				if( !delta.EqualsWithTol( -360.0, Tolerances.AngleDegree ) && inSens == 1 )
				{
					return 360.0 + delta;
				}
				return -delta;
			}
		}

		/// <summary>
		/// Same rules in radians, with 2π as the full turn.
		/// </summary>
		public static double GetDeltaWithSensRadian( double inPreviousAngle, double inCurrentAngle, int inSens )
		{
			if( inPreviousAngle.EqualsWithTol( inCurrentAngle, Tolerances.AngleRadian ) )
			{
				return 0.0;
			}

			double delta = inCurrentAngle - inPreviousAngle;
			if( inPreviousAngle < inCurrentAngle )
			{
				if( !delta.EqualsWithTol( TwoPi, Tolerances.AngleRadian ) && inSens == -1 )
				{
					return TwoPi - delta;
				}
				return delta;
			}
			else
			{
				if( !delta.EqualsWithTol( -TwoPi, Tolerances.AngleRadian ) && inSens == 1 )
				{
					return TwoPi + delta;
				}
				return -delta;
			}
		}
	}
}
