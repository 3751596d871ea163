namespace Pelbefen.Shared;

/// <summary>
/// Kind of warehouse document. The numbers are the stored ones the document list filters on
/// (GRN 0, IGRN 1, IGIN 2, IT 3).
/// </summary>
public enum WarehouseDocumentType
{
    GoodsReceivedNote = 0,
    InternalGoodsReceivedNote = 1,
    InternalGoodsIssuedNote = 2,
    InterbranchTransfer = 3,
    InReturn = 4,
    Delivery = 5,
    ST = 6,

    // Other names callers use for the same values.
    GRN = GoodsReceivedNote,
    Receipt = GoodsReceivedNote,
    In = GoodsReceivedNote,
    IGRN = InternalGoodsReceivedNote,
    Write = InternalGoodsReceivedNote,
    IGIN = InternalGoodsIssuedNote,
    Issue = InternalGoodsIssuedNote,
    Out = InternalGoodsIssuedNote,
    IT = InterbranchTransfer,
    Move = InterbranchTransfer,
    Mv = InterbranchTransfer,
}
