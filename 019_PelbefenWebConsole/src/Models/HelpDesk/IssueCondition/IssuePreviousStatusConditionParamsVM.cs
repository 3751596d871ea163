/*
 * Carries the list of status ids picked for the previous-status condition. The constructor reads
 * them from the rule DTO's RightOperandValue JSON. The two Get methods hand that same list to the
 * rule create and update commands.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

public class IssuePreviousStatusConditionParamsVM : BaseConditionParamsVM
{
    #region Properties

    [Display(Name = "Statuses")]
    [Required(ErrorMessage = "No status has been selected!")]
    public List<Guid> IssueStatusIds { get; set; }

    public override int ConditionType => 118;

    #endregion

    #region Constructors

    public IssuePreviousStatusConditionParamsVM()
    {
    }

    public IssuePreviousStatusConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // A JSON object without IssueStatusIds leaves the list null. The ! only silences the
        // compiler, so a JSON null throws NullReferenceException here.
        this.IssueStatusIds = JsonConvert.DeserializeObject<IssuePreviousStatusConditionParamsVM>(condition.RightOperandValue)!.IssueStatusIds;
    }

    #endregion

    #region Methods

    public CreateIssuePreviousStatusRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateIssuePreviousStatusRuleConditionCommand { RuleId = this.RuleId!.Value, IssueStatusIds = this.IssueStatusIds };
        return command;
    }

    public UpdateIssuePreviousStatusConditionCommand GetUpdateRuleConditionCommand()
    {
        // Only the ids are set. RuleId is not read, so it may still be null when the update
        // command is built.
        var command = new UpdateIssuePreviousStatusConditionCommand() { IssueStatusIds = this.IssueStatusIds };
        return command;
    }

    #endregion
}
