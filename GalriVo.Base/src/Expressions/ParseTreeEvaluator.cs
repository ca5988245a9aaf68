/*
 * Turns expression text into a tree of Node objects once, in the constructor, by recursive
 * descent: one Parse method per precedence level, each calling the next tighter level for its
 * operands. Parse problems surface as a FormatException from Fail, caught in the constructor,
 * which leaves root null and one message in Errors. Eval can be called many times; each call first
 * trims Errors back to the parse messages, then walks the tree. Variables and functions are looked
 * up in Context only while evaluating, so scope changes between calls are seen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GalriVo.Base.Expressions.Functions;

namespace GalriVo.Base.Expressions
{
    /// <summary>
    /// Parses an expression into a tree and evaluates it against a <see cref="Context"/>.
    /// Grammar, lowest precedence first:
    /// conditional (c ? a : b), || , &amp;&amp; , equality (= == != &lt;&gt;), relational (&lt; &lt;= &gt; &gt;=),
    /// additive (+ -, + joins text when one side is text), multiplicative (* / %), power (^, right
    /// associative), unary (- + !), primary (number, "text", true, false, variable, function(args),
    /// parentheses). Numbers are read with the invariant culture.
    /// </summary>
    public class ParseTreeEvaluator
    {
        #region Nested types

        /// <summary>
        /// Every node evaluates itself against the evaluator passed in, which gives it the Context
        /// and nothing else.
        /// </summary>
        private abstract class Node
        {
            public abstract object Eval(ParseTreeEvaluator inTree);
        }

        private sealed class ConstantNode : Node
        {
            private readonly object value;
            public ConstantNode(object inValue) { this.value = inValue; }
            public override object Eval(ParseTreeEvaluator inTree) => this.value;
        }

        private sealed class VariableNode : Node
        {
            private readonly string name;
            public VariableNode(string inName) { this.name = inName; }
            public override object Eval(ParseTreeEvaluator inTree)
            {
                // Lookup happens on every evaluation. An undefined name throws
                // EvaluationException, which Eval turns into an entry in Errors and a null result.
                if (inTree.Context.TryGetVariable(this.name, out object value))
                    return value;
                throw new EvaluationException(string.Format(CultureInfo.InvariantCulture, "Variable not defined: {0}", this.name));
            }
        }

        private sealed class FunctionNode : Node
        {
            private readonly string name;
            private readonly List<Node> arguments;
            public FunctionNode(string inName, List<Node> inArguments) { this.name = inName; this.arguments = inArguments; }
            public override object Eval(ParseTreeEvaluator inTree)
            {
                // The lookup uses the Functions dictionary as the Context built it. The parameter
                // count is checked before any argument is evaluated, so a call with the wrong
                // count never evaluates its arguments.
                if (!inTree.Context.Functions.TryGetValue(this.name, out Function function))
                    throw new EvaluationException(string.Format(CultureInfo.InvariantCulture, "Function not defined: {0}", this.name));
                if (this.arguments.Count < function.MinParameters || this.arguments.Count > function.MaxParameters)
                    throw new EvaluationException(string.Format(CultureInfo.InvariantCulture, "Function {0} does not take {1} parameter(s)", this.name, this.arguments.Count));

                // All arguments are evaluated eagerly, left to right, before the function runs.
                object[] parameters = new object[this.arguments.Count];
                for (int i = 0; i < parameters.Length; i++)
                    parameters[i] = this.arguments[i].Eval(inTree);
                return function.Eval(parameters, inTree);
            }
        }

        private sealed class UnaryNode : Node
        {
            private readonly char op;
            private readonly Node operand;
            public UnaryNode(char inOp, Node inOperand) { this.op = inOp; this.operand = inOperand; }
            public override object Eval(ParseTreeEvaluator inTree)
            {
                object value = this.operand.Eval(inTree);
                switch (this.op)
                {
                    case '-': return -ToDouble(value);
                    case '+': return ToDouble(value);
                    // The default branch is '!', the only other operator ParseUnary creates. For
                    // example, !0 gives true, and !"true" gives false through bool.Parse.
                    default: return !ToBoolean(value);
                }
            }
        }

        private sealed class ConditionalNode : Node
        {
            private readonly Node condition, whenTrue, whenFalse;
            public ConditionalNode(Node inCondition, Node inWhenTrue, Node inWhenFalse) { this.condition = inCondition; this.whenTrue = inWhenTrue; this.whenFalse = inWhenFalse; }
            /// <summary>
            /// Only the chosen branch is evaluated, so an error in the other branch is never
            /// raised.
            /// </summary>
            public override object Eval(ParseTreeEvaluator inTree)
                => ToBoolean(this.condition.Eval(inTree)) ? this.whenTrue.Eval(inTree) : this.whenFalse.Eval(inTree);
        }

        private sealed class BinaryNode : Node
        {
            private readonly string op;
            private readonly Node left, right;
            public BinaryNode(string inOp, Node inLeft, Node inRight) { this.op = inOp; this.left = inLeft; this.right = inRight; }
            public override object Eval(ParseTreeEvaluator inTree)
            {
                // The logical operators only evaluate their right side when it decides the result.
                if (this.op == "&&")
                    return ToBoolean(this.left.Eval(inTree)) && ToBoolean(this.right.Eval(inTree));
                if (this.op == "||")
                    return ToBoolean(this.left.Eval(inTree)) || ToBoolean(this.right.Eval(inTree));

                // For every other operator both sides are evaluated, left first, before the
                // switch.
                object a = this.left.Eval(inTree);
                object b = this.right.Eval(inTree);
                switch (this.op)
                {
                    case "+":
                        // Text on either side makes + a join. For example, "a" + 1.5 gives "a1.5",
                        // while 1 + 2 gives the double 3.
                        if (a is string || b is string)
                            return ToText(a) + ToText(b);
                        return ToDouble(a) + ToDouble(b);
                    case "-": return ToDouble(a) - ToDouble(b);
                    case "*": return ToDouble(a) * ToDouble(b);
                    // Operands are doubles, so dividing by zero yields infinity or NaN rather than
                    // an exception.
                    case "/": return ToDouble(a) / ToDouble(b);
                    case "%": return ToDouble(a) % ToDouble(b);
                    case "^": return Math.Pow(ToDouble(a), ToDouble(b));
                    case "=":
                    case "==": return Compare(a, b) == 0;
                    case "!=":
                    case "<>": return Compare(a, b) != 0;
                    case "<": return Compare(a, b) < 0;
                    case "<=": return Compare(a, b) <= 0;
                    case ">": return Compare(a, b) > 0;
                    // ParseRelational produces only "<=", ">=", "<" and ">", so the default case
                    // here is ">=".
                    default: return Compare(a, b) >= 0;
                }
            }
        }

        /// <summary>
        /// Marks failures that Eval reports in Errors instead of letting them propagate.
        /// </summary>
        private sealed class EvaluationException : Exception
        {
            public EvaluationException(string inMessage) : base(inMessage) { }
        }

        #endregion

        #region Member variables

        /// <summary>
        /// Never null; the constructor maps a null expression to the empty string.
        /// </summary>
        private readonly string text;
        /// <summary>
        /// Null when parsing failed; Eval then returns null without walking anything.
        /// </summary>
        private readonly Node root;
        /// <summary>
        /// How many messages in Errors came from parsing, either 0 or 1. Eval removes anything
        /// beyond this count before it runs.
        /// </summary>
        private readonly int parseErrorsCount;
        /// <summary>
        /// The parse cursor; it is only moved while the constructor parses.
        /// </summary>
        private int position;

        #endregion

        #region Properties

        /// <summary>
        /// The context that gives variables and functions.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// The parse errors, then the errors of the last evaluation.
        /// </summary>
        public List<string> Errors { get; }

        #endregion

        #region Constructors

        public ParseTreeEvaluator(string inExpression, Context inContext)
        {
            // A null context falls back to the shared default.
            this.Context = inContext ?? Context.Default;
            this.Errors = new List<string>();
            this.text = inExpression ?? string.Empty;
            this.position = 0;

            try
            {
                // Parsing starts at the lowest precedence. Text left over afterwards is an error:
                // for "1 2" the parse stops before "2", and the message reads "Unexpected
                // character '2' at position 2".
                this.root = this.ParseConditional();
                this.SkipSpaces();
                if (this.position < this.text.Length)
                    this.Fail("Unexpected character '" + this.text[this.position] + "'");
            }
            catch (FormatException e)
            {
                // Fail throws FormatException, the only exception type caught here.
                this.root = null;
                this.Errors.Add(e.Message);
            }
            this.parseErrorsCount = this.Errors.Count;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Evaluates the tree; returns null and adds the message to Errors when the expression did
        /// not parse or its evaluation failed (unknown variable or function, wrong parameter count,
        /// value of the wrong kind).
        /// </summary>
        public object Eval()
        {
            // Drops the message left by an earlier Eval, so Errors never piles up across calls.
            if (this.Errors.Count > this.parseErrorsCount)
                this.Errors.RemoveRange(this.parseErrorsCount, this.Errors.Count - this.parseErrorsCount);
            if (this.root == null)
                return null;

            try
            {
                // Only the four exception types in the filter become messages. Exceptions of any
                // other type propagate to the caller.
                return this.root.Eval(this);
            }
            catch (Exception e) when (e is EvaluationException || e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                this.Errors.Add(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Converts a value to a number: numbers as they are, bools as 1 or 0, text read with the
        /// invariant culture.
        /// </summary>
        public static double ToDouble(object inValue)
        {
            // Text that is not a number throws FormatException. A null value converts to 0, true
            // to 1 and false to 0.
            if (inValue is string s)
                return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            return Convert.ToDouble(inValue, CultureInfo.InvariantCulture);
        }

        private static bool ToBoolean(object inValue)
        {
            // bool.Parse accepts only "true" or "false" in any case, so the text "1" throws
            // FormatException. Any other value is true when its number is nonzero.
            if (inValue is bool b)
                return b;
            if (inValue is string s)
                return bool.Parse(s);
            return ToDouble(inValue) != 0;
        }

        private static string ToText(object inValue)
        {
            // A null value gives the empty string.
            return Convert.ToString(inValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text is compared ordinally with text, bools with bools, everything else as numbers.
        /// </summary>
        private static int Compare(object inA, object inB)
        {
            // Mixed kinds fall through to a numeric comparison, so "10" against 9 compares 10 with
            // 9 and gives 1. Text that is not a number throws FormatException there.
            if (inA is string a && inB is string b)
                return string.CompareOrdinal(a, b);
            if (inA is bool ba && inB is bool bb)
                return ba.CompareTo(bb);
            // Null sorts below any non-null value, and two nulls are equal. For example, null
            // against 5 gives 0 - 1 = -1.
            if (inA == null || inB == null)
                return (inA == null ? 0 : 1) - (inB == null ? 0 : 1);
            return ToDouble(inA).CompareTo(ToDouble(inB));
        }

        #endregion

        #region Parser

        /// <summary>
        /// Always throws. The position in the message is wherever the cursor stands at the moment
        /// of the call.
        /// </summary>
        private void Fail(string inMessage)
        {
            throw new FormatException(string.Format(CultureInfo.InvariantCulture, "{0} at position {1}", inMessage, this.position));
        }

        private void SkipSpaces()
        {
            while (this.position < this.text.Length && char.IsWhiteSpace(this.text[this.position]))
                this.position++;
        }

        /// <summary>
        /// Consumes the first of the given operators found at the current position.
        /// </summary>
        private string Accept(params string[] inOperators)
        {
            // Candidates are tried in the given order and the first match wins, so callers must
            // list a longer operator before its prefix, for example "<=" before "<". Spaces are
            // skipped even when nothing matches.
            this.SkipSpaces();
            foreach (string op in inOperators)
            {
                if (string.CompareOrdinal(this.text, this.position, op, 0, op.Length) == 0)
                {
                    this.position += op.Length;
                    return op;
                }
            }
            return null;
        }

        /// <summary>
        /// Consumes the operator or fails with a message naming it.
        /// </summary>
        private void Expect(string inOperator)
        {
            if (this.Accept(inOperator) == null)
                this.Fail("'" + inOperator + "' expected");
        }

        private Node ParseConditional()
        {
            // The branches recurse into ParseConditional, so a ? b : c ? d : e groups as a ? b :
            // (c ? d : e).
            Node condition = this.ParseOr();
            if (this.Accept("?") == null)
                return condition;
            Node whenTrue = this.ParseConditional();
            this.Expect(":");
            Node whenFalse = this.ParseConditional();
            return new ConditionalNode(condition, whenTrue, whenFalse);
        }

        private Node ParseOr()
        {
            Node left = this.ParseAnd();
            // The loop makes the operator left associative: a || b || c builds ((a || b) || c).
            // ParseAnd and the loops below follow the same pattern.
            while (this.Accept("||") != null)
                left = new BinaryNode("||", left, this.ParseAnd());
            return left;
        }

        private Node ParseAnd()
        {
            Node left = this.ParseEquality();
            while (this.Accept("&&") != null)
                left = new BinaryNode("&&", left, this.ParseEquality());
            return left;
        }

        private Node ParseEquality()
        {
            Node left = this.ParseRelational();
            string op;
            // "==" comes before "=" so that "==" is not read as two "=" operators.
            while ((op = this.Accept("==", "!=", "<>", "=")) != null)
                left = new BinaryNode(op, left, this.ParseRelational());
            return left;
        }

        private Node ParseRelational()
        {
            Node left = this.ParseAdditive();
            string op;
            // "<>" belongs to equality, so it is left for ParseEquality.
            while (!this.LooksAt("<>") && (op = this.Accept("<=", ">=", "<", ">")) != null)
                left = new BinaryNode(op, left, this.ParseAdditive());
            return left;
        }

        /// <summary>
        /// Peeks without consuming the operator, but it does move the cursor past spaces.
        /// </summary>
        private bool LooksAt(string inOperator)
        {
            this.SkipSpaces();
            return string.CompareOrdinal(this.text, this.position, inOperator, 0, inOperator.Length) == 0;
        }

        private Node ParseAdditive()
        {
            Node left = this.ParseMultiplicative();
            string op;
            // Left associative, so 1 - 2 - 3 gives (1 - 2) - 3 = -4.
            while ((op = this.Accept("+", "-")) != null)
                left = new BinaryNode(op, left, this.ParseMultiplicative());
            return left;
        }

        private Node ParseMultiplicative()
        {
            Node left = this.ParsePower();
            string op;
            while ((op = this.Accept("*", "/", "%")) != null)
                left = new BinaryNode(op, left, this.ParsePower());
            return left;
        }

        private Node ParsePower()
        {
            // The right side recurses, so 2^3^2 gives 2^9 = 512. The left operand comes from
            // ParseUnary, so -2^2 gives (-2)^2 = 4, and 2^-1 gives 0.5.
            Node left = this.ParseUnary();
            if (this.Accept("^") != null)
                return new BinaryNode("^", left, this.ParsePower());
            return left;
        }

        /// <summary>
        /// The recursion allows stacked signs: --1 gives 1. At "!=" the text falls through to
        /// ParsePrimary, which reports an unexpected '!'.
        /// </summary>
        private Node ParseUnary()
        {
            // "!=" is not a negation.
            if (!this.LooksAt("!=") && this.Accept("-", "+", "!") is string op)
                return new UnaryNode(op[0], this.ParseUnary());
            return this.ParsePrimary();
        }

        private Node ParsePrimary()
        {
            // Reached when an operand is missing. For "1 +" this gives "Unexpected end of
            // expression at position 3".
            this.SkipSpaces();
            if (this.position >= this.text.Length)
                this.Fail("Unexpected end of expression");

            char c = this.text[this.position];

            if (c == '(')
            {
                // Inside parentheses the whole grammar is available again, starting from the
                // conditional.
                this.position++;
                Node inner = this.ParseConditional();
                this.Expect(")");
                return inner;
            }

            // A number never starts with a sign; unary minus covers that.
            if (char.IsDigit(c) || c == '.')
                return new ConstantNode(this.ReadNumber());

            if (c == '"')
                return new ConstantNode(this.ReadString());

            // Names start with a letter or underscore and go on with letters, digits or
            // underscores.
            if (char.IsLetter(c) || c == '_')
            {
                int start = this.position;
                while (this.position < this.text.Length && (char.IsLetterOrDigit(this.text[this.position]) || this.text[this.position] == '_'))
                    this.position++;
                string name = this.text.Substring(start, this.position - start);

                // Accept skips spaces, so "max (1, 2)" is still a call. The call check comes
                // before the literal check, so "true(...)" is a function call.
                if (this.Accept("(") != null)
                {
                    List<Node> arguments = new List<Node>();
                    // An immediate ")" gives zero arguments, as in "pi()".
                    if (this.Accept(")") == null)
                    {
                        do
                        {
                            // Each argument is a full conditional, and arguments are separated by
                            // commas.
                            arguments.Add(this.ParseConditional());
                        }
                        while (this.Accept(",") != null);
                        this.Expect(")");
                    }
                    return new FunctionNode(name, arguments);
                }

                // The literals match in any case, so a variable named "true" or "false" can never
                // be read.
                if (string.Equals(name, "true", StringComparison.OrdinalIgnoreCase))
                    return new ConstantNode(true);
                if (string.Equals(name, "false", StringComparison.OrdinalIgnoreCase))
                    return new ConstantNode(false);
                return new VariableNode(name);
            }

            // Any other character, such as '#', ends the parse.
            this.Fail("Unexpected character '" + c + "'");
            return null;
        }

        private double ReadNumber()
        {
            int start = this.position;
            // Digits and dots are taken greedily, so "1.2.3" is gathered whole, fails TryParse and
            // is reported as a bad number.
            while (this.position < this.text.Length && (char.IsDigit(this.text[this.position]) || this.text[this.position] == '.'))
                this.position++;
            if (this.position < this.text.Length && (this.text[this.position] == 'e' || this.text[this.position] == 'E'))
            {
                int mark = this.position;
                this.position++;
                if (this.position < this.text.Length && (this.text[this.position] == '+' || this.text[this.position] == '-'))
                    this.position++;
                if (this.position < this.text.Length && char.IsDigit(this.text[this.position]))
                {
                    while (this.position < this.text.Length && char.IsDigit(this.text[this.position]))
                        this.position++;
                }
                else
                {
                    // An 'e' with no digits after it is not part of the number. For "2e" the
                    // number is 2 and the leftover 'e' is reported later as an unexpected
                    // character.
                    this.position = mark;
                }
            }

            string number = this.text.Substring(start, this.position - start);
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                // Moves the cursor back so the message gives the position where the number starts.
                this.position = start;
                this.Fail("Bad number '" + number + "'");
            }
            return value;
        }

        /// <summary>
        /// Reads a double-quoted text; \" and \\ stand for a quote and a backslash.
        /// </summary>
        private string ReadString()
        {
            // The start is the opening quote, kept so an error can point back to it.
            int start = this.position;
            this.position++;
            StringBuilder builder = new StringBuilder();
            while (this.position < this.text.Length)
            {
                char c = this.text[this.position++];
                if (c == '"')
                    return builder.ToString();
                // Any character after a backslash is taken as itself, so \n gives the letter n. A
                // backslash at the very end is kept as it is, and the text is then unterminated.
                if (c == '\\' && this.position < this.text.Length)
                    c = this.text[this.position++];
                builder.Append(c);
            }
            this.position = start;
            this.Fail("Unterminated text");
            return null;
        }

        #endregion
    }
}
