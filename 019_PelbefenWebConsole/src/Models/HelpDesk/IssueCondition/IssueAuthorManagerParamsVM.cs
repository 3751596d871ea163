/*
 * Holds the person ids of an issue-author-manager condition for the console form. It refills them
 * from a stored rule condition by parsing that condition's right operand JSON, and turns them into
 * create or update rule condition commands.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
  public class IssueAuthorManagerParamsVM : BaseConditionParamsVM
  {
    public override int ConditionType => 46;
    public List<Guid>? PersonIds { get; set; }


    public IssueAuthorManagerParamsVM() { }

    public IssueAuthorManagerParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
      // The right operand holds this view model serialized as JSON, so it is parsed back into the
      // same type and only PersonIds is read from it.
      PersonIds = JsonConvert.DeserializeObject<IssueAuthorManagerParamsVM>(condition.RightOperandValue).PersonIds;
    }

    public CreateIssueAuthorManagerRuleConditionCommand GetCreateRuleConditionCommand()
    {
      // RuleId must hold a value here because its Value is read; the update command below carries
      // no owner id and sends the ids alone.
      return new CreateIssueAuthorManagerRuleConditionCommand
      {
        RuleId = RuleId.Value,
        PersonIds = PersonIds,
      };
    }

    public UpdateIssueAuthorManagerConditionCommand GetUpdateRuleConditionCommand()
    {
      return new UpdateIssueAuthorManagerConditionCommand
      {
        PersonIds = PersonIds,
      };
    }
  }
}
