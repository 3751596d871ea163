namespace Pelbefen.Shared;

/// <summary>
/// State of a warehouse document. The numbers are the stored ones the document list filters on
/// (Draft 0, Approved 1, Cancelled 2).
/// </summary>
public enum WarehouseDocumentStatus
{
    New = 0,
    Approved = 1,
    CANCELLED = 2,
    Pending = 3,
    Submitted = 4,

    // Other names callers use for the same values.
    Draft = New,
    NOT_CONFIRMED = New,
    Confirmed = Approved,
    CONFIRMED = Approved,
}
