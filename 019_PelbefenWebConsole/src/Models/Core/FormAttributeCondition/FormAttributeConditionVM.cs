/*
 * Row model for the form attribute conditions grid: a named condition with its operator, both
 * operand values as text and the id of the form attribute it belongs to.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition;

public class FormAttributeConditionVM
{
    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; }

    public bool ConditionType { get; set; }
    public string Operator { get; set; }
    public string? LeftOperandValue { get; set; }
    public string? RightOperandValue { get; set; }
    public Guid FormAttributeId { get; set; }
}
