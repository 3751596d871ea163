namespace Pelbefen.Shared;

/// <summary>
/// State of a warehouse document.
/// </summary>
public enum WarehouseDocumentStatus
{
    New = 0,
    Draft = 1,
    Pending = 2,
    Submitted = 3,
    Approved = 4,
    Confirmed = 5,
    NOT_CONFIRMED = 6,
    CANCELLED = 7,

    // Other names callers use for the same values.
    CONFIRMED = Confirmed,
}
