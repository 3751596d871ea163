/*
 * Plain holder of three nullable values, NameofView, DatabaseConnectionId and AssetTypeId, with no
 * behaviour of its own.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    public class ALNEBEXOracleAssetDataSynchronizationActionParams
    {
        public string? NameofView { get; set; }
        public Guid? DatabaseConnectionId { get; set; }
        public Guid? AssetTypeId { get; set; }
    }
}
