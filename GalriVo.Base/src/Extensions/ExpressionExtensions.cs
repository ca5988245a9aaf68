/*
 * Builds and rewrites LINQ expression trees for parameter paths and query conditions. A path's
 * property chain becomes a member access on a new lambda parameter. GetSelectorExpression wraps
 * that access into a typed selector, and Convert uses it to bind a two-parameter condition
 * template to one path and one reference value. Nested visitors do the rewriting:
 * ExpressionReplacer swaps one node by reference, ParameterRebinder remaps parameters so two
 * lambdas share one parameter list, and CastRemover strips Convert nodes to a given type.
 * GetWhereExpression joins the per-condition lambdas with AndAlso over one shared parameter.
 */
#region

using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

#endregion

namespace GalriVo.Base.Extensions
{
    public static class ExpressionExtensions
    {
        public static Expression<Func<TSource, TReturn>> GetSelectorExpression<TSource, TReturn>(this IParameterTypePath inParameterTypePath)
        {
            Expression expression;
            // The out value is the full property-chain access, and the return value is the root
            // parameter that chain starts from.
            ParameterExpression parameterExpression = inParameterTypePath.GetParameterPropertyAccessExpression(out expression);
            // For enum-valued paths the access is wrapped in a Convert to TReturn, so an enum
            // property can be selected as, say, int. The wrap is skipped only when the root
            // parameter's own type is TReturn.
            if (inParameterTypePath.ParameterValueType.GetTypeInfo().IsEnum && parameterExpression.Type != typeof(TReturn))
            {
                expression = Expression.Convert(expression, typeof(TReturn));
            }
            return Expression.Lambda<Func<TSource, TReturn>>(expression, parameterExpression);
        }


        public static ParameterExpression GetParameterPropertyAccessExpression(this IParameterTypePath inParameterTypePath, out Expression outPropertyAccessExpression)
        {
            ParameterExpression parameterExpression = null;
            outPropertyAccessExpression = null;
            // The first property's declaring type becomes the lambda parameter type, and each
            // property is then accessed on the previous result. Example: properties A then B yield
            // p.A.B. An empty sequence leaves both the return value and the out expression null.
            IEnumerable<PropertyInfo> pis = inParameterTypePath.GetPropertyInfoTree(false);
            foreach (PropertyInfo pi in pis)
            {
                if (parameterExpression == null)
                {
                    parameterExpression = Expression.Parameter(pi.DeclaringType, "p");
                    outPropertyAccessExpression = parameterExpression;
                }
                outPropertyAccessExpression = Expression.Property(outPropertyAccessExpression, pi);
            }
            return parameterExpression;
        }



        public static Expression<T> Compose<T>(this Expression<T> first, Expression<T> second, Func<Expression, Expression, Expression> merge)
        {
            // Parameters are paired by position, and each of second's parameters maps to first's.
            // This lets second's body move under first's parameter list; both lambdas share the
            // delegate type T, so the counts match.
            Dictionary<ParameterExpression, ParameterExpression> map = first.Parameters.Select((f, i) => new { f = f, s = second.Parameters[i] }).ToDictionary(p => p.s, p => p.f);
            Expression secondBody = ParameterRebinder.ReplaceParameters(map, second.Body);
            return Expression.Lambda<T>(merge(first.Body, secondBody), first.Parameters);
        }


        public static Expression<Func<TSource, bool>> And<TSource>(this Expression<Func<TSource, bool>> first, Expression<Func<TSource, bool>> second)
        {
            // For bool operands, Expression.And is a logical AND that evaluates both sides. The
            // result reuses first's parameters.
            return first.Compose(second, Expression.And);
        }


        public static Expression<Func<TSource, bool>> Or<TSource>(this Expression<Func<TSource, bool>> first, Expression<Func<TSource, bool>> second)
        {
            return first.Compose(second, Expression.Or);
        }



