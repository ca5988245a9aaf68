using System.Collections.Generic;

namespace GalriVo.Base.Parameters
{
    /// <summary>
    /// Evaluates an expression string and casts the result to T.
    /// </summary>
    public class DefaultExpressionEvaluatorHelper : IExpressionEvaluatorHelper
    {
        public bool Evaluate<T>(string inExpression, Dictionary<string, object> inParameters, out T outResult)
        {
            outResult = default(T);

            // When parameters are given, they are pushed as a scope on the shared default context
            // and this method never pops them.
            if (inParameters != null)
                Expressions.Context.Default.PushScope(inParameters);

            Expressions.Expression e = new Expressions.Expression(inExpression);
            // On a parse error, outResult stays default(T).
            if (e.Errors.Count > 0)
                return false;

            // If Eval returns a value that is not a T, outResult stays default(T).
            try
            {
                outResult = (T)e.Eval();
            }
            catch (System.InvalidCastException)
            {
                return false;
            }
            return true;
        }
    }
}
