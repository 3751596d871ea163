// Stands in for Kendo.Mvc.FilterDescriptor (Telerik UI for ASP.NET Core).
using System.Linq.Expressions;
using Kendo.Mvc.Infrastructure;

namespace Kendo.Mvc;

/// <summary>
/// One condition: member, operator and value. The expression it builds is what
/// ToDataSourceResult and Where(filters) run.
/// </summary>
public class FilterDescriptor : IFilterDescriptor
{
    public FilterDescriptor()
        : this(string.Empty, FilterOperator.IsEqualTo, null)
    {
    }

    public FilterDescriptor(string member, FilterOperator filterOperator, object filterValue)
    {
        Member = member;
        Operator = filterOperator;
        Value = filterValue;
    }

    public string Member { get; set; }

    public FilterOperator Operator { get; set; }

    public object Value { get; set; }

    /// <summary>
    /// The value as it is compared; no member type is carried here, so it is the value itself.
    /// </summary>
    public object ConvertedValue => Value;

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
        return FilterExpressionBuilder.Build(this, parameterExpression);
    }
}
