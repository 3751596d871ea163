// Stands in for Kendo.Mvc.Extensions.ValueProviderResultExtensions (Telerik UI for ASP.NET Core).
using System.ComponentModel;
using System.Globalization;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Kendo.Mvc.Extensions;

public static class ValueProviderResultExtensions
{
    /// <summary>
    /// The first value converted to toType with the invariant culture; null when there is no
    /// value. A value that does not convert throws.
    /// </summary>
    public static object ConvertValueTo(this ValueProviderResult result, Type toType)
    {
        var value = result.FirstValue;
        if (string.IsNullOrEmpty(value))
        {
            return null;
        }

        var type = Nullable.GetUnderlyingType(toType) ?? toType;
        if (type == typeof(string))
        {
            return value;
        }

        return TypeDescriptor.GetConverter(type).ConvertFrom(null, CultureInfo.InvariantCulture, value);
    }
}
