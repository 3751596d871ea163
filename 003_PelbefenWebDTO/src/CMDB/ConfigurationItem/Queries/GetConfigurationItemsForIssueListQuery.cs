/*
 * List query for the items of one issue; IssueId is required and has no null state.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemsForIssueListQuery : BaseListQuery
    {
        public Guid IssueId { get; set; }
        
    }
}
