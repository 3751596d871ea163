/*
 * Protocol list filter: asset Ids, issue Ids, an optional person Id and an optional Top limit, on
 * top of BaseListQuery.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetProtocolListQuery : BaseListQuery
	{
		public List<Guid> AssetIds { get; set; }
		public int? Top { get; set; }
		public Guid? UserOrManagedByPersonId { get; set; }

		public List<Guid> IssueIds { get; set; }
	}
}
