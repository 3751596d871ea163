/*
 * Gathers what an asset details view needs: the asset, its attributes, scanned hardware, and grids
 * for CI relations, protocols, history, software, and parent and child assets. It only holds
 * references, and no member is initialised, so each stays null until a caller sets it.
 */
using Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;
using Pelbefen.Web.Console.Models.AssetManagement.HardwareScan;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.CMDB.AssetHistory;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.CMDB.Asset;

public class AssetDetailsVM
{
    public AssetVM? Asset { get; set; }
    public List<AssetAttributeVM>? AssetAttributes { get; set; }
    /// <summary>
    /// Typed as the IGridReport interface, so any grid report implementation can be assigned.
    /// </summary>
    public IGridReport CIRelationGrid { get; set; }
    public AssetProtocolGridVM? ProtocolsGrid { get; set; }
    public AssetHistoryGridVM AssetHistoryGrid { get; set; }

    public ScanHardwareVM? Hardware { get; set; }
    public ScanSoftwareGridsVM SoftwareGrids { get; set; }

    #region Asset Relations

    public AssetGridVM? ChildAssetsGrid { get; set; }
    public AssetGridVM? ParentAssetsGrid { get; set; }

    #endregion
}
