namespace Pelbefen.Shared;

/// <summary>
/// Kind of warehouse document.
/// </summary>
public enum WarehouseDocumentType
{
    Receipt = 0,
    Issue = 1,
    Move = 2,
    Write = 3,
    In = 4,
    Out = 5,
    InReturn = 6,
    Delivery = 7,
    GoodsReceivedNote = 8,
    InternalGoodsReceivedNote = 9,
    InternalGoodsIssuedNote = 10,
    InterbranchTransfer = 11,
    ST = 12,

    // Other names callers use for the same values.
    GRN = GoodsReceivedNote,
    IGRN = InternalGoodsReceivedNote,
    IGIN = InternalGoodsIssuedNote,
    IT = InterbranchTransfer,
    Mv = Move,
}
