using System;
using System.Collections.Generic;
using GalriVo.Base.Expressions.Functions;

namespace GalriVo.Base.Expressions
{
    /// <summary>
    /// Variables and functions that expressions can name. Variables live in a stack of scopes: a
    /// name is looked up from the most recently pushed scope down to the globals.
    /// </summary>
    public class Context
    {
        #region Member variables

        private static Context defaultContext;
        private static readonly object DefaultLock = new object();

        private readonly List<Dictionary<string, object>> scopes;

        #endregion

        #region Properties

        /// <summary>
        /// The shared context used by expressions built without one.
        /// </summary>
        public static Context Default
        {
            get
            {
                lock (DefaultLock)
                {
                    if (defaultContext == null)
                        defaultContext = new Context();
                    return defaultContext;
                }
            }
        }

        /// <summary>
        /// The bottom scope, never popped.
        /// </summary>
        public Dictionary<string, object> Globals { get; }

        /// <summary>
        /// The functions callable by name; names are compared without case.
        /// </summary>
        public Dictionary<string, Function> Functions { get; }

        #endregion

        #region Constructors

        public Context()
        {
            this.Globals = new Dictionary<string, object>();
            this.scopes = new List<Dictionary<string, object>>();
            this.Functions = new Dictionary<string, Function>(StringComparer.OrdinalIgnoreCase);
            this.AddDefaultFunctions();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Pushes a new empty scope.
        /// </summary>
        public void PushScope()
        {
            this.PushScope(new Dictionary<string, object>());
        }

        /// <summary>
        /// Pushes the given variables as a new scope; the dictionary is used as it is, not copied.
        /// </summary>
        public void PushScope(Dictionary<string, object> inVariables)
        {
            lock (this.scopes)
                this.scopes.Add(inVariables ?? new Dictionary<string, object>());
        }

        /// <summary>
        /// Removes the most recently pushed scope; the globals stay.
        /// </summary>
        public void PopScope()
        {
            lock (this.scopes)
            {
                if (this.scopes.Count > 0)
                    this.scopes.RemoveAt(this.scopes.Count - 1);
            }
        }

        /// <summary>
        /// Looks a variable up from the innermost scope to the globals.
        /// </summary>
        public bool TryGetVariable(string inName, out object outValue)
        {
            lock (this.scopes)
            {
                for (int i = this.scopes.Count - 1; i >= 0; i--)
                {
                    if (this.scopes[i].TryGetValue(inName, out outValue))
                        return true;
                }
            }
            return this.Globals.TryGetValue(inName, out outValue);
        }

        private void AddDefaultFunctions()
        {
            this.AddFunction(new StaticFunction("abs", p => Math.Abs(ParseTreeEvaluator.ToDouble(p[0])), 1, 1));
            this.AddFunction(new StaticFunction("sqrt", p => Math.Sqrt(ParseTreeEvaluator.ToDouble(p[0])), 1, 1));
            this.AddFunction(new StaticFunction("pow", p => Math.Pow(ParseTreeEvaluator.ToDouble(p[0]), ParseTreeEvaluator.ToDouble(p[1])), 2, 2));
            this.AddFunction(new StaticFunction("round", p => p.Length == 1 ? Math.Round(ParseTreeEvaluator.ToDouble(p[0])) : Math.Round(ParseTreeEvaluator.ToDouble(p[0]), (int)ParseTreeEvaluator.ToDouble(p[1])), 1, 2));
            this.AddFunction(new StaticFunction("floor", p => Math.Floor(ParseTreeEvaluator.ToDouble(p[0])), 1, 1));
            this.AddFunction(new StaticFunction("ceiling", p => Math.Ceiling(ParseTreeEvaluator.ToDouble(p[0])), 1, 1));
            this.AddFunction(new StaticFunction("sin", p => Math.Sin(ParseTreeEvaluator.ToDouble(p[0])), 1, 1));
            this.AddFunction(new StaticFunction("cos", p => Math.Cos(ParseTreeEvaluator.ToDouble(p[0])), 1, 1));
            this.AddFunction(new StaticFunction("tan", p => Math.Tan(ParseTreeEvaluator.ToDouble(p[0])), 1, 1));
            this.AddFunction(new StaticFunction("min", p => MinMax(p, -1), 1, int.MaxValue));
            this.AddFunction(new StaticFunction("max", p => MinMax(p, 1), 1, int.MaxValue));
            this.AddFunction(new StaticFunction("pi", p => Math.PI));
        }

        private void AddFunction(Function inFunction)
        {
            this.Functions[inFunction.Name] = inFunction;
        }

        private static object MinMax(object[] inParameters, int inSign)
        {
            double result = ParseTreeEvaluator.ToDouble(inParameters[0]);
            for (int i = 1; i < inParameters.Length; i++)
            {
                double value = ParseTreeEvaluator.ToDouble(inParameters[i]);
                if (value.CompareTo(result) * inSign > 0)
                    result = value;
            }
            return result;
        }

        #endregion
    }
}
