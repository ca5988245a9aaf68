/*
 * Abstract base for the parameter-type attributes: it holds no state and routes every property,
 * getter and Validate call to the IParameterType returned by GetParameter, which each subclass
 * overrides to return the object it built. Settings given as named attribute arguments thus flow
 * straight into that object, and reads come back from it. The Localised properties and
 * GetParameter<T> are thin views over the same calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public abstract class ParameterTypeAttribute : Attribute, ILocalisableDescription
    {
        /// <summary>
        /// Each property resolves GetParameter afresh on every get and set; none caches the object.
        /// </summary>
        public virtual string ShortName
        {
            get => GetParameter().ShortName;
            set => GetParameter().ShortName = value;
        }

        public virtual string Name
        {
            get => GetParameter().Name;
            set => GetParameter().Name = value;
        }

        public virtual string Description
        {
            get => GetParameter().Description;
            set => GetParameter().Description = value;
        }

        public virtual string Prompt
        {
            get => GetParameter().Prompt;
            set => GetParameter().Prompt = value;
        }

        public virtual string GroupName
        {
            get => GetParameter().GroupName;
            set => GetParameter().GroupName = value;
        }

        public virtual Assembly IconResourceAssembly
        {
            get => GetParameter().IconResourceAssembly;
            set => GetParameter().IconResourceAssembly = value;
        }

        public virtual Type IconResourceAssemblyType
        {
            get => GetParameter().IconResourceAssemblyType;
            set => GetParameter().IconResourceAssemblyType = value;
        }

        public virtual string IconResourceName
        {
            get => GetParameter().IconResourceName;
            set => GetParameter().IconResourceName = value;
        }

        public virtual Type ResourceType
        {
            get => GetParameter().ResourceType;
            set => GetParameter().ResourceType = value;
        }

        /// <summary>
        /// Plain bool here, while GetAutoGenerateField and GetAutoGenerateFilter below return the
        /// wrapped object's bool? getters, whose nullable result allows for no value.
        /// </summary>
        public virtual bool AutoGenerateField
        {
            get => GetParameter().AutoGenerateField;
            set => GetParameter().AutoGenerateField = value;
        }

        public virtual bool AutoGenerateFilter
        {
            get => GetParameter().AutoGenerateFilter;
            set => GetParameter().AutoGenerateFilter = value;
        }

        public virtual int Order
        {
            get => GetParameter().Order;
            set => GetParameter().Order = value;
        }

        /// <summary>
        /// These methods call the wrapped type's Get methods instead of reading the raw properties
        /// above, so whatever that type derives is returned, not necessarily the stored value.
        /// </summary>
        public string GetShortName()
        {
            return GetParameter().GetShortName();
        }

        public string GetName()
        {
            return GetParameter().GetName();
        }

        public string GetDescription()
        {
            return GetParameter().GetDescription();
        }

        public string GetPrompt()
        {
            return GetParameter().GetPrompt();
        }

        public string GetGroupName()
        {
            return GetParameter().GetGroupName();
        }

        public Stream GetIcon()
        {
            return GetParameter().GetIcon();
        }

        public bool? GetAutoGenerateField()
        {
            return GetParameter().GetAutoGenerateField();
        }

        public bool? GetAutoGenerateFilter()
        {
            return GetParameter().GetAutoGenerateFilter();
        }

        public int? GetOrder()
        {
            return GetParameter().GetOrder();
        }

        /// <summary>
        /// Read-only aliases recomputed on every read by calling the matching Get method.
        /// </summary>
        public string LocalisedShortName => GetShortName();

        public string LocalisedName => GetName();

        public string LocalisedDescription => GetDescription();
        
        public string LocalisedPrompt => GetPrompt();
        
        public string LocalisedGroupName => GetGroupName();

        /// <summary>
        /// Exposes the wrapped object as its interface type; GetParameter&lt;T&gt; gives a typed
        /// view of the same instance.
        /// </summary>
        public virtual IParameterType ParameterType => GetParameter();

        public virtual string Category
        {
            get => GetParameter().Category;
            set => GetParameter().Category = value;
        }

        public virtual bool ErrorIfNullOrEmpty
        {
            get => GetParameter().ErrorIfNullOrEmpty;
            set => GetParameter().ErrorIfNullOrEmpty = value;
        }

        #region Constructors

        protected ParameterTypeAttribute()
        {
        }

        #endregion

        /// <summary>
        /// Delegates entirely to the wrapped type, so the result and outValidationResults reflect
        /// the settings stored on it, including those given as named arguments.
        /// </summary>
        public bool Validate(object inValue, out List<ValidationResult> outValidationResults)
        {
            return GetParameter().Validate(
                inValue,
                out outValidationResults);
        }

        /// <summary>
        /// Uses as, so a mismatched TParameter or a null from GetParameter returns null instead of
        /// throwing; e.g. GetParameter&lt;PathParameterType&gt;() on a Color attribute yields null.
        /// </summary>
        public TParameter GetParameter<TParameter>() where TParameter : class, IParameterType
        {
            var parameter = GetParameter();
            return parameter as TParameter;
        }
        
        /// <summary>
        /// Concrete subclasses must override this to return non-null; left at this default, every
        /// forwarding member throws NullReferenceException and GetParameter&lt;T&gt; returns null.
        /// </summary>
        protected virtual IParameterType GetParameter()
        {
            return null;
        }       
    }
}
