/*
 * Parameters of a condition that matches on document statuses, reporting its condition type as 91.
 * It is built either from a form attribute condition DTO or from a rule condition DTO. The status
 * ids are read back from the DTO's RightOperandValue JSON, which is parsed as this same class, and
 * only its DocumentStatusIds are kept. The two builders turn the ids into create or update rule
 * condition commands.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;

public class DocumentStatusConditionParamsVM : BaseConditionParamsVM
{
    [Display(Name = "Document statuses")]
    public List<Guid> DocumentStatusIds { get; set; }

    public override int ConditionType => 91;

    public DocumentStatusConditionParamsVM()
    {
    }

    public DocumentStatusConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
        // Example: a RightOperandValue of {"DocumentStatusIds":[id]} yields a one-element list;
        // JSON without that property leaves DocumentStatusIds null.
        DocumentStatusIds = JsonConvert.DeserializeObject<DocumentStatusConditionParamsVM>(condition.RightOperandValue).DocumentStatusIds;
    }

    public DocumentStatusConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        DocumentStatusIds = JsonConvert.DeserializeObject<DocumentStatusConditionParamsVM>(condition.RightOperandValue).DocumentStatusIds;
    }

    /// <summary>
    /// RuleId must hold a value here, because its Value is read without a check.
    /// </summary>
    public CreateDocumentStatusRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateDocumentStatusRuleConditionCommand
        {
            RuleId = RuleId.Value,
            DocumentStatusIds = DocumentStatusIds
        };

        return command;
    }

    /// <summary>
    /// Sets only the status ids; no RuleId or other identifier is put on this command.
    /// </summary>
    public UpdateDocumentStatusConditionCommand GetUpdateRuleConditionCommand()
    {
        return new UpdateDocumentStatusConditionCommand
        {
            DocumentStatusIds = DocumentStatusIds
        };
    }
}
