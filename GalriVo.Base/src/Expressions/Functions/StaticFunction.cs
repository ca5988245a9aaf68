using System.Collections.Generic;

namespace GalriVo.Base.Expressions.Functions
{
    /// <summary>
    /// Defines a static function to be used during formula evaluation.
    /// </summary>
    public class StaticFunction : Function
    {
        /// <summary>
        /// The delegate that holds the function.
        /// </summary>
        public FunctionDelegate FunctionDelegate
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StaticFunction"/> class.
        /// </summary>
        /// <param name="inName">The name of the function, as written in formulas.</param>
        /// <param name="inFunction">The <see cref="FunctionDelegate"/> that performs the call.</param>
        public StaticFunction(string inName, FunctionDelegate inFunction)
        {
            this.Name = inName;
            this.FunctionDelegate = inFunction;

            // With this constructor MinParameters and MaxParameters are both 0, so the function is
            // declared as taking no parameters.
            this.MinParameters = 0;
            this.MaxParameters = 0;

            // Each instance gets its own empty Arguments dictionary, so functions never share
            // argument state.
            this.Arguments = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the <see cref="StaticFunction"/> class.
        /// </summary>
        /// <param name="inName">The name of the function, as written in formulas.</param>
        /// <param name="inFunction">The <see cref="FunctionDelegate"/> that performs the call.</param>
        /// <param name="minParameters">The minimum count of parameters.</param>
        /// <param name="maxParameters">The maximum count of parameters.</param>
        public StaticFunction(string inName, FunctionDelegate inFunction, int minParameters, int maxParameters)
        {
            this.Name = inName;
            this.FunctionDelegate = inFunction;

            this.MinParameters = minParameters;
            this.MaxParameters = maxParameters;

            this.Arguments = new Dictionary<string, object>();
        }

        public override object Eval(object[] inParameters, ParseTreeEvaluator inTree)
        {
            // The delegate runs inside a fresh scope on the evaluator's context, so anything it
            // adds to the context is dropped by the PopScope that follows.
            inTree.Context.PushScope();
            object result = FunctionDelegate(inParameters);
            inTree.Context.PopScope();

            return result;
        }
    }
}
