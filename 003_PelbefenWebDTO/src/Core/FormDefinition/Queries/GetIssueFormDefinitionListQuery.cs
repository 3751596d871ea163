/*
 * List query for issue form definitions of one issue type. It is optionally narrowed by category,
 * status and integer form type, and has an IsAgent flag that defaults to false.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetIssueFormDefinitionListQuery : BaseListQuery
    {
        public Guid IssueTypeId { get; set; }
        public Guid? IssueCategoryId { get; set; }
        public Guid? IssueStatusId { get; set; }
        public bool IsAgent { get; set; }
        
        public int? FormType { get; set; }  
    }
}
