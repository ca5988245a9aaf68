using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represente un vecteur dans un espace tridimensionnel.
    /// </summary>
    /// 
    [DebuggerDisplay("({X}, {Y}, {Z})")]
    [StructLayout(LayoutKind.Sequential, Pack = 8, Size = 24)]
    [DataContract]
    [KnownType("GetKnownType")]
    public struct Vector : IVector, ITransformable, IEquatable<Vector>, IKnownObject, IWritable, IReadable
    {
        /// <summary>
        /// Vecteur nul (0, 0, 0).
        /// </summary>
        public static readonly Vector V0 = new Vector(0, 0, 0);

        /// <summary>
        /// Le vecteur selon X (1,0,0)
        /// </summary>

        public static readonly Vector VX = new Vector(1, 0, 0);

        /// <summary>
        /// Le vecteur selon Y (0,1,0)
        /// </summary>

        public static readonly Vector VY = new Vector(0, 1, 0);

        /// <summary>
        /// Le vecteur selon Z (0,0,1)
        /// </summary>
        public static readonly Vector VZ = new Vector(0, 0, 1);
        
        /// <summary>
        /// Parse splits on this same character, so ToString output with the invariant culture can
        /// be read back; changing it changes both the text form and what Parse accepts.
        /// </summary>
        public static readonly char Separator = ';';

        private static readonly Guid TypeIdentifier = new Guid("28C35F42-276B-4232-B34D-297582074C83");

        /// <summary>
        /// Abscisse dans le repère.
        /// </summary>
        [DataMember(EmitDefaultValue = false), DefaultValue(0.0), XmlAttribute("X")]
        public double X;

        /// <summary>
        /// Ordonnée dans le repère.
        /// </summary>
        [DataMember(EmitDefaultValue = false), DefaultValue(0.0), XmlAttribute("Y")]
        public double Y;

        /// <summary>
        /// Cote dans le repère.
        /// </summary>
        [DataMember(EmitDefaultValue = false), DefaultValue(0.0), XmlAttribute("Z")]
        public double Z;

        double IVector.X
        {
            get { return this.X; }
        }

        double IVector.Y
        {
            get { return this.Y; }
        }

        double IVector.Z
        {
            get { return this.Z; }
        }

        /// <summary>
        /// Initialise une nouvelle instance de la structure <see cref="Vector"/>.
        /// </summary>
        /// <param name="inX">Abscisse.</param>
        /// <param name="inY">Ordonnée.</param>
        /// <param name="inZ">Cote.</param>
        public Vector(double inX, double inY, double inZ)
        {
            this.X = inX;
            this.Y = inY;
            this.Z = inZ;
        }

        /// <summary>
        ///  Initialise une nouvelle instance de la structure <see cref="Vector"/> à partir d'un vecteur de référence.
        /// </summary>
        /// <param name="inVector">Vecteur de référence.</param>
        public Vector(IVector inVector)
        {
            this.X = inVector.X;
            this.Y = inVector.Y;
            this.Z = inVector.Z;
        }

        /// <summary>
        /// Constructeur d'un vecteur à partir de deux points
        /// P1 point initial
        /// P2 point final
        /// </summary>
        /// <param name="inPoint1">Point 1.</param>
        /// <param name="inPoint2">Point 2.</param>
        public Vector(Point inPoint1, Point inPoint2)
        {
            this.X = inPoint2.X - inPoint1.X;
            this.Y = inPoint2.Y - inPoint1.Y;
            this.Z = inPoint2.Z - inPoint1.Z;
        }

        private Vector(IReader inReader)
        {
            this.X = inReader.ReadDouble("X");
            this.Y = inReader.ReadDouble("Y");
            this.Z = inReader.ReadDouble("Z");
        }

        /// <summary>
        /// Constructeur d'un vecteur à partir d'un vecteur
        /// </summary>
        /// <param name="inVector">Vector.</param>
        public Vector(Vector inVector)
        {
            this.X = inVector.X;
            this.Y = inVector.Y;
            this.Z = inVector.Z;
        }

        /// <summary>
        /// Operateur de conversion de Vector en double[].
        /// </summary>
        /// <param name="inPoint">Vector.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator double[] (Vector inPoint)
        {
            return new double[] { inPoint.X, inPoint.Y, inPoint.Z };
        }

        /// <summary>
        /// Retourne une chaîne qui représente le vecteur actuel.
        /// </summary>
        public override string ToString()
        {
            // Uses the current culture, so with a culture whose decimal mark is a comma the result
            // is not readable by Parse, which expects invariant numbers.
            return "Vector" + ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Produces "(x; y; z)" with a space after each separator, e.g. (1; 2.5; 0) with format
        /// "0.##" and the invariant culture.
        /// </summary>
        private static string ToString(Vector inVector, string inFormat, IFormatProvider inFormatProvider)
        {
            var builder = new StringBuilder();
            builder.Append("(");
            builder.Append(inVector.X.ToString(inFormat, inFormatProvider));
            builder.Append(Separator);
            builder.Append(" ");
            builder.Append(inVector.Y.ToString(inFormat, inFormatProvider));
            builder.Append(Separator);
            builder.Append(" ");
            builder.Append(inVector.Z.ToString(inFormat, inFormatProvider));
            builder.Append(")");
            return builder.ToString();
        }

        /// <summary>
        /// Surcharges nécessaires par la structure Vector en cas de redéfinition de l'egalité ( == )
        /// </summary>
        /// <param name="obj">Objet.</param>
        public override bool Equals(object obj)
        {
            // Goes through the tolerant Equals, so two vectors differing by less than the
            // tolerance compare equal.
            return obj is Vector && Equals((Vector)obj);
        }


        public override int GetHashCode()
        {
            // The hash is taken from the exact field values while Equals uses a tolerance, so two
            // vectors that compare equal can still hash differently.
            return base.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static implicit operator UnitVector(Vector inV)
        {
            // Every Vector converts silently to UnitVector, so passing a Vector where a UnitVector
            // is expected builds a new UnitVector from it.
            return new UnitVector(inV);
        }

        /// <summary>
        /// Retourne l'opposé du vecteur.
        /// </summary>
        /// <param name="inVector">Vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector operator -(Vector inVector)
        {
            return new Vector(-inVector.X, -inVector.Y, -inVector.Z);
        }

        /// <summary>
        /// Retourne la différence de deux vecteurs.
        /// </summary>
        /// <param name="inVector1">Premier vecteur.</param>
        /// <param name="inVector2">Second vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector operator -(Vector inVector1, Vector inVector2)
        {
            return new Vector(inVector1.X - inVector2.X, inVector1.Y - inVector2.Y, inVector1.Z - inVector2.Z);
        }

        /// <summary>
        /// Retourne la somme de deux vecteurs.
        /// </summary>
        /// <param name="inVector1">Premier vecteur.</param>
        /// <param name="inVector2">Second vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector operator +(Vector inVector1, Vector inVector2)
        {
            return new Vector(inVector1.X + inVector2.X, inVector1.Y + inVector2.Y, inVector1.Z + inVector2.Z);
        }

        /// <summary>
        /// Retourne le produit d'un vecteur par un coefficient.
        /// </summary>
        /// <param name="inValue">Coefficient.</param>
        /// <param name="inVector">Vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector operator *(double inValue, Vector inVector)
        {
            return new Vector(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z);
        }

        /// <summary>
        /// Retourne le produit d'un vecteur par un coefficient.
        /// </summary>
        /// <param name="inVector">Vecteur.</param>
        /// <param name="inValue">Coefficient.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector operator *(Vector inVector, double inValue)
        {
            return new Vector(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z);
        }

        /// <summary>
        /// Retourne le produit scalaire de deux vecteurs.
        /// </summary>
        /// <param name="inVector1">Premier vecteur.</param>
        /// <param name="inVector2">Second vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double operator *(Vector inVector1, Vector inVector2)
        {
            return inVector1.X * inVector2.X + inVector1.Y * inVector2.Y + inVector1.Z * inVector2.Z;
        }

        /// <summary>
        /// Retourne le quotient d'un vecteur par un coefficient.
        /// </summary>
        /// <param name="inVector">Vecteur.</param>
        /// <param name="inValue">Coefficient.</param>
        public static Vector operator /(Vector inVector, double inValue)
        {
            // Only an exact zero throws here, unlike Divide which rejects anything within
            // tolerance of zero; a tiny divisor gives huge or infinite components.
            if (inValue == 0.0)
                throw new DivideByZeroException();
            // Multiplies by the inverse instead of dividing three times, so results can differ
            // from x / v in the last bit.
            var invval = 1 / inValue;
            return new Vector(inVector.X * invval, inVector.Y * invval, inVector.Z * invval);
        }

        /// <summary>
        /// Retourne le produit vectoriel de deux vecteurs.
        /// </summary>
        /// <param name="inVector1">Premier vecteur.</param>
        /// <param name="inVector2">Second vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector operator ^(Vector inVector1, Vector inVector2)
        {
            // Right-handed cross product: VX ^ VY gives VZ, and swapping the operands negates the
            // result.
            return new Vector(inVector1.Y * inVector2.Z - inVector1.Z * inVector2.Y,
                              inVector1.Z * inVector2.X - inVector1.X * inVector2.Z,
                              inVector1.X * inVector2.Y - inVector1.Y * inVector2.X);
        }


        /// <summary>
        /// Retourne la somme d'un tableau de trois coordonnées et d'un vecteur.
        /// Problème de l'exception "tableau de taille insuffisante"
        /// </summary>
        /// <param name="inArray">Tableau de trois coordonnées.</param>
        /// <param name="inVector">Vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double[] operator +(double[] inArray, Vector inVector)
        {
            // Modifies and returns the caller's array rather than a copy; an array shorter than
            // three elements throws IndexOutOfRangeException after the earlier elements have
            // already been changed.
            inArray[0] += inVector.X;
            inArray[1] += inVector.Y;
            inArray[2] += inVector.Z;
            return inArray;
        }

        /// <summary>
        /// Retourne la différence entre un tableau de trois coordonnées et un vecteur.
        /// Problème de l'exception "tableau de taille insuffisante"
       /// </summary>
        /// <param name="inArray">Tableau de trois coordonnées.</param>
        /// <param name="inVector">Vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double[] operator -(double[] inArray, Vector inVector)
        {
            // Same in-place rule as the + overload: the input array is changed and returned.
            inArray[0] -= inVector.X;
            inArray[1] -= inVector.Y;
            inArray[2] -= inVector.Z;
            return inArray;
        }

        /// <summary>
        /// Retourne ou modifie la coordonnée du vecteur à l'indice donné.
        /// </summary>
        public double this[int i]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Index 0 is X, 1 is Y and 2 is Z; any other index throws.
                switch (i)
                {
                    case 0: 
                        return this.X;
                    case 1:
                        return this.Y;
                    case 2: 
                        return this.Z;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // Because Vector is a struct, setting through the indexer on a copy, such as a
                // property getter result, leaves the original unchanged.
                switch (i)
                {
                    case 0: 
                        this.X = value; 
                        break;
                    case 1: 
                        this.Y = value; 
                        break;
                    case 2: 
                        this.Z = value; 
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Scales all three components by the configured length factor and always reports
            // success.
            double factor = inConfiguration.LengthFactorFromUnit();
            this.X *= factor;
            this.Y *= factor;
            this.Z *= factor;
            return true;
        }

        public static Vector Parse(string inString)
        {
            // When the text does not split into exactly three parts, no exception is raised and
            // every component stays at negative infinity, so callers must check for that value.
            double x = double.NegativeInfinity;
            double y = double.NegativeInfinity;
            double z = double.NegativeInfinity;
            var sanitized = inString;
            // Removes parentheses and spaces so that the ToString layout "(x; y; z)" parses;
            // numbers must still use the invariant '.' decimal mark or Double.Parse throws.
            sanitized = sanitized.Replace("(", "");
            sanitized = sanitized.Replace(")", "");
            sanitized = sanitized.Replace(" ", "");
            var values = sanitized.Split(Separator);
            if (values != null && values.Length == 3)
            {
                x = Double.Parse(values[0], CultureInfo.InvariantCulture);
                y = Double.Parse(values[1], CultureInfo.InvariantCulture);
                z = Double.Parse(values[2], CultureInfo.InvariantCulture);
            }

            return new Vector(x, y, z);
        }

        #region Static Functions

        public static bool TryGetNormal(Point inPoint0, Point inPoint1, Point inPoint2, out Vector outNormal)
        {
            // On failure the output is left as VZ, not the zero vector.
            outNormal = Vector.VZ;
            // On définit la direction de référence 0 - 1
            // Si P0 et P1 sont trop proches pour définir une référence.
            Vector v1 = inPoint0 | inPoint1;
            // 1e-18 on the squared norm means points closer than 1e-9 in length units are treated
            // as coincident.
            if (v1.SqrNorm < Maths.Tolerances.Length2)
                return false;
            // Définition vecteur unitaire.
            v1 = (Vector)new UnitVector(v1);
            // On définit la direction 0 - 2
            // Si P0 et P2 sont trop proches pour définir une direction.
            Vector v2 = inPoint0 | inPoint2;
            if (v2.SqrNorm < Maths.Tolerances.Length2)
                return false;
            // Définition vecteur unitaire
            v2 = (Vector)new UnitVector(v2);
            // Si les deux directions sont parallèles, le calcul du produit vectoriel est impossible.
            if (v1.Equals(v2))
                return false;
            // Si P1 et P2 sont trop proches pour permettre le calcul du produit vectoriel.
            Vector v3 = inPoint1 | inPoint2;
            if (v3.SqrNorm < Maths.Tolerances.Length2)
                return false;
            // Calcul de la normale au plan
            UnitVector u;
            // Normal follows the right-hand rule on P0→P1 then P0→P2, so swapping P1 and P2 flips
            // its sign.
            if (!UnitVector.TryCreate(v1 ^ v2, out u))
                return false;

            outNormal = new Vector(u.X, u.Y, u.Z);
            return true;
        }

        #endregion

        #region Norm

        /// <summary>
        /// La norme du vecteur.
        /// </summary>
        public double Norm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return Math.Sqrt(this.X * this.X + this.Y * this.Y + this.Z * this.Z); }
        }

        /// <summary>
        /// Le carré de la norme du vecteur.
        /// </summary>
        public double SqrNorm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return this.X * this.X + this.Y * this.Y + this.Z * this.Z; }
        }

        #endregion

        /// <summary>
        /// Teste si le vecteur est nul.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsNull()
        {
            // Each component is checked separately with EqualsWithTol, unlike IsNull(double),
            // which compares the squared length against the squared tolerance.
            return this.X.EqualsWithTol(0.0) && this.Y.EqualsWithTol(0.0) && this.Z.EqualsWithTol(0.0);
        }

        /// <summary>
        /// Teste si le vecteur est nul.
        /// </summary>
        /// <param name="inTol">Tolérance.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsNull(double inTol)
        {
            // Comparing squared values avoids a square root; e.g. tolerance 0.1 accepts squared
            // norms below 0.01.
            return this.X * this.X + this.Y * this.Y + this.Z * this.Z < inTol * inTol;
        }

        #region Angle

        /// <summary>
        /// Méthode de recherche de l'angle entre deux vecteurs.
        /// </summary>
        /// <param name="inVector">Vecteur.</param>
        public double GetAngle(Vector inVector)
        {
            // A null vector on either side yields 0 instead of NaN from normalising a zero vector.
            if (this.IsNull()) return 0;
            if (inVector.IsNull()) return 0;

            //Création de deux vecteurs tampons non modifiables pour déjouer la nullité possible d'entrée.
            Vector v1 = this;
            Vector v2 = inVector;

            // On les normalise.
            v1.MakeUnit();
            v2.MakeUnit();

            var dotProduct = v1 * v2;

            // Pour éviter les erreurs d'arrondis.
            if (dotProduct > 0.999)
            {
                dotProduct = (v1 ^ v2).Norm;

                return Math.Asin(dotProduct);
            }
            else if (dotProduct < -0.999)
            {
                dotProduct = (v1 ^ v2).Norm;

                return Math.PI - Math.Asin(dotProduct);
            }
            else
                return Math.Acos(dotProduct);
        }

        /// <summary>
        /// Calcule l'angle avec sens entre deux vecteurs
        /// </summary>
        /// <param name="inVector">Vecteur.</param>
        /// <param name="inVn">Vecteur normal de ref</param>
        public double GetAngle(Vector inVector, Vector inVn)
        {
            //Si un des deux vecteurs est nul, pas d'angle possible
            if (this.IsNull()) return 0;
            if (inVector.IsNull()) return 0;

            //On récupère l'angle naturel
            double angle = GetAngle(inVector);

            //On réalise le produit vectoriel. Ce vecteur doit être parallele au vecteur normal
            //Si le produit scalaire est négatif, l'angle sera négatif.
            if ((this ^ inVector) * inVn < 0.0) angle = -angle;

            return angle;
        }

        /// <summary>
        /// Teste si les deux vecteurs sont paralleles.
        /// </summary>
        /// <param name="inV">Vecteur.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsParallelTo(Vector inV)
        {
            // This value equals (1e-3 degrees in radians) squared, about 1.745e-5 rad, so vectors
            // within that angle count as parallel in either direction.
            double tol = Maths.Tolerances.AngleRadian2;

            //Attention les angles sont compris entre 0 PI. Le test doit tenir compte de cet intervalle. On teste alors le sinus au lieu du cosinus.
            return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * tol;
        }

        /// <summary>
        /// Teste si les deux vecteurs sont paralleles.
        /// </summary>
        /// <param name="inV">Vecteur.</param>
        /// <param name="inSense ">Tester le sens.</param>
        public bool IsParallelTo(Vector inV, bool inSense)
        {
            // On les teste dans le meme sens
            if (inSense)
                if (this * inV < 0.0)
                    return false;

            double tol = Maths.Tolerances.AngleRadian2;

            //Attention les angles sont compris entre 0 PI. Le test doit tenir compte de cet intervalle. On teste alors le sinus au lieu du cosinus.
            return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * tol;
        }

        /// <summary>
        /// Teste si les deux vecteurs sont paralleles.
        /// </summary>
        /// <param name="inV">Vecteur.</param>
        /// <param name="inAngTol">Tolérance angulaire en radians</param>
        public bool IsParallelTo(Vector inV, double inAngTol)
        {
            double tol = inAngTol;

            // The tolerance is squared to compare against squared norms; for small angles the
            // radian value stands in for its sine.
            tol *= tol;

            //Attention les angles sont compris entre 0 PI. Le test doit tenir compte de cet intervalle. On teste alors le sinus au lieu du cosinus.
            return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * tol;
        }

        /// <summary>
        /// Teste si les deux vecteurs sont paralleles.
        /// </summary>
        /// <param name="inV">Vecteur.</param>
        /// <param name="inSense ">Tester le sens.</param>
        /// <param name="inAngTol">Tolérance angulaire en radians</param>
        public bool IsParallelTo(Vector inV, bool inSense, double inAngTol)
        {
            // Same direction check as the overload without a tolerance, before the angular test.
            if (inSense)
                if (this * inV < 0.0)
                    return false;

            double tol = inAngTol;

            tol *= tol;

            //Attention les angles sont compris entre 0 PI. Le test doit tenir compte de cet intervalle. On teste alors le sinus au lieu du cosinus.
            return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * tol;
        }

        /// <summary>
        /// Teste si les deux vecteurs sont orthogonaux.
        /// </summary>
        /// <param name="inV">Vecteur.</param>
        public bool IsOrthoTo(Vector inV)
        {
            double d = this * inV;
            double p = Maths.Tolerances.AngleRadian2;

            // Tests |a·b|² ≤ |a|²|b|²·tol, i.e. the cosine is within about 1e-3 degrees of zero; a
            // zero vector is orthogonal to everything.
            return d * d <= this.SqrNorm * inV.SqrNorm * p;

        }

        /// <summary>
        /// Teste si les deux vecteurs sont orthogonaux.
        /// </summary>
        /// <param name="inV">Vecteur.</param>
        /// <param name="inAngTol">Tolérance angulaire en radians</param>
        public bool IsOrthoTo(Vector inV, double inAngTol)
        {
            double d = this * inV;

            double tol = inAngTol;

            tol *= tol;

            // Squared tolerance as in IsParallelTo; for small values the radian tolerance
            // approximates the allowed cosine.
            return d * d <= this.SqrNorm * inV.SqrNorm * tol;
        }
        #endregion Angle

        #region UnitVector

        /// <summary>
        /// Calcule le vecteur unitaire à ce vecteur.
        /// </summary>
        public double MakeUnit()
        {
            // Normalises in place and throws when the norm is within tolerance of zero, leaving
            // the vector unchanged in that case.
            double norm = this.TryMakeUnit();
            if (norm.EqualsWithTol(0.0))
                throw new DivideByZeroException();
            return norm;
        }

        /// <summary>
        /// Calcule le vecteur unitaire à ce vecteur.
        /// retourne la norme du vecteur initial
        /// </summary>
        public double TryMakeUnit()
        {
            // Calcul de la norme du vecteur
            double norm = this.Norm;

            // Si la norme n'est pas nulle
            if (!norm.EqualsWithTol(0.0))
            {
                //Calcul de l'inverse de la norme.
                var invNorm = 1 / norm;

                // Transforme le vecteur en vecteur de norme 1.
                this.X *= invNorm;
                this.Y *= invNorm;
                this.Z *= invNorm;
            }

            return norm;
        }

        /// <summary>
        /// Calcule le vecteur unitaire à ce vecteur.
        /// retourne la norme du vecteur initial
        /// </summary>
        public bool TryMakeUnit(out double outNorm)
        {
            // Calcul de la norme du vecteur
            double norm = this.Norm;

            // The norm is reported even when normalisation is refused.
            outNorm = norm;

            // Si la norme est nulle
            if (norm.EqualsWithTol(0.0))
            {
                return false;
            }

            //Calcul de l'inverse de la norme.
            var invNorm = 1 / norm;

            // Transforme le vecteur en vecteur de norme 1.
            this.X *= invNorm;
            this.Y *= invNorm;
            this.Z *= invNorm;

            return true;
        }

        #endregion

        #region Set

        /// <summary>
        /// Inverse le vecteur.
        /// </summary>
        public void Reverse()
        {
            this.X *= -1;
            this.Y *= -1;
            this.Z *= -1;
        }

        /// <summary>
        /// Inverse le vecteur.
        /// </summary>
        /// <param name="inManageUndoRedo">Si l'undo redo est géré ou non</param>
        public void Reverse(bool inManageUndoRedo)
        {
            // The flag is not used; this behaves exactly like Reverse().
            this.Reverse();
        }

        /// <summary>
        /// Inverse le vecteur sans déclencher le Undo/Redo.
        /// </summary>
        public void ReverseRaw()
        {
            this.Reverse();
        }
        /// <summary>
        /// Additionne un vecteur.
        /// </summary>
        /// <param name="inVector">Vecteur.</param>
        public void Add(Vector inVector)
        {
            this.X += inVector.X;
            this.Y += inVector.Y;
            this.Z += inVector.Z;
        }

        /// <summary>
        /// Soustrait un vecteur.
        /// </summary>
        /// <param name="inVector">Vecteur.</param>
        public void Subtract(Vector inVector)
        {
            this.X -= inVector.X;
            this.Y -= inVector.Y;
            this.Z -= inVector.Z;
        }

        /// <summary>
        /// Multiplie par un coefficient.
        /// </summary>
        /// <param name="inValue">Coefficient.</param>
        public void Multiply(double inValue)
        {
            this.X *= inValue;
            this.Y *= inValue;
            this.Z *= inValue;
        }

        /// <summary>
        /// Divise par un coefficient.
        /// </summary>
        /// <param name="inValue">Coefficient.</param>
        public void Divide(double inValue)
        {
            // Test de nullité.
            if (inValue.EqualsWithTol(0.0))
                throw new DivideByZeroException();

            // Calcul de la valeur inverse.
            var invVal = 1 / inValue;

            // Multiplication par le coefficient inverse.
            this.X *= invVal;
            this.Y *= invVal;
            this.Z *= invVal;
        }

        #endregion

        #region ITransformable 

        /// <summary>
        /// Modifie le vecteur en fonction de la matrice spécifiée.
        /// </summary>
        /// <param name="matrix">La matrice à appliquer sur le vecteur.</param>
        public void Transform(Matrix4x4 matrix)
        {
            // Row-vector convention (v · M) using only the 3×3 part, so translation in the matrix
            // is ignored, as expected for a direction.
            var x = (X * matrix.M11) + (Y * matrix.M21) + (Z * matrix.M31);
            var y = (X * matrix.M12) + (Y * matrix.M22) + (Z * matrix.M32);
            var z = (X * matrix.M13) + (Y * matrix.M23) + (Z * matrix.M33);

            // The new components are held in locals first because each one needs the old X, Y and
            // Z.
            X = x;
            Y = y;
            Z = z;
        }
        #endregion

        #region Serializer
        
        [Preserve, SuppressMessage("Microsoft.Design", "CS0168", Justification = "Used implicitly on load."), SuppressMessage("Microsoft.Performance", "CS0169", Justification = "Used implicitly on load."), SuppressMessage("Microsoft.Performance", "CS0414", Justification = "Used implicitly on load.")]
        static IEnumerable<Type> GetKnownType()
        {
            // Called by the data contract serializer through the KnownType attribute, so the
            // application context must be set up before serialising.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();            
        }

        #endregion Serializer     
        #region IKnownObject

        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                // The default instance is the zero vector; Read fills it afterwards.
                return new Vector();
            };
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) =>
            {
                return new Vector(reader);
            };
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] {
                typeof(Vector)
            };
        }

        #endregion IKnownObject

        #region IEquatable

        public bool Equals(Vector other)
        {
            // Compares component by component with the tolerance, so equality is not transitive:
            // a≈b and b≈c do not imply a≈c.
            if (!X.EqualsWithTol(other.X))
                return false;

            if (!Y.EqualsWithTol(other.Y))
                return false;

            if (!Z.EqualsWithTol(other.Z))
                return false;

            return true;
        }

        #endregion
        #region IWritable
        public long Write(IWriter inWriter)
        {
            long size = 0;
            // Field names must match those read in Read and in the reader constructor.
            size += inWriter.WriteDouble("X", X);
            size += inWriter.WriteDouble("Y", Y);
            size += inWriter.WriteDouble("Z", Z);
            return size;
        }

        #endregion

        #region IReadable
        public void Read(IReader inReader)
        {
            X = inReader.ReadDouble("X");
            Y = inReader.ReadDouble("Y");
            Z = inReader.ReadDouble("Z");
        }

        public void AfterRead(IReader inReader)
        {
        }
        #endregion
    }
}
