/*
 * Abstract base for scene objects whose curve is computed on demand. Each subclass supplies
 * MakeGeometry, and every curve query here (HasCurve, the relative and absolute curve getters, the
 * polyline getter) calls it again, so nothing is cached and each call reflects the object's
 * current inputs. The class reports itself as a 2D and 3D curve and layer provider, and leaves the
 * macro action to subclasses. Constructors only pass through to SceneObject, for new objects,
 * copies and deserialization.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// The data contract serializer gets its known types by calling the static method named in
    /// KnownType.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class ConstructionCurve : SceneObject, ICurveReferenceable
    {
        /// <summary>
        /// Builds a new curve from the object's current inputs. Null means no curve can be made,
        /// and HasCurve treats it that way.
        /// </summary>
        protected abstract Curve MakeGeometry();

        public override GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Curve2D | GeometryProviderTypes.Curve3D | GeometryProviderTypes.Layer; }
        }

        /// <summary>
        /// Each subclass supplies this; PolylineConstructionCurve returns null.
        /// </summary>
        public abstract IMacroAction GetMacroAction();

        #region Constructors

        /// <summary>
        /// Used only for deserialization purposes.
        /// </summary>
        public ConstructionCurve()
            : base()
        {
        }

        /// <summary>
        /// Used only for deserialization purposes.
        /// </summary>
        protected internal ConstructionCurve(Guid inIdentifier)
            : base(inIdentifier)
        {
        }

        /// <summary>
        /// Used only for deserialization purposes.
        /// </summary>
        protected ConstructionCurve(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Passes null infos to the two-argument copy constructor.
        /// </summary>
        public ConstructionCurve(ConstructionCurve inConstructionCurve)
            : this(inConstructionCurve, null)
        {
        }

        public ConstructionCurve(ConstructionCurve inConstructionCurve, CopyingInfos inInfos)
            : base(inConstructionCurve, inInfos)
        {
        }

        public ConstructionCurve(IDocument inDocument, ISceneObjectMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
        }

        #endregion

        [Preserve()]
        static IEnumerable<Type> GetKnownType()
        {
            // Returns every type registered with the application's known-object factory, so the
            // serializer can handle any registered subtype.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }


        public override Type[] GetKnownTypes()
        {
            // Reports only this type, unlike the static GetKnownType, which lists all registered
            // types.
            return new[] { typeof(ConstructionCurve) };
        }

        public bool HasCurve()
        {
            // Builds the whole curve just to test it for null, so this call costs as much as a
            // full geometry build.
            return MakeGeometry() != null;
        }

        public Curve GetRelativeCurve()
        {
            return MakeGeometry();
        }

        /// <summary>
        /// Returns null when MakeGeometry yields no curve. Otherwise Curve.GetPolyline approximates
        /// the curve within the given tolerances, with inEval passed through.
        /// </summary>
        public virtual PolylineCurve GetRelativePolylineCurve(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, Boolean> inEval)
        {
            Curve aCurve = MakeGeometry();

            if(aCurve == null)
                return null;

            return aCurve.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
        }

        /// <summary>
        /// Builds geometry the same way GetRelativeCurve does; this method applies no positioning
        /// frame.
        /// </summary>
        public Curve GetAbsoluteCurve()
        {
            return MakeGeometry();
        }

        /// <summary>
        /// Returns the absolute display frame with an empty range, so callers get a position but no
        /// extent.
        /// </summary>
        public override Frame GetGoNearFrame(out Range3D outSize)
        {
            Frame aFrame = AbsoluteDisplayPositioningFrame;
            outSize = Range3D.Empty;
            return aFrame;
        }

        public override bool Equals(object obj)
        {
            // The cast turns any argument that is not a ConstructionCurve into null before the
            // more specific Equals overload receives it.
            return Equals(obj as ConstructionCurve);
        }
    }
}
