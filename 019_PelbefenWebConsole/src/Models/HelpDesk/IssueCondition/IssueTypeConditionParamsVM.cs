/*
 * Holds the issue type GUIDs chosen for a condition and converts between stored condition records
 * and command objects. Each constructor that takes a record passes it to the base constructor,
 * then parses the record's RightOperandValue JSON to recover the list. The rule, SLA, workflow and
 * form-definition methods each copy the list into a create command. The create command also
 * carries the owning rule, SLA definition, workflow or form id, while the matching update command
 * carries only the list.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueTypeConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// RequiredAttribute rejects only a null value, so an empty list of types still passes
        /// model validation.
        /// </summary>
        [Display(Name = "Types")]
        [Required(ErrorMessage = "No type has been selected!")]
        public List<Guid> IssueTypeIds { get; set; }

        /// <summary>
        /// Fixed condition-kind code returned through the base class's overridable ConditionType;
        /// it differs from the codes of the other condition view models alongside this one.
        /// </summary>
        public override int ConditionType => 13;

        /// <summary>
        /// Also the constructor Json.NET uses when the other constructors deserialize right-operand
        /// JSON into this same type.
        /// </summary>
        public IssueTypeConditionParamsVM() : base() { }

        public IssueTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON becomes a throwaway instance of this class and only its IssueTypeIds is
            // kept, so {"IssueTypeIds":[g1,g2]} yields a two-element list and any other fields are
            // dropped. Text that is just null makes the deserializer return null, and the property
            // access then throws NullReferenceException.
            IssueTypeIds = JsonConvert.DeserializeObject<IssueTypeConditionParamsVM>(condition.RightOperandValue).IssueTypeIds;
        }

        public IssueTypeConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            IssueTypeIds = JsonConvert.DeserializeObject<IssueTypeConditionParamsVM>(condition.RightOperandValue).IssueTypeIds;
        }

        public IssueTypeConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            IssueTypeIds = JsonConvert.DeserializeObject<IssueTypeConditionParamsVM>(condition.RightOperandValue).IssueTypeIds;
        }

        public IssueTypeConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
        {
            IssueTypeIds = JsonConvert.DeserializeObject<IssueTypeConditionParamsVM>(condition.RightOperandValue).IssueTypeIds;
        }

        /// <summary>
        /// RuleId.Value is read without a check, so RuleId must be populated before this is called.
        /// </summary>
        public CreateIssueTypeRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueTypeRuleConditionCommand
            {
                RuleId = RuleId.Value,
                IssueTypeIds = IssueTypeIds
            };
        }

        /// <summary>
        /// The update command gets only the ids; nothing here sets which rule or condition it
        /// applies to.
        /// </summary>
        public UpdateIssueTypeConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueTypeConditionCommand
            {
                IssueTypeIds = IssueTypeIds
            };
        }

        public CreateIssueTypeSLAConditionCommand GetCreateSLAConditionCommand()
        {
            // The inherited SLAConditionActionTypeId value is cast straight to the enum, and C#
            // enum casts do not check membership, so a number matching no member passes through
            // unchanged. SLADefinitionId must also be set.
            return new CreateIssueTypeSLAConditionCommand
            {
                ActionType = (Pelbefen.Shared.Helpdesk.SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                IssueTypeIds = IssueTypeIds
            };
        }

        public UpdateIssueTypeSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueTypeSLAConditionCommand
            {
                IssueTypeIds = IssueTypeIds
            };
        }

        public CreateIssueTypeWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId.Value is read unconditionally, so WorkflowId must already hold a value.
            return new CreateIssueTypeWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                IssueTypeIds = IssueTypeIds
            };
        }

        public UpdateIssueTypeWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueTypeWorkflowConditionCommand
            {
                IssueTypeIds = IssueTypeIds
            };
        }

        public CreateIssueTypeFormConditionCommand GetCreateFormConditionCommand()
        {
            // FormDefinitionId must already hold a value, since its Value is read without a check.
            return new CreateIssueTypeFormConditionCommand
            {
                FormDefinitionId = FormDefinitionId.Value,
                IssueTypeIds = IssueTypeIds
            };
        }

        public UpdateIssueTypeFormConditionCommand GetUpdateFormConditionCommand()
        {
            return new UpdateIssueTypeFormConditionCommand
            {
                IssueTypeIds = IssueTypeIds
            };
        }
    }
}
