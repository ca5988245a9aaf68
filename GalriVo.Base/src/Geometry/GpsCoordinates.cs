/*
 * Stores a latitude/longitude pair and converts from a Point by taking its X and Y. It writes the
 * pair as "(lat; lon)" text and reads that text back with Parse. Equality compares both fields
 * through EqualsWithTol rather than with exact double comparison.
 */
#region Usings

using System;
using System.Globalization;
using GalriVo.Base.Extensions;

#endregion

namespace GalriVo.Base.Geometry
{
	public struct GpsCoordinates : IEquatable<GpsCoordinates>
	{
		/// <summary>
		/// ToString puts this between the two values and Parse splits on it, so changing it changes
		/// both the written and the accepted text.
		/// </summary>
		public readonly static char Separator = ';';

		public double Latitude;
		public double Longitude;

		#region Constructors

		public GpsCoordinates(double inLatitude, double inLongitude)
		{
			Latitude = inLatitude;
			Longitude = inLongitude;
		}

		public GpsCoordinates(GpsCoordinates inGpsCoordinates)
		{
			Latitude = inGpsCoordinates.Latitude;
			Longitude = inGpsCoordinates.Longitude;
		}

		/// <summary>
		/// Z is dropped: Point (1, 2, 3) becomes latitude 1, longitude 2.
		/// </summary>
		public static implicit operator GpsCoordinates(Point inPoint)
		{
			return new GpsCoordinates(inPoint.X, inPoint.Y);
		}

		#endregion

		#region Conversion

		/// <summary>
		/// Uses four decimals and the current culture. Latitude 45.5 and longitude 7.25 give
		/// "GpsCoordinates(45.5000; 7.2500)" when the culture uses a dot for decimals.
		/// </summary>
		public override string ToString()
		{
			return "GpsCoordinates" + ToString(this, "0.0000", CultureInfo.CurrentCulture);
		}

		public string ToString(string inFormat,
			IFormatProvider inFormatProvider)
		{
			return ToString(this, inFormat, inFormatProvider);
		}

		private static string ToString(GpsCoordinates inGpsCoordinates, string inFormat,
			IFormatProvider inFormatProvider)
		{
			var stringBuilder = new System.Text.StringBuilder();

			stringBuilder.Append("(");
			stringBuilder.Append(inGpsCoordinates.Latitude.ToString(inFormat, inFormatProvider));

			stringBuilder.Append(Separator);
			stringBuilder.Append(" ");

			stringBuilder.Append(inGpsCoordinates.Longitude.ToString(inFormat, inFormatProvider));
			stringBuilder.Append(")");

			return stringBuilder.ToString();
		}

		#endregion

		#region Comparison

		public override bool Equals(object obj)
		{
			return (obj is GpsCoordinates &&
					Equals((GpsCoordinates) obj));
		}

		public override int GetHashCode()
		{
			return Latitude.GetHashCode() ^ (Longitude.GetHashCode() << 2);
		}

		/// <summary>
		/// Strips the type name, the parentheses and the spaces, then splits on Separator. Only a
		/// result with exactly two parts is parsed, with the invariant culture, so
		/// "GpsCoordinates(45.5; 7.25)" gives 45.5, 7.25. Any other part count returns negative
		/// infinity for both fields. A part that is not a number makes double.Parse throw.
		/// </summary>
		public static GpsCoordinates Parse(string inString)
		{
            var latitude =  double.NegativeInfinity;
            var longitude= double.NegativeInfinity;

            var sanitized = inString;
            sanitized = sanitized.Replace("GpsCoordinates", "");
            sanitized = sanitized.Replace("(", "");
            sanitized = sanitized.Replace(")", "");
            sanitized = sanitized.Replace(" ", "");

            var values = sanitized.Split(Separator);
            if (values != null && values.Length == 2)
            {
                latitude = double.Parse(values[0], CultureInfo.InvariantCulture);
                longitude = double.Parse(values[1], CultureInfo.InvariantCulture);
            }

            return new GpsCoordinates( latitude, longitude);
        }

        public bool Equals(GpsCoordinates other)
		{
			if (!Latitude.EqualsWithTol(other.Latitude)) return false;
			if (!Longitude.EqualsWithTol(other.Longitude)) return false;
			return true;
		}

		#endregion
	}
}
