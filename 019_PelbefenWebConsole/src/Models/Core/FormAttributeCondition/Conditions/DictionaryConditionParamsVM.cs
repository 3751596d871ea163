/*
 * Holds the settings of a condition that matches an issue's custom dictionary attribute against a
 * list of chosen entries, for rule, form attribute, SLA and workflow conditions. Each DTO
 * constructor takes the dictionary attribute id from the stored condition and recovers
 * DictionaryValues from the JSON in RightOperandValue. The Get...Command methods pass the edited
 * list and attribute to create or update commands for rules, SLAs and workflows.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions
{
    public class DictionaryConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Required rejects only a null list. An empty list is non-null and passes validation, so a
        /// condition with no selected values can still be submitted.
        /// </summary>
        [Required(ErrorMessage = "No value selected!")]
        public List<string> DictionaryValues { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueCustomDictionaryAttribute;

        /// <summary>
        /// This is a nullable Guid so that Required reports a missing dictionary instead of
        /// accepting a default id.
        /// </summary>
        [Required(ErrorMessage = "Dictionary is required!")]
        public Guid? LeftOperandAttributeId { get; set; }

        public DictionaryConditionParamsVM() : base() { }

        public DictionaryConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            // RightOperandValue holds JSON such as {"DictionaryValues":["a","b"]}. A temporary
            // instance of this class is built from it and only its list is kept. If the JSON lacks
            // the property, the list stays null.
            DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue).DictionaryValues;
        }
        public DictionaryConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue).DictionaryValues;
        }
        public DictionaryConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue).DictionaryValues;
        }
        public DictionaryConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            DictionaryValues = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue).DictionaryValues;
        }
        /// <summary>
        /// RuleId.Value throws when RuleId is unset. The command receives the same list instance,
        /// not a copy, so later changes to DictionaryValues also show in the command.
        /// </summary>
        public CreateIssueDictionaryRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueDictionaryRuleConditionCommand
            {
                RuleId = RuleId.Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }
        /// <summary>
        /// The update command carries only the attribute and the value list; no owner id is set on
        /// it.
        /// </summary>
        public UpdateIssueDictionaryConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueDictionaryConditionCommand
            {
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues
            };
        }
        public CreateIssueDictionarySLAConditionCommand GetCreateSLAConditionCommand()
        {
            // The action type id is cast straight to SLAConditionActionType. It and
            // SLADefinitionId must both hold values before the call.
            return new CreateIssueDictionarySLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }
        public UpdateIssueDictionarySLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueDictionarySLAConditionCommand
            {
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues
            };
        }
        /// <summary>
        /// WorkflowId must hold a value, or .Value throws.
        /// </summary>
        public CreateIssueDictionaryWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueDictionaryWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues,
            };
        }
        public UpdateIssueDictionaryWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueDictionaryWorkflowConditionCommand
            {
                LeftOperandAttributeId = LeftOperandAttributeId,
                DictionaryValues = DictionaryValues
            };
        }
    }
}
