/*
 * Holds the person list for a condition on who reported an issue and turns it into rule or
 * workflow commands. New conditions get the field name "IssueReporter.Id" from the parameterless
 * constructor. Conditions built from stored rule or workflow records take the field name from the
 * left operand and decode the person ids from the JSON right operand.
 */
using Pelbefen.Web.Console.Helpers;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueReporterConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// The setter is private, so only the constructors assign it; JSON deserialization into
        /// this class does not overwrite it.
        /// </summary>
        public string FieldName { get; private set; }

        [Display(Name = "Persons")]
        [Required(ErrorMessage = "No person has been selected!")]
        public List<Guid> PersonIds { get; set; }
        public override int ConditionType => (int)RuleConditionType.IssueReporter;
        public IssueReporterConditionParamsVM()
        {
            FieldName = "IssueReporter.Id";
        }
        public IssueReporterConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            // Deserializes the right operand into this class and keeps only PersonIds, e.g.
            // {"PersonIds":[…]}.
            PersonIds = JsonConvert.DeserializeObject<IssueReporterConditionParamsVM>(condition.RightOperandValue).PersonIds;
        }
        public IssueReporterConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            FieldName = condition.LeftOperandValue;
            PersonIds = JsonConvert.DeserializeObject<IssueReporterConditionParamsVM>(condition.RightOperandValue).PersonIds;
        }
        public CreateIssueRelatedPersonRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value, or reading .Value throws.
            return new CreateIssueRelatedPersonRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                FieldName = FieldName,
                PersonIds = PersonIds               
            };

        }
        public UpdateIssueRelatedPersonRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            // Sets no rule id; only the field name and persons are sent.
            return new UpdateIssueRelatedPersonRuleConditionCommand()
            {
                 FieldName = FieldName,
                 PersonIds = PersonIds
            };
        }
        public CreateIssueRelatedPersonWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            // WorkflowId must hold a value, or reading .Value throws.
            return new CreateIssueRelatedPersonWorkflowConditionCommand()
            {
                WorkflowId = WorkflowId.Value,
                FieldName = FieldName,
                PersonIds = PersonIds
            };
        }
        public UpdateIssueRelatedPersonWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            // Sends only the person list: neither field name nor workflow id is set.
            return new UpdateIssueRelatedPersonWorkflowConditionCommand()
            {                
                PersonIds = PersonIds
            };
        }
    }
}
