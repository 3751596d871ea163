/*
 * Holds a condition that compares a dictionary attribute of the reporter's organization against a
 * set of selected values, and builds rule and SLA commands from it. Constructors fed by rule, SLA
 * or workflow records copy the attribute id and decode the value list from the right operand's
 * JSON via the shared dictionary condition model. The Get methods copy the attribute id and values
 * into rule or SLA commands. Create commands also need the base's RuleId, or its SLADefinitionId
 * and action-type id, to be set.
 */
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using DictionaryConditionParamsVM = Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.DictionaryConditionParamsVM;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueReporterOrganizationDictionaryConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Required only rejects a null list, so an empty selection still passes validation.
        /// </summary>
        [Required(ErrorMessage = "No value selected!")]
        public List<string> DictionaryValues { get; set; }
        /// <summary>
        /// Tags the condition with the IssueReporterOrganizationDictionaryAttribute kind, cast to
        /// an integer.
        /// </summary>
        public override int ConditionType => (int)RuleConditionType.IssueReporterOrganizationDictionaryAttribute;
        /// <summary>
        /// A null dictionary attribute id fails validation with this message.
        /// </summary>
        [Required(ErrorMessage = "Dictionary is required!")]        
        public Guid? LeftOperandAttributeId { get; set; }

        public IssueReporterOrganizationDictionaryConditionParamsVM() { }

        public IssueReporterOrganizationDictionaryConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            // Only DictionaryValues is kept from JSON like {"DictionaryValues":["A","B"]}, which
            // yields ["A","B"].
            DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue).DictionaryValues;
        }

        public IssueReporterOrganizationDictionaryConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            // SLA records carry the same JSON shape as rule definitions.
            DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue).DictionaryValues;
        }

        public IssueReporterOrganizationDictionaryConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            // Workflow records carry the same JSON shape as rule definitions.
            DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue).DictionaryValues;
        }

        public CreateIssueReporterOrganizationDictionaryRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value, or reading .Value throws.
            return new CreateIssueReporterOrganizationDictionaryRuleConditionCommand
            {
                RuleId = RuleId.Value,                                
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }

        public UpdateIssueReporterOrganizationDictionaryConditionCommand GetUpdateRuleConditionCommand()
        {
            // Sets no rule id; only the attribute and values are sent.
            return new UpdateIssueReporterOrganizationDictionaryConditionCommand
            {                     
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }

        public CreateIssueReporterOrganizationDictionarySLAConditionCommand GetCreateSLAConditionCommand()
        {
            // SLADefinitionId and SLAConditionActionTypeId must hold values. The id is cast to
            // SLAConditionActionType with no range check.
            return new CreateIssueReporterOrganizationDictionarySLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }

        public UpdateIssueReporterOrganizationDictionarySLAConditionCommand GetUpdateSLAConditionCommand()
        {
            // Carries no SLA definition or action type, only the attribute and values.
            return new UpdateIssueReporterOrganizationDictionarySLAConditionCommand
            {
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }
    }
}
