/*
 * List query that adds one non-nullable configuration item id to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetAllRelatedToCIListQuery : BaseListQuery
{
    public Guid ConfigurationItemId { get; set; }
}
