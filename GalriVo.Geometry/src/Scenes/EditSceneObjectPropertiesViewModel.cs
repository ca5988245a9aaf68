/*
 * Exposes a scene object's attribute flags as separate bindable properties and holds a pending
 * layer choice for the edit dialog. Each flag setter builds a new flag set from the object's
 * current attributes and writes it straight onto the object, so changes reach the object before
 * the command accepts them. The layer is only stored here and is applied by the command on accept.
 * When the object reports that its attributes changed, all four flag-based properties are
 * re-raised, since they are all computed from that one value.
 */
namespace GalriVo.Geometry.Scenes
{
    using GalriVo.Base.UI.ViewModels;
    using System.ComponentModel;

    public class EditSceneObjectPropertiesViewModel : EditableViewModel<ISceneObject>
    {
        /// <summary>
        /// Starts as the object's current layer and stays local to the view model until the command
        /// moves the object.
        /// </summary>
        private Layers.Layer layer;

        public bool RepresentsFloor
        {
            get
            {
                SceneObjectAttributes attributes = Editable.Attributes;
                return attributes.Contains(SceneObjectAttributes.RepresentsFloor);
            }
            set
            {
                // Returns early when the flag already matches, so a no-op causes no write and no
                // notification.
                if (Editable.Attributes.Contains(SceneObjectAttributes.RepresentsFloor) == value)
                {
                    return;
                }

                SceneObjectAttributes attributes = Editable.Attributes;
                if (value)
                {
                    attributes |= SceneObjectAttributes.RepresentsFloor;
                }
                else
                {
                    attributes &= ~SceneObjectAttributes.RepresentsFloor;
                }

                // Other bits are kept untouched, because only this one flag is set or cleared.
                if (Editable.Attributes == attributes)
                {
                    return;
                }

                Editable.Attributes = attributes;
                OnPropertyChanged("RepresentsFloor");
            }
        }

        public bool NotVisibleInAR
        {
            get
            {
                SceneObjectAttributes attributes = Editable.Attributes;
                return attributes.Contains(SceneObjectAttributes.NotVisibleInAR);
            }
            set
            {
                if (Editable.Attributes.Contains(SceneObjectAttributes.NotVisibleInAR) == value)
                {
                    return;
                }

                SceneObjectAttributes attributes = Editable.Attributes;
                if (value)
                {
                    attributes |= SceneObjectAttributes.NotVisibleInAR;
                }
                else
                {
                    attributes &= ~SceneObjectAttributes.NotVisibleInAR;
                }

                if (Editable.Attributes == attributes)
                {
                    return;
                }

                Editable.Attributes = attributes;
                OnPropertyChanged("NotVisibleInAR");
            }
        }

        public bool LodDefaultValue
        {
            get
            {
                // True only when none of the three LOD flags is set.
                return !Editable.Attributes.Contains(SceneObjectAttributes.LOD_None) &&
                    !Editable.Attributes.Contains(SceneObjectAttributes.LOD_TwoLevels) &&
                    !Editable.Attributes.Contains(SceneObjectAttributes.LOD_ThreeLevels);
            }
            set
            {
                SceneObjectAttributes attributes = Editable.Attributes;
                // All three LOD flags are cleared first, and false then selects LOD_None. For
                // example, with LOD_TwoLevels set, assigning false leaves only LOD_None, while
                // assigning true leaves no LOD flag at all.
                attributes &= ~(SceneObjectAttributes.LOD_None | SceneObjectAttributes.LOD_TwoLevels | SceneObjectAttributes.LOD_ThreeLevels);
                if (!value)
                {
                    attributes |= SceneObjectAttributes.LOD_None;
                }

                if (Editable.Attributes == attributes)
                {
                    return;
                }

                Editable.Attributes = attributes;
                OnPropertyChanged("LodDefaultValue");
            }
        }

        public Meshes.LodMode LodMode
        {
            get
            {
                // Flags are tested in the order None, TwoLevels, ThreeLevels, so the first one
                // present wins. With no LOD flag set this still reports None, even though
                // LodDefaultValue is then true.
                if (Editable.Attributes.Contains(SceneObjectAttributes.LOD_None))
                {
                    return Meshes.LodMode.None;
                }
                else if (Editable.Attributes.Contains(SceneObjectAttributes.LOD_TwoLevels))
                {
                    return Meshes.LodMode.TwoLevels;
                }
                else if (Editable.Attributes.Contains(SceneObjectAttributes.LOD_ThreeLevels))
                {
                    return Meshes.LodMode.ThreeLevels;
                }
                return Meshes.LodMode.None;
            }
            set
            {
                SceneObjectAttributes attributes = Editable.Attributes;
                attributes &= ~(SceneObjectAttributes.LOD_None | SceneObjectAttributes.LOD_TwoLevels | SceneObjectAttributes.LOD_ThreeLevels);
                // A value not listed in the switch leaves all three LOD flags cleared, the same
                // state that LodDefaultValue true produces.
                switch (value)
                {
                    case Meshes.LodMode.None:
                        attributes |= SceneObjectAttributes.LOD_None;
                        break;
                    case Meshes.LodMode.TwoLevels:
                        attributes |= SceneObjectAttributes.LOD_TwoLevels;
                        break;
                    case Meshes.LodMode.ThreeLevels:
                        attributes |= SceneObjectAttributes.LOD_ThreeLevels;
                        break;
                }

                if (Editable.Attributes == attributes)
                {
                    return;
                }

                Editable.Attributes = attributes;
                OnPropertyChanged("LodMode");
            }
        }

        public Layers.Layer Layer
        {
            get { return layer; }
            set
            {
                if (layer == value)
                {
                    return;
                }

                layer = value;
                OnPropertyChanged("Layer");
            }
        }

        public EditSceneObjectPropertiesViewModel(string inTitle, ISceneObject inSceneObject)
            : base(inTitle, inSceneObject)
        {
            // A null scene object gives a null starting layer instead of throwing here.
            layer = inSceneObject?.GetLayer();
        }

        protected override void OnEditablePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the Attributes property triggers the extra notifications; other editable
            // changes go straight to the base handler.
            if(string.Equals(e.PropertyName, "Attributes", System.StringComparison.Ordinal))
            {
                OnPropertyChanged("RepresentsFloor");
                OnPropertyChanged("NotVisibleInAR");
                OnPropertyChanged("LodDefaultValue");
                OnPropertyChanged("LodMode");
            }
            base.OnEditablePropertyChanged(sender, e);
        }
    }
}
