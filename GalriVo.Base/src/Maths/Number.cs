/*
 * Numeric helpers: stepping a value to the next or previous multiple of an increment, clamping to
 * a range, and wrapping into a periodic range. A distance on a circle is built on top of that
 * wrap.
 */
using System;
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Maths
{
	public static class Number
	{
		/// <summary>
		/// Snaps to the nearest multiple of inIncrement, then moves one step up. For 1.23 with
		/// increment 0.1: scaled 12.3, rounded 12, stepped 13, result 1.3. Math.Round rounds
		/// midpoints to even, so 12.5 becomes 12.
		/// </summary>
		public static double Increment( this double inValue, double inIncrement )
		{
			double factor = 1.0/inIncrement;
			double scaled = inValue*factor;
			double rounded = Math.Round( scaled );
			double stepped = rounded + 1.0;
			return stepped/factor;
		}

		/// <summary>
		/// Same snapping, then one step down: 1.27 with 0.1 gives rounded 13, stepped 12, result
		/// 1.2.
		/// </summary>
		public static double Decrement( this double inValue, double inIncrement )
		{
			double factor = 1.0/inIncrement;
			double scaled = inValue*factor;
			double rounded = Math.Round( scaled );
			double stepped = rounded - 1.0;
			return stepped/factor;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double Fit( double inMin, double inMax, double inX )
		{
			if( inX < inMin )
			{
				return inMin;
			}
			else if( inX > inMax )
			{
				return inMax;
			}
			else
			{
				return inX;
			}
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static float Fit( float inMin, float inMax, float inX )
		{
			if( inX < inMin )
			{
				return inMin;
			}
			else if( inX > inMax )
			{
				return inMax;
			}
			else
			{
				return inX;
			}
		}

		/// <summary>
		/// Wraps inX into [inMin, inMax) by adding or subtracting whole periods. With range 0..360,
		/// x = 725 gives 725 - 360 - 360 = 5 and x = -30 gives 330. A range of about zero length
		/// returns inMin. The final clamp handles floating-point subtraction that lands just below
		/// inMin.
		/// </summary>
		public static double FitPeriodic( double inMin, double inMax, double inX )
		{
			double length = inMax - inMin;
			if( length.EqualsWithTolFast( 0.0 ) )
			{
				return inMin;
			}
			else
			{
				double x = inX;
				while( x < inMin )
				{
					x = x + length;
				}
				while( x >= inMax )
				{
					x = x - length;
				}
				if( x < inMin )
				{
					x = inMin;
				}
				return x;
			}
		}

		/// <summary>
		/// Float overload does the wrapping arithmetic in double and casts the result back.
		/// </summary>
		public static float FitPeriodic( float inMin, float inMax, float inX )
		{
			double length = inMax - inMin;
			if( length.EqualsWithTolFast( 0.0 ) )
			{
				return inMin;
			}
			else
			{
				double x = inX;
				while( x < inMin )
				{
					x = x + length;
				}
				while( x >= inMax )
				{
					x = x - length;
				}
				if( x < inMin )
				{
					x = inMin;
				}
				return (float)x;
			}
		}

		/// <summary>
		/// Shorter way round a circle of length inSpan. For 10 and 350 on span 360, x = 340 wraps
		/// to y = 340, and the result is min(340, 20) = 20.
		/// </summary>
		public static double PeriodicDistance( double inSpan, double inFirstValue, double inSecondValue )
		{
			double x = inSecondValue - inFirstValue;
			double y = FitPeriodic( 0.0, inSpan, x );
			return Math.Min( y, inSpan - y );
		}
	}
}
