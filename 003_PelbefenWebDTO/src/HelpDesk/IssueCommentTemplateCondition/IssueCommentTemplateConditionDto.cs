/*
 * Condition attached to one comment template through IssueCommentTemplateId, held as a nullable
 * integer type, an operator string and left and right operand strings.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;

public class IssueCommentTemplateConditionDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int? ConditionType { get; set; }
    public string Operator { get; set; }
    public string LeftOperandValue { get; set; }
    public string RightOperandValue { get; set; }
    public Guid IssueCommentTemplateId { get; set; }
}
