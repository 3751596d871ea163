/*
 * Template list query adding an optional IssueId to BaseListQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Queries;

public class GetIssueCommentTemplateListQuery : BaseListQuery
{
    public Guid? IssueId { get; set; }
}
