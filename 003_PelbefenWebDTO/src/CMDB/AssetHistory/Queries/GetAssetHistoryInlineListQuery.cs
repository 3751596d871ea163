/*
 * Inline history list query, optionally narrowed by a nullable AssetId.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetHistory.Queries
{
    public class GetAssetHistoryInlineListQuery : BaseListQuery
    {
        public Guid? AssetId { get; set; }
    }
}
