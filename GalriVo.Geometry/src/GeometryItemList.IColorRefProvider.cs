/*
 * Exposes the list's colour as an editable property and reports colour as the only kind of
 * geometry data this provider offers. Assigning Color always goes through SetColor with undo/redo
 * management on. SetColorRaw writes the field with no notification and no undo entry.
 */
namespace GalriVo.Geometry
{
    using System.Runtime.Serialization;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Geometry;

    using GalriVo.Geometry.Providers;

    partial class GeometryItemList : IColorRefProvider
    {
        [ColorParameterType(ResourceType = typeof(Properties.Resources), Name = "Shape_Color")]
        [DataMember(EmitDefaultValue = false)]
        public Color Color
        {
            get { return this.color; }
            set { this.SetColor(value, true); }
        }

        public void SetColor(Color inValue, bool inManageUndoRedo)
        {
            // Passes the old value, the new value and a lambda that stores the field and raises
            // the Color change notification, with inManageUndoRedo telling the helper whether to
            // record the change.
            this.SetColor(this.color, inValue, v => { this.color = v; this.OnPropertyChanged("Color", PropertyModifications.Color); }, "Color", inManageUndoRedo);
        }

        public void SetColorRaw(Color inValue)
        {
            this.color = inValue;
        }

        public bool CanChangeColor
        {
            get
            {
                return true;
            }
        }

        public GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Color; }
        }

        public bool HasColor()
        {
            // A null colour means "no colour". Both public non-copy constructors start with null,
            // so HasColor is false until a colour is set or read.
            return this.color != null;
        }

        public Color GetColor()
        {
            return this.color;
        }
    }
}
