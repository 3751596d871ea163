/*
 * Rule condition parameters matching a mobile device's IMEI number against a searched phrase, with
 * fixed field name "MobileDeviceImeiNo". It restores the phrase from a stored condition and builds
 * create or update commands from it.
 */
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.AgentsInventory.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.AgentInventory.RuleConditions;

public class MobileDeviceIMEINoConditionParams : BaseConditionParamsVM
{
    public string FieldName { get; set; }
    [Required(ErrorMessage = "Search phrase was not given!")]
    public string SearchedPhrase { get; set; }

    public override int ConditionType => 64;

    public MobileDeviceIMEINoConditionParams()
    {
        FieldName = "MobileDeviceImeiNo";
    }

    public MobileDeviceIMEINoConditionParams(RuleConditionDefinitionDto condition) : base(condition)
    {
        FieldName = "MobileDeviceImeiNo";
        // The stored right operand is JSON of this same type; only SearchedPhrase is taken, and
        // JSON "null" makes the ! dereference throw.
        SearchedPhrase = JsonConvert.DeserializeObject<MobileDeviceIMEINoConditionParams>(condition.RightOperandValue)!.SearchedPhrase;
    }
    public CreateMobileDeviceTextFieldRuleConditionCommand GetCreateRuleConditionCommand()
    {
        // RuleId must be set, or reading Value throws InvalidOperationException; the update
        // command carries no rule id.
        var createCommand = new CreateMobileDeviceTextFieldRuleConditionCommand()
        {
            RuleId = RuleId!.Value,
            FieldName = FieldName,
            SearchedPhrase = SearchedPhrase
        };
        return createCommand;
    }
    public UpdateMobileDeviceTextFieldConditionCommand GetUpdateRuleConditionCommand()
    {
        var updateCommand = new UpdateMobileDeviceTextFieldConditionCommand()
        {
            FieldName = FieldName,
            SearchedPhrase = SearchedPhrase
        };
        return updateCommand;
    }
}
