// Stands in for the expression-to-field-name helper of Telerik UI for ASP.NET Core.
using System.Linq.Expressions;

namespace Kendo.Mvc.UI.Fluent;

internal static class ExpressionName
{
    /// <summary>Dotted member path of a lambda such as x => x.Person.Name ("Person.Name").</summary>
    public static string Of(LambdaExpression expression)
    {
        var parts = new Stack<string>();
        Expression? body = expression.Body;
        while (body != null)
        {
            switch (body)
            {
                case MemberExpression member:
                    parts.Push(member.Member.Name);
                    body = member.Expression;
                    continue;
                case UnaryExpression unary when unary.NodeType is ExpressionType.Convert or ExpressionType.ConvertChecked:
                    body = unary.Operand;
                    continue;
                case MethodCallExpression call when call.Method.Name == "get_Item" && call.Arguments.Count == 1:
                    parts.Push($"[{call.Arguments[0]}]");
                    body = call.Object;
                    continue;
            }
            break;
        }
        return string.Join(".", parts).Replace(".[", "[");
    }
}
