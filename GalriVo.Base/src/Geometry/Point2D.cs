namespace GalriVo.Base.Geometry
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml.Serialization;

    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Extensions;
    using GalriVo.Base.Parameters.Units;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;

    /// <summary>
    /// Structure <see cref="Point2D"/>
    /// </summary>
    [DebuggerDisplay("({X}, {Y})")]
    [DataContract]
    [KnownType("GetKnownType")]
    public struct Point2D : IEquatable<Point2D>, IKnownObject, IWritable, IReadable
    {
        /// <summary>
        /// Représente l'unique caractère séparateur.
        /// </summary>
        public static readonly char Separator = ';';

        /// <summary>
        /// Représente un point à l'origine (0, 0).
        /// </summary>
        public static readonly Point2D P0 = new Point2D(0, 0);

        /// <summary>
        /// Représente le point infini positif, (<see cref="double.PositiveInfinity"/>, <see cref="double.PositiveInfinity"/>).
        /// </summary>
        public static readonly Point2D PositiveInfinity = new Point2D(double.PositiveInfinity, double.PositiveInfinity);

        /// <summary>
        /// Représente le point infini négatif, (<see cref="double.NegativeInfinity"/>, <see cref="double.NegativeInfinity"/>).
        /// </summary>
        public static readonly Point2D NegativeInfinity = new Point2D(double.NegativeInfinity, double.NegativeInfinity);

        /// <summary>
        /// Identifie le type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("12505FBF-9C86-4145-8253-89977AC3354B");

        /// <summary>
        /// Abscisse du point.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0d)]
        [XmlAttribute("X")]
        public double X;

        /// <summary>
        /// Ordonnée du point.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0d)]
        [XmlAttribute("Y")]
        public double Y;

        /// <summary>
        /// Seed de HashCode.
        /// </summary>
        private const int seed = 1009;

        /// <summary>
        /// Factor de HashCode.
        /// </summary>
        private const int factor = 9176;

        /// <summary>
        /// Représente la résolution.
        /// </summary>
        private const double resolution = 1000d;

        /// <summary>
        /// Obtient une valeur indiquant si <see cref="Point2D"/> est l'infini positif.
        /// </summary>
        public bool IsPositiveInfinity => this.X == double.PositiveInfinity && this.Y == double.PositiveInfinity;

        /// <summary>
        /// Obtient une valeur indiquant si <see cref="Point2D"/> est l'infini négatif.
        /// </summary>
        public bool IsNegativeInfinity => this.X == double.NegativeInfinity && this.Y == double.NegativeInfinity;

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> structure.
        /// </summary>
        /// <param name="inX">Abscisse du point.</param>
        /// <param name="inY">Ordonnée du point.</param>
        public Point2D(double inX, double inY)
        {
            this.X = inX;
            this.Y = inY;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Point2D"/> structure.
        /// </summary>
        /// <param name="inReader">Représente le lecteur.</param>
        private Point2D(IReader inReader)
        {
            // The key names "X" and "Y" must match the ones used in Write.
            this.X = inReader.ReadDouble("X");
            this.Y = inReader.ReadDouble("Y");
        }

        /// <summary>
        /// Construit un nouveau <see cref="Point2D"/>.
        /// </summary>
        /// <param name="inPoint">Représente le <see cref="Point2D"/>.</param>
        public Point2D(Point2D inPoint)
        {
            this.X = inPoint.X;
            this.Y = inPoint.Y;
        }

        /// <summary>
        /// Convertit un <see cref="GpsCoordinates"/> en <see cref="Point2D"/>.
        /// </summary>
        /// <param name="inGpsCoordinates">Représente les coordonnées Gps.</param>
        public static implicit operator Point2D(GpsCoordinates inGpsCoordinates)
        {
            // Latitude goes to X and longitude to Y.
            return new Point2D(inGpsCoordinates.Latitude, inGpsCoordinates.Longitude);
        }

        public static implicit operator Point2D(PointF2D inPointF2D)
        {
            return new Point2D(inPointF2D.X, inPointF2D.Y);
        }

        /// <summary>
        /// Retourne la chaîne de caractères représentant l'entité.
        /// </summary>
        /// <returns>Chaîne de caractères.</returns>
        public override string ToString()
        {
            // Pour l'affichage en interface
            return "Point2D" + ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Retourne la chaîne de caractères représentant l'entité.
        /// </summary>
        /// <param name="inFormat">Format.</param>
        /// <param name="inFormatProvider">Provider de format.</param>
        /// <returns>Chaîne de caractères.</returns>
        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Retourne la chaîne de caractères représentant l'entité.
        /// </summary>
        /// <param name="inPoint">Point.</param>
        /// <param name="inFormat">Format.</param>
        /// <param name="inFormatProvider">Provider de format.</param>
        /// <returns>Chaîne de caractères.</returns>
        private static string ToString(Point2D inPoint, string inFormat, IFormatProvider inFormatProvider)
        {
            // The output is "(x; y)". The format and culture come from the caller, so this text
            // only parses back when the numbers use "." and no group separators.
            StringBuilder lStringBuilder = new StringBuilder();
            lStringBuilder.Append("(");
            lStringBuilder.Append(inPoint.X.ToString(inFormat, inFormatProvider));
            lStringBuilder.Append(Separator);
            lStringBuilder.Append(" ");
            lStringBuilder.Append(inPoint.Y.ToString(inFormat, inFormatProvider));
            lStringBuilder.Append(")");
            return lStringBuilder.ToString();
        }

        /// <inheritdoc cref="ValueType.Equals(object)"/>
        public override bool Equals(object obj)
        {
            return obj is Point2D && this.Equals((Point2D)obj);
        }

        /// <summary>
        /// Retourne le code de hashage.
        /// </summary>
        /// <returns>Code de hashage.</returns>
        public override int GetHashCode()
        {
            // Each coordinate is scaled by 1000 before hashing, and the multiply-add wraps on
            // overflow in an unchecked context.
            int lHashCode = seed;
            lHashCode = (lHashCode * factor) + (this.X * resolution).GetHashCode();
            lHashCode = (lHashCode * factor) + (this.Y * resolution).GetHashCode();
            return lHashCode;
        }

        /// <summary>
        /// Teste l'égalité entre les <see cref="Point2D"/>.
        /// </summary>
        /// <param name="obj1">Premier point.</param>
        /// <param name="obj2">Deuxième point.</param>
        /// <returns>Vrai s'ils sont égaux.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point2D obj1, Point2D obj2) => obj1.Equals(obj2);

        /// <summary>
        /// Teste l'inégalité entre les <see cref="Point2D"/>.
        /// </summary>
        /// <param name="obj1">Premier point.</param>
        /// <param name="obj2">Deuxième point.</param>
        /// <returns>Vrai s'ils sont non égaux.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point2D obj1, Point2D obj2) => !obj1.Equals(obj2);

        /// <summary>
        /// Retourne l'opposé du point.
        /// </summary>
        /// <param name="inP">Point.</param>
        /// <returns>Point opposé.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2D operator -(Point2D inP)
        {
            return new Point2D(-inP.X, -inP.Y);
        }

        /// <summary>
        /// Retourne la différence entre les points.
        /// </summary>
        /// <param name="inP1">Premier point.</param>
        /// <param name="inP2">Deuxième point.</param>
        /// <returns>Différence entre les points.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2D operator -(Point2D inP1, Point2D inP2)
        {
            return new Point2D(inP1.X - inP2.X, inP1.Y - inP2.Y);
        }

        /// <summary>
        /// Retourne le point translaté.
        /// </summary>
        /// <param name="inP">Point.</param>
        /// <param name="inV">Vecteur de translation.</param>
        /// <returns>Point translaté.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2D operator -(Point2D inP, Vector2D inV)
        {
            return new Point2D(inP.X - inV.X, inP.Y - inV.Y);
        }

        /// <summary>
        /// Retourne le produit d'un point par une valeur.
        /// </summary>
        /// <param name="inValue">Valeur.</param>
        /// <param name="inPoint">Point.</param>
        /// <returns>Produit.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2D operator *(double inValue, Point2D inPoint)
        {
            return new Point2D(inValue * inPoint.X, inValue * inPoint.Y);
        }

        /// <summary>
        /// Retourne le produit d'un point par une valeur.
        /// </summary>
        /// <param name="inPoint">Point.</param>
        /// <param name="inValue">Valeur.</param>
        /// <returns>Produit.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2D operator *(Point2D inPoint, double inValue)
        {
            return new Point2D(inValue * inPoint.X, inValue * inPoint.Y);
        }

        /// <summary>
        /// Retourne le quotient d'un point par une valeur.
        /// </summary>
        /// <param name="inPoint">Point.</param>
        /// <param name="inValue">Valeur.</param>
        /// <returns>Quotient.</returns>
        public static Point2D operator /(Point2D inPoint, double inValue)
        {
            // Divisors within 1e-9 of zero are rejected, not just exact zero. Otherwise the result
            // would be huge or infinite.
            if (inValue.EqualsWithTol(0d, 1e-09))
            {
                throw new DivideByZeroException();
            }

            // The code multiplies by the reciprocal once instead of dividing twice. The result can
            // differ from true division in the last bit.
            double lInvV = 1d / inValue;
            return new Point2D(inPoint.X * lInvV, inPoint.Y * lInvV);
        }

        /// <summary>
        /// Retourne la somme des points.
        /// </summary>
        /// <param name="inP1">Premier point.</param>
        /// <param name="inP2">Deuxième point.</param>
        /// <returns>Somme des points.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2D operator +(Point2D inP1, Point2D inP2)
        {
            return new Point2D(inP1.X + inP2.X, inP1.Y + inP2.Y);
        }

        /// <summary>
        /// Retourne un <see cref="Vector2D"/> représentant le vecteur formé par les deux points.
        /// </summary>
        /// <param name="inPoint1">Premier point.</param>
        /// <param name="inPoint2">Deuxième point.</param>
        /// <returns>Vecteur.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2D operator |(Point2D inPoint1, Point2D inPoint2)
        {
            // The vector goes from the left operand to the right operand: (1,1) | (4,5) gives
            // (3,4).
            return new Vector2D(inPoint2.X - inPoint1.X, inPoint2.Y - inPoint1.Y);
        }

        /// <summary>
        /// Retourne le point translaté.
        /// </summary>
        /// <param name="inP">Point.</param>
        /// <param name="inV">Vecteur de translation.</param>
        /// <returns>Point translaté.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point2D operator +(Point2D inP, Vector2D inV)
        {
            return new Point2D(inP.X + inV.X, inP.Y + inV.Y);
        }

        /// <summary>
        /// Obtient ou définit la coordonnée de Point2D à l'indice spécifié.
        /// </summary>
        /// <param name="i">indice de Point2D.</param>
        public double this[int i]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Index 0 is X and index 1 is Y. Any other index throws.
                switch (i)
                {
                    case 0:
                        {
                            return this.X;
                        }
                    case 1:
                        {
                            return this.Y;
                        }

                    default:
                        {
                            throw new IndexOutOfRangeException();
                        }
                }
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // The setter changes this copy only. On a struct held in a readonly field or
                // returned by value, the caller's original is not changed.
                switch (i)
                {
                    case 0:
                        {
                            this.X = value;
                            break;
                        }

                    case 1:
                        {
                            this.Y = value;
                            break;
                        }

                    default:
                        {
                            throw new IndexOutOfRangeException();
                        }
                }
            }
        }

        /// <summary>
        /// Applique la configuration d'unités.
        /// </summary>
        /// <param name="inConfiguration">Configuration d'unité.</param>
        /// <returns>Vrai si les unités peuvent être appliquées.</returns>
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // This scales the point in place by the configuration's length factor. It never
            // reports failure.
            double lLengthFactor = inConfiguration.LengthFactorFromUnit();
            this.X *= lLengthFactor;
            this.Y *= lLengthFactor;

            return true;
        }

        /// <summary>
        /// Crée un <see cref="Point2D"/> à partir d'une représentation en chaîne de caractères.
        /// </summary>
        /// <param name="inString">Représentation en chaîne de caractères.</param>
        /// <returns>Point à deux dimensions</returns>
        public static Point2D Parse(string inString)
        {
            // If the text does not split into exactly two parts, the result stays (-∞, -∞).
            // Callers can check for this with IsNegativeInfinity.
            double lX = double.NegativeInfinity;
            double lY = double.NegativeInfinity;

            // Suppression des caractères de formatage.
            string lString = inString;
            // Parentheses and every space are removed, so "(1.5; 2)" and "1.5;2" parse the same
            // way. A null string throws here.
            lString = lString.Replace("(", string.Empty);
            lString = lString.Replace(")", string.Empty);
            lString = lString.Replace(" ", string.Empty);

            // Découpe au niveau des caractères séparateurs
            string[] lPointStrings = lString.Split(Separator);

            if (lPointStrings != null && lPointStrings.Length == 2)
            {
                // Numbers are read with the invariant culture, so "." is the decimal mark. A part
                // that is not a number throws FormatException.
                lX = double.Parse(lPointStrings[0], CultureInfo.InvariantCulture);
                lY = double.Parse(lPointStrings[1], CultureInfo.InvariantCulture);
            }

            return new Point2D(lX, lY);
        }

        /// <summary>
        /// Retourne la norme du vecteur «PO; Point2D».
        /// </summary>
        /// <value>Norme du vecteur.</value>
        public double Norm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Math.Sqrt((this.X * this.X) + (this.Y * this.Y));
        }

        /// <summary>
        /// Retourne la norme au carré du vecteur «PO; Point2D».
        /// </summary>
        /// <value>Norme du vecteur.</value>
        public double SqrNorm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (this.X * this.X) + (this.Y * this.Y);
        }

        /// <summary>
        /// Teste la coïncidence entre un point et celui en cours.
        /// </summary>
        /// <param name="inPoint">Point de validation.</param>
        /// <returns>Vrai si les points coïncident, faux dans le cas contraire.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CoincidesWith(Point2D inPoint)
        {
            double lX = this.X - inPoint.X;
            double lY = this.Y - inPoint.Y;
            // The threshold is about (1e-7)², so points within roughly 1e-7 of each other count as
            // coinciding. The test is strict, so a distance of exactly 1e-7 does not.
            return (lX * lX) + (lY * lY) < Maths.Tolerances.Distance2;
        }

        /// <summary>
        /// Teste la coïncidence entre un point et celui en cours.
        /// </summary>
        /// <param name="inPoint">Point de validation.</param>
        /// <param name="inTolerance">Tolérance en dessous de laquelle on considère que les points coïncident.</param>
        /// <returns>Vrai si les points coïncident, faux dans le cas contraire.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CoincidesWith(Point2D inPoint, double inTolerance)
        {
            double lX = this.X - inPoint.X;
            double lY = this.Y - inPoint.Y;
            // The tolerance is squared, so its sign does not matter. A zero tolerance never
            // reports coincidence.
            return (lX * lX) + (lY * lY) < inTolerance * inTolerance;
        }

        /// <summary>
        /// Retourne l'angle orienté du vecteur "PO; Point2D" et l'axe X.
        /// </summary>
        /// <returns>Angle.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetAngle()
        {
            return Math.Atan2(this.Y, this.X);
        }

        /// <summary>
        /// Retourne l'angle formé par les deux vecteurs "PO; Point2D" et "PO; Inpoint".
        /// </summary>
        /// <param name="inPoint">Point de validation.</param>
        /// <param name="inWantsOriented">Détermine si l'angle doit être orienté.</param>
        /// <returns>Angle.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetAngle(Point2D inPoint, bool inWantsOriented)
        {
            // Both norms are folded into one reciprocal square root. If either point is at the
            // origin this becomes infinity, and every result below is NaN.
            double lInvNorms = 1d / Math.Sqrt(this.SqrNorm * inPoint.SqrNorm);
            double lCos = lInvNorms * (this.X * inPoint.X + this.Y * inPoint.Y);

            double lSin;

            if (inWantsOriented)
            {
                lSin = lInvNorms * (this.X * inPoint.Y - this.Y * inPoint.X);

                // Near 0 or π the arc cosine loses precision, because its slope is unbounded where
                // the cosine is ±1. Below 0.999 it is used directly, and the sign of the sine
                // picks the side, giving a result in (-π, π].
                if (Math.Abs(lCos) < 0.999)
                {
                    if (lSin < 0)
                    {
                        return -Math.Acos(lCos);
                    }

                    return Math.Acos(lCos);
                }

                // When the cosine is close to 1, the arc sine of the sine gives the small angle
                // with its sign kept. For example, a sine of 0.01 returns about 0.01.
                if (lCos >= 0)
                {
                    return Math.Asin(lSin);
                }

                // When the cosine is close to -1, the arc sine result is reflected about ±π so the
                // result stays in (-π, π]. For example, a sine of -0.01 gives about -π + 0.01.
                if (lSin < 0)
                {
                    return -Math.Asin(lSin) - Math.PI;
                }

                return -Math.Asin(lSin) + Math.PI;
            }

            // The unoriented angle is always in [0, π]. Arc cosine is used except near the ends,
            // where the absolute arc sine is used instead for precision.
            if (Math.Abs(lCos) < 0.999)
            {
                return Math.Acos(lCos);
            }

            lSin = lInvNorms * (this.X * inPoint.Y - this.Y * inPoint.X);
            // When the cosine is near -1 the angle is close to π, so the small arc sine is
            // subtracted from π.
            if (lCos < 0)
            {
                return Math.PI - Math.Abs(Math.Asin(lSin));
            }

            return Math.Abs(Math.Asin(lSin));
        }

        /// <summary>
        /// Calcule le carré du disance entre l'objet en cours et le point passé en paramètre.
        /// </summary>
        /// <param name="inPoint">Point à tester.</param>
        /// <returns>Distance au carré.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetSqrDistance(Point2D inPoint)
        {
            double lDx = this.X - inPoint.X;
            double lDy = this.Y - inPoint.Y;

            return (lDx * lDx) + (lDy * lDy);
        }

        /// <summary>
        /// Calcule de distance entre l'objet en cours et le point passé en paramètre.
        /// </summary>
        /// <param name="inPoint">Point à tester.</param>
        /// <returns>Distance.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetDistance(Point2D inPoint)
        {
            return Math.Sqrt(this.GetSqrDistance(inPoint));
        }

        /// <summary>
        /// Retourne les coordonnées cylindriques du point par rapport à l'origine.
        /// </summary>
        /// <param name="outR">Distance du point par rapport à l'origine.</param>
        /// <param name="outA">Angle en radian entre l'axe «X» positif et le lien entre le point et l'origine.</param>
        public void GetCylindricalCoordinates(out double outR, out double outA)
        {
            outR = Math.Sqrt((this.X * this.X) + (this.Y * this.Y));
            // At the origin the angle is undefined, so 0 is returned to avoid dividing by a zero
            // radius.
            if (outR.EqualsWithTol(0))
            {
                // Le point est à l'origine
                outA = 0;
            }
            else
            {
                // Arc cosine only gives [0, π]. Points below the X axis are mirrored to 2π - a, so
                // the angle ends up in [0, 2π). For example, (0, -1) gives acos(0) = π/2, which
                // becomes 3π/2.
                outA = Math.Acos(this.X / outR);
                // The tolerance tests keep points on or near the positive X axis at 0 rather than
                // close to 2π.
                if (!outA.EqualsWithTol(0) && !this.Y.EqualsWithTol(0) && this.Y < 0)
                {
                    outA = (2 * Math.PI) - outA;
                }
            }
        }

        /// <summary>
        /// Effectue le test d'égalité.
        /// </summary> 
        /// <param name="x">Premier nombre à double précision.</param>
        /// <param name="y">Second nombre à double précision.</param>
        /// <returns>Vraie si les deux valeurs sont égales.</returns> 
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool EqualsWithTol(double x, double y)
        {
            // résolution adaptée à la précision de saisie
            double res = x < y ? y - x : x - y;
            return res < 1e-09;
        }

        /// <summary>
        /// Teste, en 2D, les intersections entre 2 segments de droite.
        /// </summary>
        /// <param name="p11">Premier point de la première droite</param>
        /// <param name="p12">Deuxième point de la première droite</param>
        /// <param name="p21">Premier point de la deuxième droite</param>
        /// <param name="p22">Deuxième point de la deuxième droite</param>
        /// <returns>Vrai s'il y a une intersection</returns>
        public static bool Intersects(ref Point2D p11, ref Point2D p12, ref Point2D p21, ref Point2D p22)
        {
            // Segments that share an endpoint, within 1e-9 on each coordinate, are reported as not
            // intersecting, even if they overlap beyond that point.
            if (Point2D.EqualsWithTol(p11.X, p21.X) && Point2D.EqualsWithTol(p11.Y, p21.Y)) { return false; }
            if (Point2D.EqualsWithTol(p11.X, p22.X) && Point2D.EqualsWithTol(p11.Y, p22.Y)) { return false; }
            if (Point2D.EqualsWithTol(p12.X, p21.X) && Point2D.EqualsWithTol(p12.Y, p21.Y)) { return false; }
            if (Point2D.EqualsWithTol(p12.X, p22.X) && Point2D.EqualsWithTol(p12.Y, p22.Y)) { return false; }

            double A1, B1, A2, B2, c, d, v1, v2;
            // A1 and B1 are the coefficients of line 1's normal. v1 and v2 then give the signed
            // side of p21 and p22 relative to line 1, and v3 and v4 do the same for p11 and p12
            // relative to line 2.
            A1 = p12.Y - p11.Y;
            B1 = p11.X - p12.X;
            A2 = p22.Y - p21.Y;
            B2 = p21.X - p22.X;

            c = p21.X - p11.X;
            d = p21.Y - p11.Y;
            v1 = (c * A1) + (d * B1);

            c = p22.X - p11.X;
            d = p22.Y - p11.Y;
            v2 = (c * A1) + (d * B1);

            c = p11.X - p21.X;
            d = p11.Y - p21.Y;
            double v3 = (c * A2) + (d * B2);

            c = p12.X - p21.X;
            d = p12.Y - p21.Y;
            double v4 = (c * A2) + (d * B2);

            // c'CW est-ce que le produit de ces résultats est <= 0 (n'importe quel signe)
            if (v3 * v4 > 0)
            {
                return false;
            }

            if (v1 * v2 > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Normalise le point.
        /// </summary>
        /// <param name="inPoint">Point à normaliser.</param>
        public static void Normalize(ref Point2D inPoint)
        {
            double norm = Math.Sqrt((inPoint.X * inPoint.X) + (inPoint.Y * inPoint.Y));
            // A vector shorter than 1e-9 cannot be given a direction, so it is set to the origin
            // instead of dividing by a near-zero norm.
            if (Point2D.EqualsWithTol(norm, 0))
            {
                inPoint.X = 0;
                inPoint.Y = 0;
            }
            else
            {
                inPoint.X = inPoint.X / norm;
                inPoint.Y = inPoint.Y / norm;
            }
        }

        /// <summary>
        /// Retourne la distance entre les deux points.
        /// </summary>
        /// <param name="inPoint1">premier point.</param>
        /// <param name="inPoint2">deuxième point.</param>
        /// <returns>distance</returns>
        public static double Distance(ref Point2D inPoint1, ref Point2D inPoint2)
        {
            double dx = inPoint2.X - inPoint1.X;
            double dy = inPoint2.Y - inPoint1.Y;
            return Math.Sqrt((dx * dx) + (dy * dy));
        }

        /// <summary>
        /// Indique si l'angle est convexe. Implémentation de <see cref="Point2D"></see>
        /// </summary>
        /// <param name="inPoint1">premier point.</param>
        /// <param name="inPoint2">sommet.</param>
        /// <param name="inPoint3">troisième point.</param>
        /// <returns>retourne vrai si l'angle est convexe.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsConvex(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3)
        {
            // This is the z component of the cross product (p2 - p1) x (p3 - p1). It is positive
            // when p1, p2, p3 turn counterclockwise with Y pointing up. For example, (0,0), (1,0),
            // (1,1) gives 1*1 - 1*0 = 1, so true. Collinear points give 0, which is false.
            return (((inPoint3.Y - inPoint1.Y) * (inPoint2.X - inPoint1.X)) - ((inPoint3.X - inPoint1.X) * (inPoint2.Y - inPoint1.Y))) > 0d;
        }

        /// <summary>
        /// Indique si l'angle est réflexe. Implémentation de <see cref="Point2D"></see>
        /// </summary>
        /// <param name="inPoint1">premier point.</param>
        /// <param name="inPoint2">sommet.</param>
        /// <param name="inPoint3">troisième point.</param>
        /// <returns>retourne vrai si l'angle est réflexe.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsReflex(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3)
        {
            // Collinear points are not convex, so they count as reflex here.
            return !IsConvex(inPoint1, inPoint2, inPoint3);
        }

        /// <summary>
        /// Indique si le segment 2 est à l'intérieur du segment 1. Implémentation de <see cref="Point2D"></see>
        /// </summary>
        /// <param name="inPoint1">premier point.</param>
        /// <param name="inPoint2">second point.</param>
        /// <param name="inPoint3">troisième point.</param> 
        /// <param name="inPoint">point à valider.</param>
        /// <returns>retourne vrai si le segment 2 est à l'intérieur du segment 1.</returns>
        public static bool IsInside(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3, Point2D inPoint)
        {
            // if segment 1 --2 is convex and segment 2 -- p is convex, then we are not inside
            if (IsConvex(inPoint1, inPoint, inPoint2))
            {
                return false;
            }

            if (IsConvex(inPoint2, inPoint, inPoint3))
            {
                return false;
            }

            // if segment 3 -- 1 is convex and segment 1 -- pis convex, then we are not inside
            if (IsConvex(inPoint3, inPoint, inPoint1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Indique si le segment 2 est dans le cône définit par les point 1. Implémentation de <see cref="Point2D"></see>
        /// </summary>
        /// <param name="inPoint1">premier point.</param>
        /// <param name="inPoint2">second point.</param>
        /// <param name="inPoint3">troisième point.</param> 
        /// <param name="inPoint">point à valider.</param>
        /// <returns>retourne vrai si le segment 2 est dans le cône définit par les point.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool InCone(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3, Point2D inPoint)
        {
            // For a convex vertex at p2, the point must be strictly on the convex side of both
            // edges. For a reflex vertex, being on the convex side of either edge is enough.
            if (IsConvex(inPoint1, inPoint2, inPoint3))
            {
                if (!IsConvex(inPoint1, inPoint2, inPoint))
                {
                    return false;
                }

                return IsConvex(inPoint2, inPoint3, inPoint);
            }

            if (IsConvex(inPoint1, inPoint2, inPoint))
            {
                return true;
            }

            return IsConvex(inPoint2, inPoint3, inPoint);
        }

        /// <summary>
        /// Retourne le point sur la ligne ayant le point en paramètre p2.
        /// </summary>
        /// <param name="inPoint1">Premier point.</param>
        /// <param name="inPoint2">Second point.</param>
        /// <param name="inWeight">Poids.</param>
        /// <returns>Nouveau point.</returns>
        public static Point2D Lerp(Point2D inPoint1, Point2D inPoint2, double inWeight)
        {
            // A weight of 0 gives the first point and 1 gives the second. Values outside [0, 1]
            // extrapolate along the line. For example, (0,0) to (10,4) with weight 0.5 gives
            // (5,2).
            return new Point2D(inPoint1.X + ((inPoint2.X - inPoint1.X) * inWeight), inPoint1.Y + ((inPoint2.Y - inPoint1.Y) * inWeight));
        }

        /// <summary>
        /// Applique une rotation au point.
        /// </summary>
        /// <param name="inCenter">Centre de rotation.</param>
        /// <param name="inAngle">Angle de rotation.</param>
        public void Rotate(Point2D inCenter, double inAngle)
        {
            // The standard rotation matrix is applied about the center, and a positive angle turns
            // counterclockwise with Y pointing up. For example, (1,0) about the origin by π/2
            // becomes (0,1), give or take rounding.
            double lSinTheta = Math.Sin(inAngle);
            double lCosTheta = Math.Cos(inAngle);

            double lDx = this.X - inCenter.X;
            double lDy = this.Y - inCenter.Y;

            double lRx = (lDx * lCosTheta) - (lDy * lSinTheta);
            double lRy = (lDx * lSinTheta) + (lDy * lCosTheta);

            // The fields are written only after both rotated values are computed, so Y is not
            // computed from an already rotated X.
            this.X = lRx + inCenter.X;
            this.Y = lRy + inCenter.Y;
        }

        #region KnownObjects

        /// <summary>
        /// Ajoute les types de <see cref="KnownObjects"/> aux types utilisés par la sérialisation.
        /// </summary>
        /// <returns><see cref="KnownObjects"/>.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The known-type list comes from the current application context, which must exist
            // before serialization resolves this type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc cref="IKnownObject.GetTypeIdentifier"/>
        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc cref="IKnownObject.GetInstanciateKnownObjectDelegate"/>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                // The factory starts from (0,0). Read then fills in the coordinates.
                return new Point2D();
            };
        }

        /// <inheritdoc cref="IKnownObject.GetInstanciateWithReaderKnownObjectDelegate"/>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate(reader => new Point2D(reader));
        }

        /// <inheritdoc cref="IKnownObject.GetKnownTypes"/>
        public Type[] GetKnownTypes()
        {
            return new[] { typeof(Point2D) };
        }

        #endregion

        #region IEquatable implementation

        /// <summary>
        /// Teste l'égalité avec tolérance entre deux <see cref="Point2D"/>.
        /// </summary>
        /// <param name="other">Autre point.</param>
        /// <returns>True s'ils sont égaux.</returns>
        public bool Equals(Point2D other)
        {
            // Equality is tolerance-based on each coordinate separately, so it is not transitive.
            // For example, a ≈ b and b ≈ c do not imply a ≈ c.
            if (!this.X.EqualsWithTol(other.X))
            {
                return false;
            }

            if (!this.Y.EqualsWithTol(other.Y))
            {
                return false;
            }

            return true;
        }
        #endregion IEquatable implementation

        #region IReadWrite iplementation

        /// <summary>
        /// Ecrit un paragraphe.
        /// </summary>
        /// <param name="inWriter">Représente l'écrivain.</param>
        public long Write(IWriter inWriter)
        {
            // The returned size is the sum of what the writer reports for both coordinates.
            long lSize = inWriter.WriteDouble("X", X);
            lSize += inWriter.WriteDouble("Y", Y);
            return lSize;
        }

        /// <summary>
        /// Lit un paragraphe.
        /// </summary>
        /// <param name="inReader">Représente le lecteur.</param>
        public void Read(IReader inReader)
        {
            this.X = inReader.ReadDouble("X");
            this.Y = inReader.ReadDouble("Y");
        }

        /// <summary>
        /// Réalise le post-traitement de la lecture.
        /// </summary>
        /// <param name="inReader">Représente le lecteur.</param>
        public void AfterRead(IReader inReader)
        {
        }
        #endregion IReadWrite iplementation
    }
}