        public static LambdaExpression GetWhereExpression(this IList<IQueryConditionData> inQueryConditions)
        {
            Type queryModelType = null;
            // Picks one owner type for all conditions: the first condition's type. Each later
            // condition's type must be the same type or assignable from it, such as a base type or
            // an interface.
            for (int i = 0; i < inQueryConditions.Count; i++)
            {
                if (queryModelType == null)
                {
                    queryModelType = inQueryConditions[i].Path.OwnerType;
                }
                else if (queryModelType != inQueryConditions[i].Path.OwnerType &&
                    !inQueryConditions[i].Path.OwnerType.GetTypeInfo().IsAssignableFrom(queryModelType.GetTypeInfo()))
                {
                    throw new NotSupportedException("Owner type must be the same in all QueryConditionData");
                }
            }
            // One shared parameter of the owner type replaces each condition's own parameter, so
            // every body refers to the same input.
            ParameterExpression newParameterExpression = Expression.Parameter(queryModelType);
            Expression combinedExpression = null;
            for (int i = 0; i < inQueryConditions.Count; i++)
            {
                // Conditions that produce no expression are skipped, and combinedExpression stays
                // null until one does.
                LambdaExpression singleExpr = inQueryConditions[i].GetWhereExpression();
                if (singleExpr != null)
                {
                    Expression newBody = ReplaceExpression(singleExpr.Body, singleExpr.Parameters[0], newParameterExpression);

                    if (combinedExpression == null)
                    {
                        combinedExpression = newBody;
                    }
                    else
                    {
                        // AndAlso short-circuits, so conditions c1, c2 and c3 give (c1 && c2) &&
                        // c3, evaluated left to right.
                        combinedExpression = Expression.AndAlso(combinedExpression, newBody);
                    }
                }
            }
            return Expression.Lambda(combinedExpression, newParameterExpression);
        }


        public static LambdaExpression Convert(this IQueryConditionData inQueryConditionData, LambdaExpression inExpression)
        {
            Expression body = inExpression.Body;
            IParameterTypePath pp = inQueryConditionData.Path;
            Expression wherePropertyAccessExpression;
            ParameterExpression parameterExpression = pp.GetParameterPropertyAccessExpression(out wherePropertyAccessExpression);
            object valueToConvert = inQueryConditionData.ReferenceValue;
            // Expression.Constant requires the value to match the given type, so an int or byte
            // reference value for an enum path is first turned into the enum value. Example: 2
            // becomes the member whose underlying value is 2.
            if (pp.ParameterValueType.GetTypeInfo().IsEnum)
            {
                if (valueToConvert is int || valueToConvert is byte)
                {
                    valueToConvert = Enum.ToObject(pp.ParameterValueType, valueToConvert);
                }
            }
            ConstantExpression referenceExpression = Expression.Constant(valueToConvert, pp.ParameterValueType);
            // The template's first parameter stands for the property value and its second for the
            // reference value. Replacing both leaves the path's root parameter as the lambda's
            // only parameter.
            body = ReplaceExpression(body, inExpression.Parameters[0], wherePropertyAccessExpression);
            body = ReplaceExpression(body, inExpression.Parameters[1], referenceExpression);
            return Expression.Lambda(body, parameterExpression);
        }


        public static Expression<Func<object, object, bool>> Cast<TParm1, TParm2>(this Expression<Func<TParm1, TParm2, bool>> inExpression)
        {
            // The object-typed parameters are converted back to TParm1 and TParm2 inside the body,
            // so a strongly typed comparison can be called through Func<object, object, bool>.
            ParameterExpression p1 = Expression.Parameter(typeof(object));
            ParameterExpression p2 = Expression.Parameter(typeof(object));
            UnaryExpression up1 = Expression.Convert(p1, typeof(TParm1));
            UnaryExpression up2 = Expression.Convert(p2, typeof(TParm2));
            Expression body = ReplaceExpression(inExpression.Body, inExpression.Parameters[0], up1);
            body = ReplaceExpression(body, inExpression.Parameters[1], up2);
            return Expression.Lambda<Func<object, object, bool>>(body, p1, p2);
        }


        public static Expression ReplaceExpression(Expression inBody, Expression inSource, Expression inDest)
        {
            ExpressionReplacer expressionReplacer = new ExpressionReplacer(inSource, inDest);
            return expressionReplacer.Visit(inBody);
        }


