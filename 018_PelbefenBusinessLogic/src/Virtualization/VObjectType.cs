namespace Pelbefen.BusinessLogic.Virtualization;

/// <summary>
/// Object type stored on virtualization custom attributes (VCustomAttribute.ObjectType): the
/// vCenter import writes 0 for host attributes and 1 for virtual machine attributes.
/// </summary>
public enum VObjectType
{
    VHost = 0,
    VMachine = 1,
}
