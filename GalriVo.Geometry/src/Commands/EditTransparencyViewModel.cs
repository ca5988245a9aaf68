/*
 * Keeps one transparency value for all shapes beneath an assembly and pushes edits to every one of
 * them. Setting Colorable gathers the shapes into a set compared by reference, reads the alpha of
 * a representative shape and subscribes to that shape's changes. SetTransparency writes through
 * EditTransparencyCommand.ApplyTransparency with undo/redo and notifies the view, while
 * SetTransparencyRaw uses ApplyTransparencyRaw and raises no notification. The skipEvent flag is
 * held during each write so that the representative shape's own Color notifications are not fed
 * back into the value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Represents the view model for <see cref="EditTransparencyCommand" />.
    /// </summary>
    public sealed class EditTransparencyViewModel : ViewModel
    {
        /// <summary>
        /// Shapes under Colorable, compared by reference; cleared and rebuilt on each Colorable
        /// change and the target of every transparency write.
        /// </summary>
        private readonly HashSet<IShape> shapes;

        /// <summary>
        /// The one shape whose PropertyChanged is subscribed; GetFromFirstShape unsubscribes the
        /// previous shape before choosing a new one.
        /// </summary>
        private IShape firstShape;
        /// <summary>
        /// True while this view model writes colors, so FirstShape_PropertyChanged ignores the
        /// notifications it causes itself.
        /// </summary>
        private bool skipEvent;

        private IAssembly colorable;
        private byte transparency;

        /// <summary>
        /// Gets or sets the colorable assembly.
        /// </summary>
        /// <value>
        /// The colorable assembly.
        /// </value>
        public IAssembly Colorable
        {
            get
            {
                return this.colorable;
            }
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            set
            {
                if (ReferenceEquals(this.colorable, value))
                { return; }

                this.colorable = value;

                this.shapes.Clear();
                this.OnPropertyChanged("Colorable");

                if (this.colorable != null)
                {
                    this.colorable.GetShapesRecursively(this.shapes);

                    // Going through the Transparency setter rather than the field means that, when
                    // the first shape's alpha differs from the current value, that alpha is
                    // written to every collected shape with undo/redo managed; when it is equal,
                    // nothing is written.
                    this.Transparency = this.GetFromFirstShape();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current transparency.
        /// </summary>
        /// <value>
        /// The current transparency.
        /// </value>
        public byte Transparency
        {
            get
            {
                return this.transparency;
            }
            set
            {
                this.SetTransparency(value, true);
            }
        }

        /// <summary>
        /// Sets the transparency using the command.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">Value indicating whether the undo/redo operation must be managed.</param>
        public void SetTransparency(byte inValue, bool inManageUndoRedo)
        {
            // An unchanged value returns early, so no shape is touched and no notification is
            // raised.
            if (this.transparency == inValue)
            {
                return;
            }

            this.transparency = inValue;

            if (this.shapes != null && this.shapes.Count > 0)
            {
                try
                {
                    this.skipEvent = true;
                    EditTransparencyCommand.ApplyTransparency(this.shapes, this.transparency, inManageUndoRedo);
                }
                finally
                {
                    // Resetting in finally keeps skipEvent from staying true if applying throws,
                    // which would otherwise silence later outside color changes.
                    this.skipEvent = false;
                }
            }

            this.OnPropertyChanged("Transparency");
        }

        /// <summary>
        /// Sets the transparency using the property changed.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetTransparencyRaw(byte inValue)
        {
            if (this.transparency == inValue)
            {
                return;
            }

            this.transparency = inValue;

            if (this.shapes != null && this.shapes.Count > 0)
            {
                try
                {
                    this.skipEvent = true;
                    // Unlike SetTransparency, no Transparency notification follows, so bound views
                    // are not told of this change.
                    EditTransparencyCommand.ApplyTransparencyRaw(this.shapes, this.transparency);
                }
                finally
                {
                    this.skipEvent = false;
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EditTransparencyViewModel" /> class.
        /// </summary>
        /// <param name="inTitle">The view model title.</param>
        public EditTransparencyViewModel(string inTitle) : base(inTitle)
        {
            this.shapes = new HashSet<IShape>((new SceneObjectReferenceEqualityComparer<IShape>()));

            this.firstShape = null;
            this.skipEvent = false;

            this.colorable = null;
            // 255 is also what GetFromFirstShape reports for no colorable, no shapes, no usable
            // first shape or a shape without a color.
            this.transparency = 255;
        }

        private byte GetFromFirstShape()
        {
            if (this.colorable == null) { return 255; }
            if (this.shapes.Count == 0) { return 255; }

            if (this.firstShape != null)
            {
                // Unsubscribing first keeps at most one shape attached to this handler at a time.
                this.firstShape.PropertyChanged -= this.FirstShape_PropertyChanged;
            }

            this.firstShape = this.GetFirstShape();
            if (this.firstShape == null) { return 255; }

            if (this.firstShape != null)
            {
                this.firstShape.PropertyChanged += this.FirstShape_PropertyChanged;
            }

            return GetTransparency(this.firstShape);
        }

        private static byte GetTransparency(IShape inShape)
        {
            if (inShape.Color == null) { return 255; }
            return inShape.Color.A;
        }

        private void FirstShape_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.skipEvent) { return; }

            // Only Color changes matter. The field is set directly instead of through
            // SetTransparency, so an outside edit of this shape updates the view but is not copied
            // to the other shapes.
            if (!string.Equals(e.PropertyName, "Color", StringComparison.Ordinal)) { return; }

            IShape shape = sender as IShape;
            if (shape == null) { return; }
            byte alpha = GetTransparency(shape);

            if (this.transparency == alpha)
            {
                return;
            }

            this.transparency = alpha;

            this.OnPropertyChanged("Transparency");
        }

        private IShape GetFirstShape()
        {
            // HashSet enumeration order decides which shape counts as first; null shapes and those
            // that cannot change material are skipped.
            foreach (IShape item in this.shapes)
            {
                IShape shape = item;
                if (shape == null) { continue; }
                if (!shape.CanChangeMaterial) { continue; }

                if (shape.IsOccurrence)
                {
                    ShapeOccurrence occurence = shape as ShapeOccurrence;
                    if (occurence == null) { continue; }

                    // An occurrence sharing material and color with its source is swapped for the
                    // source, so the source's alpha is read and its changes watched; occurrences
                    // that are not ShapeOccurrence are skipped.
                    if (occurence.SharesMaterialAndColorWithSource)
                    {
                        shape = occurence.Source;
                    }
                }

                return shape;
            }

            return null;
        }
    }
}
