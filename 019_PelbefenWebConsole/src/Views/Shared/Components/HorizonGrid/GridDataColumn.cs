/*
 * Describes one data column of a grid and builds it through chained calls, where each setter
 * stores a value and returns the same instance. The stored settings are read elsewhere when the
 * grid is rendered. The one behaviour worked out here is the column's value type, and from that
 * type the filter operators the column offers. GetReturnType prefers a type fixed by OfType and
 * otherwise looks the type up from the report's data type by column name. ApplyFilters then clears
 * the builder's operator lists and re-adds, with localised labels, only the operators collected
 * through AddOperator, in the category that matches that type.
 */
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Dynamic;
using System.Security.Claims;
using Pelbefen.Web.Console.Models.Settings;
using System.ComponentModel;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;


public class GridDataColumn : GridColumn
{
    /// <summary>
    /// Filter operators in the order they were added; duplicates are kept and each one is applied
    /// again.
    /// </summary>
    private List<FilterOperator> operators = new List<FilterOperator>();
    /// <summary>
    /// Separates "OfType was called" from "no type known", because OfType(null) is a valid setting
    /// that must stop the fallback lookup in GetReturnType.
    /// </summary>
    private bool propTypeSet;
    /// <summary>
    /// Explicit value type; it is null after Computed, which makes ApplyFilter add nothing.
    /// </summary>
    private Type propType;

    public bool IsFilterable { get; private set; } = true;
    public bool IsSortable { get; private set; } = true;
    public bool SuggestsFilter { get; private set; } = true;
    /// <summary>
    /// The default of 150 applies until MinWidth is called.
    /// </summary>
    public int MinResizableWidth { get; private set; } = 150;

    public GridDataColumn(string name)
    { 
        Name = name;
    }

    public GridDataColumn Template(string templateName)
    {
        TemplateName = templateName;

        return this;
    }

    /// <summary>
    /// Points the column at the shared details template; GridDetailsColumn calls this from its
    /// constructor, and a later Template call replaces it.
    /// </summary>
    public GridDataColumn DetailsTemplate()
    {
        TemplateName = "defaultDetailsTemplate";

        return this;
    }

    /// <summary>
    /// If using custom value provider, use this
    /// </summary>
    public Func<object, string> ValueAccessor { get; set; }

    /// <summary>
    /// The wrapper casts with as, so an object that is not a T reaches the accessor as null instead
    /// of throwing an InvalidCastException.
    /// </summary>
    public GridDataColumn SetValueAccessor<T>(Func<T, string> accessor) where T : class
    {
        ValueAccessor = (obj) => accessor.Invoke(obj as T);

        return this;
    }

    public string TemplateName { get; private set; }
    public string TemplateIdentificator { get; private set; }

    public string Title { get; private set; }
    public string EditorTemplate { get; set; }
    public string DataFormat { get; set; }

    /// <summary>
    /// True only for a non-blank name, so a whitespace-only TemplateName counts as no template.
    /// </summary>
    public bool HasTemplate => !string.IsNullOrWhiteSpace(TemplateName);
    public bool HasTemplateId => !string.IsNullOrWhiteSpace(TemplateIdentificator);

    public bool Hidden { get; set; }
    public bool MultiFilter { get; set; }
    public int? DefaultWidth { get; set; }
    public bool IsGrouped { get; set; }

    public string GroupHeaderTemplate { get; private set; }

    public GridDataColumn ClientGroupHeaderTemplate(string template)
    {
        GroupHeaderTemplate = template;

        return this;
    }

    public GridDataColumn TemplateId(string templateId)
    {
        TemplateIdentificator = templateId;

        return this;
    }

    public GridDataColumn Editor(string templateName)
    {
        EditorTemplate = templateName;

        return this;
    }

    public GridDataColumn Hide()
    {
        Hidden = true;
        return this;
    }
    
    public GridDataColumn Show()
    {
        Hidden = false;
        return this;
    }

