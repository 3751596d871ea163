/*
 * List query for one AssetId, on top of BaseListQuery's fields.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetRelatedChildAssetIdsListQuery : BaseListQuery
	{
		public Guid AssetId { get; set; }
	}
}
