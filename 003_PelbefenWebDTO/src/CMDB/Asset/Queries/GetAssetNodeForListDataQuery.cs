/*
 * List query for tree nodes, with an optional node Id, an optional organization Id and Search
 * text.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetNodeForListDataQuery : BaseListQuery
	{
		public Guid? Id { get; set; }
		public Guid? OrganizationId { get; set; }
		public string Search { get; set; }
	}
}