    /// <summary>
    /// Only built-in attributes match here: user-defined ones are skipped even when their
    /// SystemAttributeCode equals systemCode. With a null list or no match, the column stays
    /// visible and keeps its current title. On a match, both the visibility and the translated
    /// label are taken from the attribute.
    /// </summary>
    public GridDataColumn ConfigureFromSystemAttribute(List<AttributeDefinitionDto> attributes, Guid systemCode)
    {
        var attribute = attributes?.FirstOrDefault(x => !x.UserDefined && x.SystemAttributeCode.HasValue && x.SystemAttributeCode.Value == systemCode);

        IsVisibleOnGrid = attribute?.IsVisibleOutsideForm ?? true;
        if (attribute != null)
            Title = attribute.LabelTranslated;

        return this;
    }

    /// <summary>
    /// Unlike ConfigureFromSystemAttribute, this does not skip user-defined attributes and never
    /// changes the title; visibility still defaults to true when nothing matches.
    /// </summary>
    public GridDataColumn ConfigureVisibilityFromSystemAttribute(List<AttributeDefinitionDto> attributes, Guid systemCode)
    {
        IsVisibleOnGrid = attributes?.FirstOrDefault(x => x.SystemAttributeCode.HasValue && x.SystemAttributeCode.Value == systemCode)?.IsVisibleOutsideForm ?? true;

        return this;
    }


    public GridDataColumn Multi(bool toggle = true)
    {
        MultiFilter = toggle;

        return this;
    }

    public GridDataColumn Filterable(bool toggle)
    {
        IsFilterable = toggle;

        return this;
    }

    public GridDataColumn SuggestedFilter(bool suggested)
    {
        SuggestsFilter = suggested;

        return this;
    }

    public GridDataColumn Grouped(bool toggle = true)
    {
        IsGrouped = toggle;

        return this;
    }

    public GridDataColumn Sortable(bool toggle)
    {
        IsSortable = toggle;

        return this;
    }

    public GridDataColumn MinWidth(int minWidth)
    {
        MinResizableWidth = minWidth;

        return this;
    }

    public GridDataColumn DefaultColumnWidth(int width)
    {
        DefaultWidth = width;

        return this;
    }

    public GridDataColumn Titled(string title)
    {
        Title = title;

        return this;
    }

    /// <summary>
    /// Setting propTypeSet even for a null type makes this value the final answer of GetReturnType.
    /// </summary>
    public GridDataColumn OfType(Type type)
    {
        propType = type;
        propTypeSet = true;

        return this;
    }

    /// <summary>
    /// Maps stored attribute types to CLR types for filtering. Json is treated as string, and
    /// Reference as Guid?, which matches none of ApplyFilter's branches, so such columns get no
    /// filter operators. An unlisted data type returns without touching the type, so any earlier
    /// OfType call or the property lookup stays in force.
    /// </summary>
    public GridDataColumn OfType(AttributeDataType dataType)
    {
        switch (dataType)
        {
            case AttributeDataType.Bit:
                return OfType(typeof(bool));
            case AttributeDataType.DateTime:
                return OfType(typeof(DateTime));
            case AttributeDataType.Numeric:
                return OfType(typeof(double));
            case AttributeDataType.String:
                return OfType(typeof(string));
            case AttributeDataType.Reference:
                return OfType(typeof(Guid?));
            case AttributeDataType.Json:
                return OfType(typeof(string));
            case AttributeDataType.Decimal:
                return OfType(typeof(decimal));
            default:
                return this;
        }
    }

    public GridDataColumn Format(string format)
    {
        DataFormat = format;

        return this;
    }

    /// <summary>
    /// Uses the standard .NET d, T and G format specifiers inside a {0:...} placeholder; any other
    /// enum value throws.
    /// </summary>
    public GridDataColumn Format(GridDataColumnFormat format)
    {
        switch (format)
        {
            case GridDataColumnFormat.ShortDate:
                return Format("{0:d}");
            case GridDataColumnFormat.ShortTime:
                return Format("{0:T}");
            case GridDataColumnFormat.ShortDateTime:
                return Format("{0:G}");
            default:
                throw new Exception();
        }
    }

