/*
 * Holds the fields that all user-condition form models share (id, name, description, operator and
 * owning conditional group) and copies them from a UserConditionDefinitionDto. Each subclass adds
 * its own right-operand values, reads them from the DTO's RightOperandValue JSON, and reports its
 * ConditionType number. Type returns the full name of the concrete runtime subclass.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions;

[ModelBinder(typeof(AbstractModelBinder))]
public abstract class BaseConditionParamsVM : ModalContentVM
{

    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required!")]
    public string Name { get; set; }

    [Display(Name = "Description")]
    public string Description { get; set; }
    public string Operator { get; set; }
    public Guid? UserConditionalGroupId { get; set; }

    public string Type => GetType().ToString();
    public abstract int ConditionType { get; }


    public BaseConditionParamsVM()
    {
    }

    /// <summary>
    /// Copies only the shared fields and leaves RightOperandValue to each subclass constructor,
    /// which reaches this one through base(condition); a null condition throws here.
    /// </summary>
    public BaseConditionParamsVM(UserConditionDefinitionDto condition)
    {
        Id = condition.Id;
        Name = condition.Name;
        Description = condition.Description;
        Operator = condition.Operator;
        UserConditionalGroupId = condition.UserConditionalGroupId;
    }
}
