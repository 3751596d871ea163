/*
 * Flat model of a stored condition definition: name, description, operator, both operands as
 * strings and the optional owning group id. Here Id is not nullable.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition;

public class UserConditionDefinitionVM
{
    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; }

    public string Description { get; set; }
    public string Operator { get; set; }

    public string LeftOperandValue { get; set; }
    public string RightOperandValue { get; set; }

    public Guid? UserConditionalGroupId { get; set; }
}
