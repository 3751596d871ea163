using Pelbefen.Web.Console.Models.AssetManagement.Protocol;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.CMDB.Asset;

/// <summary>
/// The protocols generated for one asset, on the asset details page; rows can be removed only by
/// users with full access to asset protocols.
/// </summary>
public class AssetProtocolGridVM : ProtocolGridVM
{
    /// <summary>
    /// Dashes in the Guid become underscores so the grid name is a usable element id.
    /// </summary>
    public AssetProtocolGridVM(Guid assetId, bool removeItemButtonVisible)
        : base($"GridAssetProtocols_{assetId.ToString().Replace("-", "_")}", removeItemButtonVisible)
    {
        this.AutoFill = true;
        this.DataSource = new AjaxGridDataSource("AllProtocols", "ProtocolDefinitions", new { assetId });
    }
}
