using GalriVo.Base.Attributes;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using static System.Math;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Algos;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// Représente une ellipse.
    /// </summary>
    [DebuggerDisplay("EllipseCurve RadiusX={RadiusX} RadiusY={RadiusY} Po={Frame.Po}")]
    [DataContract, KnownType(nameof(GetKnownType))]
    public class EllipseCurve : TrigonometricCurve, IEquatable<EllipseCurve>
    {
        /// <summary>
        /// Indique le type TypeIdentifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("E71D28D2-16B1-4693-AC56-5F98BC7588A0");

        private const PropertyModifications FramePM = PropertyModifications.Geometry;
        private const PropertyModifications RadiusXPM = PropertyModifications.Geometry;
        private const PropertyModifications RadiusYPM = PropertyModifications.Geometry;

        private FrameRef frame;
        private double radiusX;
        private double radiusY;

        #region Propriétés

        /// <summary>
        /// Repère qui sert de référence pour la création de l'ellipse.
        /// </summary>
        /// <remarks>C'est un repère dont le plan (RT-Plane = XOY) est identique à celui de l'ellipse
        /// et dont le sens trigonométrique est celui de "rotation". L'origine est le centre de l'ellipse.
        /// L'axe X local est dirigé selon le grand axe l'ellipse.</remarks>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public FrameRef Frame
        {
            get { return frame; }
            set { SetFrame(value, true); }
        }

        /// <summary>
        /// Méthode permettant de fixer le repère
        /// </summary>
        public void SetFrame(FrameRef inValue, bool inManageUndoRedo)
        {
            SetAddress(frame, inValue, v =>
            {
                frame = v;
                OnPropertyChanged(nameof(Frame), FramePM);
            }, nameof(Frame), inManageUndoRedo);
        }

        public void SetFrameRaw(FrameRef inValue)
        {
            frame = inValue;
        }

        /// <summary>
        /// Identifiant de la frame.
        /// </summary>
        [DataMember]
        public int FrameId
        {
            // -1 stands for no frame in serialized data.
            get { return frame == null ? -1 : frame.RefId; }
            set { ResolveAddress(value, frame, r => frame = (FrameRef)r, nameof(Frame)); }
        }

        /// <summary>
        /// Obtient la longueur du demi grand axe.
        /// </summary>
        [LengthParameterType(Name = nameof(Resources.EllipseCurve_RadiusX), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double RadiusX
        {
            get { return radiusX; }
            set { SetRadiusX(value, true); }
        }

        /// <summary>
        /// Méthode permettant de fixer le rayon X
        /// </summary>
        public void SetRadiusX(double inValue, bool inManageUndoRedo)
        {
            SetLength(radiusX, inValue, v =>
            {
                radiusX = v;
                OnPropertyChanged(nameof(RadiusX), RadiusXPM);
            }, nameof(RadiusX), inManageUndoRedo: inManageUndoRedo);
        }

        public void SetRadiusXRaw(double inValue)
        {
            radiusX = inValue;
        }

        /// <summary>
        /// Obtient la longueur du demi petit axe.
        /// </summary>
        [LengthParameterType(Name = nameof(Resources.EllipseCurve_RadiusY), ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "RadY")]
        public double RadiusY
        {
            get { return radiusY; }
            set { SetRadiusY(value, true); }
        }

        /// <summary>
        /// Méthode permettant de fixer le rayon Y
        /// </summary>
        public void SetRadiusY(double inValue, bool inManageUndoRedo)
        {
            SetLength(radiusY, inValue, v =>
            {
                radiusY = v;
                OnPropertyChanged(nameof(RadiusY), RadiusYPM);
            }, nameof(RadiusY), inManageUndoRedo: inManageUndoRedo);
        }

        public void SetRadiusYRaw(double inValue)
        {
            radiusY = inValue;
        }
        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par defaut
        /// </summary>
        public EllipseCurve() : base(Range1D.Trigonometric)
        {
            // Default ellipse: absolute frame, semi-axes 15 and 5.
            frame = new BasicFrameRef(Base.Geometry.Frame.OXYZ);
            radiusX = 15;
            radiusY = 5;
        }

        /// <summary>
        /// Constructeur normal
        /// </summary>
        public EllipseCurve(FrameRef inFrame, double inRadiusX, double inRadiusY) : base(Range1D.Trigonometric)
        {
            frame = inFrame;
            radiusX = inRadiusX;
            radiusY = inRadiusY;
        }

        /// <summary>
        /// Constructeur normal
        /// </summary>
        public EllipseCurve(Range1D inRange, FrameRef inFrame, double inRadiusX, double inRadiusY) : base(inRange)
        {
            frame = inFrame;
            radiusX = inRadiusX;
            radiusY = inRadiusY;
        }

        /// <summary>
        /// Constructeur normal
        /// </summary>
        protected EllipseCurve(IReader inReader) : base(inReader)
        {
            inReader.ReadAddress<FrameRef>(nameof(Frame), this, r => frame = r);
            radiusX = inReader.ReadDouble(nameof(RadiusX));
            radiusY = inReader.ReadDouble(nameof(RadiusY));
        }

        /// <summary>
        /// Constructeur normal
        /// </summary>
        protected EllipseCurve(EllipseCurve inEllipseCurve, Range1D inRange, FrameRef inFrame) : base(inEllipseCurve, inRange)
        {
            frame = inFrame;
            radiusX = inEllipseCurve.radiusX;
            radiusY = inEllipseCurve.radiusY;
        }


        /// <summary>
        /// Constructeur normal
        /// </summary>
        public EllipseCurve(EllipseCurve inEllipseCurve) : this(inEllipseCurve, null)
        { }

        /// <summary>
        /// Constructeur 
        /// Admet un info de contexte.
        /// </summary>
        public EllipseCurve(EllipseCurve inEllipseCurve, CopyingInfos inInfos) : base(inEllipseCurve, inInfos)
        {
            // With copy infos the frame is copied through them; without, the copy shares the same
            // frame reference.
            frame = inInfos != null && inEllipseCurve.frame != null ? inInfos.Copy(inEllipseCurve.frame) : inEllipseCurve.frame;
            radiusX = inEllipseCurve.radiusX;
            radiusY = inEllipseCurve.radiusY;
        }

        /// <summary>
        /// Constructeur pour l'utilisation de CopyAbsolute
        /// </summary>
        EllipseCurve(EllipseCurve inEllipseCurve, Base.Geometry.Frame inFrame) : base(inEllipseCurve, null)
        {
            // The local frame is expressed in absolute coordinates and wrapped in a new basic
            // reference, so the copy no longer shares the source frame.
            var absoluteFrame = inFrame.ToAbsolute(inEllipseCurve.frame.Fr);
            frame = new BasicFrameRef(absoluteFrame);
            radiusX = inEllipseCurve.radiusX;
            radiusY = inEllipseCurve.radiusY;
        }


        #endregion

        /// <summary>
        /// Indépendant du mode de comparaison
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as EllipseCurve);
        }

        /// <summary>
        /// Override requis pour respecter le contrat
        /// </summary>
        public override int GetHashCode()
        {
            // Identity hash: Equals compares radii with tolerance, so a value-based hash could not
            // stay consistent with it.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Changements d'unités
        /// </summary>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The factor scales only lengths; the frame and the angular range are left to the base
            // class.
            var worldFactor = inConfiguration.LengthFactorFromUnit();
            // Undo/redo is not recorded for a unit conversion, but change notification still
            // fires.
            SetRadiusX(radiusX * worldFactor, false);
            SetRadiusY(radiusY * worldFactor, false);
            return base.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Supprime la référence du frame
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            SetFrame(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Changements d'unités
        /// </summary>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Same conversion as ApplyUnits but without notification.
            var worldFactor = inConfiguration.LengthFactorFromUnit();
            SetRadiusXRaw(radiusX * worldFactor);
            SetRadiusYRaw(radiusY * worldFactor);
            return base.ApplyUnitsRaw(inConfiguration);
        }

        /// <summary>
        /// Représente le centre de l'ellipse.
        /// </summary>
        public override bool TryGetPoint(out Point outPoint)
        {
            outPoint = frame.Po;
            return true;
        }

        /// <summary>
        /// Représente l'axe de l'ellipse.
        /// </summary>
        public override bool TryGetAxis(out Axis outAxis)
        {
            outAxis = frame.Az;
            return true;
        }

        /// <summary>
        /// Représente le grand axe ellipse (taille = 2 * grand axe).
        /// </summary>
        public override bool TryGetBoundedAxis(out BoundedAxis outAxis)
        {
            //le bornage donne la taille du grand axe (d'ou le 2 * radiusX)
            outAxis = new BoundedAxis(frame.Az, new Range1D(-radiusX, radiusX));
            return true;
        }

        /// <summary>
        /// Représente la tangente initiale.
        /// </summary>
        public override bool TryGetDirection(out UnitVector outDirection, out Point outOrigin)
        {
            outOrigin = frame.Po;
            outDirection = frame.Vz;
            return true;
        }

        /// <summary>
        /// Représente le repère initial de l'ellipse.
        /// </summary>
        public override bool TryGetFrame(out Base.Geometry.Frame outFrame)
        {
            outFrame = frame.Fr;
            // The frame is returned but false signals it is not to be used as a defining frame.
            return false;
        }

        /// <summary>
        /// Obtient la topologie
        /// </summary>
        public override Topology GetTopology()
        {
            return Topology.Ellipse;
        }

        /// <summary>
        /// Obtient la représentation originale de la courbe.
        /// </summary>
        public override Curve GetOriginalCurve()
        {
            return this;
        }

        /// <summary>
        /// Permet d'obtenir un point en fonction du paramètre
        /// </summary>
        public override Point GetPoint(double inParameter)
        {
            // Parametric form x = RadiusX·cos t, y = RadiusY·sin t in the local XOY plane; e.g. t
            // = π/2 gives (0, RadiusY).
            return frame.GetPoint(radiusX * Cos(inParameter), radiusY * Sin(inParameter), 0);
        }

        /// <summary>
        /// Retourne vrai si l'intervalle correspond au périodique.
        /// </summary>
        public override bool GetFullRange(out Range1D outRange)
        {
            outRange = Range1D.Trigonometric;
            return true;
        }

        /// <summary>
        /// Méthode résolvant la périodicité
        /// </summary>
        public override bool IsFullRangePeriodic()
        {
            return true;
        }

        /// <summary>
        /// Méthode permettant de calculer la dérivée pour le degré donné, pour le paramètre donné.
        /// </summary>
        public override Vector GetDerivative(Degree inDegree, double inParameter)
        {
            switch (inDegree)
            {
                case Degree.I:
                    // First derivative of the parametric form; the second and third follow by
                    // differentiating again, and only these three degrees are supported.
                    return frame.GetVector(-radiusX * Sin(inParameter), radiusY * Cos(inParameter), 0);
                case Degree.II:
                    return frame.GetVector(-radiusX * Cos(inParameter), -radiusY * Sin(inParameter), 0);
                case Degree.III:
                    return frame.GetVector(radiusX * Sin(inParameter), -radiusY * Cos(inParameter), 0);
                default:
                    throw new ArgumentOutOfRangeException(nameof(inDegree), inDegree, null);
            }

        }

        /// <summary>
        /// Méthode permettant de calculer la dérivée pour les degrés donnés, pour le paramètre donné.
        /// </summary>
        public override void GetDerivatives(Degree inDegree, double inParameter, DerivativeSideType inSide, Vector[] ioDerivatives, out Point outPoint)
        {
            // Only the first three slots are filled; any slot past index 2 in ioDerivatives is
            // left unchanged, and inSide is ignored because the curve is smooth everywhere.
            outPoint = frame.GetPoint(radiusX * Cos(inParameter), radiusY * Sin(inParameter), 0);
            for (var i = 0; i < ioDerivatives.Length; i++)
            {
                if (i == 0)
                    ioDerivatives[i] = frame.GetVector(-radiusX * Sin(inParameter), radiusY * Cos(inParameter), 0);
                else if (i == 1)
                    ioDerivatives[i] = frame.GetVector(-radiusX * Cos(inParameter), -radiusY * Sin(inParameter), 0);
                else if (i == 2)
                    ioDerivatives[i] = frame.GetVector(radiusX * Sin(inParameter), -radiusY * Cos(inParameter), 0);
            }
        }

        /// <summary>
        /// Méthode permettant d'obtenir les points d'une polyligne approximant la courbe.
        /// </summary>
        /// <param name="inLinearTolerance">La tolérance linéaire servant à l'approximation</param>
        /// <param name="inAngularTolerance">La tolérance angulaire (en radians) servant pour l'approximation</param>
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
        {
            var M_TWOPI = Range1D.Trigonometric.Max;

            var alpha = Range.Min;
            var beta = Range.Max;

            var deltaAngle = beta - alpha;
            // An arc whose stored range runs backwards (Max below Min) wraps once around the
            // period; a reversed full turn stays at 2π instead of collapsing to zero.
            if (deltaAngle < 0 && !Math.Abs(deltaAngle).EqualsWithTol(M_TWOPI))  // adjust end point
                deltaAngle += M_TWOPI;
            deltaAngle = Math.Abs(deltaAngle);
            // For an anti-trigonometric arc the swept angle is the complement of the trigonometric
            // one, e.g. a range of π/2 swept clockwise covers 3π/2. A full turn is left unchanged.
            if (Orientation == Rotation.AntiTrigo && !deltaAngle.EqualsWithTol(M_TWOPI))
                deltaAngle = M_TWOPI - deltaAngle;

            // The arc length is estimated on the larger radius, so the linear step count is an
            // upper bound for the true ellipse length.
            var circumferenceOfArc = deltaAngle*radiusX;

            // Casting to int truncates, so a tolerance larger than the swept angle gives zero
            // steps here; the floor of three below takes over.
            var stepsAccordingToMaximumDeviation = (int)(deltaAngle / inAngularTolerance);

            // Alternatively calculate the number of steps needed to meet the linear error 'e' constraint.  
            var stepsAccordingToLinearTolerance = (int)(circumferenceOfArc / inLinearTolerance);

            // We will use the higher number of steps
            var angularConstrained = stepsAccordingToLinearTolerance < stepsAccordingToMaximumDeviation;
            // The larger of the two counts is kept, so both the angular and the linear tolerance
            // are met.
            var steps = angularConstrained
                ? stepsAccordingToMaximumDeviation
                : stepsAccordingToLinearTolerance;

            // At least three segments are produced, so a tiny arc or a huge tolerance still yields
            // a usable polyline rather than a single chord.
            steps = steps < 3 ? 3 : steps;
            // Calculate angle step size to use for steps
            var stepSize = deltaAngle / steps;

            // Truncation can leave the step just above the tolerance, e.g. deltaAngle 1.0 with
            // tolerance 0.3 gives 3 steps of 0.333; one extra step brings it to 0.25.
            if ((angularConstrained && stepSize > inAngularTolerance)
                || (!angularConstrained && stepSize * radiusX > inLinearTolerance))
            {
                steps++;
                stepSize = deltaAngle / steps;
            }

            // The step sign follows the orientation, so vertices are emitted in the direction the
            // arc is travelled.
            if (Orientation == Rotation.AntiTrigo)
                stepSize = -stepSize;

            // If this arc is the end of an ellipse of allowed then we need to make sure that at least
            // step +1 angle intervals exist where the last angle coincides with the end of the ellipse arc.  
            var fullEllipse = IsFullRanged(out _);
            // A closed polyline repeats no end vertex; an open arc needs one more slot for the
            // exact end point added after the loop.
            var vertices = new List<Point>(fullEllipse ? steps : steps + 1);

            var originalCenter = frame.Po;
            var majorAxis = (Vector)frame.Vx;
            var minorAxis = (Vector)frame.Vy;
            var threeHalfPi = 3.0 * PI / 2;
            var twoPi = 2 * PI;
            // The first vertex is never preceded by an axis vertex, so the start value of
            // anglePrev only matters from the second pass on.
            var anglePrev = 0.0;
            for (var i = 0; i < steps; i++)
            {
                var angle = alpha + (i*stepSize);

                // When two consecutive samples straddle π, 3π/2 or 2π, the exact point on that
                // axis is inserted before the current sample so the extreme of the ellipse is not
                // cut off by a chord.
                if (i > 0)
                {
                    // If steps are aligned to cross the major / minor axis then force perfect case of the point.  
                    if ((anglePrev < Math.PI) && (Math.PI < angle) && (Math.PI - anglePrev < stepSize) &&
                        (angle - Math.PI < stepSize))
                    {
                        var cosAngleMa = radiusX*Cos(Math.PI);
                        var sinAngleMi = radiusY*Sin(Math.PI);
                        vertices.Add(new Point(originalCenter.X + cosAngleMa*majorAxis.X + sinAngleMi*minorAxis.X,
                            originalCenter.Y + cosAngleMa*majorAxis.Y + sinAngleMi*minorAxis.Y,
                            originalCenter.Z + cosAngleMa*majorAxis.Z + sinAngleMi*minorAxis.Z));
                    }
                    else if ((anglePrev < threeHalfPi) && (threeHalfPi < angle) &&
                             (threeHalfPi - anglePrev < stepSize) && (angle - threeHalfPi < stepSize))
                    {
                        var cosAngleMa = radiusX*Cos(threeHalfPi);
                        var sinAngleMi = radiusY*Sin(threeHalfPi);
                        vertices.Add(new Point(originalCenter.X + cosAngleMa*majorAxis.X + sinAngleMi*minorAxis.X,
                            originalCenter.Y + cosAngleMa*majorAxis.Y + sinAngleMi*minorAxis.Y,
                            originalCenter.Z + cosAngleMa*majorAxis.Z + sinAngleMi*minorAxis.Z));
                    }
                    else if (anglePrev < twoPi && twoPi < angle && twoPi - anglePrev < stepSize &&
                             angle - twoPi < stepSize)
                    {
                        var cosAngle0 = radiusX*Cos(twoPi);
                        var sinAngle0 = radiusY*Sin(twoPi);
                        vertices.Add(new Point(originalCenter.X + cosAngle0*majorAxis.X + sinAngle0*minorAxis.X,
                            originalCenter.Y + cosAngle0*majorAxis.Y + sinAngle0*minorAxis.Y,
                            originalCenter.Z + cosAngle0*majorAxis.Z + sinAngle0*minorAxis.Z));
                    }
                }
                {
                    // Points are built directly from the centre and the X and Y axes of the frame,
                    // matching GetPoint without going through the frame for each vertex.
                    var cosAngle = radiusX*Cos(angle);
                    var sinAngle = radiusY*Sin(angle);

                    var p = new Point(originalCenter.X + cosAngle*majorAxis.X + sinAngle*minorAxis.X,
                        originalCenter.Y + cosAngle*majorAxis.Y + sinAngle*minorAxis.Y,
                        originalCenter.Z + cosAngle*majorAxis.Z + sinAngle*minorAxis.Z);
                    vertices.Add(p);
                }
                anglePrev = angle;
            }

            // For an open arc the loop stops one step short of beta, so the exact end point is
            // appended here rather than relying on the accumulated step.
            if (!fullEllipse)
            {
                //add the last point
                var cosAngle = radiusX * Math.Cos(beta);
                var sinAngle = radiusY * Math.Sin(beta);

                var p = new Point(originalCenter.X + cosAngle * majorAxis.X + sinAngle * minorAxis.X,
                    originalCenter.Y + cosAngle * majorAxis.Y + sinAngle * minorAxis.Y,
                    originalCenter.Z + cosAngle * majorAxis.Z + sinAngle * minorAxis.Z);

                vertices.Add(p);
            }

            // The second argument marks the polyline as closed for a full ellipse.
            return new PolylineCurve(vertices, fullEllipse);
        }

        /// <summary>
        /// Returns the parameter of the point of the ellipse closest to inPoint, after moving the
        /// point into the 2D local frame.
        /// </summary>
        public override double FindParameterOfProjection(Point inPoint)
        {
            // Application d'une rotation locale au repère pour être dans le cas dit "simple"
            var p = Frame.ToRelative2D(inPoint);

            // Cas particulier 1 : le point p appartient à l'axe Y local de l'ellipse
            // Le paramètre est soit PI/2 soit 3PI/2
            double t;

            var vUp = Point2D.P0 | p;
            // A point on the local Y axis projects onto the end of the minor axis on the same
            // side, so no iteration is needed.
            if (Abs(vUp ^ Vector2D.VY) < 1E-9)
            {
                t = p.Y < 0 ? 3 * PI / 2 : PI / 2;
            }
            // Cas particulier 2 : le point p appartient à l'axe X local de l'ellipse
            // Le paramètre est soit 0 soit PI
            else if (Abs(vUp ^ Vector2D.VX) < 1E-9 && Abs(p.X) >= radiusX - 1E-9)
            {
                t = p.X < 0 ? PI : 0;
            }
            else
            {
                var range = GetRange(true, true);

                // Scaling by the radii maps the ellipse to a unit circle, whose polar angle gives
                // the starting guess for the Newton search.
                var vEllipse = new Point2D(p.X / radiusX, p.Y / radiusY);

                // The centre is equidistant in no useful sense, so the middle of the range is
                // returned instead of iterating from an undefined angle.
                if (vEllipse.CoincidesWith(Point2D.P0))
                    return range.Center;

                var axeOrigine = new Point2D(1, 0);
                t = axeOrigine.GetAngle(vEllipse, true);

                // The guess is brought into the period before iterating so Newton starts inside
                // the searched range.
                t = PeriodRange.FitPeriodic(t);

                var algo = new Newton(this, true, true);
                algo.NewtonFind(inPoint, range, ref t);
                return t;
            }

            // Localisation du paramètre sur [0, 2PI[, appartement à l'intervalle d'origine
            t = PeriodRange.FitPeriodic(t);

            return t;
        }

        /// <summary>
        /// Fabrique une courbe de type <see cref="EllipseCurve"/> en copiant la courbe actuelle
        /// et en remplaçant la frame par une frame de base (frame immuable).
        /// </summary>
        public override Curve MakeBasicCopy(Range1D inRange)
        {
            return new EllipseCurve(this, inRange, frame.MakeBasicCopy());
        }

        // Retourne les éléments référencés.
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }

            // Frame début

            if (frame != null)
                yield return frame;

            // Frame fin
        }

        /// <summary>
        /// Fournit les informations textuelles de l'objet.
        /// </summary>
        public override bool GetInformations(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append(Resources.EllipseCurve_Title);
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Resources.EllipseCurve_RadiusX);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(radiusX));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Resources.EllipseCurve_RadiusY);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(radiusY));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Resources.EllipseCurve_Origin);
            inStringBuilder.Append(" = ");
            frame.Po.ToString(inStringBuilder);
            inStringBuilder.Append(Environment.NewLine);
            return true;
        }

        /// <summary>
        /// Fabrique une courbe de même type suite à la transformation absolue de la courbe.
        /// </summary>
        public override Curve CopyAbsolute(Base.Geometry.Frame inFrame)
        {
            return new EllipseCurve(this, inFrame);
        }

        /// <summary>
        /// Indique que l'objet est similaire à un autre objet.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as EllipseCurve;
            if (other == null)
                return false;

            if (!Editable.AreSimilar(frame, other.frame))
                return false;

            if (!radiusX.EqualsWithTol(other.radiusX))
                return false;

            if (!radiusY.EqualsWithTol(other.radiusY))
                return false;

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Méthode permettant de comparer deux objets du même type
        /// </summary>
        public bool Equals(EllipseCurve other)
        {
            if (other == null)
                return false;

            // Frames must be the very same reference, unlike IsSimilar which compares them by
            // similarity.
            if (!ReferenceEquals(frame, other.frame))
                return false;

            if (!radiusX.EqualsWithTol(other.radiusX))
                return false;

            if (!radiusY.EqualsWithTol(other.radiusY))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Egalise les deux objets, d'abord l'objet de base, ensuite l'objet.
        /// Retourne vrai si les objets sont différents.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as EllipseCurve;
            if (other == null)
                return false;

            // Despite its name this flag is true when something differed and was copied.
            var equal = false;
            if (!ReferenceEquals(frame, other.frame))
            { Frame = other.frame; equal = true; }
            if (!radiusX.EqualsWithTol(other.radiusX))
            { RadiusX = other.radiusX; equal = true; }
            if (!radiusY.EqualsWithTol(other.radiusY))
            { RadiusY = other.radiusY; equal = true; }
            // The base is always equalised, even when a field here already differed.
            return base.Equalise(inOther) || equal;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Retourne l'identifiant de type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }


        /// <summary>
        /// Méthode retournant un delegate d'instanciation du type
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new EllipseCurve();
        }

        /// <summary>
        /// Méthode retournant un delegate d'instanciation et de lecture du type
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new EllipseCurve(reader);
        }


        /// <summary>
        /// Retourne les types connus de l'objet.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(EllipseCurve) };
        }

        /// <summary>
        /// Clone l'objet.
        /// </summary>
        public override object Clone()
        {
            return new EllipseCurve(this);
        }

        /// <summary>
        /// Copie l'objet.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new EllipseCurve(this, inInfos);
        }

        /// <summary>
        /// Remplace l'objet par un autre type d'objet.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var circleCurve = inOther as EllipseCurve;
            if (circleCurve == null)
                return false;

            return base.Replace(circleCurve, inInfos);
        }

        /// <summary>
        /// Remplace la référence par une autre.
        /// </summary>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            var replaced = inInfos.Replace(this, frame, inOld, inNew, (v, b) => SetFrame(v, b));
            return base.ReplaceReference(inOld, inNew, inInfos) || replaced;
        }

        /// <summary>
        /// Effectue l'écriture, dans le flux et éventuellement dans une variable
        /// spécifique _TbwResult, l'objet spécifié utilisatant le writer.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The order frame, RadiusX, RadiusY must match ReadRaw and the reader constructor.
            long wr = base.WriteRaw(inWriter);
            wr += inWriter.WriteAddress(nameof(Frame), frame);
            wr += inWriter.WriteDouble(nameof(RadiusX), radiusX);
            wr += inWriter.WriteDouble(nameof(RadiusY), radiusY);
            return wr;
        }

        /// <summary>
        /// Effectue la lecture, dans le flux et éventuellement dans variable
        /// spécifique _TbwResult, de l'objet spécifié utilisatant le reader.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadAddress<FrameRef>(nameof(Frame), this, r => frame = r);
            radiusX = inReader.ReadDouble(nameof(RadiusX));
            radiusY = inReader.ReadDouble(nameof(RadiusY));
        }
    }
}
