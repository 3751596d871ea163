using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

/// <summary>
/// Modal view model for choosing one rule condition type. The offered list is the members of
/// RuleConditionType that belong to the rule's module (Issue*, Jira*, user and person conditions for
/// the service desk; Asset* for asset management; CI* for the CMDB; Document*, KnowledgeBasePost*,
/// MobileDevice* for their modules), in the enum's declaration order.
/// </summary>
public class SelectRuleConditionTypeVM : ModalContentVM
{
    public List<RuleConditionTypeVM> ConditionTypes { get; set; }

    [Display(Name = "Condition type"), Required(ErrorMessage = "Condition type is required!")]
    public int? SelectedConditionTypeId { get; set; }
    public MHModule Module { get; set; }
    public int? BusinessObject { get; set; }

    public SelectRuleConditionTypeVM() : base("RuleConditions/SelectConditionType") { }

    public SelectRuleConditionTypeVM(IStringLocalizer localizer, MHModule module, int? businessObject, string contentPartialViewName = "RuleConditions/SelectConditionType", bool forWorkflow = false) : base(contentPartialViewName)
    {
        this.Module = module;
        this.BusinessObject = businessObject;
        this.ConditionTypes = Enum.GetValues<RuleConditionType>()
            .Where(type => BelongsTo(type, module))
            .Select(type => new RuleConditionTypeVM(type, localizer))
            .ToList();
    }

    private static bool BelongsTo(RuleConditionType type, MHModule module)
    {
        string name = type.ToString();
        bool asset = name.Contains("Asset") && !name.StartsWith("Issue");
        bool ci = name.StartsWith("CI") || name.StartsWith("CMDB");
        bool document = name.StartsWith("Document");
        bool knowledgeBase = name.StartsWith("KnowledgeBasePost");
        bool mobile = name.StartsWith("MobileDevice");
        return module switch
        {
            MHModule.AssetManagement => asset,
            MHModule.CMDB => ci,
            MHModule.DocumentManagement => document,
            MHModule.KnowledgeBase => knowledgeBase,
            MHModule.MobileDeviceManagement => mobile,
            MHModule.HelpDesk or MHModule.Workflows or MHModule.WorkflowStages => !(asset || ci || document || knowledgeBase || mobile),
            _ => true
        };
    }
}
