/*
 * Extension methods converting lengths from meters to millimeters, inches and feet and back, with
 * one multiplication or division each. The inch and foot factors are rounded, so 1 inch gives
 * about 0.02539999 m rather than exactly 0.0254.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Maths
{
	public static class Lengths
	{
		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double MeterToMillimeter( this double inMeter )
		{
			return inMeter*1000;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double MillimeterToMeter( this double inMillimeter )
		{
			return inMillimeter*0.001;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double MeterToInch( this double inMeter )
		{
			return inMeter*39.3701;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double InchToMeter( this double inInch )
		{
			return inInch/39.3701;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double MeterToFoot( this double inMeter )
		{
			return inMeter*3.28084;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double FootToMeter( this double inFoot )
		{
			return inFoot/3.28084;
		}
	}
}
