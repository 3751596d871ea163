/*
 * History list query with an optional AssetId filter on BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetHistory.Queries
{
    public class GetAssetHistoryListQuery : BaseListQuery
    {
        public Guid? AssetId { get; set; }
    }
}
