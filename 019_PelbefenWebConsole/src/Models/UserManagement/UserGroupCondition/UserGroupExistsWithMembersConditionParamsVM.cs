/*
 * Holds the search phrase for a condition on user groups with members, and can be built from
 * either a stored rule condition or a workflow condition. Both sources keep the phrase inside JSON
 * in their right operand. The four command builders produce create and update commands for each of
 * these two owners.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.Web.Console.Models.UserManagement.UserGroupCondition;

public class UserGroupExistsWithMembersConditionParamsVM : BaseConditionParamsVM
{
    /// <summary>
    /// Model validation rejects a missing phrase with the message shown.
    /// </summary>
    [Required(ErrorMessage = "Search phrase was not given!")]
    public string SearchedPhrase { get; set; }

    public override int ConditionType => 110;

    public UserGroupExistsWithMembersConditionParamsVM()
        : base()
    {
    }

    public UserGroupExistsWithMembersConditionParamsVM(RuleConditionDefinitionDto condition)
        : base(condition)
    {
        // Only SearchedPhrase is taken from the deserialized JSON.
        SearchedPhrase = JsonConvert
            .DeserializeObject<UserGroupExistsWithMembersConditionParamsVM>(condition.RightOperandValue)
            .SearchedPhrase;
    }

    public UserGroupExistsWithMembersConditionParamsVM(WorkflowConditionDto condition)
        : base(condition)
    {
        // Same parsing as the rule-condition constructor; only the base constructor overload
        // differs.
        SearchedPhrase = JsonConvert
            .DeserializeObject<UserGroupExistsWithMembersConditionParamsVM>(condition.RightOperandValue)
            .SearchedPhrase;
    }

    public CreateUserGroupExistsWithMembersRuleConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId must be set before this call because its Value is read.
        var result =
            new CreateUserGroupExistsWithMembersRuleConditionCommand
            {
                RuleId = RuleId.Value,
                SearchedPhrase = SearchedPhrase
            };

        return result;
    }

    public UpdateUserGroupExistsWithMembersConditionCommand GetUpdateRuleConditionCommand()
    {
        var result = new UpdateUserGroupExistsWithMembersConditionCommand { SearchedPhrase = SearchedPhrase };

        return result;
    }

    public CreateUserGroupExistsWithMembersWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
        // WorkflowId must be set before this call because its Value is read.
        var result =
            new CreateUserGroupExistsWithMembersWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                SearchedPhrase = SearchedPhrase
            };

        return result;
    }

    public UpdateUserGroupExistsWithMembersWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
        // Unlike the rule update command, the workflow update command also carries the Operator
        // from the base model.
        var result =
            new UpdateUserGroupExistsWithMembersWorkflowConditionCommand
            {
                Operator = Operator,
                SearchedPhrase = SearchedPhrase
            };

        return result;
    }
}
