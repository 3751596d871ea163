/*
 * Looks up one relation context by its SystemCode Guid.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries
{
    public class GetIssueRelationContextBySystemCodeQuery : BaseQuery
    {
        public Guid SystemCode { get; set; }
    }
}
