/*
 * Parameters of a condition that matches on document types, reporting its condition type as 29. It
 * is built either from a form attribute condition DTO or from a rule condition DTO. The type ids
 * are read back from the DTO's RightOperandValue JSON, which is parsed as this same class, and
 * only its DocumentTypeIds are kept. The two builders turn the ids into create or update rule
 * condition commands.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;

public class DocumentTypeConditionParamsVM : BaseConditionParamsVM
{
    [Display(Name = "Document types")]
    public List<Guid> DocumentTypeIds { get; set; }

    public override int ConditionType => 29;

    public DocumentTypeConditionParamsVM()
    {
    }

    public DocumentTypeConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
        // Example: a RightOperandValue of {"DocumentTypeIds":[id]} yields a one-element list; JSON
        // without that property leaves DocumentTypeIds null.
        DocumentTypeIds = JsonConvert.DeserializeObject<DocumentTypeConditionParamsVM>(condition.RightOperandValue).DocumentTypeIds;
    }

    public DocumentTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        DocumentTypeIds = JsonConvert.DeserializeObject<DocumentTypeConditionParamsVM>(condition.RightOperandValue).DocumentTypeIds;
    }
    
     /// <summary>
     /// RuleId must hold a value here, because its Value is read without a check.
     /// </summary>
     public CreateDocumentTypeRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateDocumentTypeRuleConditionCommand
        {
            RuleId = RuleId.Value,
            DocumentTypeIds = DocumentTypeIds
        };

        return command;
    }

    /// <summary>
    /// Sets only the type ids; no RuleId or other identifier is put on this command.
    /// </summary>
    public UpdateDocumentTypeConditionCommand GetUpdateRuleConditionCommand()
    {
        return new UpdateDocumentTypeConditionCommand
        {
            DocumentTypeIds = DocumentTypeIds
        };
    }
}
