/*
 * Holds one comment template condition: a name, a condition type flag, an operator with left and
 * right operand strings, and the id of the owning template.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCommentTemplateCondition;

public class IssueCommentTemplateConditionVM
{

    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; }

    public bool ConditionType { get; set; }

    public string Operator { get; set; }

    public string LeftOperandValue { get; set; }

    public string RightOperandValue { get; set; }

    public Guid IssueCommentTemplateId { get; set; }

}