    /// <summary>
    /// Only the five listed control types select a template; for any other, the current
    /// TemplateName stays as it was.
    /// </summary>
    public GridDataColumn Template(AttributeControlType type)
    {
        switch (type)
        {
            case AttributeControlType.MultiLineText:
                return Template("MultiLineTextTemplate");
            case AttributeControlType.MultiSelect:
                return Template("MultiValuesTemplate");
            case AttributeControlType.Date:
                return Template("DateTemplate");
            case AttributeControlType.Time:
                return Template("TimeTemplate");
            case AttributeControlType.DateTime:
                return Template("DateTimeTemplate");
            default:
                return this;
        }
    }

    /// <summary>
    /// Numeric, Decimal, Bit and Reference have their own templates; other data types keep the
    /// current TemplateName.
    /// </summary>
    public GridDataColumn Template(AttributeDataType dataType)
    {
        switch (dataType)
        {
            case AttributeDataType.Numeric:
                return Template("NumericTemplate");
            case AttributeDataType.Decimal:
                return Template("DecimalTemplate");
            case AttributeDataType.Bit:
                return Template("BitTemplate");
            case AttributeDataType.Reference:
                return Template("DictionaryReferenceTemplate");
            default:
                return this;
        }
    }

    /// <summary>
    /// Marks the column as having no value type, so filtering skips it.
    /// </summary>
    public GridDataColumn Computed()
    {
        return OfType(null);
    }

    /// <summary>
    /// An explicit type wins even when it is null. Otherwise the property type is looked up from
    /// report.DataType by Name, and string is used when that lookup returns null, so an unknown
    /// column still gets string operators.
    /// </summary>
    public Type GetReturnType(IGridReport report)
    {
        if (propTypeSet)
            return propType;

        return PropertyHelper.GetPropertyType(report.DataType, Name) ?? typeof(string);
    }

    /// <summary>
    /// Builds x =&gt; (object)((entityType)x).Name. The cast lets TEntity be a base type such as
    /// object while still reading a member of the real row type. Value-type members are boxed
    /// because Expression.Lambda rejects a value-type body for an object return. A Name that is not
    /// a member of entityType makes PropertyOrField throw ArgumentException.
    /// </summary>
    public Expression<Func<TEntity, object>> GetPropertyExpression<TEntity>(GridColumnFactory<TEntity> factory, Type entityType) where TEntity : class
    {
        var parameter = Expression.Parameter(typeof(TEntity), "x");

        var converted = Expression.Convert(parameter, entityType);

        Expression expression = Expression.PropertyOrField(converted, Name);

        if (expression.Type.IsValueType)
            expression = Expression.Convert(expression, typeof(object));

        return Expression.Lambda<Func<TEntity, object>>(expression, parameter);
    }

    /// <summary>
    /// Compiles a delegate that reads the named property or field; TOut must be the member type or
    /// a reference type it converts to implicitly, otherwise Expression.Lambda throws.
    /// </summary>
    private static Func<TIn, TOut> CreatePropertyAccessor<TIn, TOut>(string propertyName)
    {
        var paramExpr = Expression.Parameter(typeof(TIn));
        var propExpr = Expression.PropertyOrField(paramExpr, propertyName);
        return Expression.Lambda<Func<TIn, TOut>>(propExpr, paramExpr).Compile();
    }

    public GridDataColumn AddOperator(FilterOperator @operator)
    {
        operators.Add(@operator);
        return this;
    }

    /// <summary>
    /// Appends in array order; a call with no arguments adds nothing.
    /// </summary>
    public GridDataColumn AddOperator(params FilterOperator[] @operator)
    {
        operators.AddRange(@operator);
        return this;
    }

    /// <summary>
    /// Clearing all four categories first means the grid shows only operators registered through
    /// AddOperator, and with an empty list every category ends up empty. Operators are then applied
    /// one at a time in insertion order.
    /// </summary>
    public void ApplyFilters(IGridReport report, FilterableOperatorsBuilder builder, IHtmlLocalizer localizer)
    {
        builder
            .ForString(x => x.Clear())
            .ForDate(x => x.Clear())
            .ForEnums(x => x.Clear())
            .ForNumber(x => x.Clear())
            ;

        foreach (var op in operators)
            ApplyFilter(report, builder, op, localizer);
    }

