/*
 * Condition list query with an optional template ID added to BaseListQuery.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries;

public class GetIssueCommentTemplateConditionListQuery : BaseListQuery
{
    public Guid? AssignedToIssueCommentTemplateId { get; set; }
}
