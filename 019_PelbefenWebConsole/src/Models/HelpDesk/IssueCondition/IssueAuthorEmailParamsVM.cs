/*
 * Maps the author e-mail condition between a stored rule condition DTO and create or update rule
 * commands; it has no workflow form. The e-mail text is kept as one string under the AuthorEmails
 * key of the JSON right operand.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueAuthorEmailParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueAuthorEmail;

        /// <summary>
        /// Required rejects null, empty and whitespace-only input; this class does not check the
        /// address format.
        /// </summary>
        [Display(Name = "Author e-mail")]
        [Required(ErrorMessage = "Author e-mail is required!")]
        public String AuthorEmails { get; set; }


        public IssueAuthorEmailParamsVM()
        { }

        /// <summary>
        /// Reads AuthorEmails back from the JSON; if that key is missing, the value stays null.
        /// </summary>
        public IssueAuthorEmailParamsVM(RuleConditionDefinitionDto condition): base(condition)
        {
            this.AuthorEmails = JsonConvert.DeserializeObject<IssueAuthorEmailParamsVM>(condition.RightOperandValue).AuthorEmails;
        }

        /// <summary>
        /// RuleId must hold a value before this is called.
        /// </summary>
        public CreateIssueAuthorEmailRuleConditionCommand GetCreateRuleConditionCommand()
        {
            CreateIssueAuthorEmailRuleConditionCommand command = new CreateIssueAuthorEmailRuleConditionCommand
            {
                RuleId = this.RuleId.Value,
                AuthorEmails = this.AuthorEmails
            };

            return command;
        }

        /// <summary>
        /// Sends only the e-mail text, with no rule id.
        /// </summary>
        public UpdateIssueAuthorEmailConditionCommand GetUpdateRuleConditionCommand()
        {
            UpdateIssueAuthorEmailConditionCommand command = new UpdateIssueAuthorEmailConditionCommand
            {
                AuthorEmails = this.AuthorEmails
            };

            return command;
        }
    }
}
