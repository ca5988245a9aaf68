using GalriVo.Base.Parameters.ParameterInfos;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Types;
using System.Linq.Expressions;

namespace GalriVo.Base.Parameters.Queries
{
    /// <summary>
    /// Condition class
    /// </summary>
    public interface IQueryConditionData
    {
        /// <summary>
        /// Get the parameter path concerned by ```ConditionOperator``` and ```ReferenceValue```
        /// </summary>
        IParameterTypePath Path { get; }

        /// <summary>
        /// Get or set the condition operator
        /// </summary>
        ConditionOperator ConditionOperator { get; set; }

        /// <summary>
        /// Get or set the reference value
        /// </summary>
        object ReferenceValue { get; set; }

        /// <summary>
        /// Predicate built from Path, ConditionOperator and ReferenceValue.
        /// </summary>
        LambdaExpression GetWhereExpression();

        /// <summary>
        /// Resets the condition to its initial state.
        /// </summary>
        void Init();

        /// <summary>
        /// False when the condition is not complete enough to run.
        /// </summary>
        bool CanRunQuery();
    }
}
