/*
 * Computes a parameter value by evaluating a formula string with the expression evaluator helper
 * of the current application context. The formula comes from the info object or is set later
 * through the Formula property. Compute evaluates it without a parameter dictionary. On success it
 * stores the result and marks the parameter up to date; on failure it only marks it out of date.
 * It declares no dependencies.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Parameters.ParameterInfos;
using GalriVo.Base.Parameters.ParameterTypes;

namespace GalriVo.Base.Parameters
{
    public class FormulaParameter<T> : ComputedParameter<T>, IFormulaParameter
    {
        #region Member variables

        private string formula;

        #endregion

        #region Properties

        /// <inheritdoc />
        public string Formula
        {
            get => this.formula;
            set
            {
                // Ordinal comparison, so a change of letter case alone counts as a new formula and
                // raises PropertyChanged, while assigning the same string does nothing.
                if (string.Equals(value, this.formula, StringComparison.Ordinal))
                    return;

                this.formula = value;
                this.OnPropertyChanged(nameof(Formula));
            }
        }

        #endregion
        #region Constructors

        /// <inheritdoc />
        public FormulaParameter(ParameterType<T> inParameterType, IParametersContainer inOwner, IParameterTypePath inPath) 
            : base(inParameterType, inOwner, inPath)
        {
            this.formula = null;
        }

        /// <inheritdoc />
        public FormulaParameter(ParameterType<T> inParameterType, IParametersContainer inOwner, IParameterTypePath inPath, IFormulaParameterInfo inInfo) 
            : base(inParameterType, inOwner, inPath, inInfo)
        {
            // The info object is dereferenced directly, so this constructor needs a non-null
            // inInfo.
            this.formula = inInfo.Formula;
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public override IParameterInfo GetInfo()
        {
            // The info object is built from this parameter, so it reflects the formula and state
            // at the time of the call.
            return new FormulaParameterInfo(this);
        }

        /// <inheritdoc />
        protected override IEnumerable<IParameter> GetDependencies()
        {
            yield break;
        }

        /// <inheritdoc />
        public override bool Compute()
        {
            T value;
            // The evaluator reports success through its return value; value is used only when that
            // is true.
            bool result = Context.ApplicationContext.Current.ExpressionEvaluatorHelper.Evaluate(this.Formula, null, out value);

            if (result)
            {
                this.ComputedValue = value;
                this.Status = ComputedParameterStatus.UpToDate;
            }
            else
            {
                // ComputedValue is not reset here, so after a failed evaluation it still holds the
                // result of the last successful one.
                this.Status = ComputedParameterStatus.OutOfDate;
            }

            return result;
        }

        #endregion
    }
}
