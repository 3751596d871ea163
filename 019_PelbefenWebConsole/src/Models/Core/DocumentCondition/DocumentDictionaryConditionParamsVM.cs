/*
 * Dictionary condition parameters for a document rule: the attribute id of the dictionary on the
 * left and the chosen values on the right, both required for validation. A stored condition
 * supplies the attribute id directly and the values as JSON of this same type.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.DocumentCondition
{
    public class DocumentDictionaryConditionParamsVM : BaseConditionParamsVM
    {
        [Required(ErrorMessage = "No value selected!")]
        public List<string> DictionaryValues { get; set; }

        public override int ConditionType => 60;

        [Required(ErrorMessage = "Dictionary is required!")]
        public Guid? LeftOperandAttributeId { get; set; }

        public DocumentDictionaryConditionParamsVM()
        {
        }

        public DocumentDictionaryConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            DocumentDictionaryConditionParamsVM conditionValue = JsonConvert.DeserializeObject<DocumentDictionaryConditionParamsVM>(condition.RightOperandValue);
            DictionaryValues = conditionValue.DictionaryValues;
        }

        /// <summary>
        /// Reads RuleId.Value, so RuleId must be set first.
        /// </summary>
        public CreateDocumentDictionaryRuleConditionCommand GetCreateRuleConditionCommand() => new()
        {
            LeftOperandAttributeId = LeftOperandAttributeId,
            DictionaryValues = DictionaryValues,
            RuleId = RuleId.Value
        };

        /// <summary>
        /// Unlike the create command, this one carries no rule id, only the attribute and the
        /// values.
        /// </summary>
        public UpdateDocumentDictionaryConditionCommand GetUpdateRuleConditionCommand() => new UpdateDocumentDictionaryConditionCommand()
        {
            LeftOperandAttributeId = LeftOperandAttributeId,
            DictionaryValues = DictionaryValues
        };
    }
}
