namespace Pelbefen.Shared.DirectoryService;

/// <summary>
/// Data type of a directory attribute value; Web.Console lists the member names as options.
/// </summary>
public enum DirectoryServiceDataType
{
    String = 0,
    Integer32 = 1,
    Integer8 = 2,
    Binary = 3,
    Guid = 4,
    GUID_OCTETSTRING = 5,
    Sid = 6,
    /// <summary>
    /// A multi-valued string attribute, read as all its values joined by new lines.
    /// </summary>
    StringArray = 7,

    // Other names callers use for the same values.
    Number = Integer32,
    LargeInteger = Integer8,
    GUID = Guid,
    SID = Sid,
}
