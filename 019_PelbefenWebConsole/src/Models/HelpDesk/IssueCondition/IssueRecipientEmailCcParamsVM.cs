/*
 * Carries the CC address text for a recipient-email-cc rule condition. The constructor reads it
 * from the rule DTO's RightOperandValue JSON, and the create and update rule commands receive it
 * unchanged.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

public class IssueRecipientEmailCcParamsVM : BaseConditionParamsVM
{
    #region Properties

    public override int ConditionType => 116;

    [Display(Name = "Email addresses")]
    [Required(ErrorMessage = "Email addresses are required!")]
    public string? RecipientEmailsCc { get; set; }

    #endregion

    #region Constructors

    public IssueRecipientEmailCcParamsVM()
    {
    }

    public IssueRecipientEmailCcParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // The string is copied as stored, with no splitting or checking of the addresses. A
        // missing key gives null, and a JSON null throws NullReferenceException despite the !.
        this.RecipientEmailsCc = JsonConvert.DeserializeObject<IssueRecipientEmailCcParamsVM>(condition.RightOperandValue)!.RecipientEmailsCc;
    }

    #endregion

    #region Methods

    public CreateIssueRecipientEmailCcRuleConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId must be set first: when it is null, .Value throws InvalidOperationException.
        var command = new CreateIssueRecipientEmailCcRuleConditionCommand { RuleId = this.RuleId!.Value, RecipientEmailsCc = this.RecipientEmailsCc };
        return command;
    }

    public UpdateIssueRecipientEmailCcConditionCommand GetUpdateRuleConditionCommand()
    {
        // Sets only the CC text; RuleId is not read here.
        var command = new UpdateIssueRecipientEmailCcConditionCommand() { RecipientEmailsCc = this.RecipientEmailsCc };
        return command;
    }

    #endregion
}
