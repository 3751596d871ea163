/*
 * Condition parameters that match issues against a chosen set of Jira status ids, usable in rules,
 * SLAs, workflows, form attributes, comment templates and form definitions. Each DTO constructor
 * lets the base class read the shared condition fields, then parses the right operand as JSON of
 * this same type and keeps only its status id list. Four methods turn the selection back into
 * create and update commands for rules and workflows.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System.ComponentModel.DataAnnotations;

public class JiraIssueStatusConditionParamsVM : BaseConditionParamsVM
{
    /// <summary>
    /// Required fails only when the list is null; an empty list still passes, since the attribute
    /// rejects null rather than empty collections.
    /// </summary>
    [Display(Name = "Jira statuses")]
    [Required(ErrorMessage = "No status has been selected!")]
    public List<Guid> JiraIssueStatusIds { get; set; }

    /// <summary>
    /// Overrides the base ConditionType with a constant; the other parameter classes here return
    /// 10, 11 and 111.
    /// </summary>
    public override int ConditionType { get { return 107; } }

    public JiraIssueStatusConditionParamsVM()
    {
            
    }

    public JiraIssueStatusConditionParamsVM(RuleConditionDefinitionDto condition): base(condition) 
    {
        // The right operand must be JSON with a JiraIssueStatusIds array; any other properties it
        // holds are read and discarded.
        JiraIssueStatusIds = JsonConvert.DeserializeObject<JiraIssueStatusConditionParamsVM>(condition.RightOperandValue).JiraIssueStatusIds;
    }

    public JiraIssueStatusConditionParamsVM(SLAConditionDto condition) : base(condition) 
    {
        JiraIssueStatusIds = JsonConvert.DeserializeObject<JiraIssueStatusConditionParamsVM>(condition.RightOperandValue).JiraIssueStatusIds;
    }

    public JiraIssueStatusConditionParamsVM(WorkflowConditionDto condition) : base(condition) 
    {
        JiraIssueStatusIds = JsonConvert.DeserializeObject<JiraIssueStatusConditionParamsVM>(condition.RightOperandValue).JiraIssueStatusIds;
    }

    public JiraIssueStatusConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
        JiraIssueStatusIds = JsonConvert.DeserializeObject<JiraIssueStatusConditionParamsVM>(condition.RightOperandValue).JiraIssueStatusIds;
    }
  
    public JiraIssueStatusConditionParamsVM(IssueCommentTemplateConditionDto condition) : base(condition)
    {
        JiraIssueStatusIds = JsonConvert.DeserializeObject<JiraIssueStatusConditionParamsVM>(condition.RightOperandValue).JiraIssueStatusIds;
    }

    public JiraIssueStatusConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
    {
        JiraIssueStatusIds = JsonConvert.DeserializeObject<JiraIssueStatusConditionParamsVM>(condition.RightOperandValue).JiraIssueStatusIds;
    }

    /// <summary>
    /// RuleId must hold a value before this is called, since its Value is read directly.
    /// </summary>
    public CreateJiraIssueStatusRuleConditionCommand GetCreateRuleConditionCommand()
    {
        return new CreateJiraIssueStatusRuleConditionCommand
        {
            RuleId = RuleId.Value,
            JiraIssueStatusIds = JiraIssueStatusIds
        };
    }

    /// <summary>
    /// Only the status ids are set on the update command.
    /// </summary>
    public UpdateJiraIssueStatusConditionCommand GetUpdateRuleConditionCommand()
    {
        return new UpdateJiraIssueStatusConditionCommand
        {
            JiraIssueStatusIds = JiraIssueStatusIds
        };
    }

    public CreateJiraIssueStatusWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
        return new CreateJiraIssueStatusWorkflowConditionCommand
        {
            WorkflowId = WorkflowId.Value,
            JiraIssueStatusIds = JiraIssueStatusIds,
        };
    }

    /// <summary>
    /// Unlike the other three commands, the workflow update also copies the base Operator.
    /// </summary>
    public UpdateJiraIssueStatusWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
        return new UpdateJiraIssueStatusWorkflowConditionCommand
        {
            Operator = this.Operator,
            JiraIssueStatusIds = JiraIssueStatusIds,
        };
    }
}
