/*
 * Keeps the e-mail address for the IssueLastCommentAuthorEmail condition. The address is parsed
 * from the JSON in RightOperandValue and passed into rule create or update commands.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastCommentAuthorEmailConditionParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCommentAuthorEmail;
        /// <summary>
        /// Both attributes apply to LastCommentAuthorEmail despite the blank line. Required rejects
        /// null, empty and whitespace-only text, but nothing here checks the address format.
        /// </summary>
        [Display(Name = "Last comment author e-mail")]
        [Required(ErrorMessage = "Last comment author e-mail is required!")]

        public string LastCommentAuthorEmail { get; set; }

        public IssueLastCommentAuthorEmailConditionParamsVM()
        {

        }

        public IssueLastCommentAuthorEmailConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // A JSON object without this key leaves the address null. Constructing from the DTO
            // runs no validation, so that null is only caught if the model is later validated.
            LastCommentAuthorEmail = JsonConvert.DeserializeObject<IssueLastCommentAuthorEmailConditionParamsVM>(condition.RightOperandValue).LastCommentAuthorEmail;
        }

        public CreateIssueLastCommentAuthorEmailRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value; the update command sends the address alone.
            return new CreateIssueLastCommentAuthorEmailRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                LastCommentAuthorEmail = LastCommentAuthorEmail
            };
        }

        public UpdateIssueLastCommentAuthorEmailRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastCommentAuthorEmailRuleConditionCommand()
            {
                LastCommentAuthorEmail = LastCommentAuthorEmail
            };
        }
    }
}
