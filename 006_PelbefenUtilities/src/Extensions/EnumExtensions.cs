using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Utilities.Extensions;

/// <summary>
/// Select lists built from enum members: Value is the member's number, Text its [Display] name
/// (or the member name), translated when a localizer is given.
/// </summary>
public static class EnumExtensions
{
    public static IEnumerable<SelectListItem> GetEnumSelectList<TEnum>() where TEnum : struct, Enum
        => BuildEnumSelectList<TEnum>(null);

    public static IEnumerable<SelectListItem> GetEnumSelectList<TEnum>(this IStringLocalizer localizer) where TEnum : struct, Enum
        => BuildEnumSelectList<TEnum>(localizer);

    /// <summary>The name the member's Display attribute gives, or null when it has none.</summary>
    public static string GetDisplayName(this Enum value)
        => value.GetType().GetField(value.ToString())?.GetCustomAttribute<DisplayAttribute>()?.GetName();

    private static IEnumerable<SelectListItem> BuildEnumSelectList<TEnum>(IStringLocalizer? localizer) where TEnum : struct, Enum
    {
        foreach (var field in typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            var text = field.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? field.Name;
            if (localizer != null)
                text = localizer[text].Value;

            var value = Convert.ToInt64(field.GetValue(null), CultureInfo.InvariantCulture);
            yield return new SelectListItem(text, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
