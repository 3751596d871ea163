/*
 * Holds a field name, a searched phrase and a semicolon flag for a last-comment condition that can
 * belong to a rule, an SLA definition or a workflow. FieldName is read from the DTO's
 * LeftOperandValue. SearchedPhrase and ValuesSeparatedSemicolons come from the JSON in
 * RightOperandValue. The three DTO constructors read the data the same way and differ only in the
 * DTO type and the base constructor they call. Each owner kind has a create method, which also
 * needs that owner's id from the base class. Each also has an update method that sends only the
 * three values.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastCommentParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Stored in LeftOperandValue, not in the JSON, so a FieldName inside RightOperandValue is
        /// ignored by the constructors.
        /// </summary>
        public string FieldName { get; set; }
        public string SearchedPhrase { get; set; }
        public bool ValuesSeparatedSemicolons { get; set; }

        public IssueLastCommentParamsVM() { }
        /// <summary>
        /// Example: LeftOperandValue "FieldA" and RightOperandValue
        /// {"SearchedPhrase":"refund","ValuesSeparatedSemicolons":true} give FieldName "FieldA",
        /// SearchedPhrase "refund" and a flag of true.
        /// </summary>
        public IssueLastCommentParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // A temporary instance is built by the parameterless constructor, and only its phrase
            // and flag are copied. Empty JSON yields null here, and the next reads then throw.
            var jsonObj = JsonConvert.DeserializeObject<IssueLastCommentParamsVM>(condition.RightOperandValue);
            this.FieldName = condition.LeftOperandValue;
            this.SearchedPhrase = jsonObj.SearchedPhrase;
            this.ValuesSeparatedSemicolons = jsonObj.ValuesSeparatedSemicolons;
        }
        /// <summary>
        /// Same reading as the rule constructor, but for an SLA condition DTO.
        /// </summary>
        public IssueLastCommentParamsVM(SLAConditionDto condition) : base(condition)
        {
            var jsonObj = JsonConvert.DeserializeObject<IssueLastCommentParamsVM>(condition.RightOperandValue);
            this.FieldName = condition.LeftOperandValue;
            this.SearchedPhrase = jsonObj.SearchedPhrase;
            this.ValuesSeparatedSemicolons = jsonObj.ValuesSeparatedSemicolons;
        }
        /// <summary>
        /// Same reading as the rule constructor, but for a workflow condition DTO.
        /// </summary>
        public IssueLastCommentParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            var jsonObj = JsonConvert.DeserializeObject<IssueLastCommentParamsVM>(condition.RightOperandValue);
            this.FieldName = condition.LeftOperandValue;
            this.SearchedPhrase = jsonObj.SearchedPhrase;
            this.ValuesSeparatedSemicolons = jsonObj.ValuesSeparatedSemicolons;
        }

        #region RuleCondition
        /// <summary>
        /// Placed in the rule region, but it returns the rule condition type for every instance,
        /// whichever DTO built it.
        /// </summary>
        public override int ConditionType
        {
            get { return (int)RuleConditionType.IssueLastComment; }
        }
        /// <summary>
        /// RuleId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueLastCommentRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueLastCommentRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                FieldName = this.FieldName,
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons,
            };
        }
        /// <summary>
        /// Sends the three values with no rule id.
        /// </summary>
        public UpdateIssueLastCommentConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastCommentConditionCommand()
            {
                FieldName = this.FieldName,
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons,
            };
        }
        #endregion RuleCondition

        #region SLACondition
        /// <summary>
        /// Both SLAConditionActionTypeId and SLADefinitionId must hold values. The action type id
        /// is cast to SLAConditionActionType without a range check.
        /// </summary>
        public CreateIssueLastCommentSLAConditionCommand GetCreateSLAConditionCommand()
        {
            return new CreateIssueLastCommentSLAConditionCommand
            {
                ActionType = (SLAConditionActionType)this.SLAConditionActionTypeId.Value,
                SLADefinitionId = this.SLADefinitionId.Value,

                FieldName = this.FieldName,
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons,
            };
        }
        /// <summary>
        /// Carries neither the action type nor the SLA definition id, only the three condition
        /// values.
        /// </summary>
        public UpdateIssueLastCommentSLAConditionCommand GetUpdateSLAConditionCommand()
        {
            return new UpdateIssueLastCommentSLAConditionCommand()
            {
                FieldName = this.FieldName,
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons,
            };
        }
        #endregion SLACondition

        #region WorkflowCondition
        /// <summary>
        /// WorkflowId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueLastCommentWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueLastCommentWorkflowConditionCommand
            {
                WorkflowId = this.WorkflowId.Value,
                FieldName = this.FieldName,
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons,
            };
        }
        /// <summary>
        /// Sends the three values with no workflow id.
        /// </summary>
        public UpdateIssueLastCommentWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueLastCommentWorkflowConditionCommand()
            {
                FieldName = this.FieldName,
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons,
            };
        }
        #endregion WorkflowCondition
    }
}
