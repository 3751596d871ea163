/*
 * Department condition parameters for a document rule. The stored right operand is JSON of this
 * same type, and only Department is taken from it. The create and update commands carry Department
 * and the rule id.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.DocumentCondition
{
    public class DocumentDepartmentConditionParamsVM : BaseConditionParamsVM
    {
        public DocumentDepartmentConditionParamsVM()
        {
        }

        public DocumentDepartmentConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Newtonsoft builds this temporary object through the parameterless constructor, so it
            // skips the base constructor.
            DocumentDepartmentConditionParamsVM conditionValue = JsonConvert.DeserializeObject<DocumentDepartmentConditionParamsVM>(condition.RightOperandValue);
            Department = conditionValue.Department;
        }

        public override int ConditionType => 102;

        [Required]
        [Display(Name = "Department")]
        public string Department { get; set; }

        /// <summary>
        /// Reads RuleId.Value, so RuleId must be set before the command is built.
        /// </summary>
        public CreateDocumentDepartmentRuleConditionCommand GetCreateRuleConditionCommand() => new()
        {
            Department = Department,
            RuleId = RuleId.Value
        };

        public UpdateDocumentDepartmentConditionCommand GetUpdateRuleConditionCommand() => new()
        {
            Department = Department,
            RuleId = RuleId.Value
        };
    }
}
