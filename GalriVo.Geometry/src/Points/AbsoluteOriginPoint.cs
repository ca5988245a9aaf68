/*
 * Models the absolute origin of a scene as a construction point that always sits at Point.P0.
 * Every instance made by the parameterless constructor shares one fixed identifier and starts
 * hidden. It cannot be edited, deleted or turned into a macro action. Comparing, equalising and
 * replacing accept only another AbsoluteOriginPoint and otherwise defer to ConstructionPoint. The
 * description, title and tree text all come from one localized resource string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;

using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Points
{
    [DebuggerDisplay("AbsoluteOriginPoint")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AbsoluteOriginPoint : ConstructionPoint, IEquatable<AbsoluteOriginPoint>
    {
        /// <summary>
        /// The parameterless constructor passes this object identifier to the base, so every origin
        /// point created that way shares it. TypeIdentifier below is a separate value that names
        /// the class.
        /// </summary>
        public static readonly Guid AbsoluteOriginPointIdentifier = new Guid("588CD0B3-378F-469F-A81D-86320907DC85");
        private static readonly Guid TypeIdentifier = new Guid("56C87D57-7889-471B-8CAC-0A65672BE44D");

        /// <summary>
        /// The constructor is internal, so code outside the assembly cannot create origin points.
        /// The point starts invisible.
        /// </summary>
        internal AbsoluteOriginPoint() : base(AbsoluteOriginPointIdentifier)
        {
            SetIsVisibleRaw(false);
        }

        private AbsoluteOriginPoint(IReader inReader) : base(inReader)
        {
        }

        /// <summary>
        /// The result is never null, so HasPoint is true, and GetRelativePoint and GetAbsolutePoint
        /// both return P0.
        /// </summary>
        protected override Point? MakeGeometry()
        {
            return Point.P0;
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as AbsoluteOriginPoint);
        }

        public override Boolean CanEdit()
        {
            return false;
        }

        public override Boolean CanDelete()
        {
            return false;
        }

        /// <summary>
        /// Every call throws InvalidOperationException. Callers that record scene objects into
        /// macros must not ask this point for an action.
        /// </summary>
        public override IMacroAction GetMacroAction()
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// An argument that is not an origin point yields false at once. Two origin points are then
        /// compared by the base.
        /// </summary>
        public override Boolean IsSimilar(Object inOther)
        {
            AbsoluteOriginPoint lOther = inOther as AbsoluteOriginPoint;
            if (lOther == null)
            {
                return false;
            }

            return base.IsSimilar(lOther);
        }

        public Boolean Equals(AbsoluteOriginPoint other)
        {
            if (other == null)
            {
                return false;
            }

            return base.Equals(other);
        }

        public override Boolean Equalise(Object inOther)
        {
            AbsoluteOriginPoint lOther = inOther as AbsoluteOriginPoint;
            if (lOther == null)
            {
                return false;
            }

            return base.Equalise(inOther);
        }
        public static String LocalizedClassName
        {
            get { return Resources.AbsoluteOriginPoint; }
        }
        protected override String GetLocalizedName()
        {
            return LocalizedClassName;
        }
        public override String GetDescription()
        {
            return LocalizedClassName;
        }
        public override String GetTitle()
        {
            return LocalizedClassName;
        }
        public override String GetTreeText()
        {
            return LocalizedClassName;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier() { return TypeIdentifier; }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new AbsoluteOriginPoint();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new AbsoluteOriginPoint(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AbsoluteOriginPoint) };
        }

        /// <summary>
        /// Clone and Copy both return a new BasicPoint at P0 rather than an AbsoluteOriginPoint,
        /// and Copy ignores inInfos.
        /// </summary>
        public override Object Clone()
        {
            return new BasicPoint(Point.P0);
        }

        public override Object Copy(CopyingInfos inInfos)
        {
            return new BasicPoint(Point.P0);
        }
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            AbsoluteOriginPoint lOther = inOther as AbsoluteOriginPoint;
            if (lOther == null)
            {
                return false;
            }

            return base.Replace(lOther, inInfos);
        }
    }
}