        /// <summary>
        /// Replaces every node that is the same instance as source with dest. Structurally equal
        /// but separate nodes are not matched.
        /// </summary>
        private class ExpressionReplacer : ExpressionVisitor
        {
            private readonly Expression source;
            private readonly Expression dest;

            public ExpressionReplacer(Expression source, Expression dest)
            {
                this.source = source;
                this.dest = dest;
            }


            public override Expression Visit(Expression node)
            {
                if (ReferenceEquals(node, source))
                    return dest;

                return base.Visit(node);
            }


            /// <summary>
            /// The operands of unary nodes are visited as well, so a source nested inside a Convert or
            /// Not is also replaced.
            /// </summary>
            protected override Expression VisitUnary(UnaryExpression node)
            {
                if (ReferenceEquals(node, source))
                    return dest;

                return base.VisitUnary(node);
            }
        }



        /// <summary>
        /// Swaps each parameter node found as a key in the map for its mapped value; parameters not
        /// in the map are kept.
        /// </summary>
        public class ParameterRebinder : ExpressionVisitor
        {
            private readonly Dictionary<ParameterExpression, ParameterExpression> map;

            public ParameterRebinder(Dictionary<ParameterExpression, ParameterExpression> inMap)
            {
                // A null map becomes an empty one, so visiting leaves the tree unchanged.
                map = inMap ?? new Dictionary<ParameterExpression, ParameterExpression>();
            }


            public static Expression ReplaceParameters(Dictionary<ParameterExpression, ParameterExpression> inMap, Expression inExpression)
            {
                return new ParameterRebinder(inMap).Visit(inExpression);
            }


            protected override Expression VisitParameter(ParameterExpression node)
            {
                ParameterExpression newNode = node;
                if (map.TryGetValue(newNode, out ParameterExpression replacement))
                {
                    newNode = replacement;
                }
                return base.VisitParameter(newNode);
            }
        }



        public static Expression RemoveCast(Expression inBody, Type inType)
        {
            CastRemover castRemover = new CastRemover(inType);
            return castRemover.Visit(inBody);
        }


        /// <summary>
        /// Passes repeat until one makes no change, which also strips nested casts such as
        /// Convert(Convert(x)) one layer per pass.
        /// </summary>
        public static Expression RemoveAllCast(Expression inBody, Type inType)
        {
            CastRemover castRemover = new CastRemover(inType);
            Expression replacedExpression = inBody;
            bool moreToDo = true;
            while (moreToDo)
            {
                replacedExpression = castRemover.Visit(replacedExpression);
                moreToDo = castRemover.Modification;
                // Init clears the flag so the next pass reports only its own changes.
                castRemover.Init();
            }
            return replacedExpression;
        }


        /// <summary>
        /// Replaces a Convert to Type with its operand and sets Modification whenever it does so.
        /// </summary>
        private class CastRemover : ExpressionVisitor
        {
            public bool Modification
            {
                get;
                private set;
            }

            private readonly Type Type;

            public CastRemover(Type inType)
            {
                Modification = false;
                Type = inType;
            }


            public void Init()
            {
                Modification = false;
            }


            public override Expression Visit(Expression node)
            {
                if (node != null && node.NodeType == ExpressionType.Convert && ((UnaryExpression)node).Type == Type)
                {
                    Modification = true;
                    Expression operand = ((UnaryExpression)node).Operand;
                    ParameterExpression pe = operand as ParameterExpression;
                    // A parameter operand that can stand where a Type is expected is kept, so the
                    // lambda's own parameter stays bound. Any other parameter is swapped for a fresh
                    // parameter of Type with the same name, which is not the lambda's own.
                    if (pe != null && !Type.GetTypeInfo().IsAssignableFrom(pe.Type.GetTypeInfo()))
                    {
                        return Expression.Parameter(this.Type, pe.Name);
                    }
                    // The operand is returned unvisited, so casts nested inside it are left for a
                    // later pass of RemoveAllCast.
                    return operand;
                }

                return base.Visit(node);
            }
        }
    }
}
