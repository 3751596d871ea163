/*
 * Holds the field name of an issue approval condition and turns it into create or update rule
 * condition commands; only a rule condition DTO can be loaded into it.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueApprovalParamsVM : BaseConditionParamsVM
    {
        public string FieldName { get; set; }

        public override int ConditionType => (int)RuleConditionType.IssueApproval;

        public IssueApprovalParamsVM()
        {

        }

        public IssueApprovalParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Unlike the other condition models, the left operand is taken as the plain field
            // name, with no JSON parsing.
            this.FieldName = condition.LeftOperandValue;
        }

   

        /// <summary>
        /// RuleId must be non-null, since its Value is read.
        /// </summary>
        public CreateIssueApprovalRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueApprovalRuleConditionCommand()
            {
                FieldName = this.FieldName,
                RuleId = this.RuleId.Value
            };
        }

        public  UpdateIssueApprovalConditionCommand GetUpdateRuleConditionCommand()
        {
         return new UpdateIssueApprovalConditionCommand()
            {
               FieldName = this.FieldName
           };
        }
    }
}
