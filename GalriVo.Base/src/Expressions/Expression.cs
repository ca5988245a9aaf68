using System.Collections.Generic;

namespace GalriVo.Base.Expressions
{
    /// <summary>
    /// A text expression parsed once and evaluated against the default <see cref="Context"/>.
    /// Parse errors are listed in Errors and make Eval return null.
    /// </summary>
    public class Expression
    {
        #region Member variables

        private readonly ParseTreeEvaluator tree;

        #endregion

        #region Properties

        /// <summary>
        /// The parse errors, then the errors of the last evaluation.
        /// </summary>
        public List<string> Errors => this.tree.Errors;

        #endregion

        #region Constructors

        public Expression(string inExpression)
        {
            this.tree = new ParseTreeEvaluator(inExpression, Context.Default);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Evaluates the expression. Numbers come out as double, comparisons and logical operators
        /// as bool, and a lone variable as the value it holds. Returns null when there are errors.
        /// </summary>
        public object Eval()
        {
            return this.tree.Eval();
        }

        #endregion
    }
}
