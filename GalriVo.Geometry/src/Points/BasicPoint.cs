/*
 * Represents a construction point placed at a stored coordinate. The Point property routes changes
 * through SetValue, which raises a change notification, while SetPointRaw assigns the field
 * silently. The coordinate is kept across every path that builds or restores an instance: the
 * copy, macro-action and reader constructors, Equalise, and the WriteRaw and ReadRaw pair. That
 * pair stores the coordinate under the name "Point" after the base fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Editables;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;

using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Points
{
    [DebuggerDisplay("BasicPoint")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class BasicPoint : ConstructionPoint, IEquatable<BasicPoint>
    {
        private static readonly Guid TypeIdentifier = new Guid("AC821D24-AEB9-43BD-AFC2-386D018731CB");
        /// <summary>
        /// This coordinate is returned by MakeGeometry and read by every comparison. It is the only
        /// state this class adds to ConstructionPoint.
        /// </summary>
        private Point point;

        #region properties
        [PointParameterTypeAttribute(Name = "BasicPointRef_Point", ResourceType = typeof(Resources))]
        [DataMember]
        public Point Point
        {
            get { return point; }
            set { SetPoint(value, true); }
        }
        /// <summary>
        /// SetValue receives the old and new values and a callback. The callback assigns the field
        /// and raises a Value change for "Point". inManageUndoRedo is passed through to SetValue,
        /// and the Point setter always passes true.
        /// </summary>
        public void SetPoint(Point inValue, Boolean inManageUndoRedo)
        {
            SetValue(point, inValue, delegate (Point v)
            {
                point = v;
                OnPropertyChanged("Point", PropertyModifications.Value);
            }, "Point", inManageUndoRedo);
        }
        /// <summary>
        /// Writes the field directly, skipping SetValue and the change notification.
        /// </summary>
        public void SetPointRaw(Point inValue)
        {
            point = inValue;
        }
        #endregion

        /// <summary>
        /// A new point starts at the origin P0.
        /// </summary>
        public BasicPoint() : base()
        {
            point = Point.P0;
        }
        public BasicPoint(Point inPoint) : base()
        {
            point = inPoint;
        }
        protected BasicPoint(IReader inReader) : base(inReader)
        {
            point = inReader.ReadReadableStruct<Point>("Point");
        }

        public BasicPoint(BasicPoint inBasicPointProvider) : this(inBasicPointProvider, null)
        {
        }

        public BasicPoint(BasicPoint inBasicPointProvider, CopyingInfos inInfos) : base(inBasicPointProvider, inInfos)
        {
            point = inBasicPointProvider.point;
        }

        /// <summary>
        /// Rebuilds a point from a recorded macro action, taking the coordinate from
        /// BasicPointMacroAction.Point. GetMacroAction produces that kind of action from this
        /// point.
        /// </summary>
        public BasicPoint(IDocument inDocument, BasicPointMacroAction inMacroAction) : base(inDocument, inMacroAction)
        {
            point = inMacroAction.Point;
        }

        protected override Point? MakeGeometry()
        {
            return point;
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as BasicPoint);
        }

        public override IMacroAction GetMacroAction()
        {
            return new BasicPointMacroAction(this);
        }

        /// <summary>
        /// A point of another type is never similar. Equal coordinates are required before the base
        /// decides.
        /// </summary>
        public override Boolean IsSimilar(Object inOther)
        {
            BasicPoint lOther = inOther as BasicPoint;
            if (lOther == null)
            {
                return false;
            }

            if (!point.Equals(lOther.point))
            {
                return false;
            }

            return base.IsSimilar(lOther);
        }

        public Boolean Equals(BasicPoint other)
        {
            if (other == null)
            {
                return false;
            }

            if (!point.Equals(other.point))
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Copies the other point's coordinate through the Point setter, so the change is notified,
        /// and reports whether anything changed. The non-short-circuit | makes base.Equalise run
        /// even after the coordinate changed. For example, different coordinates with equal base
        /// state give true | false = true.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            BasicPoint lOther = inOther as BasicPoint;
            if (lOther == null)
            {
                return false;
            }

            Boolean lModified = false;

            if (!point.Equals(lOther.point))
            {
                Point = lOther.point;
                lModified = true;
            }

            return lModified | base.Equalise(inOther);
        }
        public static String LocalizedClassName
        {
            get { return Resources.BasicPoint_BasicPoint; }
        }
        protected override String GetLocalizedName()
        {
            return LocalizedClassName;
        }

        protected override String GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.construction.points.middle";
        }
        protected override Assembly GetResourceAssembly()
        {
            return typeof(BasicPoint).GetTypeInfo().Assembly;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier() { return TypeIdentifier; }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new BasicPoint();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new BasicPoint(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(BasicPoint) };
        }

        public override Object Clone()
        {
            return new BasicPoint(this);
        }

        public override Object Copy(CopyingInfos inInfos)
        {
            return new BasicPoint(this, inInfos);
        }
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            BasicPoint lOther = inOther as BasicPoint;
            if (lOther == null)
            {
                return false;
            }

            return base.Replace(lOther, inInfos);
        }

        #region IO
        /// <summary>
        /// The returned size is the base size plus the bytes written for Point, so the caller gets
        /// the total for the whole object.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 lSize = base.WriteRaw(inWriter);
            lSize += inWriter.WriteWritableStruct("Point", ref point);
            return lSize;
        }

        /// <summary>
        /// Reads must follow the same order as WriteRaw: base fields first, then "Point".
        /// Reordering either method would misread stored data.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            point = inReader.ReadReadableStruct<Point>("Point");
        }
        #endregion
    }
}
