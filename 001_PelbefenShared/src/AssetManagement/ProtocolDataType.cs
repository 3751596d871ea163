namespace Pelbefen.Shared.AssetManagement;

/// <summary>
/// Kind of object a protocol (printout) definition is built for.
/// </summary>
public enum ProtocolDataType
{
    None = 0,
    Asset = 1,
    Issue = 2,
    Person = 3,
    Document = 4,
    WarehouseDocument = 5,
    File = 7,
    AssetHistory = 8,
    Requestor = 11,
    Database = 12,
    DOCX = 13,

    // Other names callers use for the same values.
    Assets = Asset,
    Issues = Issue,
    Persons = Person,
    Documents = Document,
    document = Document,
    WarehouseDocuments = WarehouseDocument,
    Warehouse = WarehouseDocument,
    AssetInventory = Asset,
    UserRoleIdentity = Person,
}
