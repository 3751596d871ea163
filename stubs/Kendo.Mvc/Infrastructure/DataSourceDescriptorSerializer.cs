// Stands in for Kendo.Mvc.Infrastructure.DataSourceDescriptorSerializer (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc.Infrastructure;

public static class DataSourceDescriptorSerializer
{
    /// <summary>
    /// Reads descriptors joined with "~", e.g. "Name-asc~Age-desc" gives two sort descriptors.
    /// Empty pieces are skipped.
    /// </summary>
    public static IList<T> Deserialize<T>(string from) where T : IDescriptor, new()
    {
        var result = new List<T>();
        if (string.IsNullOrEmpty(from))
        {
            return result;
        }

        foreach (var part in from.Split('~', StringSplitOptions.RemoveEmptyEntries))
        {
            var descriptor = new T();
            descriptor.Deserialize(part);
            result.Add(descriptor);
        }

        return result;
    }
}
