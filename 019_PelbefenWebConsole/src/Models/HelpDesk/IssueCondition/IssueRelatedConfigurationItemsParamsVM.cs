/*
 * Holds the configuration item ids of a related-configuration-items condition, plus a FieldName,
 * for rules, SLAs and workflows. Each constructor lets the base class take the DTO, pulls the id
 * list from the RightOperandValue JSON and takes FieldName directly from the LeftOperandValue
 * string. The two operands are therefore stored in different forms. The Get methods copy these
 * values into create and update commands; the create commands also need the inherited rule,
 * workflow or SLA ids.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

public class IssueRelatedConfigurationItemsParamsVM : BaseConditionParamsVM
{
    #region Properties

    /// <summary>
    /// Has no [Required] attribute, unlike the id list, so it may stay null.
    /// </summary>
    public string? FieldName { get; set; }

    public override int ConditionType => 51;

    [Display(Name = "Configuration items")]
    [Required(ErrorMessage = "Configuration items are required!")]
    public List<Guid> ConfigurationItemIds { get; set; }

    #endregion

    #region Constructors

    public IssueRelatedConfigurationItemsParamsVM()
    {
    }

    public IssueRelatedConfigurationItemsParamsVM(SLAConditionDto condition) : base(condition)
    {
        // The ids come from JSON: a missing key leaves the list null, and a JSON null throws
        // NullReferenceException despite the !. FieldName is taken as is, with no parsing.
        this.ConfigurationItemIds = JsonConvert.DeserializeObject<IssueRelatedConfigurationItemsParamsVM>(condition.RightOperandValue)!.ConfigurationItemIds;
        this.FieldName = condition.LeftOperandValue;
    }

    public IssueRelatedConfigurationItemsParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        this.ConfigurationItemIds = JsonConvert.DeserializeObject<IssueRelatedConfigurationItemsParamsVM>(condition.RightOperandValue)!.ConfigurationItemIds;
        this.FieldName = condition.LeftOperandValue;

    }

    public IssueRelatedConfigurationItemsParamsVM(WorkflowConditionDto condition) : base(condition)
    {
        this.ConfigurationItemIds = JsonConvert.DeserializeObject<IssueRelatedConfigurationItemsParamsVM>(condition.RightOperandValue)!.ConfigurationItemIds;
        this.FieldName = condition.LeftOperandValue;

    }

    #endregion

    #region Methods

    public CreateIssueRelatedCIsRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateIssueRelatedCIsRuleConditionCommand { RuleId = this.RuleId!.Value, FieldName = FieldName, ConfigurationItemIds = this.ConfigurationItemIds };
        return command;
    }

    public UpdateIssueRelatedCIsConditionCommand GetUpdateRuleConditionCommand()
    {
        var command = new UpdateIssueRelatedCIsConditionCommand() { FieldName = FieldName, ConfigurationItemIds = this.ConfigurationItemIds };
        return command;
    }

    public CreateIssueRelatedCIsWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
        // Uses the same fields as the rule variant but needs WorkflowId instead of RuleId. A null
        // WorkflowId makes .Value throw InvalidOperationException.
        var command = new CreateIssueRelatedCIsWorkflowConditionCommand { ConfigurationItemIds = ConfigurationItemIds, FieldName = FieldName, WorkflowId = this.WorkflowId!.Value };
        return command;
    }

    public UpdateIssueRelatedCIsWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
        var command = new UpdateIssueRelatedCIsWorkflowConditionCommand() { ConfigurationItemIds = this.ConfigurationItemIds, FieldName = FieldName };
        return command;
    }
    public CreateIssueRelatedCIsSLAConditionCommand GetCreateSLAConditionCommand()
    {
        // The action type id is cast without .Value; if it is null, the explicit nullable
        // conversion throws InvalidOperationException, as SLADefinitionId!.Value does.
        var command = new CreateIssueRelatedCIsSLAConditionCommand { ConfigurationItemIds = ConfigurationItemIds, SLADefinitionId = this.SLADefinitionId!.Value, ActionType = (Shared.Helpdesk.SLAConditionActionType)this.SLAConditionActionTypeId, FieldName = FieldName };
        return command;
    }

    public UpdateIssueRelatedCIsSLAConditionCommand GetUpdateSLAConditionCommand()
    {
        // Only the id list is set here, while the rule and workflow update commands also send
        // FieldName.
        var command = new UpdateIssueRelatedCIsSLAConditionCommand() { ConfigurationItemIds = this.ConfigurationItemIds };
        return command;
    }

    #endregion
}
