/*
 * List query that adds an optional single IssueTypeId, a list of IssueTypeIds and a NameFilter to
 * BaseListQuery. All three may be null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryInlineListQuery : BaseListQuery
    {
        public Guid? IssueTypeId { get; set; }
        public List<Guid> IssueTypeIds { get; set; }
        public string NameFilter { get; set; }
    }
}
