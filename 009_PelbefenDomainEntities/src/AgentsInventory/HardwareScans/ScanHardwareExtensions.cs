namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

public static class ScanHardwareExtensions
{
    /// <summary>
    /// A copy of the scan's own columns (values and strings: id, agent, host, scan date and the
    /// base fields) without its navigations and child lists, for writing the scan row alone.
    /// </summary>
    public static ScanHardware ShallowCopy(this ScanHardware scan)
    {
        var copy = new ScanHardware();
        foreach (var property in typeof(ScanHardware).GetProperties())
        {
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                && (type.IsValueType || type == typeof(string)))
            {
                property.SetValue(copy, property.GetValue(scan));
            }
        }

        return copy;
    }
}
