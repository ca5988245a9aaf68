/*
 * Celsius and Fahrenheit conversion as extension methods; 0.5555555555555556 is 5/9, so 212 °F
 * gives 100 °C and 0 °C gives 32 °F.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Maths
{
	public static class Temperature
	{
		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double CelsiusToFahrenheit( this double c )
		{
			return 1.8*c + 32;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static double FahrenheitToCelsius( this double f )
		{
			return 0.5555555555555556*(f - 32);
		}
	}
}
