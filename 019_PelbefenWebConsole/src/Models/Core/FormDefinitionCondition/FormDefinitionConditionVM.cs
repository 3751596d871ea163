/*
 * Flat model of a single form definition condition, filled field by field from its DTO for display
 * and editing.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;

namespace Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;

public class FormDefinitionConditionVM
{
    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; }

    public int? ConditionType { get; set; }

    public string Operator { get; set; }

    public string LeftOperandValue { get; set; }

    public string RightOperandValue { get; set; }

    public System.Guid FormDefinitionId { get; set; }

    public FormDefinitionConditionVM()
    {

    }

    /// <summary>
    /// Copies every DTO field one to one. A null dto throws NullReferenceException at the first
    /// read.
    /// </summary>
    public FormDefinitionConditionVM(FormDefinitionConditionDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
        ConditionType = dto.ConditionType;
        Operator = dto.Operator;
        LeftOperandValue = dto.LeftOperandValue;
        RightOperandValue = dto.RightOperandValue;
        FormDefinitionId = dto.FormDefinitionId;
    }
}
