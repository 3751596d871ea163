/*
 * Grid query that extends GetAssetListQuery with OnlyInWarehouse and ViewDefinitionId.
 */
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
    public class GetAssetGridInlineListQuery : GetAssetListQuery
	{
		/// <summary>
		/// These two flags redeclare properties of the same name in GetAssetListQuery and hide the
		/// inherited ones.
		/// </summary>
		public bool includeArchived { get; set; }
		public bool includeLiquidated { get; set; }
		public bool OnlyInWarehouse { get; set; }
		public Guid? ViewDefinitionId { get; set; }

	}
}
