/*
 * Models a yes/no condition on a bit attribute of the reporter's organization, for rules, SLA
 * definitions and workflows. Each data constructor takes the attribute id from the record and
 * reads the boolean from the right operand's JSON through the shared boolean condition model. The
 * Get methods build rule and SLA create and update commands from the current Value and attribute
 * id. The create commands also read the RuleId, SLADefinitionId and action-type id held by the
 * base.
 */
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using BooleanConditionParamsVM = Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions.BooleanConditionParamsVM;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueReporterOrganizationBitConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// The boolean the attribute is compared against; it defaults to false when not set.
        /// </summary>
        public bool Value { get; set; }
        public override int ConditionType => (int)RuleConditionType.IssueReporterOrganizationBitAttribute;

        /// <summary>
        /// A null attribute id fails validation with this message.
        /// </summary>
        [Required(ErrorMessage = "Attribute is required!")]
        public Guid? LeftOperandAttributeId { get; set; }

        public IssueReporterOrganizationBitConditionParamsVM()
        {
        }

        public IssueReporterOrganizationBitConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            // Only Value is kept from JSON such as {"Value":true}.
            Value = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public IssueReporterOrganizationBitConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            Value = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public IssueReporterOrganizationBitConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            LeftOperandAttributeId = condition.LeftOperandAttributeId;
            Value = JsonConvert.DeserializeObject<BooleanConditionParamsVM>(condition.RightOperandValue).Value;
        }

        public CreateIssueReporterOrganizationBitRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value, or reading .Value throws.
            return new CreateIssueReporterOrganizationBitRuleConditionCommand
            {
                RuleId = RuleId.Value,
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,                
            };
        }

        public UpdateIssueReporterOrganizationBitConditionCommand GetUpdateRuleConditionCommand()
        {
            // Sets no rule id; only the value and attribute are sent.
            return new UpdateIssueReporterOrganizationBitConditionCommand
            {
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }

        public CreateIssueReporterOrganizationBitSLAConditionCommand GetCreateSLAConditionCommand()
        {
            // SLADefinitionId and SLAConditionActionTypeId must both hold values. The id is cast
            // to SLAConditionActionType with no range check, so an id that matches no member still
            // passes through as an enum value.
            return new CreateIssueReporterOrganizationBitSLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }

        public UpdateIssueReporterOrganizationBitSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            // Carries no SLA definition or action type, only the value and attribute.
            return new UpdateIssueReporterOrganizationBitSLAConditionCommand
            {
                Value = Value,
                LeftOperandAttributeId = LeftOperandAttributeId,
            };
        }
    }
}
