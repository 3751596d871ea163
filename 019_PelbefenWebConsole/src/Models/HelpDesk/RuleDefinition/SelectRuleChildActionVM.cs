/*
 * Form data for choosing a rule's action, with rule, condition, RunOnTrue flag, module and
 * business object alongside. Only ActionId is required, and the constructor passes a fixed view
 * name string to ModalContentVM.
 */
#region

using System.ComponentModel.DataAnnotations;

#endregion

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;

public class SelectRuleChildActionVM : ModalContentVM
{
    public Guid? RuleId { get; set; }

    [Display(Name = "Action")]
    [Required(ErrorMessage = "Action is required!")]
    public Guid? ActionId { get; set; }

    public Guid? ConditionId { get; set; }
    public bool RunOnTrue { get; set; }

    public int Module { get; set; }
    public int? BusinessObject { get; set; }

    public SelectRuleChildActionVM() : base("RuleDefinitions/SelectChildActionView")
    {
    }
}
