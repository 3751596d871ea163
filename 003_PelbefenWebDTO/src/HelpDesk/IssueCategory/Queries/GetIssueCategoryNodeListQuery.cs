/*
 * List query with an optional IssueTypeId and an optional ParentId. Both are nullable, so either
 * can be left unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryNodeListQuery
        : BaseListQuery
    {
        public Guid? IssueTypeId { get; set; }
        public Guid? ParentId { get; set; }
    }
}
