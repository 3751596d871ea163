/*
 * Lets a form either choose a new condition type through the inherited selection or pick one of a
 * supplied list of existing condition definitions. Both constructors start that list empty, and
 * CustomValidation requires at least one of the two choices.
 */
#region

using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

#endregion

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

public class SelectRuleConditionTypeOrExistingConditionVM : SelectRuleConditionTypeVM
{
    public List<RuleConditionDefinitionDto> AvalaibleConditionDefinitions { get; set; }
    public Guid? SelectedConditionDefinitionId { get; set; } = null;
    public bool SelectExisting { get; set; } = false;

    public SelectRuleConditionTypeOrExistingConditionVM()
    {
        AvalaibleConditionDefinitions = new List<RuleConditionDefinitionDto>();
    }

    public SelectRuleConditionTypeOrExistingConditionVM(IStringLocalizer? localizer, MHModule module, int? businessObject)
        : base(
            localizer, module, businessObject,
            "RuleConditions/SelectConditionTypeOrExistingCondition", false)
    {
        AvalaibleConditionDefinitions = new List<RuleConditionDefinitionDto>();
    }

    public void CustomValidation(ModelStateDictionary modelStateDictionary, IStringLocalizer localizer)
    {
        // Adds a model-level error, keyed by the empty string, only when neither id is set. If
        // both are set it still passes, and SelectExisting is not consulted here.
        if (!SelectedConditionDefinitionId.HasValue)
            if (!SelectedConditionTypeId.HasValue)
                modelStateDictionary.AddModelError("", localizer["New or existing condition must be filled"]!);
    }
}
