/*
 * Enum parameter over Data.Language that offers only the languages
 * ApplicationContext.GetAvailableLanguages returns. Every other declared language is put into the
 * skip list, so the base Values list holds only available ones. The skip list is computed on the
 * first SkippedValues read at which the delegate is set, and is not recomputed after that. Text
 * that fails to parse, and an empty value list, fall back to Language.Fr.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class LanguageParameterType : BaseEnumParameterType<Data.Language>
    {
        private Data.Language[] availableLanguages;

        public override Language[] SkippedValues
        {
            get
            {
                // While the delegate is null this returns whatever skippedValues holds and retries
                // on the next read. Once computed, the result overwrites any value the setter
                // stored earlier.
                if (availableLanguages == null && ApplicationContext.GetAvailableLanguages != null)
                {
                    availableLanguages = ApplicationContext.GetAvailableLanguages().ToArray();

                    List<Language> toSkip = new List<Language>();
                    // Example: declared {Fr, En, De} with available {Fr, En} gives a skip list of
                    // {De}.
                    foreach (Language lng in Enum.GetValues(EnumType))
                    {
                        if (availableLanguages == null || !availableLanguages.Contains(lng))
                            toSkip.Add(lng);
                    }
                    skippedValues = toSkip.ToArray();
                }
                return skippedValues;
            }
            set { skippedValues = value; }
        }

        public LanguageParameterType()
        {
            // Sets the enum type that the base class needs for Values, descriptions and parsing.
            EnumType  = typeof(Data.Language);
            availableLanguages = null;
        }

        public override Expression<Func<Language, Language, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals: return (v, r) => v == r;
                case ConditionOperator.NotEquals: return (v, r) => v != r;
                default: return null;
            }
        }

        public override Expression<Func<TSource, Language>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, Language>(inParameterTypePath);
        }

        public override string SerializeTypedValue(Language inValue)
        {
            // Enum.GetName returns null for a value that is not a declared language.
            return Enum.GetName(EnumType, inValue);
        }

        public override Language DeserializeTypedValue(string inString)
        {
            Language val;
            // Unlike the base class, unknown or empty text does not throw. Enum.TryParse matches
            // names case-sensitively, and any failure gives Fr.
            return !string.IsNullOrEmpty(inString) && Enum.TryParse(inString, out val)
                       ? val
                       : Language.Fr;
        }

        public override Language DefaultTypedValue
        {
            // Takes the first available language, or Fr if none are available.
            get { return Values.Count > 0 ? (Language)Values[0] : Language.Fr; }
        }

        public override bool AreEqualTyped(Language inFirstValue, Language inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }
    }
}
