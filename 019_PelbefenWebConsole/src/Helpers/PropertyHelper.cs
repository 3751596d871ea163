using System.Reflection;

namespace Pelbefen.Web.Console.Helpers;

public static class PropertyHelper
{
    /// <summary>
    /// The type of the public property that a (dotted) path names on a model type, e.g. "Asset.Name";
    /// null when the type or a step of the path is missing.
    /// </summary>
    public static Type? GetPropertyType(Type? type, string? name)
    {
        if (type == null || string.IsNullOrEmpty(name))
        {
            return null;
        }

        Type? current = type;
        foreach (var part in name.Split('.'))
        {
            // GetProperties lists a hiding (new) property before the one it hides.
            var properties = current!.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var property = properties.FirstOrDefault(p => p.Name == part)
                ?? properties.FirstOrDefault(p => string.Equals(p.Name, part, StringComparison.OrdinalIgnoreCase));
            if (property == null)
            {
                return null;
            }
            current = property.PropertyType;
        }
        return current;
    }
}
