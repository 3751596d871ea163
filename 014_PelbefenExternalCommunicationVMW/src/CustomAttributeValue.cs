/*
 * Maps a vSphere custom field definition to a flat attribute record; Value is left for the caller
 * to fill.
 */
using VMware.Vim;

namespace Pelbefen.ExternalCommunication.VMWare;
public class CustomAttributeValue
{
    // Constructors
    public CustomAttributeValue()
    {
    }

    public CustomAttributeValue(CustomFieldDef a)
    {
        AttributeId = a.Key.ToString() ?? "";
        AttributeName = a.Name!;
        DataType = 0;
        if(!string.IsNullOrEmpty(a.ManagedObjectType))
        {
            // ObjectType is 0 for HostSystem and 1 for any other managed type, and stays null when
            // the definition names no type.
            ObjectType = a.ManagedObjectType == "HostSystem" ? 0 : 1;
        }
    }

    // Properties
    public string? AttributeId { get; set; }
    public string? AttributeName { get; set; }
    public int DataType { get; set; }
    public int? ObjectType { get; set; }
    public string? Value { get; set; }
}
