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
    /// ViewModel for the reporter params type conditions.
    /// </summary>
    public class IssueReporterParamsParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IssueReporterParamsParamsVM"/> class.
        /// </summary>
        public IssueReporterParamsParamsVM() : base()
        {
            // A new form starts on the department field, which is one of the multi-select fields
            // in IsMultiSelect.
            FieldName = "IssueReporterDepartment";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueReporterParamsParamsVM"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueReporterParamsParamsVM(Web.DTO.HelpDesk.RuleConditionDefinition.RuleConditionDefinitionDto condition) : base(condition)
        {
            // For this condition the left operand stores the field name rather than an attribute
            // id. It must match one of the names tested in IsMultiSelect and IsTextBox to get a
            // matching editor.
            FieldName = condition.LeftOperandValue;
            // The stored JSON is read back as this same view model, so the property that holds the
            // list must keep the name Values. If it is renamed, previously saved conditions load
            // with Values set to null.
            Values = JsonConvert.DeserializeObject<IssueReporterParamsParamsVM>(condition.RightOperandValue).Values;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueReporterParamsParamsVM"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueReporterParamsParamsVM(SLAConditionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            Values = JsonConvert.DeserializeObject<IssueReporterParamsParamsVM>(condition.RightOperandValue).Values;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IssueReporterParamsParamsVM"/> class.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public IssueReporterParamsParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            Values = JsonConvert.DeserializeObject<IssueReporterParamsParamsVM>(condition.RightOperandValue).Values;
        }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        public string FieldName { get; set; }

        /// <summary>
        /// Required rejects a null list but accepts an empty one. The dialog's boxes left empty post
        /// no value.
        /// </summary>
        [Display(Name = "Values")]
        [Required(ErrorMessage = "No value has been selected!")]
        public List<string> Values { get => values; set => values = value?.Where(x => x != null).ToList(); }
        private List<string> values;

        /// <summary>
        /// Gets the type of the condition.
        /// </summary>
        /// <value>
        /// The type of the condition.
        /// </value>
        public override Int32 ConditionType { get => (Int32)RuleConditionType.IssueReporterParams; }

        /// <summary>
        /// Single-value editors bind here, while multi-select editors bind to Values.
        /// </summary>
        [Display(Name = "Value")]
        public String FirstValue
        {
            // Returns an empty string for both a null list and an empty one, so the editor always
            // gets a non-null string.
            get { return Values?.FirstOrDefault() ?? ""; }
            // Setting this replaces the whole list with one item, so it discards any other values
            // already selected. A null input gives an empty list.
            set { Values = [value]; }
        }

        /// <summary>
        /// Field names are compared exactly, including case. A new reporter field that needs a
        /// multi-select has to be added here.
        /// </summary>
        public bool IsMultiSelect
        {
            get
            {
                return FieldName == "IssueReporterDepartment"
                    || FieldName == "IssueReporterLocation"
                    || FieldName == "IssueReporterAddressCity"
                    || FieldName == "IssueReporterCompany"
                    || FieldName == "IssueReporterUserGroup"
                    || FieldName == "IssueReporterUserConditionalGroup"
                    || FieldName == "IssueReporterJobTitle";
            }
        }

        /// <summary>
        /// A field that is neither a multi-select field nor the e-mail field gets the view's other
        /// editor.
        /// </summary>
        public bool IsTextBox
        {
            get
            {
                return FieldName == "IssueReporterUserEmail";
            }
        }

        /// <summary>
        /// Gets the Issue requester params rule condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueReporterParamsRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // Values is passed on as the same list instance, and RuleId.Value throws when the form
            // has no rule.
            return new CreateIssueReporterParamsRuleConditionCommand
            {
                RuleId = RuleId.Value,
                FieldName = FieldName,
                Values = Values
            };
        }

        /// <summary>
        /// Gets the Issue requester params rule condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueReporterParamsConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueReporterParamsConditionCommand
            {
                FieldName = FieldName,
                Values = Values
            };
        }

        /// <summary>
        /// Gets the Issue requester params SLA Condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueReporterParamsSLAConditionCommand GetCreateSLAConditionCommand()
        {
            return new CreateIssueReporterParamsSLAConditionCommand
            {
                ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
                SLADefinitionId = SLADefinitionId.Value,
                FieldName = FieldName,
                Values = Values
            };
        }

        /// <summary>
        /// Gets the Issue requester params SLA Condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueReporterParamsSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueReporterParamsSLAConditionCommand
            {
                FieldName = FieldName,
                Values = Values
            };
        }

        /// <summary>
        /// Gets workflow Condition command.
        /// </summary>
        /// <returns></returns>
        public CreateIssueReporterParamsWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId.Value throws if the form was not posted for a workflow.
            return new CreateIssueReporterParamsWorkflowConditionCommand
            {
                WorkflowId = WorkflowId.Value,
                FieldName = FieldName,
                Values = Values
            };
        }

        /// <summary>
        /// Gets the Issue requester params workflow Condition command.
        /// </summary>
        /// <returns></returns>
        public UpdateIssueReporterParamsWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueReporterParamsWorkflowConditionCommand
            {
                FieldName = FieldName,
                Values = Values
            };
        }
    }
}
