/*
 * Holds a condition that matches on the statuses of related issues, for rules and workflows only.
 * The selected status ids are read from the stored RightOperandValue JSON. They are then copied
 * into a create or update command. Create commands also need RuleId or WorkflowId to be set on the
 * base first.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition {
    public class IssueStatusOfRelatedIssuesConditionParamsVM : BaseConditionParamsVM {
        /// <summary>
        /// A null list fails this check, but an empty one passes.
        /// </summary>
        [Display(Name = "Statuses")]
        [Required(ErrorMessage = "No status has been selected!")]

        public List<Guid> IssueStatusIds { get; set; }



        /// <summary>
        /// Always 112, whatever the instance holds.
        /// </summary>
        public override int ConditionType { get { return 112; } }

        public IssueStatusOfRelatedIssuesConditionParamsVM() {
        }

        public IssueStatusOfRelatedIssuesConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition) {
            // The JSON is read into a throwaway instance of this class and only IssueStatusIds is
            // kept from it.
            var obj =  JsonConvert.DeserializeObject<IssueStatusOfRelatedIssuesConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        public IssueStatusOfRelatedIssuesConditionParamsVM(WorkflowConditionDto condition) : base(condition) {
            var obj = JsonConvert.DeserializeObject<IssueStatusOfRelatedIssuesConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        public CreateIssueStatusOfRelatedIssuesRuleConditionCommand GetCreateRuleConditionCommand() {
            return new CreateIssueStatusOfRelatedIssuesRuleConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                RuleId = RuleId!.Value,
            };
        }

        /// <summary>
        /// Sends only the ids; no condition id or Operator is included.
        /// </summary>
        public UpdateIssueStatusOfRelatedIssuesConditionCommand GetUpdateRuleConditionCommand() {
            return new UpdateIssueStatusOfRelatedIssuesConditionCommand() {
                IssueStatusIds = IssueStatusIds,
            };
        }

        public CreateIssueStatusOfRelatedIssuesWorkflowConditionCommand GetCreateWorkflowConditionCommand() {
            return new CreateIssueStatusOfRelatedIssuesWorkflowConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                WorkflowId = WorkflowId!.Value,
            };
        }

        /// <summary>
        /// The workflow update also sends Operator; the rule update does not.
        /// </summary>
        public UpdateIssueStatusOfRelatedIssuesWorkflowConditionCommand GetUpdateWorkflowConditionCommand() {
            return new UpdateIssueStatusOfRelatedIssuesWorkflowConditionCommand() {
                Operator = Operator,
                IssueStatusIds = IssueStatusIds,
            };
        }
    }
}
