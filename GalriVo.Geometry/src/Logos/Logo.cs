/*
 * Places a logo made of textured shapes onto a face and keeps each shape material's texture scale,
 * offset, angle and pivot in step with the logo's size, position and angle. Geometry comes from
 * the UV2 ranges of the shapes' rendering meshes: ExpandWidth, ExpandHeight and SetPosition derive
 * a size or a center from them, and ComputeTextureScaleAndOffset turns size and position into
 * material settings that UpdateTexture pushes to every shape. GetFrame maps the logo onto the
 * surface of the first referenced face through the UV3 ranges and returns a surface point with its
 * two first derivatives. Each stored field has an undoable setter and a Raw setter, and
 * serialization, copying, equality and replacement all carry the same six fields. Reading files
 * older than 1.0.33 fills in defaults and leaves ratio NaN, which is the only state in which
 * ComputeRatio derives it from a texture size.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Surfaces;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Logos
{
    /// <summary>
    /// Shape assembly with a face binding and texture placement. Equality is by value for
    /// IEquatable but hashing is by identity, and the setters raise property changes that undo/redo
    /// and change tracking see.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class Logo : ShapesAssembly,
                        ILogo,
                        IEquatable<Logo>
    {
        #region Private fields

        /// <summary>
        /// All seven modification kinds are Other. They tag property change notifications,
        /// reference reads and by-reference items so a change is reported under one kind.
        /// </summary>
        private const PropertyModifications FaceReferencesPM = PropertyModifications.Other;
        private const PropertyModifications PreserveAspectPM = PropertyModifications.Other;
        private const PropertyModifications RatioPM = PropertyModifications.Other;
        private const PropertyModifications AnglePM = PropertyModifications.Other;
        private const PropertyModifications SizePM = PropertyModifications.Other;
        private const PropertyModifications MarginPM = PropertyModifications.Other;
        private const PropertyModifications PositionPM = PropertyModifications.Other;

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the logo width to the width of the shapes' UV2 bounding box after it is turned by
        /// angle. With preserveAspect the height follows as width / ratio. Example: an unrotated
        /// range 0..4 by 0..2 gives width 4, and with ratio 2 the height is 2.
        /// </summary>
        public void ExpandWidth()
        {
            RangeF2D shapesRange = GetShapesRange();
            List<PointF2D> corners = new List<PointF2D>();
            // The corner list is filled here, and each corner is then turned about the range
            // center and folded into a new bounding range. At angle 0 that range equals
            // shapesRange.
            shapesRange.GetCorners(true, corners);

            RangeF2D newLogoRange = RangeF2D.Empty;
            foreach (PointF2D corner in corners)
            {
                corner.Rotate(shapesRange.Center, angle);
                newLogoRange.Extend(corner);
            }
            Vector2D size = Size;
            size.X = newLogoRange.XSpan;
            if (preserveAspect)
                size.Y = size.X / ratio;
            // Goes through the Size setter, so the change is undoable and raises a property change
            // before the textures are recomputed.
            Size = size;
            // Materials keep a scale derived from size, so they must be refreshed after every size
            // change.
            UpdateTexture();
        }

        /// <summary>
        /// Mirror of ExpandWidth for the vertical axis. The height becomes the rotated bounding box
        /// height, and with preserveAspect the width becomes height * ratio. Example: height 3 with
        /// ratio 2 gives width 6.
        /// </summary>
        public void ExpandHeight()
        {
            RangeF2D shapesRange = GetShapesRange();
            List<PointF2D> corners = new List<PointF2D>();
            shapesRange.GetCorners(true, corners);

            RangeF2D newLogoRange = RangeF2D.Empty;
            foreach (PointF2D corner in corners)
            {
                corner.Rotate(shapesRange.Center, angle);
                newLogoRange.Extend(corner);
            }
            Vector2D size = Size;
            size.Y = newLogoRange.YSpan;
            if (preserveAspect)
                size.X = size.Y * ratio;
            Size = size;
            UpdateTexture();
        }

        /// <summary>
        /// Derives the texture transform for one shape from the logo state. Scale is the reciprocal
        /// of the logo size, offset moves the logo's lower left corner to the texture origin, and
        /// pivot is the logo center. On a reversed face the X coordinate is mirrored across the
        /// shape's UV2 XMax. Returns false, leaving identity outputs, when the shape has no
        /// material.
        /// </summary>
        public bool ComputeTextureScaleAndOffset(IShape shape,
                                                 out VectorF2D outScale,
                                                 out VectorF2D outOffset,
                                                 out VectorF2D outPivot)
        {
            // Identity defaults, so callers get a neutral transform on the false path.
            outScale = new VectorF2D(1, 1);
            outOffset = new VectorF2D(0, 0);
            outPivot = new VectorF2D(0, 0);

            IMaterial material = shape.Material;
            if (material == null)
                return false;

            // Union of the UV2 ranges of all this shape's renderings. The first rendering seeds
            // the range, so with no renderings it stays Empty.
            RangeF2D shapeRange = RangeF2D.Empty;
            for (int renderingIndex = 0; renderingIndex < shape.Renderings.Length; renderingIndex++)
            {
                Rendering rendering = shape.Renderings[renderingIndex];
                if (renderingIndex == 0)
                    shapeRange = rendering.Mesh.ComputeUV2Range();
                else
                    shapeRange.Unite(rendering.Mesh.ComputeUV2Range());
            }

            float xRatio = 1.0f / shapeRange.XSpan;
            float yRatio = 1.0f / shapeRange.YSpan;
            VectorF2D ratio = new VectorF2D(xRatio, yRatio);

            // The local copy shadows the property, but it reads the field directly and so raises
            // nothing.
            Vector2D size = this.size;
            ratio.X = 1.0f / (float)size.X;
            ratio.Y = 1.0f / (float)size.Y;
            // Scale is 1/size per axis. Example: size (2, 1) gives scale (0.5, 1).
            outScale = new VectorF2D(ratio.X, ratio.Y);

            bool faceIsReversed = FaceIsReversed;
            double xOffset = 0;
            double yOffset = 0;
            // A NaN position X means the logo has never been placed, which is the constructor
            // default. The offset then stays (0, 0).
            if (!double.IsNaN(position.X))
            {
                if (faceIsReversed)
                    xOffset = -((shapeRange.XMax - position.X - size.X * 0.5) * ratio.X);
                else
                    xOffset = -((position.X - size.X * 0.5) * ratio.X);
                yOffset = -((position.Y - size.Y * 0.5) * ratio.Y);
            }
            outOffset = new VectorF2D((float)xOffset, (float)yOffset);

            // The pivot is built even for an unplaced logo, in which case it carries NaN
            // components.
            float px = (float)position.X;
            float py = (float)position.Y;
            if (faceIsReversed)
                px = shapeRange.XMax - px;
            VectorF2D pivot = new VectorF2D(px, py);

            outPivot = pivot;

            return true;
        }

        /// <summary>
        /// Pushes the computed transform into the shape's material. Scale, offset, angle and pivot
        /// are set one after another, each recorded for undo when inManageUndoRedo is true. Nothing
        /// is changed when there is no material.
        /// </summary>
        public bool SetTextureScaleAndOffset(IShape inShape, bool inManageUndoRedo)
        {
            IMaterial material = inShape.Material;
            if (material == null)
                return false;

            VectorF2D scale;
            VectorF2D offset;
            VectorF2D pivot;
            if (ComputeTextureScaleAndOffset(inShape, out scale, out offset, out pivot) == false)
                return false;

            material.SetTextureScale(scale, inManageUndoRedo);
            material.SetTextureOffset(offset, inManageUndoRedo);
            material.SetTextureAngle(angle, inManageUndoRedo);
            material.SetTexturePivot(pivot, inManageUndoRedo);
            return true;
        }

        /// <summary>
        /// Centers the logo so that its box, turned by angle, touches the chosen edge of the
        /// shapes' UV2 range, or sits at that range's center. Example: a scene X range 0..10 with a
        /// rotated width of 4 gives X 2 for Left, 5 for Center and 8 for Right. An alignment value
        /// outside the listed cases leaves that coordinate at 0.
        /// </summary>
        public void SetPosition(LogoVerticalAlignment inVerticalAlignment,
                                LogoHorizontalAlignment inHorizontalAlignment,
                                bool inSignificant)
        {
            Vector2D position = Vector2D.V0;

            RangeF2D sceneRange = GetShapesRange();
            // The logo rectangle is built at the origin. Only its rotated spans are used, so its
            // placement does not matter.
            RangeF2D logoRange = new RangeF2D(0, (float)size.X, 0, (float)size.Y);
            List<PointF2D> corners = new List<PointF2D>();
            logoRange.GetCorners(true, corners);

            RangeF2D newLogoRange = RangeF2D.Empty;
            foreach (PointF2D corner in corners)
            {
                corner.Rotate(logoRange.Center, angle);
                newLogoRange.Extend(corner);
            }
            switch (inHorizontalAlignment)
            {
                case LogoHorizontalAlignment.Left:
                    position.X = sceneRange.XMin + newLogoRange.XSpan * 0.5;
                    break;
                case LogoHorizontalAlignment.Center:
                    position.X = sceneRange.Center.X;
                    break;
                case LogoHorizontalAlignment.Right:
                    position.X = sceneRange.XMax - newLogoRange.XSpan * 0.5;
                    break;
            }
            switch (inVerticalAlignment)
            {
                case LogoVerticalAlignment.Top:
                    position.Y = sceneRange.YMax - newLogoRange.YSpan * 0.5;
                    break;
                case LogoVerticalAlignment.Center:
                    position.Y = sceneRange.Center.Y;
                    break;
                case LogoVerticalAlignment.Bottom:
                    position.Y = sceneRange.YMin + newLogoRange.YSpan * 0.5;
                    break;
            }
            // When inSignificant is true, the position goes through the undoable, notifying
            // setter. Otherwise it is assigned raw, with no notification and no undo entry.
            if (inSignificant)
                Position = position;
            else
                SetPositionRaw(position);
        }

        /// <summary>
        /// Fills ratio from the first shape whose material reports a texture size, as width /
        /// height. Example: 512 x 256 gives 2. Any non-NaN ratio, including the constructor default
        /// 1, is left as it is.
        /// </summary>
        public void ComputeRatio()
        {
            if (!double.IsNaN(ratio))
                return;

            for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
            {
                IShape shape = GetShape(shapeIndex);
                if (shape == null)
                    continue;
                IMaterial material = shape.Material;
                uint x;
                uint y;
                if (material != null && material.TryGetTextureSize(out x, out y))
                {
                    // Set through the Ratio property, so the change is undoable and notified. The
                    // loop stops at the first texture found.
                    Ratio = (double)x / y;
                    return;
                }
            }
        }

        /// <summary>
        /// Re-applies the texture transform to every non-null shape with undo recording. It must
        /// run after any change to size, position, angle or face reversal for the materials to
        /// match.
        /// </summary>
        public void UpdateTexture()
        {
            for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
            {
                IShape shape = GetShape(shapeIndex);
                if (shape != null)
                {
                    SetTextureScaleAndOffset(shape, true);
                }
            }
        }

        /// <summary>
        /// Returns a frame on the surface of the first face reference, at a corner, edge midpoint
        /// or center of the shapes' UV3 range. Returns null when there is no reference, no face or
        /// no surface. Only FaceReferences[0] is ever used.
        /// </summary>
        public Frame? GetFrame(LogoHorizontalAlignment inHorizontalAlignment, LogoVerticalAlignment inVerticalAlignment)
        {
            if (FaceReferences == null || FaceReferences.Count == 0)
                return null;

            var faceReference = FaceReferences[0];
            if (faceReference == null)
                return null;

            var face = faceReference.Face;
            if (face == null)
                return null;

            var surface = face.GetSurface();
            if (surface == null)
                return null;

            // The UV3 range is treated as surface (u, v) parameters, unlike the UV2 range used for
            // layout.
            RangeF2D shapesRange = GetShapesUV3Range();

            double u = 0;
            double v = 0;
            switch (inHorizontalAlignment)
            {
                case LogoHorizontalAlignment.Left:
                    u = shapesRange.XMin;
                    break;
                case LogoHorizontalAlignment.Right:
                    u = shapesRange.XMax;
                    break;
                case LogoHorizontalAlignment.Center:
                    u = shapesRange.Center.X;
                    break;
            }
            switch (inVerticalAlignment)
            {
                case LogoVerticalAlignment.Bottom:
                    v = shapesRange.YMin;
                    break;
                case LogoVerticalAlignment.Top:
                    v = shapesRange.YMax;
                    break;
                case LogoVerticalAlignment.Center:
                    v = shapesRange.Center.Y;
                    break;
            }

            // The first partial derivatives in u and in v give the two frame axes at the surface
            // point.
            Vector dx = surface.GetDerivative(Surface.Degree.I, Surface.Degree.O, u, v);
            Vector dy = surface.GetDerivative(Surface.Degree.O, Surface.Degree.I, u, v);
            return new Frame(surface.GetPoint(u, v), (UnitVector)dx, (UnitVector)dy);
        }

        /// <summary>
        /// Returns the frame at the logo position. Position is a UV2 coordinate, and it is mapped
        /// proportionally into the UV3 range before the surface is evaluated. Returns null under
        /// the same conditions as the aligned overload.
        /// </summary>
        public Frame? GetFrame()
        {
            if (FaceReferences == null || FaceReferences.Count == 0)
                return null;

            var faceReference = FaceReferences[0];
            if (faceReference == null)
                return null;

            var face = faceReference.Face;
            if (face == null)
                return null;

            var surface = face.GetSurface();
            if (surface == null)
                return null;

            RangeF2D logoRange = GetShapesRange();
            RangeF2D shapesRange = GetShapesUV3Range();
            // The mapping divides by the UV2 XMax, not by its span. Example: XMax 10 and position
            // X 5 with a UV3 range starting at 0 with span 1 give u = 0.5.
            double u = shapesRange.XMin + (position.X / logoRange.XMax) * shapesRange.XSpan;
            double v = shapesRange.YMin + (position.Y / logoRange.YMax) * shapesRange.YSpan;

            Vector dx = surface.GetDerivative(Surface.Degree.I, Surface.Degree.O, u, v);
            Vector dy = surface.GetDerivative(Surface.Degree.O, Surface.Degree.I, u, v);
            return new Frame(surface.GetPoint(u, v), (UnitVector)dx, (UnitVector)dy);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Reports whether the first referenced face is reversed, and false when there is no
        /// reference or face. ComputeTextureScaleAndOffset uses it to mirror offset and pivot.
        /// </summary>
        public bool FaceIsReversed
        {
            get
            {
                if (FaceReferences == null || FaceReferences.Count == 0)
                    return false;
                IFaceProviderReference providerReference = FaceReferences[0];
                if (providerReference == null)
                    return false;
                IFace face = providerReference.Face;
                if (face == null)
                    return false;
                return face.GetIsReversed();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Bounding range of every UV2 coordinate across all renderings of all non-null shapes. It
        /// stays Empty when there are none. Layout, expansion and GetFrame all measure against it.
        /// </summary>
        private RangeF2D GetShapesRange()
        {
            RangeF2D shapesRange = RangeF2D.Empty;

            for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
            {
                IShape shape = GetShape(shapeIndex);
                if (shape == null)
                    continue;
                for (int renderingIndex = 0; renderingIndex < shape.Renderings.Length; renderingIndex++)
                {
                    Rendering rendering = shape.Renderings[renderingIndex];
                    // Uniting Empty with the first range copies it.
                    shapesRange.Unite(rendering.Mesh.ComputeUV2Range());
                }
            }
            return shapesRange;
        }

        /// <summary>
        /// Same walk as GetShapesRange, but over UV3 coordinates, which GetFrame treats as surface
        /// parameters.
        /// </summary>
        private RangeF2D GetShapesUV3Range()
        {
            RangeF2D range = RangeF2D.Empty;
            for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
            {
                IShape shape = GetShape(shapeIndex);
                if (shape == null)
                    continue;
                for (int renderingIndex = 0; renderingIndex < shape.Renderings.Length; renderingIndex++)
                {
                    Rendering rendering = shape.Renderings[renderingIndex];
                    // Uniting Empty with the first range copies it.
                    range.Unite(rendering.Mesh.ComputeUV3Range());
                }
            }
            return range;
        }

        #endregion

        #region Localization

        /// <summary>
        /// Display name taken from the assembly's resources. GetLocalizedName returns the same
        /// text.
        /// </summary>
        public static string LocalizedClassName
        {
            get { return Properties.Resources.Logo_Logo; }
        }

        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        /// <summary>
        /// Embedded resource name of the icon for this object type.
        /// </summary>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.logo.add";
        }

        /// <summary>
        /// Resources are resolved in the assembly that defines the runtime type.
        /// </summary>
        protected override Assembly GetResourceAssembly()
        {
            return GetType().GetTypeInfo().Assembly;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Faces the logo sits on. It may be null, and only the first entry drives reversal and
        /// framing.
        /// </summary>
        private List<IFaceProviderReference> faceReferences;
        /// <summary>
        /// Logo center in UV2 space. NaN components mean the logo has not been placed.
        /// </summary>
        private Vector2D position;
        /// <summary>
        /// When true, ExpandWidth and ExpandHeight derive the other dimension from ratio.
        /// </summary>
        private bool preserveAspect;
        /// <summary>
        /// Width / height. It is NaN after reading files older than 1.0.33, until ComputeRatio
        /// runs.
        /// </summary>
        private double ratio;
        /// <summary>
        /// Logo extent in UV2 units. The texture scale is its reciprocal.
        /// </summary>
        private Vector2D size;
        /// <summary>
        /// Rotation applied to the rotated bounding boxes and passed unchanged to the materials as
        /// texture angle.
        /// </summary>
        private float angle;

        #endregion

        #region ILogoSetter

        /// <summary>
        /// Excluded from entity and data contract serialization. Persistence goes through WriteRaw
        /// and ReadRaw instead.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<IFaceProviderReference> FaceReferences
        {
            get { return faceReferences; }
            set { SetFaceReferences(value, true); }
        }

        /// <summary>
        /// SetReferences receives the old and new lists and a delegate that stores the value and
        /// raises the change. Undo/redo handling is left to it and controlled by inManageUndoRedo.
        /// </summary>
        public void SetFaceReferences(List<IFaceProviderReference> inValue, bool inManageUndoRedo)
        {
            this.SetReferences(faceReferences, inValue,
                               delegate(List<IFaceProviderReference> v) { faceReferences = v; OnPropertyChanged("FaceReferences", FaceReferencesPM); },
                               "FaceReferences", FaceReferencesPM, inManageUndoRedo);
        }

        /// <summary>
        /// Assigns without notification or undo, as all Raw setters here do. It is meant for states
        /// where change tracking must not fire.
        /// </summary>
        public void SetFaceReferencesRaw(List<IFaceProviderReference> inValue)
        {
            faceReferences = inValue;
        }

        /// <summary>
        /// Property setters here always pass true, so assignments through them are undoable.
        /// </summary>
        public Vector2D Position
        {
            get { return position; }
            set { SetPosition(value, true); }
        }

        /// <summary>
        /// SetVector2D compares the old and new values and calls the delegate, which stores the
        /// value and raises the Position change.
        /// </summary>
        public void SetPosition(Vector2D inValue, bool inManageUndoRedo)
        {
            this.SetVector2D(position, inValue,
                             delegate(Vector2D v) { position = v; OnPropertyChanged("Position", PositionPM); },
                             "Position", inManageUndoRedo);
        }

        public void SetPositionRaw(Vector2D inValue)
        {
            position = inValue;
        }

        public bool PreserveAspect
        {
            get { return preserveAspect; }
            set { SetPreserveAspect(value, true); }
        }

        public void SetPreserveAspect(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(preserveAspect, inValue,
                          delegate(bool v) { preserveAspect = v; OnPropertyChanged("PreserveAspect", PreserveAspectPM); },
                          "PreserveAspect", inManageUndoRedo);
        }

        public void SetPreserveAspectRaw(bool inValue)
        {
            preserveAspect = inValue;
        }

        public double Ratio
        {
            get { return ratio; }
            set { SetRatio(value, true); }
        }

        public void SetRatio(double inValue, bool inManageUndoRedo)
        {
            this.SetValue(ratio, inValue,
                          delegate(double v) { ratio = v; OnPropertyChanged("Ratio", RatioPM); },
                          "Ratio", inManageUndoRedo);
        }

        public void SetRatioRaw(double inValue)
        {
            ratio = inValue;
        }

        public Vector2D Size
        {
            get { return size; }
            set { SetSize(value, true); }
        }

        public void SetSize(Vector2D inValue, bool inManageUndoRedo)
        {
            this.SetVector2D(size, inValue,
                             delegate(Vector2D v) { size = v; OnPropertyChanged("Size", SizePM); },
                             "Size", inManageUndoRedo);
        }

        public void SetSizeRaw(Vector2D inValue)
        {
            size = inValue;
        }

        public float Angle
        {
            get { return angle; }
            set { SetAngle(value, true); }
        }

        public void SetAngle(float inValue, bool inManageUndoRedo)
        {
            this.SetValue(angle, inValue,
                          delegate(float v) { angle = v; OnPropertyChanged("Angle", AnglePM); },
                          "Angle", inManageUndoRedo);
        }

        public void SetAngleRaw(float inValue)
        {
            angle = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// A new logo is unplaced (NaN position), has zero size, keeps its aspect and has ratio 1.
        /// So ComputeRatio does nothing on it until ratio is set to NaN.
        /// </summary>
        public Logo()
        {
            faceReferences = null;
            position = new Vector2D(double.NaN, double.NaN);
            size = Vector2D.V0;
            preserveAspect = true;
            ratio = 1;
            angle = 0;
        }

        /// <summary>
        /// Reads in file-version order: base data, then face references in one of three formats,
        /// then the value fields. ReadRaw repeats this logic for an existing instance, and the two
        /// must stay identical.
        /// </summary>
        protected Logo(IReader inReader)
            : base(inReader)
        {
            // Before 1.0.28 no face link was stored.
            if (inReader.FileVersion.IsBefore(1, 0, 28))
                faceReferences = null;
            else if (inReader.FileVersion.IsBefore(1, 0, 31))
            {
                // From 1.0.28 until 1.0.31, a single reference named FaceReference was stored. It
                // is wrapped in a one-entry list, and a missing reference gives a null list rather
                // than an empty one.
                IFaceProviderReference faceReference = inReader.ReadReference<IFaceProviderReference>
                (
                    "FaceReference",
                    this,
                    FaceReferencesPM
                );
                if (faceReference != null)
                    faceReferences = new List<IFaceProviderReference> { faceReference };
                else
                    faceReferences = null;
            }
            else
            {
                faceReferences = inReader.ReadReferences<IFaceProviderReference>
                (
                    "FaceReferences",
                    this,
                    FaceReferencesPM
                );
                // Files from 1.0.31 until 1.0.33 also hold two alignment bytes. They are read here
                // but no field keeps them.
                if (inReader.FileVersion.IsBefore(1, 0, 33))
                {
                    LogoHorizontalAlignment horizontalAlignment = (LogoHorizontalAlignment)inReader.ReadEnumAsByte("HorizontalAlignment");
                    LogoVerticalAlignment verticalAlignment = (LogoVerticalAlignment)inReader.ReadEnumAsByte("VerticalAlignment");
                }
            }

            // Before 1.0.33 the value fields were absent. They get the constructor defaults,
            // except ratio, which is NaN so that ComputeRatio can derive it from a texture.
            if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                position = new Vector2D(double.NaN, double.NaN);
                size = Vector2D.V0;
                preserveAspect = true;
                ratio = double.NaN;
                angle = 0;
            }
            else
            {
                position = inReader.ReadReadableStruct<Vector2D>("Position");
                size = inReader.ReadReadableStruct<Vector2D>("Size");
                preserveAspect = inReader.ReadBool("PreserveAspect");
                ratio = inReader.ReadDouble("Ratio");
                angle = inReader.ReadFloat("Angle");
            }
        }

        /// <summary>
        /// Clone path: no CopyingInfos, so the face reference list is duplicated but points to the
        /// same reference objects.
        /// </summary>
        public Logo(Logo inLogo)
            : this(inLogo, null)
        {
        }

        public Logo(Logo inLogo, CopyingInfos inInfos)
            : base(inLogo, inInfos)
        {
            // With CopyingInfos the references are copied through it. Without it, the list is
            // copied shallowly, or stays null if the source is null.
            if (inInfos != null)
                faceReferences = inInfos.CopyReferences(inLogo.faceReferences);
            else
                faceReferences = inLogo.faceReferences != null ? new List<IFaceProviderReference>(inLogo.faceReferences) : null;

            position = inLogo.position;
            size = inLogo.size;
            preserveAspect = inLogo.preserveAspect;
            ratio = inLogo.ratio;
            angle = inLogo.angle;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Yields the base items first, then every item behind each face reference. A null
        /// reference list adds nothing.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;
            if (faceReferences != null)
            {
                foreach (IFaceProviderReference reference in faceReferences)
                    foreach (IEditable item in reference.ReferencedItems)
                        yield return item;
            }
        }

        /// <summary>
        /// Each item behind a face reference is reported with the FaceReferences property name and
        /// its modification kind. The foreach casts every entry to IAssemblyReference.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference pair in base.GetByReferenceItems())
                yield return pair;
            if (faceReferences != null)
            {
                foreach (IAssemblyReference reference in faceReferences)
                    foreach (IEditable item in reference.ReferencedItems)
                        yield return new ByReference(item, "FaceReferences", FaceReferencesPM);
            }
        }

        #endregion

        #region Public methods

        public override bool Equals(object obj)
        {
            return Equals(obj as Logo);
        }

        /// <summary>
        /// Identity hash, so the value is stable while the mutable fields change and is independent
        /// of Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region IUnreferenceable

        /// <summary>
        /// Face references are cleared first, with the same undo setting, and then the base
        /// releases its own references.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            SetFaceReferences(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        #endregion

        #region ILogo

        /// <summary>
        /// The getter returns the Metallic value of the first material found, or 0 when no shape
        /// has one. The setter writes the value to every material with undo recording.
        /// </summary>
        public float TextureMetallic
        {
            get
            {
                for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
                {
                    IShape shape = GetShape(shapeIndex);
                    if (shape == null)
                        continue;
                    IMaterial material = shape.Material;
                    if (material != null)
                        return material.Metallic;
                }
                return default(float);
            }
            set
            {
                for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
                {
                    IShape shape = GetShape(shapeIndex);
                    if (shape == null)
                        continue;
                    IMaterial material = shape.Material;
                    if (material != null)
                        material.SetMetallic(value, true);
                }
            }
        }

        /// <summary>
        /// Same pattern as TextureMetallic, applied to Smoothness.
        /// </summary>
        public float TextureSmoothness
        {
            get
            {
                for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
                {
                    IShape shape = GetShape(shapeIndex);
                    if (shape == null)
                        continue;
                    IMaterial material = shape.Material;
                    if (material != null)
                        return material.Smoothness;
                }
                return default(float);
            }
            set
            {
                for (int shapeIndex = 0; shapeIndex < ShapesCount; shapeIndex++)
                {
                    IShape shape = GetShape(shapeIndex);
                    if (shape == null)
                        continue;
                    IMaterial material = shape.Material;
                    if (material != null)
                        material.SetSmoothness(value, true);
                }
            }
        }

        #endregion

        #region IExternalPathProvider

        /// <summary>
        /// After the base list, each material of every shape, gathered recursively, adds its
        /// external files. The set uses reference equality, so a shape reached twice is visited
        /// once.
        /// </summary>
        public override void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
        {
            base.GetExternalFiles(ioExternalFiles);

            HashSet<IShape> shapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            GetShapesRecursively(shapes);
            foreach (IShape shape in shapes)
            {
                IMaterial material = shape.Material;
                if (material != null)
                    material.GetExternalFiles(ioExternalFiles);
            }
        }

        /// <summary>
        /// Same shape walk as GetExternalFiles, rebasing each material's relative paths from the
        /// old root to the new one.
        /// </summary>
        public override void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {
            base.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);

            HashSet<IShape> shapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            GetShapesRecursively(shapes);
            foreach (IShape shape in shapes)
            {
                IMaterial material = shape.Material;
                if (material != null)
                    material.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
            }
        }

        #endregion

        #region ISimilar

        /// <summary>
        /// Face references are compared with AreSimilar. Position and size must match exactly,
        /// ratio and angle within a tolerance, and then the base must be similar.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            Logo other = inOther as Logo;
            if (other == null)
                return false;
            if (!Editable.AreSimilar(faceReferences, other.faceReferences))
                return false;
            if (!position.Equals(other.position))
                return false;
            if (!size.Equals(other.size))
                return false;
            if (preserveAspect != other.preserveAspect)
                return false;
            if (!ratio.EqualsWithTol(other.ratio))
                return false;
            if (!angle.EqualsWithTol(other.angle))
                return false;
            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable<Logo>

        /// <summary>
        /// Like IsSimilar, except that the face reference lists must hold the same reference
        /// objects (ListReferenceEquals).
        /// </summary>
        public bool Equals(Logo other)
        {
            if (other == null)
                return false;
            if (EqualsExtension.ListReferenceEquals(faceReferences, other.faceReferences) == false)
                return false;
            if (position.Equals(other.position) == false)
                return false;
            if (size.Equals(other.size) == false)
                return false;
            if (preserveAspect != other.preserveAspect)
                return false;
            if (ratio.EqualsWithTol(other.ratio) == false)
                return false;
            if (angle.EqualsWithTol(other.angle) == false)
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Copies each field that differs from the other logo through the undoable setters. The
        /// reference list is assigned as the same instance, not duplicated.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            Logo other = inOther as Logo;
            if (other == null)
                return false;
            bool equalised = false;
            if (EqualsExtension.ListReferenceEquals(faceReferences, other.faceReferences) == false)
            {
                FaceReferences = other.faceReferences;
                equalised = true;
            }
            if (position.Equals(other.position) == false)
            {
                Position = other.position;
                equalised = true;
            }
            if (size.Equals(other.size) == false)
            {
                Size = other.size;
                equalised = true;
            }
            if (preserveAspect != other.preserveAspect)
            {
                PreserveAspect = other.preserveAspect;
                equalised = true;
            }
            if (ratio.EqualsWithTol(other.ratio) == false)
            {
                Ratio = other.ratio;
                equalised = true;
            }
            if (angle.EqualsWithTol(other.angle) == false)
            {
                Angle = other.angle;
                equalised = true;
            }
            // base.Equalise is on the left of ||, so it runs even when a field here already
            // changed. The result is true if either side changed anything.
            return base.Equalise(inOther) || equalised;
        }

        #endregion

        #region KnownObject

        /// <summary>
        /// Target of the KnownType attribute. It returns every type the application's known object
        /// factory lists, so data contract serialization can resolve derived objects.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// TypeIdentifier is a fixed value per class. The two delegates below create instances from
        /// scratch or from a reader.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new Logo(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new Logo(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Logo) };
        }

        #endregion

        #region IReplaceable

        /// <summary>
        /// Reference replacement only runs when this logo has a list. The non-short-circuit | makes
        /// base.Replace run in every case.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            Logo other = inOther as Logo;
            if (other == null)
                return false;

            bool replaced = false;
            if (faceReferences != null)
                replaced |= inInfos.ReplaceReferences(this, faceReferences, other.faceReferences);

            return replaced | base.Replace(other, inInfos);
        }

        #endregion

        #region ICloneable

        public override object Clone()
        {
            return new Logo(this);
        }

        #endregion

        #region ICopyable

        /// <summary>
        /// Copy with CopyingInfos, so face references are remapped by the infos instead of shared.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new Logo(this, inInfos);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Writes base data, then references, position, size, preserveAspect, ratio and angle, in
        /// the order the 1.0.33+ read path expects. The returned length is the sum of all parts.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long length = base.WriteRaw(inWriter);
            length += inWriter.WriteReferences("FaceReferences", faceReferences);
            length += inWriter.WriteWritableStruct("Position", ref position);
            length += inWriter.WriteWritableStruct("Size", ref size);
            length += inWriter.WriteBool("PreserveAspect", preserveAspect);
            length += inWriter.WriteDouble("Ratio", ratio);
            length += inWriter.WriteFloat("Angle", angle);
            return length;
        }

        #endregion

        #region IReadable

        /// <summary>
        /// Reloads an existing instance. The version branches and defaults must match the reader
        /// constructor and WriteRaw.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            if (inReader.FileVersion.IsBefore(1, 0, 28))
                faceReferences = null;
            else if (inReader.FileVersion.IsBefore(1, 0, 31))
            {
                IFaceProviderReference faceReference = inReader.ReadReference<IFaceProviderReference>
                (
                    "FaceReference",
                    this,
                    FaceReferencesPM
                );
                if (faceReference != null)
                    faceReferences = new List<IFaceProviderReference> { faceReference };
                else
                    faceReferences = null;
            }
            else
            {
                faceReferences = inReader.ReadReferences<IFaceProviderReference>
                (
                    "FaceReferences",
                    this,
                    FaceReferencesPM
                );
                if (inReader.FileVersion.IsBefore(1, 0, 33))
                {
                    // Alignment bytes from files between 1.0.31 and 1.0.33 are read, but no field
                    // keeps them.
                    LogoHorizontalAlignment horizontalAlignment = (LogoHorizontalAlignment)inReader.ReadEnumAsByte("HorizontalAlignment");
                    LogoVerticalAlignment verticalAlignment = (LogoVerticalAlignment)inReader.ReadEnumAsByte("VerticalAlignment");
                }
            }

            if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                position = new Vector2D(double.NaN, double.NaN);
                size = Vector2D.V0;
                preserveAspect = true;
                // NaN marks the ratio as unknown, so a later ComputeRatio call can fill it.
                ratio = double.NaN;
                angle = 0;
            }
            else
            {
                position = inReader.ReadReadableStruct<Vector2D>("Position");
                size = inReader.ReadReadableStruct<Vector2D>("Size");
                preserveAspect = inReader.ReadBool("PreserveAspect");
                ratio = inReader.ReadDouble("Ratio");
                angle = inReader.ReadFloat("Angle");
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Returned by GetTypeIdentifier to identify this class among known objects.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("3B622F00-3429-43E4-AD89-41096C287E21");

        #endregion
    }
}
