using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Classe définissant un vecteur unitaire.
    /// </summary>
    [DebuggerDisplay("({X}, {Y}, {Z})")]
    [DataContract]
    [KnownType("GetKnownType")]
    public struct UnitVector : IEquatable<UnitVector>, IKnownObject, IWritable, IReadable
    {
        #region Fields

        /// <summary>
        /// Vecteur unitaire selon X.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        [XmlAttribute("X")]
        public double X;

        /// <summary>
        /// Vecteur unitaire selon Y.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        [XmlAttribute("Y")]
        public double Y;

        /// <summary>
        /// Vecteur unitaire selon Z.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0)]
        [XmlAttribute("Z")]
        public double Z;

        // Charactères de séparation pour l'affichage du vecteur.
        public static readonly char Separator = ';';

        // Vecteur unitaire selon X (pour optimisation).
        public static readonly UnitVector VX = new UnitVector(1.0, 0.0, 0.0, 1.0);

        // Vecteur unitaire selon Y (pour optimisation).
        public static readonly UnitVector VY = new UnitVector(0.0, 1.0, 0.0, 1.0);

        // Vecteur unitaire selon Z (pour optimisation).
        public static readonly UnitVector VZ = new UnitVector(0.0, 0.0, 1.0, 1.0);

        // Vecteur nul.
        public static readonly UnitVector NULL = new UnitVector('n');

        // Guid du type.
        private static readonly Guid TypeIdentifier = new Guid("4163A019-4EA2-4A25-9C8F-8A10412AA39D");

        #endregion

        #region Constructor

        /// <summary>
        /// Constructeur bidon.
        /// </summary>
        /// <param name="inChar"></param>
        private UnitVector(char inChar)
        {
            // This builds the all-zero NULL sentinel, which bypasses normalization. The char
            // parameter only serves to tell this signature apart from the public constructors.
            X = 0.0;
            Y = 0.0;
            Z = 0.0;
        }

        /// <summary>
        /// Constructeur d'un vecteur unitaire à partir de tous les paramètres.
        /// Le vecteur n'est pas forcement unitaire, il est renormalisé dans le constructeur.
        /// </summary>
        /// <param name="inX"></param>
        /// <param name="inY"></param>
        /// <param name="inZ"></param>
        public UnitVector(double inX, double inY, double inZ)
        {
            // A struct constructor must assign every field before an instance method such as
            // CreateUnitVector may be called on this.
            X = 0.0;
            Y = 0.0;
            Z = 0.0;
            CreateUnitVector(inX: inX, inY: inY, inZ: inZ);
        }

        /// <summary>
        /// Constructeur d'un vecteur unitaire à partir de tous les paramètres.
        /// L'utilisateur peut fournir la norme du vecteur (méthode plus rapide, si la norme est connue).
        /// </summary>
        /// <param name="inX"></param>
        /// <param name="inY"></param>
        /// <param name="inZ"></param>
        /// <param name="inNorm"></param>
        public UnitVector(double inX, double inY, double inZ, double inNorm)
        {
            // The given norm is trusted and not checked against the components. A wrong norm
            // yields a vector that is not of length one, and IsValid will report it.
            if (inNorm.EqualsWithTol(1.0))
            {
                X = inX;
                Y = inY;
                Z = inZ;
            }
            else
            {
                // A norm within the default tolerance of zero is refused, so any failure happens
                // here rather than producing infinite components.
                if (inNorm.EqualsWithTol(0.0))
                    throw new DivideByZeroException();

                // The variable holds the inverse of the norm, not a squared norm. One division
                // followed by three multiplications replaces three divisions.
                var lSqrNorm = 1 / inNorm;
                X = inX * lSqrNorm;
                Y = inY * lSqrNorm;
                Z = inZ * lSqrNorm;
            }
        }

        /// <summary>
        /// Constructeur à partir d'un vecteur.
        /// </summary>
        /// <param name="inV"></param>
        public UnitVector(Vector inV)
        {
            var lSqrNorm = inV.SqrNorm;
            var lAbsDif = Math.Abs(lSqrNorm - 1);

            // These are the same thresholds as in CreateUnitVector. Inside 2e-10 the vector is
            // copied as is, inside 1e-5 the series is used, and beyond that a true square root is
            // taken.
            if (lAbsDif < 2.0000000000000003E-10)
            {
                X = inV.X;
                Y = inV.Y;
                Z = inV.Z;
            }
            else
            {
                double lDif;
                double lMult;
                
                if (lAbsDif < 1E-05)
                {
                    lDif = lSqrNorm - 1;
                    // This is the same series as in CreateUnitVector, used for a squared norm that
                    // is close to 1. It must stay consistent with TryCreate and CreateUnitVector,
                    // so that every path yields the same components for the same input.
                    lMult = 1.0 + lDif * (-0.5 + 0.375 * lDif);
                    X = inV.X * lMult;
                    Y = inV.Y * lMult;
                    Z = inV.Z * lMult;
                }
                else
                {
                    // Only an exact zero is rejected here. Unlike CreateUnitVector, a tiny
                    // non-zero vector is divided through, which can give huge or non-finite
                    // components.
                    if (lSqrNorm == 0)
                        throw new DivideByZeroException();

                    var lMult2 = 1.0 / Math.Sqrt(lSqrNorm);
                    X = inV.X * lMult2;
                    Y = inV.Y * lMult2;
                    Z = inV.Z * lMult2;
                }
            }
        }

        /// <summary>
        /// Constructeur d'un vecteur unitaire à partir d'un vecteur single.
        /// Le vecteur n'est pas forcement unitaire, il est renormalisé dans le constructeur.
        /// </summary>
        /// <param name="inVector"></param>
        public UnitVector(VectorF inVector)
        {
            // The fields are cleared first so that CreateUnitVector can be called on this. The
            // float components are widened to double before normalizing.
            X = 0.0;
            Y = 0.0;
            Z = 0.0;
            CreateUnitVector(inVector.X, inVector.Y, inVector.Z);
        }

        /// <summary>
        /// Constructeur à partir d'un vecteur.
        /// L'utilisateur peut fournir la norme du vecteur (méthode plus rapide si la norme est connue).
        /// </summary>
        /// <param name="inV"></param>
        /// <param name="inNorm"></param>
        public UnitVector(Vector inV, double inNorm)
        {
            // The given norm is trusted without being checked. A norm within tolerance of 1 copies
            // the vector as is, even if its real length differs.
            if (inNorm.EqualsWithTol(1.0))
            {
                X = inV.X;
                Y = inV.Y;
                Z = inV.Z;
            }
            else
            {
                if (inNorm.EqualsWithTol(0.0))
                    throw new DivideByZeroException();

                var lSqrNorm = 1 / inNorm;
                X = inV.X * lSqrNorm;
                Y = inV.Y * lSqrNorm;
                Z = inV.Z * lSqrNorm;
            }
        }

        /// <summary>
        /// Constructeur à partir de deux points.
        /// </summary>
        /// <param name="inPs"></param>
        /// <param name="inPe"></param>
        public UnitVector(Point inPs, Point inPe) : this((inPe.X - inPs.X), (inPe.Y - inPs.Y), (inPe.Z - inPs.Z))
        {
        }

        /// <summary>
        /// Constructeur à partir de deux points.
        /// L'utilisateur peut fournir la norme du vecteur (méthode plus rapide si la norme est connue).
        /// </summary>
        /// <param name="inPs"></param>
        /// <param name="inPe"></param>
        /// <param name="inNorm">Norme du vecteur.</param>
        public UnitVector(Point inPs, Point inPe, double inNorm)
            : this(inPs | inPe, inNorm)
        {
        }

        /// <summary>
        /// Constructeur à partir d'un reader.
        /// </summary>
        /// <param name="inReader"></param>
        private UnitVector(IReader inReader)
        {
            // The fields are read in the same order and under the same names that Write uses.
            // Changing either side breaks round-tripping.
            this.X = inReader.ReadDouble(nameof(X));
            this.Y = inReader.ReadDouble(nameof(Y));
            this.Z = inReader.ReadDouble(nameof(Z));
        }
        
        #endregion

        #region Implicit operator

        /// <summary>
        /// Convertion d'un vecteur unitaire en tableau de double.
        /// </summary>
        /// <param name="inVector"></param>
        /// <returns></returns>
        public static implicit operator double[](UnitVector inVector)
        {
            return new[] { inVector.X, inVector.Y, inVector.Z };
        }

        public override string ToString()
        {
            // The "UnitVector" prefix is emitted here but Parse does not strip it, so this output
            // cannot be parsed back. The current culture may also use a comma as the decimal mark.
            return string.Concat("UnitVector", UnitVector.ToString(this, "0.000", CultureInfo.CurrentCulture));
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return UnitVector.ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// The output has the form "(x; y; z)". It uses the ';' separator so that cultures with a
        /// comma as the decimal mark stay unambiguous.
        /// </summary>
        private static string ToString(UnitVector inVector, string inFormat, IFormatProvider inFormatProvider)
        {
            var lStringBuilder = new StringBuilder();
            lStringBuilder.Append("(");
            lStringBuilder.Append(inVector.X.ToString(inFormat, inFormatProvider));
            lStringBuilder.Append(UnitVector.Separator);
            lStringBuilder.Append(" ");
            lStringBuilder.Append(inVector.Y.ToString(inFormat, inFormatProvider));
            lStringBuilder.Append(UnitVector.Separator);
            lStringBuilder.Append(" ");
            lStringBuilder.Append(inVector.Z.ToString(inFormat, inFormatProvider));
            lStringBuilder.Append(")");
            return lStringBuilder.ToString();
        }

        public void ToString(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append("(");
            inStringBuilder.Append(X.ToString("0.000", CultureInfo.CurrentCulture));
            inStringBuilder.Append(UnitVector.Separator);
            inStringBuilder.Append(" ");
            inStringBuilder.Append(Y.ToString("0.000", CultureInfo.CurrentCulture));
            inStringBuilder.Append(UnitVector.Separator);
            inStringBuilder.Append(" ");
            inStringBuilder.Append(Z.ToString("0.000", CultureInfo.CurrentCulture));
            inStringBuilder.Append(")");
        }

        public override bool Equals(object obj)
        {
            if (obj is UnitVector lVector)
                return Equals(lVector);

            return false;
        }

        public override int GetHashCode()
        {
            // Equals compares with a tolerance, so no hash built from the components can match it.
            // A constant hash keeps vectors that are equal within tolerance consistent.
            return 0;
        }

        /// <summary>
        /// Convertion d'un vecteur unitaire en vecteur double.
        /// </summary>
        /// <param name="inV"></param>
        /// <returns></returns>
        public static implicit operator Vector(UnitVector inV)
        {
            return new Vector(inV.X, inV.Y, inV.Z);
        }

        /// <summary>
        /// Opérateur unaire -.
        /// </summary>
        /// <param name="inVector"></param>
        /// <returns></returns>
        public static UnitVector operator -(UnitVector inVector)
        {
            // Negating a unit vector keeps its length, so passing a norm of 1 skips
            // renormalization.
            return new UnitVector(-inVector.X, -inVector.Y, -inVector.Z, 1);
        }

        /// <summary>
        /// Opérateur -.
        /// </summary>
        /// <param name="inVector1"></param>
        /// <param name="inVector2"></param>
        /// <returns></returns>
        public static Vector operator -(UnitVector inVector1, UnitVector inVector2)
        {
            return new Vector(inVector1.X - inVector2.X, inVector1.Y - inVector2.Y, inVector1.Z - inVector2.Z);
        }

        /// <summary>
        /// Opérateur +.
        /// </summary>
        /// <param name="inVector1"></param>
        /// <param name="inVector2"></param>
        /// <returns></returns>
        public static Vector operator +(UnitVector inVector1, UnitVector inVector2)
        {
            return new Vector(inVector1.X + inVector2.X, inVector1.Y + inVector2.Y, inVector1.Z + inVector2.Z);
        }

        /// <summary>
        /// Opérateur * pour effectuer un produit de vecteur unitaire par scalaire.
        /// </summary>
        /// <param name="inValue"></param>
        /// <param name="inVector"></param>
        /// <returns></returns>
        public static Vector operator *(double inValue, UnitVector inVector)
        {
            return new Vector(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z);
        }

        /// <summary>
        /// Opérateur * pour effectuer un produit de vecteur unitaire par scalaire.
        /// </summary>
        /// <param name="inVector"></param>
        /// <param name="inValue"></param>
        /// <returns></returns>
        public static Vector operator *(UnitVector inVector, double inValue)
        {
            return new Vector(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z);
        }

        /// <summary>
        /// Opérateur * pour effectuer le produit scalaire.
        /// </summary>
        /// <param name="inV1"></param>
        /// <param name="inV2"></param>
        /// <returns></returns>
        public static double operator *(UnitVector inV1, UnitVector inV2)
        {
            return inV1.X * inV2.X + inV1.Y * inV2.Y + inV1.Z * inV2.Z;
        }

        public static double operator *(Vector inV1, UnitVector inV2)
        {
            return inV1.X * inV2.X + inV1.Y * inV2.Y + inV1.Z * inV2.Z;
        }

        public static double operator *(UnitVector inVector1, Vector inVector2)
        {
            return inVector1.X * inVector2.X + inVector1.Y * inVector2.Y + inVector1.Z * inVector2.Z;
        }

        /// <summary>
        /// Opérateur de / pour effectuer une division de vecteur unitaire par scalaire.
        /// </summary>
        /// <param name="inVector"></param>
        /// <param name="inValue"></param>
        /// <returns></returns>
        public static Vector operator /(UnitVector inVector, double inValue)
        {
            if (inValue.EqualsWithTol(0.0))
                throw new DivideByZeroException();

            double lNorm = 1.0 / inValue;
            return new Vector(inVector.X * lNorm, inVector.Y * lNorm, inVector.Z * lNorm);
        }

        /// <summary>
        /// Opérateur du produit vectoriel.
        /// </summary>
        /// <param name="inVector1"></param>
        /// <param name="inVector2"></param>
        public static Vector operator ^(UnitVector inVector1, UnitVector inVector2)
        {
            return new Vector(inVector1.Y * inVector2.Z - inVector1.Z * inVector2.Y, inVector1.Z * inVector2.X - inVector1.X * inVector2.Z, inVector1.X * inVector2.Y - inVector1.Y * inVector2.X);
        }

        public static Vector operator ^(Vector inV1, UnitVector inV2)
        {
            return new Vector(inV1.Y * inV2.Z - inV1.Z * inV2.Y, inV1.Z * inV2.X - inV1.X * inV2.Z, inV1.X * inV2.Y - inV1.Y * inV2.X);
        }

        public static Vector operator ^(UnitVector inV1, Vector inV2)
        {
            return new Vector(inV1.Y * inV2.Z - inV1.Z * inV2.Y, inV1.Z * inV2.X - inV1.X * inV2.Z, inV1.X * inV2.Y - inV1.Y * inV2.X);
        }

        /// <summary>
        /// Opérateur de comparaison de vecteurs unitaires (avec tolérance).
        /// </summary>
        /// <param name="inV1"></param>
        /// <param name="inV2"></param>
        public static bool operator ==(UnitVector inV1, UnitVector inV2)
        {
            // Each component is compared with a tolerance, so this equality is not transitive.
            return inV1.X.EqualsWithTol(inV2.X) && inV1.Y.EqualsWithTol(inV2.Y) && inV1.Z.EqualsWithTol(inV2.Z);
        }

        /// <summary>
        /// Opérateur de différence de vecteurs unitaires (avec tolérance).
        /// </summary>
        /// <param name="inV1"></param>
        /// <param name="inV2"></param>
        public static bool operator !=(UnitVector inV1, UnitVector inV2)
        {
            return !inV1.X.EqualsWithTol(inV2.X) || !inV1.Y.EqualsWithTol(inV2.Y) || !inV1.Z.EqualsWithTol(inV2.Z);
        }

        /// <summary>
        /// Indexeur du vecteur unitaire.
        /// </summary>
        /// <param name="i"></param>
        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0:
                        return X;
                    case 1:
                        return Y;
                    case 2:
                        return Z;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0:
                        X = value;
                        break;
                    case 1:
                        Y = value;
                        break;
                    case 2:
                        Z = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }
        #endregion

        #region Public methods 
        /// <summary>
        /// Méthode pour créer un vecteur unitaire à partir d'un vecteur.
        /// </summary>
        /// <param name="inVector"></param>
        /// <param name="outUnitVector"></param>
        public static bool TryCreate(Vector inVector, out UnitVector outUnitVector)
        {
            // The out value must be assigned on every path, including the failure return.
            outUnitVector = new UnitVector();
            var lSqrNorm = inVector.SqrNorm;
            var lAbsDif = Math.Abs(lSqrNorm - 1);

            if (lAbsDif < 2.0000000000000003E-10)
            {
                outUnitVector.X = inVector.X;
                outUnitVector.Y = inVector.Y;
                outUnitVector.Z = inVector.Z;
            }

            else if (lAbsDif < 1E-05)
            {
                var lDif = lSqrNorm - 1;
                var lMult = 1.0 + lDif * (-0.5 + 0.375 * lDif);
                outUnitVector.X = inVector.X * lMult;
                outUnitVector.Y = inVector.Y * lMult;
                outUnitVector.Z = inVector.Z * lMult;
            }

            else
            {
                // A zero vector reports failure instead of throwing. The out value is then left as
                // the all-zero default, which is not a unit vector.
                if (lSqrNorm == 0)
                    return false; 

                var lMult2 = 1.0 / Math.Sqrt(lSqrNorm);
                outUnitVector.X = inVector.X * lMult2;
                outUnitVector.Y = inVector.Y * lMult2;
                outUnitVector.Z = inVector.Z * lMult2;
            }
            return true;
        }

        public static UnitVector Parse(string inString)
        {
            // If the text does not split into exactly three parts, a format error is raised.
            double lX = double.NegativeInfinity, lY = double.NegativeInfinity, lZ = double.NegativeInfinity;
            var lString = inString;
            lString = lString.Replace("(", "");
            lString = lString.Replace(")", "");
            // Every space is removed so that text written as "(x; y; z)" splits into three clean
            // numbers.
            lString = lString.Replace(" ", "");
            var lParsed = lString.Split(Separator);
            if (lParsed != null && lParsed.Length == 3)
            {
                // The invariant culture expects '.' as the decimal mark, which can differ from the
                // current culture used by ToString.
                lX = double.Parse(lParsed[0], CultureInfo.InvariantCulture);
                lY = double.Parse(lParsed[1], CultureInfo.InvariantCulture);
                lZ = double.Parse(lParsed[2], CultureInfo.InvariantCulture);
            }
            else
                throw new FormatException();
            return new UnitVector(lX, lY, lZ);
        }

        /// <summary>
        /// Méthode indiquant si le vecteur unitaire est nul (null).
        /// </summary>
        /// <returns></returns>
        public bool IsNull
        {
            get 
            {
                // This tests for the NULL sentinel and for default instances. A valid unit vector
                // can never pass this test.
                return X.EqualsWithTolFast(0.0) && Y.EqualsWithTolFast(0.0) && Z.EqualsWithTolFast(0.0);
            }
        }

        /// <summary>
        /// Méthode indiquant si le vecteur unitaire est correct (norme 1).
        /// </summary>
        /// <returns></returns>
        public bool IsValid
        {
            get
            {
                // This checks that the squared length is within 2e-9 of 1. For example,
                // 1.000000001 passes and 1.00001 fails.
                return Math.Abs(X * X + Y * Y + Z * Z - 1.0) < 2e-09;
            }
        }

        /// <summary>
        /// Méthode pour rendre le vecteur unitaire à partir d'un vecteur.
        /// </summary>
        /// <param name="inVector"></param>
        public bool TryMakeUnit(Vector inVector)
        {
            // Despite its name, this variable holds the norm itself and not the squared norm. It
            // is passed on as the known norm.
            double lSqrNorm = inVector.Norm;
            // A norm below 1e-9 leaves this instance unchanged and returns false instead of
            // throwing.
            if (Math.Abs(lSqrNorm) < 1e-09)
                return false;

            this = new UnitVector(inVector, lSqrNorm);
            return true;
        }

        /// <summary>
        /// Méthode pour rendre le vecteur unitaire à partir d'un vecteur.
        /// </summary>
        /// <param name="inVector"></param>
        /// <param name="outNorm"></param>
        public bool TryMakeUnit(Vector inVector, out double outNorm)
        {
            // The norm is returned to the caller even when the method fails, so the caller can
            // inspect the length that was rejected.
            outNorm = inVector.Norm;
            if (Math.Abs(outNorm) < 1e-09)
                return false;

            this = new UnitVector(inVector, outNorm);
            return true;
        }

        /// <summary>
        /// Méthode pour setter les attributs d'un vecteur unitaire.
        /// </summary>
        /// <param name="inX"></param>
        /// <param name="inY"></param>
        /// <param name="inZ"></param>
        public void Set(double inX, double inY, double inZ)
        {
            var lSqrNorm = inX * inX + inY * inY + inZ * inZ;
            // In this overload the tolerance of 2e-9 applies to the squared norm, matching
            // IsValid.
            if (lSqrNorm.EqualsWithTol(1.0, 2e-09))
            {
                X = inX;
                Y = inY;
                Z = inZ;
            }
            else
            {
                if (lSqrNorm.EqualsWithTol(0.0))
                    throw new DivideByZeroException();

                var lNorm = 1.0 / Math.Sqrt(lSqrNorm);
                X = inX * lNorm;
                Y = inY * lNorm;
                Z = inZ * lNorm;
            }
        }

        /// <summary>
        /// Méthode pour setter les attributs d'un vecteur unitaire.
        /// </summary>
        /// <param name="inX"></param>
        /// <param name="inY"></param>
        /// <param name="inZ"></param>
        public void Set(double inX, double inY, double inZ, double inNorm)
        {
            // Here the given norm is compared directly against a fixed tolerance of 1e-9 instead
            // of EqualsWithTol.
            if (Math.Abs(inNorm - 1.0) < 1e-09)
            {
                X = inX;
                Y = inY;
                Z = inZ;
            }
            else
            {
                if (Math.Abs(inNorm) < 1e-09)
                    throw new DivideByZeroException();

                var lNorm = 1.0 / inNorm;
                X = inX * lNorm;
                Y = inY * lNorm;
                Z = inZ * lNorm;
            }
        }

        /// <summary>
        /// Méthode pour générer un vecteur unitaire de façon aléatoire.
        /// Utiliser pour des tests.
        /// </summary>
        /// <param name="inRandom"></param>
        public void SetRandom(Random inRandom)
        {
            // This uses rejection sampling. Points are drawn in the square [-1,1]² until one falls
            // inside the unit disk.
            X = -1 + 2 * inRandom.NextDouble();
            Y = -1 + 2 * inRandom.NextDouble();
            double lSqrNorm;
            while ((lSqrNorm = X * X + Y * Y) > 1.0)
            {
                X = -1 + 2 * inRandom.NextDouble();
                Y = -1 + 2 * inRandom.NextDouble();
            }

            // This is Marsaglia's mapping from a disk point to the sphere. With s = x² + y², the
            // result is z = 2s - 1 and x, y scaled by 2√(1-s), which gives a uniform direction.
            // For example, s = 0.25 gives z = -0.5 and a scale of √3, about 1.732.
            Z = -1 + 2 * lSqrNorm;
            var lMult = 2 * Math.Sqrt(1 - lSqrNorm);
            X *= lMult;
            Y *= lMult;
        }

        /// <summary>
        /// Méthode pour obtenir l'angle entre deux vecteurs.
        /// </summary>
        /// <param name="inVector"></param>
        /// <returns></returns>
        public double GetAngle(UnitVector inVector)
        {
            double lCos = this * inVector;

            // Near 0 or 180 degrees, acos loses precision because its slope is infinite there. The
            // angle is recovered from asin of the cross-product norm instead. The threshold 0.999
            // corresponds to about 2.56 degrees.
            if (lCos > 0.999)
            {
                lCos = (this ^ inVector).Norm;
                return Math.Asin(lCos);
            }
            if (lCos < -0.999)
            {
                lCos = (this ^ inVector).Norm;
                // For nearly opposite vectors, asin returns the small supplement, which is then
                // subtracted from π.
                return Math.PI - Math.Asin(lCos);
            }

            return Math.Acos(lCos);
        }

        /// <summary>
        /// Méthode pour obteneur l'angle d'un vecteur avec un autre vecteur, de sens orienté par rapport à un troisième vecteur.
        /// </summary>
        /// <param name="inVector"></param>
        /// <param name="inVn"></param>
        /// <returns></returns>
        public double GetAngle(UnitVector inVector, Vector inVn)
        {
            var lAngle = GetAngle(inVector);

            // The sign comes from which side of the reference normal the cross product lies. The
            // result lies in [-π, π].
            if ((this ^ inVector) * inVn < 0.0)
                lAngle = -lAngle;
            return lAngle;
        }

        /// <summary>
        /// Méthode pour obtenir l'angle d'un vecteur avec un autre vecteur, de sens orienté par rapport à un troisième vecteur.
        /// Le plan de référence pour la mesure de l'angle est défini par le vecteur normal.
        /// </summary>
        /// <param name="inV"></param>
        /// <param name="inNormal"></param>
        /// <returns></returns>
        public double GetPlaneAngle(UnitVector inV, UnitVector inNormal)
        {
            // This builds an in-plane frame: lV1 is perpendicular to both the normal and this
            // vector, and lV2 completes it. MakeUnit fails or misbehaves when this vector is
            // parallel to inNormal.
            var lV1 = inNormal ^ this;
            lV1.MakeUnit();
            var lV2 = lV1 ^ inNormal;
            // Note the argument order of Atan2(inV·lV1, inV·lV2). The angle is measured from the
            // lV2 axis towards lV1.
            return Math.Atan2(inV * lV1, inV * lV2);
        }

        /// <summary>
        /// Méthode pour tester si le vecteur est parallèle à un autre (angle < 0.001°).
        /// </summary>
        /// <param name="inV"></param>
        /// <returns></returns>
        public bool IsParallelTo(UnitVector inV)
        {
            // The bound 3.046e-10 is the square of 1e-3 degrees in radians, since (1.745e-5)² ≈
            // 3.046e-10. The sine of the angle is compared without a square root. This overload
            // accepts both same-direction and opposite-direction vectors.
            return (this ^ inV).SqrNorm <= Maths.Tolerances.AngleRadian2;
        }

        /// <summary>
        /// Méthode pour tester si le vecteur est antiparallèle à un autre (angle < 0.001°).
        /// </summary>
        /// <param name="inV"></param>
        /// <returns></returns>
        public bool IsAntiParallelTo(UnitVector inV)
        {
            // A positive dot product means the angle is under 90 degrees, so the vectors cannot be
            // antiparallel. A dot product of exactly zero passes on to the cross-product test.
            if (this * inV > 0)
                return false;

            return (this ^ inV).SqrNorm <= Maths.Tolerances.AngleRadian2;
        }

        /// <summary>
        /// Méthode pour tester si le vecteur est parallèle à un autre (angle < 0.001°),
        /// l'utilisateur choisissant si les vecteurs doivent etre antiparallèles.
        /// </summary>
        /// <param name="inV"></param>
        /// <param name="inSense"></param>
        /// <returns></returns>
        public bool IsParallelTo(UnitVector inV, bool inSense)
        {
            if (inSense)
            {
                // When inSense is true, only vectors in the same direction count as parallel. When
                // it is false, opposite vectors also count.
                if (this * inV < 0)
                    return false;
            }

            return (this ^ inV).SqrNorm <= Maths.Tolerances.AngleRadian2;
        }

        /// <summary>
        /// Méthode pour tester si le vecteur est parallèle à un autre avec un angle de tolérance fourni par l'utilisateur.
        /// </summary>
        /// <param name="inV"></param>
        /// <param name="inAngTol"></param>
        /// <returns></returns>
        public bool IsParallelTo(UnitVector inV, double inAngTol)
        {
            // The tolerance is taken as the sine of the angle, which is close to the angle in
            // radians when the angle is small. Squaring it avoids a square root.
            return (this ^ inV).SqrNorm <= inAngTol * inAngTol;
        }

        /// <summary>
        /// Méthode pour tester si le vecteur est antiparallèle à un autre avec un angle de tolérance fourni par l'utilisateur.
        /// </summary>
        /// <param name="inV"></param>
        /// <param name="inAngTol"></param>
        /// <returns></returns>
        public bool IsAntiParallelTo(UnitVector inV, double inAngTol)
        {
            if (this * inV > 0)
                return false;

            return (this ^ inV).SqrNorm <= inAngTol * inAngTol;
        }

        /// <summary>
        /// Méthode pour tester si le vecteur est parallèle à un autre avec un angle de tolérance fourni par l'utilisateur,
        /// l'utilisateur choisissant si les vecteurs doivent etre antiparallèles.
        /// </summary>
        /// <param name="inV"></param>
        /// <param name="inSense"></param>
        /// <param name="inAngTol"></param>
        /// <returns></returns>
        public bool IsParallelTo(UnitVector inV, bool inSense, double inAngTol)
        {
            if (inSense)
            {
                if (this * inV < 0)
                    return false;
            }

            return (this ^ inV).SqrNorm <= inAngTol * inAngTol;
        }

        /// <summary>
        /// Méthode pour vérifier si le vecteur est ortho à un autre (angle < 0.001°).
        /// </summary>
        /// <param name="inV"></param>
        /// <returns></returns>
        public bool IsOrthoTo(UnitVector inV)
        {
            double lV = this * inV;
            // For perpendicular vectors the dot product is the cosine of the angle, which equals
            // the sine of the deviation from 90 degrees. The bound is the same 1e-3 degree value
            // used for the parallel tests.
            return lV * lV <= Maths.Tolerances.AngleRadian2;
        }

        /// <summary>
        /// Méthode pour vérifier si le vecteur est ortho à un autre avec un angle de tolérance fourni par l'utilisateur.
        /// </summary>
        /// <param name="inV"></param>
        /// <param name="inAngTol"></param>
        /// <returns></returns>
        public bool IsOrthoTo(UnitVector inV, double inAngTol)
        {
            double lVal = this * inV;
            return lVal * lVal <= inAngTol * inAngTol;
        }

        /// <summary>
        /// Méthode pour obtenir un autre vecteur unitaire ortho à celui ci.
        /// </summary>
        /// <returns></returns>
        public UnitVector GetOrtho()
        {
            // The crossing axis is switched when this vector is close to Z. This keeps the cross
            // product well away from zero length, with a norm of at least about 0.14 before the
            // cast renormalizes it.
            if (Math.Abs(Z) < 0.99)
            {
                return (UnitVector)(VZ ^ this);
            }
            return (UnitVector)(VY ^ this);
        }

        /// <summary>
        /// Méthode pour inverser le sens du vecteur.
        /// </summary>
        public void Reverse()
        {
            X = -X;
            Y = -Y;
            Z = -Z;
        }

        /// <summary>
        /// Méthode pour swapper deux vecteurs.
        /// </summary>
        /// <param name="inV0"></param>
        /// <param name="inV1"></param>
        public static void Swap(ref UnitVector inV0, ref UnitVector inV1)
        {
            var lV = inV0;
            inV0 = inV1;
            inV1 = lV;
        }

        /// <summary>
        /// Méthode pour obtenir un repère propre (3 vecteurs ortho) à partir d'un vecteur unitaire.
        /// </summary>
        /// <param name="outVx"></param>
        /// <param name="outVy"></param>
        public void GetOrthos(out UnitVector outVx, out UnitVector outVy)
        {
            outVx = GetOrtho();
            // This vector and outVx are unit length and perpendicular, so their cross product
            // already has norm 1 and needs no renormalization. The result is a right-handed frame.
            outVy = new UnitVector(this ^ outVx, 1.0);
        }

        /// <summary>
        /// Méthode pour transformer un vecteur unitaire avec une transformée.
        /// </summary>
        /// <param name="matrix"></param>
        public void Transform(Matrix4x4 matrix)
        {
            // Only the upper 3×3 part is applied, in row-vector convention, so translation is
            // ignored. The result is renormalized so that scaling in the matrix does not change
            // the length.
            var lX = X * matrix.M11 + Y * matrix.M21 + Z * matrix.M31;
            var lY = X * matrix.M12 + Y * matrix.M22 + Z * matrix.M32;
            var lZ = X * matrix.M13 + Y * matrix.M23 + Z * matrix.M33;
            CreateUnitVector(lX, lY, lZ);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// DataContract.
        /// </summary>
        /// <returns></returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // This is called through the KnownType attribute by name during DataContract
            // serialization. It depends on ApplicationContext.Current being set.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        private void CreateUnitVector(double inX, double inY, double inZ)
        {
            var lSqrNorm = inX * inX + inY * inY + inZ * inZ;
            var lAbsDif = Math.Abs(lSqrNorm - 1);

            // When the squared norm is already within about 2e-10 of 1, the components are kept as
            // given. Rescaling would only add rounding noise. For example (0.6, 0.8, 0) gives a
            // squared norm of 1 and is stored unchanged.
            if (lAbsDif < 2.0000000000000003E-10)    // 2.0E-10
            {
                X = inX;
                Y = inY;
                Z = inZ;
            }
            else
            {
                double lDif;
                double lMult;

                if (lAbsDif < 1E-05)     
                {
                    lDif = lSqrNorm - 1;
                    // This is the second-order series of 1/sqrt(s) around s = 1, that is 1 - d/2 +
                    // 3d²/8 with d = s - 1. It avoids a square root while |d| < 1e-5, and the
                    // dropped term is of order d³, so about 1e-15. For example, s = 1.000004 gives
                    // d = 4e-6 and a multiplier of about 0.999998000006.
                    lMult = 1.0 + lDif * (-0.5 + 0.375 * lDif);
                    X = inX * lMult;
                    Y = inY * lMult;
                    Z = inZ * lMult;
                }
                else
                {
                    // Only squared norms below 1e-18 are rejected, so a vector with a length of
                    // about 1e-9 still gets normalized. Tiny but non-zero input can therefore
                    // produce a unit vector with poor precision.
                    if (Math.Abs(lSqrNorm) < Maths.Tolerances.Length2)     // 1.0E-18
                        throw new DivideByZeroException();

                    var lMult2 = 1.0 / Math.Sqrt(lSqrNorm);
                    X = inX * lMult2;
                    Y = inY * lMult2;
                    Z = inZ * lMult2;
                }
            }
        }
        #endregion

        #region IKnownObject
        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The default instance is the all-zero vector, which is not a valid unit vector until
            // Read fills it.
            return () => new UnitVector();
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new UnitVector(reader);
        }

        public Type[] GetKnownTypes()
        {
            return new[] { typeof(UnitVector) };
        }
        #endregion

        #region IEquatable
        /// <summary>
        /// Methode de la comparaison entre deux vecteurs unitaires, avec tolérance.
        /// </summary>
        /// <param name="other">Vecteur unitaire a comparer</param>
        /// <returns>True si le vecteur est equivalent</returns>
        public bool Equals(UnitVector other)
        {
            if (!X.EqualsWithTol(other.X))
                return false;

            if (!Y.EqualsWithTol(other.Y))
                return false;

            if (!Z.EqualsWithTol(other.Z))
                return false;

            return true;
        }
        #endregion

        #region Serialization
        public long Write(IWriter inWriter)
        {
            var lBits = 0L;
            // The written order X, Y, Z must match Read and the reader constructor.
            lBits += inWriter.WriteDouble(nameof(X), X);
            lBits += inWriter.WriteDouble(nameof(Y), Y);
            lBits += inWriter.WriteDouble(nameof(Z), Z);
            return lBits;
        }

        public void Read(IReader inReader)
        {
            // Read assigns the stored components as they are, without normalizing them.
            X = inReader.ReadDouble(nameof(X));
            Y = inReader.ReadDouble(nameof(Y));
            Z = inReader.ReadDouble(nameof(Z));
        }

        public void AfterRead(IReader inReader)
        {
        }
        #endregion
    }
}