    /// <summary>
    /// The value type chooses the category: exact matches on string, DateTime and five numeric
    /// types, then any enum. Nullable and other types fall through and add nothing. Within a
    /// category, an operator that has no case is ignored, for example IsGreaterThanOrEqualTo on a
    /// string column. Each label is the localizer's text for a fixed English key.
    /// </summary>
    private void ApplyFilter(IGridReport report, FilterableOperatorsBuilder builder, FilterOperator @operator, IHtmlLocalizer localizer)
    {
        var type = GetReturnType(report);

        if (type == null)
            return;

        if (type == typeof(string))
        {
            builder.ForString(x =>
            {
                switch (@operator)
                {
                    case FilterOperator.Contains:
                        x.Contains(localizer["Contains"].Value);
                        break;
                    case FilterOperator.DoesNotContain:
                        x.DoesNotContain(localizer["Does not contain"].Value);
                        break;
                    case FilterOperator.IsEqualTo:
                        x.IsEqualTo(localizer["Is equal to"].Value);
                        break;
                    case FilterOperator.IsNull:
                        x.IsNull(localizer["Is null"].Value);
                        break;
                    case FilterOperator.IsNotNull:
                        x.IsNotNull(localizer["Is not null"].Value);
                        break;
                }
            });
        }
        else if (type == typeof(DateTime))
        {
            // For dates, IsGreaterThan and IsLessThan register the inclusive operators with
            // inclusive labels, while the numeric branch expects the explicit
            // IsGreaterThanOrEqualTo and IsLessThanOrEqualTo values.
            builder.ForDate(x =>
            {
                switch (@operator)
                {
                    case FilterOperator.IsEqualTo:
                        x.IsEqualTo(localizer["Is equal to"].Value);
                        break;
                    case FilterOperator.IsGreaterThan:
                        x.IsGreaterThanOrEqualTo(localizer["Is greater than or equal to"].Value);
                        break;
                    case FilterOperator.IsLessThan:
                        x.IsLessThanOrEqualTo(localizer["Is less than or equal to"].Value);
                        break;
                    case FilterOperator.IsNull:
                        x.IsNull(localizer["Is null"].Value);
                        break;
                    case FilterOperator.IsNotNull:
                        x.IsNotNull(localizer["Is not null"].Value);
                        break;
                }
            });
        }
        else if (type == typeof(double) || type == typeof(decimal) || type == typeof(int) || type == typeof(long) || type == typeof(float))
        {
            builder.ForNumber(x =>
            {
                switch (@operator)
                {
                    case FilterOperator.IsEqualTo:
                        x.IsEqualTo(localizer["Is equal to"].Value);
                        break;
                    case FilterOperator.IsNotEqualTo:
                        x.IsNotEqualTo(localizer["Is not equal to"].Value);
                        break;
                    case FilterOperator.IsGreaterThanOrEqualTo:
                        x.IsGreaterThanOrEqualTo(localizer["Is greater than or equal to"].Value);
                        break;
                    case FilterOperator.IsLessThanOrEqualTo:
                        x.IsLessThanOrEqualTo(localizer["Is less than or equal to"].Value);
                        break;
                    case FilterOperator.IsNull:
                        x.IsNull(localizer["Is null"].Value);
                        break;
                    case FilterOperator.IsNotNull:
                        x.IsNotNull(localizer["Is not null"].Value);
                        break;
                }
            });
        }
        else if (type.IsEnum)
        {
            builder.ForEnums(x =>
            {
                switch (@operator)
                {
                    case FilterOperator.IsEqualTo:
                        x.IsEqualTo(localizer["Is equal to"].Value);
                        break;
                    case FilterOperator.IsNotEqualTo:
                        x.IsNotEqualTo(localizer["Is not equal to"].Value);
                        break;
                    case FilterOperator.IsNull:
                        x.IsNull(localizer["Is null"].Value);
                        break;
                    case FilterOperator.IsNotNull:
                        x.IsNotNull(localizer["Is not null"].Value);
                        break;
                }
            });
        }
    }
}
