/*
 * List query for issue form attributes, scoped to one DralaDex instance by id.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries
{
    public class GetAnonymousIssueFormAttributeListQuery : BaseListQuery
    {
        public Guid DralaDexId { get; set; }
    }
}
