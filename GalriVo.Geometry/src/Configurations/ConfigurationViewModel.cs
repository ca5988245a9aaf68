/*
 * Exposes a Configuration's user name and its apply filter to the UI as editable properties. Each
 * boolean is the inverse of one ApplyConfigurationStatesFilters bit: a set bit excludes that
 * category when the configuration is applied, so the property shows true when the bit is clear.
 * Writes go through the Configuration's setters, and ManageUndoRedo from the subclass is passed
 * with every write.
 */
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.Configurations
{
    public abstract class ConfigurationViewModel : EditableViewModel<Configuration>
    {
        #region Properties

        /// <summary>
        /// Passed to every setter call below, so each concrete subclass decides the undo flag for
        /// all edits made through this view model.
        /// </summary>
        protected abstract bool ManageUndoRedo { get; }

        public string UserName
        {
            get => Editable.UserName;

            set { Editable.SetUserName(value, ManageUndoRedo); }
        }

        public bool Visibility
        {
            get => !Editable.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Visibility);

            set
            {
                // Reads the whole flag value and changes only the Visibility bit, so the other
                // categories keep their setting. Example: a filter of Positioning, set with value
                // false, becomes Positioning|Visibility and the getter then returns false.
                var last = Editable.ApplyFilter;

                if (value)
                    last &= ~ApplyConfigurationStatesFilters.Visibility;
                else
                    last |= ApplyConfigurationStatesFilters.Visibility;

                Editable.SetApplyFilter(last, ManageUndoRedo);
            }
        }

        /// <summary>
        /// Same read-modify-write pattern for the Positioning bit, which the frame reference state
        /// list tests before applying any frames.
        /// </summary>
        public bool Positionings
        {
            get => !Editable.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Positioning);

            set
            {
                var last = Editable.ApplyFilter;

                if (value)
                    last &= ~ApplyConfigurationStatesFilters.Positioning;
                else
                    last |= ApplyConfigurationStatesFilters.Positioning;

                Editable.SetApplyFilter(last, ManageUndoRedo);
            }
        }

        public bool Materials
        {
            get => !Editable.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Material);

            set
            {
                var last = Editable.ApplyFilter;

                if (value)
                    last &= ~ApplyConfigurationStatesFilters.Material;
                else
                    last |= ApplyConfigurationStatesFilters.Material;

                Editable.SetApplyFilter(last, ManageUndoRedo);
            }
        }

        public bool Kinematics
        {
            get => !Editable.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Kinematic);

            set
            {
                var last = Editable.ApplyFilter;

                if (value)
                    last &= ~ApplyConfigurationStatesFilters.Kinematic;
                else
                    last |= ApplyConfigurationStatesFilters.Kinematic;

                Editable.SetApplyFilter(last, ManageUndoRedo);
            }
        }

        #endregion

        #region Ctor

        protected ConfigurationViewModel(string inTitle, Configuration inConfiguration) : base(inTitle, inConfiguration) { }

        #endregion
    }
}
