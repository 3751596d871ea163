/*
 * Holds the list of comment type ids for a rule condition of type IssueLastCommentType. The list
 * is read from the JSON in RightOperandValue and copied into create and update rule commands.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastCommentTypeConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// [Required] rejects a null list but accepts an empty one, so a condition with no types
        /// still passes validation.
        /// </summary>
        [Required(ErrorMessage = "No type has been selected!")]
        [Display(Name = "Types")]
        public List<Guid> IssueCommentTypeIds { get; set; }

        public override int ConditionType
        {
            get { return (int)RuleConditionType.IssueLastCommentType; }
        }
        public IssueLastCommentTypeConditionParamsVM() { }
        public IssueLastCommentTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The ids come from a temporary instance that JsonConvert builds through the
            // parameterless constructor.
            this.IssueCommentTypeIds = JsonConvert.DeserializeObject<IssueLastCommentTypeConditionParamsVM>(condition.RightOperandValue).IssueCommentTypeIds;
        }        
        /// <summary>
        /// RuleId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueLastCommentTypeRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueLastCommentTypeRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                IssueCommentTypeIds = this.IssueCommentTypeIds
            };
        }
        public UpdateIssueLastCommentTypeConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastCommentTypeConditionCommand()
            {
                IssueCommentTypeIds = this.IssueCommentTypeIds
            };
        }
    }
}
