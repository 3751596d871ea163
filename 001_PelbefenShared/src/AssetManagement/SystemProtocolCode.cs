/*
 * Fixed GUID identifiers for system protocol documents, grouped into asset protocols (handover,
 * return, transfer, liquidation, label, restoration, personal card) and warehouse documents. Each
 * is parsed once, when the class is first used, by the Guid string constructor, which throws on a
 * malformed literal. Unlike SystemAssetCITypeCode, the class keeps no list of all its codes, so
 * code that needs every value must name each field.
 */
using System;

namespace Pelbefen.Shared.AssetManagement;

public static class SystemProtocolCode {
    public static readonly Guid AssetsHandover = new Guid("DB68BAC9-9BE6-4B04-BEE3-5021DC405229");
    public static readonly Guid AssetsReturn = new Guid("FABFBC46-E5C4-4E71-981A-9D6B2ED220E9");
    public static readonly Guid AssetsTransfer = new Guid("849CA36F-29D0-4185-8517-1B596BAE57F8");
    public static readonly Guid AssetsLiquidation = new Guid("44993131-9DF7-4358-9B8D-48CBC8366A96");
    public static readonly Guid AssetsLabel = new Guid("8216454C-F51B-47E9-9C32-D418CCCE0BA9");
    public static readonly Guid AssetsRestoration = new Guid("462EA251-0D1D-4DBA-A717-720A8EF9B11A");
    public static readonly Guid PersonalCard = new Guid("B234A019-3AB8-47BA-A360-F3485BE5EDAA");

    public static readonly Guid WarehouseIssueProtocol = new Guid("BAD0DA45-0679-432B-BEB8-8AEB7A7EF546");
    public static readonly Guid WarehouseGoodsReceivedNote = new Guid("037B3695-74AD-4BA1-B9C5-730317F14E5D");
    public static readonly Guid WarehouseInterbranchTransfer = new Guid("8B74F408-E3E9-46BA-96F8-7F9815713AFC");
    public static readonly Guid WarehouseInternalGoodsIssuedNote = new Guid("B0C7AAD1-C4D5-464E-97AC-F7ED5994830F");
    public static readonly Guid WarehouseInternalGoodsReceivedNote = new Guid("5C82D322-BCD7-4FAD-B8BB-6E21189642DC");



}
