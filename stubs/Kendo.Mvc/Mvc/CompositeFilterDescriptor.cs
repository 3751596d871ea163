// Stands in for Kendo.Mvc.CompositeFilterDescriptor (Telerik UI for ASP.NET Core).
using System.Linq.Expressions;

namespace Kendo.Mvc;

/// <summary>
/// Child filters joined with one logical operator. An empty composite matches every row.
/// </summary>
public class CompositeFilterDescriptor : IFilterDescriptor
{
    private IList<IFilterDescriptor> filterDescriptors = new List<IFilterDescriptor>();

    public FilterCompositionLogicalOperator LogicalOperator { get; set; }

    public IList<IFilterDescriptor> FilterDescriptors
    {
        get => filterDescriptors;
        set => filterDescriptors = value ?? new List<IFilterDescriptor>();
    }

    public Expression CreateFilterExpression(Expression instance)
    {
        if (instance is ParameterExpression parameterExpression)
        {
            return CreateFilterExpression(parameterExpression);
        }

        throw new ArgumentException("A filter expression is built over a parameter expression.", nameof(instance));
    }

    protected virtual Expression CreateFilterExpression(ParameterExpression parameterExpression)
    {
        Expression result = null;

        foreach (var descriptor in FilterDescriptors.Where(d => d != null))
        {
            var expression = descriptor.CreateFilterExpression(parameterExpression);
            result = result == null
                ? expression
                : LogicalOperator == FilterCompositionLogicalOperator.And
                    ? Expression.AndAlso(result, expression)
                    : Expression.OrElse(result, expression);
        }

        return result ?? Expression.Constant(true);
    }
}
