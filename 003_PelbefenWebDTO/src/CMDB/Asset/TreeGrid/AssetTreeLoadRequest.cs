using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.TreeGrid
{
	/// <summary>
	/// Describes which tree level to materialize.
	/// </summary>
	public class AssetTreeLoadRequest
	{
		/// <summary>
		/// Level selects which of the id filters below apply.
		/// </summary>
		public AssetTreeLoadLevel Level { get; set; }
		public Guid? OrganizationId { get; set; }
		public Guid? ParentAssetTypeId { get; set; }
		public Guid? AssetTypeId { get; set; }
	}
}
