/*
 * Holds an int called PersonRelatedWithIssueInContext for the related-person-is-absent rule
 * condition. The constructor reads it from the rule DTO's RightOperandValue JSON. The two Get
 * methods put it, together with the inherited RuleId, into the create and update rule commands.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

public class IssueRelatedPersonIsAbsentParamsVM : BaseConditionParamsVM
{
    #region Properties

    [Display(Name = "Person related with issue in context")]
    [Required(ErrorMessage = "Person is required!")]
    public int PersonRelatedWithIssueInContext { get; set; }

    public override int ConditionType => 115;

    #endregion

    #region Constructors

    public IssueRelatedPersonIsAbsentParamsVM()
    {
    }

    public IssueRelatedPersonIsAbsentParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // The ! only silences the compiler. A JSON null gives null and throws on the next line,
        // while an object missing the key leaves the int at 0.
        var rightOperand = JsonConvert.DeserializeObject<IssueRelatedPersonIsAbsentParamsVM>(condition.RightOperandValue)!;
        PersonRelatedWithIssueInContext = rightOperand.PersonRelatedWithIssueInContext;
    }

    #endregion

    #region Methods

    public CreateIssueRelatedPersonIsAbsentRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateIssueRelatedPersonIsAbsentRuleConditionCommand { RuleId = this.RuleId!.Value, PersonRelatedWithIssueInContext = PersonRelatedWithIssueInContext };
        return command;
    }
    public UpdateIssueRelatedPersonIsAbsentRuleConditionCommand GetUpdateRuleConditionCommand()
    {
        // The update command also takes RuleId, so RuleId must be set here too, or .Value throws
        // InvalidOperationException.
        var command = new UpdateIssueRelatedPersonIsAbsentRuleConditionCommand { RuleId = this.RuleId!.Value, PersonRelatedWithIssueInContext = PersonRelatedWithIssueInContext };
        return command;
    }

    #endregion
}
