/*
 * Arcsine that clamps input outside [-1, 1] instead of letting Math.Asin return NaN. Values above
 * 1 give π/2 and values below -1 give -π/2.
 */
using System;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Maths
{
	public static class Trigo
	{
		public const double PIon2 = Math.PI*0.5;

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double RobustAsin( double inValue )
		{
			if( inValue > 1 )
			{
				return PIon2;
			}
			else if( inValue < -1 )
			{
				return -Trigo.PIon2;
			}
			else
			{
				return Math.Asin( inValue );
			}
		}
	}
}
