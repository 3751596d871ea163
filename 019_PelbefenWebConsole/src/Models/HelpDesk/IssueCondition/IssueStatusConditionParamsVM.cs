/*
 * Turns one issue-status condition into the command objects the help desk back end expects, and
 * back again, for six owners: rules, SLAs, workflows, form attributes, comment templates and form
 * definitions. The only setting of its own is the list of selected status ids. A DTO constructor
 * passes the stored condition to the base, then reads the ids from its RightOperandValue JSON.
 * Each Get…Command method copies those ids into a create or update command for one owner kind.
 * Create commands add the owner id, which the caller must have set on the base first.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition {
    public class IssueStatusConditionParamsVM : BaseConditionParamsVM {
        /// <summary>
        /// An empty list still passes the Required check, because only a null list fails it.
        /// </summary>
        [Display(Name = "Statuses")]
        [Required(ErrorMessage = "No status has been selected!")]

        public List<Guid> IssueStatusIds { get; set; }



        /// <summary>
        /// The value is a constant and does not depend on any property, so every instance of this
        /// class reports 1.
        /// </summary>
        public override int ConditionType { get { return 1; } }

        /// <summary>
        /// Leaves IssueStatusIds null until model binding or Json.NET fills it; Json.NET also uses
        /// this constructor to build the temporary object in the DTO constructors.
        /// </summary>
        public IssueStatusConditionParamsVM() {
        }

        public IssueStatusConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition) {
            // The stored JSON is read into a throwaway instance of this same class, and only its
            // IssueStatusIds are kept; a JSON value of null gives no object, so reading
            // IssueStatusIds then throws.
            var obj =  JsonConvert.DeserializeObject<IssueStatusConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        public IssueStatusConditionParamsVM(SLAConditionDto condition) : base(condition) {
            var obj = JsonConvert.DeserializeObject<IssueStatusConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        public IssueStatusConditionParamsVM(WorkflowConditionDto condition) : base(condition) {
            var obj = JsonConvert.DeserializeObject<IssueStatusConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        public IssueStatusConditionParamsVM(FormAttributeConditionDto condition) : base(condition) {
            var obj = JsonConvert.DeserializeObject<IssueStatusConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        public IssueStatusConditionParamsVM(IssueCommentTemplateConditionDto condition) : base(condition) {
            var obj = JsonConvert.DeserializeObject<IssueStatusConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        public IssueStatusConditionParamsVM(FormDefinitionConditionDto condition) : base(condition) {
            var obj = JsonConvert.DeserializeObject<IssueStatusConditionParamsVM>(condition.RightOperandValue);
            IssueStatusIds = obj.IssueStatusIds;
        }

        /// <summary>
        /// RuleId!.Value throws if RuleId is unset, so a create needs the owning rule id first.
        /// </summary>
        public CreateIssueStatusRuleConditionCommand GetCreateRuleConditionCommand() {
            return new CreateIssueStatusRuleConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                RuleId = RuleId!.Value,
            };
        }

        /// <summary>
        /// Carries no condition or rule id, so the caller must identify which condition to update.
        /// </summary>
        public UpdateIssueStatusConditionCommand GetUpdateRuleConditionCommand() {
            return new UpdateIssueStatusConditionCommand() {
                IssueStatusIds = IssueStatusIds,
            };
        }

        /// <summary>
        /// The action type integer is cast to the enum without a range check, so a number that
        /// matches no member is passed on unchanged; both ids must be set or .Value throws.
        /// </summary>
        public CreateIssueStatusSLAConditionCommand GetCreateSLAConditionCommand() {
            return new CreateIssueStatusSLAConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                ActionType = (Shared.Helpdesk.SLAConditionActionType)SLAConditionActionTypeId!.Value,
                SLADefinitionId = SLADefinitionId!.Value,
            };
        }

        public UpdateIssueStatusSLAConditionCommand GetUpdateSLAConditionCommand() {
            return new UpdateIssueStatusSLAConditionCommand() {
                IssueStatusIds = IssueStatusIds,
            };
        }

        public CreateIssueStatusWorkflowConditionCommand GetCreateWorkflowConditionCommand() {
            return new CreateIssueStatusWorkflowConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                WorkflowId = WorkflowId!.Value,
            };
        }

        /// <summary>
        /// Unlike the rule, SLA and form updates, the workflow update also sends the current
        /// Operator.
        /// </summary>
        public UpdateIssueStatusWorkflowConditionCommand GetUpdateWorkflowConditionCommand() {
            return new UpdateIssueStatusWorkflowConditionCommand() {
                Operator = Operator,
                IssueStatusIds = IssueStatusIds,
            };
        }

        /// <summary>
        /// IssueCommentTemplateId is filled from the base's FormAttributeId, so the comment
        /// template id must be stored in that property.
        /// </summary>
        public CreateIssueStatusCommentTemplateConditionCommand GetCreateIssueCommentTemplateConditionCommand() {
            return new CreateIssueStatusCommentTemplateConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                IssueCommentTemplateId = this.FormAttributeId,
                Name = this.Name,
                Operator = this.Operator,
            };
        }

        /// <summary>
        /// GetValueOrDefault gives the type's default instead of throwing when Id is unset.
        /// </summary>
        public UpdateIssueStatusCommentTemplateConditionCommand GetUpdateIssueCommentTemplateConditionCommand() {
            return new UpdateIssueStatusCommentTemplateConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                IssueCommentTemplateId = this.FormAttributeId,
                Name = this.Name,
                Operator = this.Operator,
                Id = this.Id.GetValueOrDefault(),
            };
        }

        /// <summary>
        /// FormDefinitionId must be set; .Value throws when it is empty.
        /// </summary>
        public CreateIssueStatusFormConditionCommand GetCreateFormConditionCommand() {
            return new CreateIssueStatusFormConditionCommand() {
                IssueStatusIds = IssueStatusIds,
                FormDefinitionId = this.FormDefinitionId!.Value,
            };
        }

        public UpdateIssueStatusFormConditionCommand GetUpdateFormConditionCommand() {
            return new UpdateIssueStatusFormConditionCommand() {
                IssueStatusIds = IssueStatusIds,
            };
        }
    }

    
}
