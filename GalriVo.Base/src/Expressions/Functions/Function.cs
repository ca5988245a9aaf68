using System.Collections.Generic;

namespace GalriVo.Base.Expressions.Functions
{
    /// <summary>
    /// A function that formulas can call by its name, with between MinParameters and
    /// MaxParameters arguments.
    /// </summary>
    public abstract class Function
    {
        /// <summary>
        /// The name of the function, as written in formulas.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// The smallest count of parameters a call may pass.
        /// </summary>
        public int MinParameters { get; protected set; }

        /// <summary>
        /// The largest count of parameters a call may pass.
        /// </summary>
        public int MaxParameters { get; protected set; }

        /// <summary>
        /// Named arguments of the function.
        /// </summary>
        public Dictionary<string, object> Arguments { get; protected set; }

        /// <summary>
        /// Calls the function with the evaluated parameters.
        /// </summary>
        /// <param name="inParameters">The values of the parameters, in call order.</param>
        /// <param name="inTree">The evaluator that makes the call.</param>
        public abstract object Eval(object[] inParameters, ParseTreeEvaluator inTree);
    }
}
