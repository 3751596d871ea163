using Pelbefen.Web.DTO.CMDB.Asset.TreeGrid;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	/// <summary>
	/// Server-side load for the assets tree grid (lazy levels + grid width from <see cref="GetAssetGridInlineListQuery"/>).
	/// </summary>
	public class GetAssetTreeGridListQuery : GetAssetGridInlineListQuery
	{
		/// <summary>
		/// Starts as an empty request, so handlers never see it as null.
		/// </summary>
		public AssetTreeLoadRequest TreeRequest { get; set; } = new AssetTreeLoadRequest();
	}
}
