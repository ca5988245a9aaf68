/*
 * Serves as the abstract base for points built in a scene. It turns the point each subclass
 * computes in MakeGeometry into the point-provider answers that other code asks for. HasPoint and
 * both point getters call MakeGeometry on every request rather than caching, and a null result
 * reads as P0. It also supplies a point selection and a go-near frame at the point, and reports
 * itself as both a point provider and a layer provider.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Editables;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;

using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Positioning;

namespace GalriVo.Geometry.Points
{
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class ConstructionPoint : SceneObject, IPointReferenceable
    {
        /// <summary>
        /// A subclass returns null when it cannot produce a point. HasPoint then reports false and
        /// the getters fall back to P0.
        /// </summary>
        protected abstract Point? MakeGeometry();
        public abstract IMacroAction GetMacroAction();

        public ConstructionPoint() : base()
        {
        }

        protected internal ConstructionPoint(Guid inIdentifier) : base(inIdentifier)
        {
        }

        public ConstructionPoint(Point inPoint)
        {
        }

        protected ConstructionPoint(IReader inReader) : base(inReader)
        {
        }

        public ConstructionPoint(ConstructionPoint inBasicPointProvider) : this(inBasicPointProvider, null)
        {
        }

        public ConstructionPoint(ConstructionPoint inBasicPointProvider, CopyingInfos inInfos) : base(inBasicPointProvider, inInfos)
        {
        }

        public ConstructionPoint(IDocument inDocument, ISceneObjectMacroAction inMacroAction) : base(inDocument, inMacroAction)
        {
        }

        public override ISelection3D GenerateDefaultSelection()
        {
            return new PointSelection3D(this, new PointReference(this));
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ConstructionPoint) };
        }

        public override GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Point | GeometryProviderTypes.Layer; }
        }

        /// <summary>
        /// The point type argument is not read. The answer depends only on whether MakeGeometry
        /// returns a value.
        /// </summary>
        public Boolean HasPoint(ProvidedPointType inPointType)
        {
            return MakeGeometry().HasValue;
        }

        public Point GetRelativePoint(ProvidedPointType inPlaneType)
        {
            Point? lPoint = MakeGeometry();
            if (!lPoint.HasValue)
            {
                return Point.P0;
            }
            return lPoint.Value;
        }

        /// <summary>
        /// Gives the same result as GetRelativePoint: both return the MakeGeometry result, or P0
        /// when it is null.
        /// </summary>
        public Point GetAbsolutePoint(ProvidedPointType inPointType)
        {
            Point? lPoint = MakeGeometry();
            if (!lPoint.HasValue)
            {
                return Point.P0;
            }
            return lPoint.Value;
        }

        /// <summary>
        /// The frame is placed at the point and the size is Range3D.Empty, so no extent is reported
        /// around it.
        /// </summary>
        public override Frame GetGoNearFrame(out Range3D outSize)
        {
            Frame lFrame = new Frame(GetRelativePoint(ProvidedPointType.Unknown));
            outSize = Range3D.Empty;
            return lFrame;
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as ConstructionPoint);
        }
    }
}
