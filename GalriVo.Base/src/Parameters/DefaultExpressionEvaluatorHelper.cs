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

            Expressions.Expression e = new Expressions.Expression(inExpression);
            // On a parse error, outResult stays default(T).
            if (e.Errors.Count > 0)
                return false;

            // When parameters are given, they are pushed as a scope on the shared default context
            // for this evaluation only, and popped after it.
            if (inParameters != null)
                Expressions.Context.Default.PushScope(inParameters);

            // If the evaluation fails (Eval then gives null and lists the error) or returns a
            // value that is not a T, outResult stays default(T).
            try
            {
                object value = e.Eval();
                if (e.Errors.Count > 0)
                    return false;
                outResult = (T)value;
            }
            catch (System.InvalidCastException)
            {
                return false;
            }
            finally
            {
                if (inParameters != null)
                    Expressions.Context.Default.PopScope();
            }
            return true;
        }
    }
}
