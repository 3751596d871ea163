/*
 * Represents a condition on the reporter's organization as a list of organization ids plus a
 * comparison operator, and converts it to rule, SLA and workflow commands. New instances start
 * with the field name "IssueReporterOrganization.Id". Instances built from stored rule, SLA or
 * workflow records take the field name and operator from the record, while the form-attribute
 * record contributes only the ids. Each data constructor recovers the ids from the record's JSON
 * right operand. Create commands carry the owning rule, SLA definition or workflow taken from the
 * base state; update commands send only the operator and ids.
 */
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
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
    public class IssueReporterOrganizationConditionParamsVM: BaseConditionParamsVM
    {
        public string FieldName { get; set; }
        [Display(Name = "Organizations")]
        [Required(ErrorMessage = "No organization has been selected!")]
        public List<Guid> OrganizationIds { get; set; }
        /// <summary>
        /// Tags the condition with the IssueReporterOrganization kind, cast to an integer.
        /// </summary>
        public override int ConditionType => (int)RuleConditionType.IssueReporterOrganization;

        public IssueReporterOrganizationConditionParamsVM()
        {
            FieldName = "IssueReporterOrganization.Id";
        }

        /// <summary>
        /// Sets only the ids. The parameterless constructor is not chained, so FieldName does not
        /// get its default here.
        /// </summary>
        public IssueReporterOrganizationConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            // Deserialized into this class itself, e.g. {"OrganizationIds":[…]}, keeping only the
            // ids.
            OrganizationIds = JsonConvert.DeserializeObject<IssueReporterOrganizationConditionParamsVM>(condition.RightOperandValue).OrganizationIds;
        }
        
        public IssueReporterOrganizationConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            Operator = condition.Operator;
            // Deserialized through IssueServiceCompanyConditionParamsVM, so the stored JSON must
            // hold the ids under that type's OrganizationIds property.
            OrganizationIds = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).OrganizationIds;
        }

        public IssueReporterOrganizationConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            Operator = condition.Operator;
            // SLA records are decoded the same way as rule definitions.
            OrganizationIds = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).OrganizationIds;
        }

        public IssueReporterOrganizationConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            Operator = condition.Operator;
            // Workflow records are decoded the same way as rule definitions.
            OrganizationIds = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).OrganizationIds;
        }

        public CreateIssueReporterOrganizationRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value, or reading .Value throws.
            return new CreateIssueReporterOrganizationRuleConditionCommand
            {
                RuleId = RuleId.Value,
                FieldName = FieldName,
                Operator = Operator,
                OrganizationIds = OrganizationIds
            };
        }
        public UpdateIssueReporterOrganizationConditionCommand GetUpdateRuleConditionCommand()
        {
            // No field name or rule id is sent; only the operator and ids change.
            return new UpdateIssueReporterOrganizationConditionCommand
            {                
                Operator = Operator,
                OrganizationIds = OrganizationIds
            };
        }

        public CreateIssueReporterOrganizationSLAConditionCommand GetCreateSLAConditionCommand()
        {
            // SLADefinitionId and SLAConditionActionTypeId must hold values. The action-type id is
            // cast with no range check.
            return new CreateIssueReporterOrganizationSLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                
                FieldName = FieldName,
                Operator = Operator,
                OrganizationIds = OrganizationIds
            };
        }

        public UpdateIssueReporterOrganizationSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            // Carries no SLA definition, action type or field name.
            return new UpdateIssueReporterOrganizationSLAConditionCommand
            {                
                Operator = Operator,
                OrganizationIds = OrganizationIds
            };
        }

        public CreateIssueReporterOrganizationWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId must hold a value, or reading .Value throws.
            return new CreateIssueReporterOrganizationWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                FieldName = FieldName,
                Operator = Operator,
                OrganizationIds = OrganizationIds
            };
        }
        public UpdateIssueReporterOrganizationWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            // Only the operator and ids are sent, with no workflow id.
            return new UpdateIssueReporterOrganizationWorkflowConditionCommand
            {                
                Operator = Operator,
                OrganizationIds = OrganizationIds
            };
        }
    }

}
