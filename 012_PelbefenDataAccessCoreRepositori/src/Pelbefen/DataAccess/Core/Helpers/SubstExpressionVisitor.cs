using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Helpers
{
    /// <summary>
    /// Rewrites an expression tree, replacing every node found in subst with its mapped node
    /// (used to rebind a lambda's parameter to another parameter).
    /// </summary>
    public class SubstExpressionVisitor : ExpressionVisitor
    {
        public Dictionary<Expression, Expression> subst = new Dictionary<Expression, Expression>();

        protected override Expression VisitParameter(ParameterExpression node)
        {
            return subst.TryGetValue(node, out var replacement) ? replacement : node;
        }
    }
}
