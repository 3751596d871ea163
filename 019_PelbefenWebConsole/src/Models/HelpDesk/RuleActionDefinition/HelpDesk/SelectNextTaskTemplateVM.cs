/*
 * Modal content for picking one task template, which must be chosen. The base constructor receives
 * a fixed path for this modal.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SelectNextTaskTemplateVM : ModalContentVM
{
    [Display(Name = "Task template")]
    [Required(ErrorMessage = "Task template is required!")]
    public Guid? TaskTemplateId { get; set; }

    public SelectNextTaskTemplateVM() : base("HelpdeskRuleActionDefinitions/AddNextTaskTemplate")
    {
    }
}
