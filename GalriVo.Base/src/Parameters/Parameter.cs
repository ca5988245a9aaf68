/*
 * Exposes one typed value of an owner object as a parameter. Reads and writes go through the path,
 * which resolves the value from the owner. Metadata, validation rules and localisable texts are
 * delegated to the parameter type object. On construction it subscribes to PropertyChanged of the
 * deepest owner the path reaches and turns changes of the matching property name into
 * ParameterValueChanged events. Validate runs the type's validation on the current value and
 * raises ValidationResultsChanged only when the result list differs. Identity is a Guid made per
 * instance, so two parameters bound to the same property are still different.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterInfos;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters
{
    public class Parameter<T> : IParameter
    {
        #region Member variables

        /// <summary>
        /// Not readonly: Validate swaps in a whole new list rather than editing this one, so code
        /// holding the old ValidationResults reference keeps the previous results.
        /// </summary>
        private System.Collections.Generic.List<ValidationResult> validationResults;

        private readonly Guid identifer;
        private readonly IParametersContainer owner;
        /// <summary>
        /// The setters that forward to this object, such as Rules, Category or Name, change it, so
        /// any other parameter holding the same type instance sees the change too.
        /// </summary>
        private readonly ParameterType<T> parameterType;
        private readonly IParameterTypePath path;

        #endregion

        #region Properties

        /// <inheritdoc />
        public Guid Identifer => this.identifer;

        /// <inheritdoc />
        public IParametersContainer Owner => this.owner;

        /// <inheritdoc />
        public Type ParameterValueType => typeof(T);

        /// <inheritdoc />
        public IParameterType ParameterType => this.parameterType;

        /// <inheritdoc />
        public IParameterTypePath Path => this.path;

        /// <inheritdoc />
        public ValidationRules<T> Rules
        {
            get => this.parameterType.Rules;
            set => this.parameterType.Rules = value;
        }

        /// <inheritdoc />
        public System.Collections.Generic.List<ValidationResult> ValidationResults => validationResults;

        #endregion
        #region Constructors

        /// <inheritdoc />
        public Parameter(ParameterType<T> inParameterType, IParametersContainer inOwner, IParameterTypePath inPath)
        {
            this.identifer = Guid.NewGuid();
            this.owner = inOwner;
            this.path = inPath;
            this.parameterType = inParameterType;

            // Starts empty, with room for two results.
            this.validationResults = new System.Collections.Generic.List<ValidationResult>(2);

            // Path and owner are assigned above because GetDeepestOwner reads both. If the deepest
            // owner does not raise PropertyChanged, no subscription is made and owner changes
            // never raise ParameterValueChanged.
            INotifyPropertyChanged inpc = this.GetDeepestOwner() as INotifyPropertyChanged;
            if (inpc != null)
                inpc.PropertyChanged += OwnerOnPropertyChanged;
        }

        /// <inheritdoc />
        public Parameter(ParameterType<T> inParameterType, IParametersContainer inOwner, IParameterTypePath inPath, IParameterInfo inInfo) : this(inParameterType, inOwner, inPath)
        {
        }

        #endregion
        #region Methods

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Only another Parameter<T> with the same T can be equal; a Parameter<int> and a
            // Parameter<string> never compare equal.
            var otherParameter = obj as Parameter<T>;

            if (otherParameter == null)
                return false;

            // Calls the IParameter overload, which compares identifiers.
            return this.Equals(otherParameter);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the identifier, the same field Equals compares.
            return this.identifer.GetHashCode();
        }

        /// <inheritdoc />
        public bool Equals(IParameter other)
        {
            return this.identifer == other.Identifer;
        }

        /// <inheritdoc />
        public ParameterType<T> GetParameterType()
        {
            return this.parameterType;
        }

        #region IParameter implementation
        /// <summary>
        /// Gets or sets the current value of this parameter.
        /// </summary>
        public object CurrentValue
        {
            get => this.GetValue();
            set
            {
                // Values of another type are ignored silently: for T int, assigning the string "5"
                // leaves the value unchanged, and null is ignored too because the pattern never
                // matches null.
                if (value is T tvalue)
                    this.SetValue(tvalue);
            }
        }
        #endregion

        /// <inheritdoc />
        public object GetDeepestOwner()
        {
            return this.path.GetDeepestOwner(this.owner);
        }

        /// <inheritdoc />
        public T GetValue()
        {
            // The cast throws if the path returns something that is not a T; for a value type T, a
            // null from the path throws as well.
            return (T)this.path.GetValue(this.owner);
        }

        /// <inheritdoc />
        public void SetValue(T inValue)
        {
            this.path.SetValue(this.owner, inValue);
        }

        /// <inheritdoc />
        public System.Reflection.PropertyInfo Property
        {
            get => this.parameterType.Property;
            set => this.parameterType.Property = value;
        }

        /// <inheritdoc />
        public string Category
        {
            get => this.parameterType.Category;
            set => this.parameterType.Category = value;
        }

        /// <inheritdoc />
        public bool ErrorIfNullOrEmpty
        {
            get => this.parameterType.ErrorIfNullOrEmpty;
            set =>this.parameterType.ErrorIfNullOrEmpty =value;
        }

        /// <inheritdoc />
        public virtual bool IsNullOrEmpty()
        {
            // The null-or-empty test is defined by the parameter type and applied to the current
            // value.
            return this.parameterType.IsNullOrEmpty(this.GetValue());
        }

        /// <inheritdoc />
        public bool Validate()
        {
            System.Collections.Generic.List<ValidationResult> validationResult;
            T value = this.GetValue();
            // The type fills validationResult; result is returned whether or not the stored list
            // changes.
            bool result = this.parameterType.Validate(value, out validationResult);

            // When ListEquals finds the new and stored lists equal, nothing is replaced and no
            // event is raised, so validating again with the same outcome is quiet.
            if (!EqualsExtension.ListEquals(validationResult, this.validationResults))
            {
                this.validationResults = validationResult;
                this.OnValidationResultsChangedEventHandler(this.validationResults);
            }

            return result;
        }

        /// <inheritdoc />
        public virtual IParameterInfo GetInfo()
        {
            // The base returns null; FormulaParameter overrides this to return an info object for
            // itself.
            return null;
        }

        #region Events
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string inPropertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }
        #endregion

        private void OwnerOnPropertyChanged(object inSender, PropertyChangedEventArgs inPropertyChangedEventArgs)
        {
            // Only the owner property that the type's Property names counts. Property must be
            // non-null while the subscription exists, or every owner change throws here.
            if(!string.Equals(inPropertyChangedEventArgs.PropertyName, this.parameterType.Property.Name,System.StringComparison.Ordinal))
                return;

            this.OnParameterValueChangedEventHandler();
        }

        /// <inheritdoc />
        public event ParameterValueChangedEventHandler ParameterValueChanged;

        protected virtual void OnParameterValueChangedEventHandler()
        {
            // The event args carry the deepest owner as the path resolves it at this moment, not
            // the event sender.
            this.ParameterValueChanged?.Invoke(this, new ParameterValueChangedEventArgs(this.GetDeepestOwner(), this));
        }

        /// <inheritdoc />
        public event ValidationResultsChangedEventHandler ValidationResultsChanged;

        protected virtual void OnValidationResultsChangedEventHandler(System.Collections.Generic.List<ValidationResult> inValidationResults)
        {
            this.ValidationResultsChanged?.Invoke(this, new ValidationResultsChangedEventArgs(inValidationResults));
        }
        #endregion

        #region ILocalisableDescription delegates to attributes
        /// <inheritdoc />
        public string ShortName
        {
            // Each of the members in this region reads or writes the parameter type, so display
            // and localisation settings belong to the type, not to the parameter.
            get => this.parameterType.ShortName;
            set => this.parameterType.ShortName = value;
        }

        /// <inheritdoc />
        public string Name
        {
            get => this.parameterType.Name;
            set => this.parameterType.Name = value;
        }

        /// <inheritdoc />
        public string Description
        {
            get => this.parameterType.Description;
            set => this.parameterType.Description = value;
        }

        /// <inheritdoc />
        public string Prompt
        {
            get => this.parameterType.Prompt;
            set => this.parameterType.Prompt = value;
        }

        /// <inheritdoc />
        public string GroupName
        {
            get => this.parameterType.GroupName;
            set => this.parameterType.GroupName = value;
        }

        /// <inheritdoc />
        public Assembly IconResourceAssembly
        {
            get => this.parameterType.IconResourceAssembly;
            set => this.parameterType.IconResourceAssembly = value;
        }

        /// <inheritdoc />
        public Type IconResourceAssemblyType
        {
            get => this.ParameterType.IconResourceAssemblyType;
            set => this.ParameterType.IconResourceAssemblyType = value;
        }

        /// <inheritdoc />
        public string IconResourceName
        {
            get => this.parameterType.IconResourceName;
            set => this.parameterType.IconResourceName = value;
        }

        /// <inheritdoc />
        public virtual Type ResourceType
        {
            get => this.parameterType.ResourceType;
            set => this.parameterType.ResourceType = value;
        }

        /// <inheritdoc />
        public bool AutoGenerateField
        {
            get => this.parameterType.AutoGenerateField;
            set => this.parameterType.AutoGenerateField = value;
        }

        /// <inheritdoc />
        public bool AutoGenerateFilter
        {
            get => this.parameterType.AutoGenerateFilter;
            set => this.parameterType.AutoGenerateFilter = value;
        }

        /// <inheritdoc />
        public int Order
        {
            get => this.parameterType.Order;
            set => this.parameterType.Order = value;
        }

        /// <inheritdoc />
        public string GetShortName()
        {
            return this.parameterType.GetShortName();
        }

        /// <inheritdoc />
        public string GetName()
        {
            return this.parameterType.GetName();
        }

        /// <inheritdoc />
        public string GetDescription()
        {
            return this.parameterType.GetDescription();
        }

        /// <inheritdoc />
        public string GetPrompt()
        {
            return this.parameterType.GetPrompt();
        }

        /// <inheritdoc />
        public string GetGroupName()
        {
            return this.parameterType.GetGroupName();
        }

        /// <inheritdoc />
        public System.IO.Stream GetIcon()
        {
            return this.parameterType.GetIcon();
        }

        /// <inheritdoc />
        public bool? GetAutoGenerateField()
        {
            return this.parameterType.GetAutoGenerateField();
        }

        /// <inheritdoc />
        public bool? GetAutoGenerateFilter()
        {
            return this.parameterType.GetAutoGenerateFilter();
        }

        /// <inheritdoc />
        public int? GetOrder()
        {
            return this.parameterType.GetOrder();
        }

        /// <inheritdoc />
        public string LocalisedShortName => this.GetShortName();

        /// <inheritdoc />
        public string LocalisedName => this.GetName();

        /// <inheritdoc />
        public string LocalisedDescription => this.GetDescription();

        /// <inheritdoc />
        public string LocalisedPrompt => this.GetPrompt();

        /// <inheritdoc />
        public string LocalisedGroupName => this.GetGroupName();

        #endregion
    }
}
