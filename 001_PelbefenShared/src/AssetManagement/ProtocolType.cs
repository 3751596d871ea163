/*
 * Numbers the protocol kinds in groups that start at multiples of twenty: asset kinds run 1 to 28,
 * service desk from 40, person from 60, document from 80 and warehouse from 100.
 */
namespace Pelbefen.Shared.AssetManagement;

/// <summary>
/// Kind of protocol (printout) a protocol definition produces; stored as its number.
/// </summary>
public enum ProtocolType
{
    /// <summary>
    /// None is zero, so a default-initialised ProtocolType reads as None.
    /// </summary>
    None = 0,

    // Asset protocols
    Handover = 1,
    Return = 2,
    Transfer = 3,
    Liquidation = 4,
    Label = 5,
    AssetRestoration = 6,
    Other = 7,
    Issue = 8,
    Receipt = 9,
    Delivery = 10,
    ContractDigital = 11,
    ProvideAsset = 12,
    ReturnAsset = 13,
    ReleaseReturn = 14,
    ReservationReturn = 15,
    Move = 16,
    Activation = 17,
    ReceiveAssets = 18,
    ChangeAssets = 19,
    RemoveAssets = 20,
    PermanentEquipmentReceiptAndReturn = 21,
    Asset = 22,
    AssetLinking = 23,
    AssetDelinking = 24,
    AssetTransfer = 25,
    AssetSetValidityDates = 26,
    ProductLinking = 27,
    /// <summary>
    /// Asset kinds end at 28, and 29 to 39 are unused.
    /// </summary>
    AssetProtocol = 28,

    // Service desk protocols
    IssueProtocol = 40,
    HelpDesk_IssueReport = 41,
    INCIDENT = 42,
    PROBLEM = 43,
    CHANGE = 44,
    MAINTENANCE = 45,

    // Person protocols
    Person = 60,
    PersonProtocol = 61,
    Report = 62,

    // Document protocols
    Document = 80,
    DocumentPersonProtocol = 81,
    DocumentUsageProtocol = 82,
    HandOverProtocol = 83,

    // Warehouse protocols
    WarehouseDocument = 100,
    WarehouseIssue = 101,
    WarehouseGoodsReceivedNoteDocument = 102,
    WarehouseInternalGoodsReceivedNoteDocument = 103,
    WarehouseInternalGoodsIssuedNoteDocument = 104,
    WarehouseInterbranchTransferDocument = 105,
    WarehouseProductMovement = 106,
    WarehouseProductIssuance = 107,
    WarehouseProductReception = 108,
    /// <summary>
    /// A new warehouse kind would take 110; changing an existing member's number makes stored
    /// values read as a different kind.
    /// </summary>
    WarehouseProductReceptionPO = 109,
}
