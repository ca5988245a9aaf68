/*
 * Evaluates an expression string with named parameter values, giving success and a typed result.
 */
using GalriVo.Core.Helpers;
using System.Collections.Generic;

namespace GalriVo.Base.Parameters
{
    public interface IExpressionEvaluatorHelper : IHelper
    {
        bool Evaluate<T>(string inExpression, Dictionary<string, object> inParameters, out T outResult);
    }
}
