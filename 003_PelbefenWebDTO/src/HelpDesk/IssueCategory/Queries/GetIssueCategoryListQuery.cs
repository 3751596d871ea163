/*
 * List query with the same three filters as the inline list query: a single IssueTypeId, an
 * IssueTypeIds list and a NameFilter, each optional.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryListQuery
        : BaseListQuery
    {
        public Guid? IssueTypeId { get; set; }
        public List<Guid> IssueTypeIds { get; set; }
        public string NameFilter { get; set; }
    }
}
