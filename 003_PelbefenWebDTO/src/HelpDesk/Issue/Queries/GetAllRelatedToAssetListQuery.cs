/*
 * List query that adds one non-nullable asset id to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetAllRelatedToAssetListQuery : BaseListQuery
{
    public Guid AssetId { get; set; }
}
