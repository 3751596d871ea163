using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    /// <summary>
    /// ViewModel for the service company params type conditions.
    /// </summary>
    public class IssueServiceCompanyConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public IssueServiceCompanyConditionParamsVM() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueServiceCompanyConditionParamsVM(Web.DTO.HelpDesk.RuleConditionDefinition.RuleConditionDefinitionDto condition) : base(condition)
        {
            // Here the left operand stores the field name, and the organization ids and the
            // not-assigned flag are stored together in the right operand JSON.
            FieldName = condition.LeftOperandValue;
            // The same JSON is parsed twice, once for each property. Both parses must succeed, and
            // if the JSON is null either line throws.
            OrganizationIds = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).OrganizationIds;
            // A JSON string with no IsNotAssigned property reads back as false.
            IsNotAssigned = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueServiceCompanyConditionParamsVM(SLAConditionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            OrganizationIds = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).OrganizationIds;
            IsNotAssigned = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueServiceCompanyConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            OrganizationIds = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).OrganizationIds;
            IsNotAssigned = JsonConvert.DeserializeObject<IssueServiceCompanyConditionParamsVM>(condition.RightOperandValue).IsNotAssigned;
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        public string FieldName { get; set; }

        /// <summary>
        /// There is no Required rule here, so an empty or null list is accepted. This allows a
        /// condition that only tests IsNotAssigned.
        /// </summary>
        [Display(Name = "Organizations")]
        public List<System.Guid> OrganizationIds { get; set; }

        /// <summary>
        /// Gets or sets if IsNotAssigned is checked
        /// </summary>
        public bool IsNotAssigned { get; set; }

        /// <summary>
        /// Gets the type of the condition.
        /// </summary>
        /// <value>
        /// The type of the condition.
        /// </value>
        public override Int32 ConditionType { get => (Int32)RuleConditionType.IssueServiceCompany; }

        /// <summary>
        /// Gets the Issue service company rule condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueServiceCompanyRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId.Value throws if the form was not posted for a rule.
            return new CreateIssueServiceCompanyRuleConditionCommand
            {
                RuleId = RuleId.Value,
                FieldName = FieldName,
                OrganizationIds = OrganizationIds,
                IsNotAssigned = IsNotAssigned
            };
        }

        /// <summary>
        /// Gets the Issue service company rule condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueServiceCompanyConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueServiceCompanyConditionCommand
            {
                FieldName = FieldName,
                OrganizationIds = OrganizationIds,
                IsNotAssigned = IsNotAssigned
            };
        }

        /// <summary>
        /// Gets the Issue service company SLA Condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueServiceCompanySLAConditionCommand GetCreateSLAConditionCommand()
        {
            // The action type cast is not checked, and SLADefinitionId.Value throws when no
            // service level is set.
            return new CreateIssueServiceCompanySLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                FieldName = FieldName,
                OrganizationIds = OrganizationIds,
                IsNotAssigned = IsNotAssigned
            };
        }

        /// <summary>
        /// Gets the Issue service company SLA Condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueServiceCompanySLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueServiceCompanySLAConditionCommand
            {
                FieldName = FieldName,
                OrganizationIds = OrganizationIds,
                IsNotAssigned = IsNotAssigned
            };
        }

        /// <summary>
        /// Gets Workflow Condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueServiceCompanyWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId.Value throws if the form was not posted for a workflow.
            return new CreateIssueServiceCompanyWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                FieldName = FieldName,
                OrganizationIds = OrganizationIds,
                IsNotAssigned = IsNotAssigned
            };
        }

        /// <summary>
        /// Gets the Issue service company Workflow Condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueServiceCompanyWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueServiceCompanyWorkflowConditionCommand
            {
                FieldName = FieldName,
                OrganizationIds = OrganizationIds,
                IsNotAssigned = IsNotAssigned
            };
        }
    }
}
