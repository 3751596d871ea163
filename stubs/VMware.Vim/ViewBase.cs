// Stands in for VMware.Vim's managed-object reference, view base classes and custom field types
// (vSphere Web Services SDK client of VMware PowerCLI): plain data, only the members the project reads.
namespace VMware.Vim;

public class ManagedObjectReference
{
    public string Type { get; set; }
    public string Value { get; set; }
}

public class ViewBase
{
    public ManagedObjectReference MoRef { get; set; }
}

public class EntityViewBase : ViewBase
{
}

public class ManagedEntity : EntityViewBase
{
    public string Name { get; set; }
    public CustomFieldDef[] AvailableField { get; set; } = [];
    public CustomFieldValue[] CustomValue { get; set; } = [];
}

public class CustomFieldDef
{
    public int Key { get; set; }
    public string Name { get; set; }
    public string ManagedObjectType { get; set; }
}

public class CustomFieldValue
{
    public int Key { get; set; }
}

/// <summary>The value type a server sends; the project reads its Value by reflection.</summary>
public class CustomFieldStringValue : CustomFieldValue
{
    public string Value { get; set; }
}
