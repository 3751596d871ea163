/*
 * Query adding a required FormDefinitionId to BaseQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Queries
{
    public class GetIssueFormDefinitionQuery : BaseQuery
    {
        public Guid FormDefinitionId { get; set; }
    }
}
