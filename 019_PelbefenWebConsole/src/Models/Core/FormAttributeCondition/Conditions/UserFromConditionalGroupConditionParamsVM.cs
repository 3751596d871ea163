/*
 * Holds the settings of a condition that tests a user against a set of conditional groups, built
 * from issue comment template conditions or form attribute conditions. The group ids come back
 * from the JSON in RightOperandValue. The two builders produce create and update commands for
 * comment template conditions.
 */
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions
{
    public class UserFromConditionalGroupConditionParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Required rejects only a null list; an empty list passes.
        /// </summary>
        [Display(Name = "Conditional groups")]
        [Required]
        public List<Guid> ConditionalGroupIds { get; set; }
        public override int ConditionType => (int)RuleConditionType.UserFromConditionalGroup;
        public UserFromConditionalGroupConditionParamsVM() : base() { }
        public UserFromConditionalGroupConditionParamsVM(IssueCommentTemplateConditionDto condition) : base(condition)
        {
            // Only ConditionalGroupIds is taken from the deserialized JSON, for example
            // {"ConditionalGroupIds":[...]}.
            ConditionalGroupIds = JsonConvert.DeserializeObject<UserFromConditionalGroupConditionParamsVM>(condition.RightOperandValue).ConditionalGroupIds;
        }
        public UserFromConditionalGroupConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
        {
            ConditionalGroupIds = JsonConvert.DeserializeObject<UserFromConditionalGroupConditionParamsVM>(condition.RightOperandValue).ConditionalGroupIds;
        }
        /// <summary>
        /// The base FormAttributeId is sent as the comment template id, so it must hold the
        /// template's id when this model serves a comment template.
        /// </summary>
        public CreateUserFromConditionalGroupCommentTemplateConditionCommand GetCreateIssueCommentTemplateConditionCommand()
        {
            return new CreateUserFromConditionalGroupCommentTemplateConditionCommand
            {
                IssueCommentTemplateId = FormAttributeId,
                Name = Name,
                Operator = Operator,
                ConditionalGroupIds = ConditionalGroupIds,
            };
        }
        /// <summary>
        /// Id.GetValueOrDefault() yields the default value instead of throwing when Id is unset, so
        /// an update command is still built without an id.
        /// </summary>
        public UpdateUserFromConditionalGroupCommentTemplateConditionCommand GetUpdateIssueCommentTemplateConditionCommand()
        {
            return new UpdateUserFromConditionalGroupCommentTemplateConditionCommand
            {
                Id = Id.GetValueOrDefault(),
                IssueCommentTemplateId = FormAttributeId,
                Name = Name,
                Operator = Operator,
                ConditionalGroupIds = ConditionalGroupIds,
            };
        }
    }
}
