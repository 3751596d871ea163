/*
 * Holds a list of person ids and a nullable system-author flag for a rule condition of type
 * IssueLastStatusChangeAuthor. The DTO constructor reads both from the JSON in RightOperandValue,
 * and the two methods copy them into create and update rule commands.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastStatusChangeAuthorParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType
        {
            get { return (int)RuleConditionType.IssueLastStatusChangeAuthor; }
        }
        /// <summary>
        /// Has no validation attribute, so it stays null when the JSON lacks the property.
        /// </summary>
        public List<Guid> PersonIds { get; set; }
        /// <summary>
        /// Nullable, so three states reach the commands: true, false, or null when the JSON omits
        /// the property or sets it to null.
        /// </summary>
        public bool? LastAuthorIsSystem { get; set; }

        public IssueLastStatusChangeAuthorParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            var jsonObj = JsonConvert.DeserializeObject<IssueLastStatusChangeAuthorParamsVM>(condition.RightOperandValue);
            this.PersonIds = jsonObj.PersonIds;
            this.LastAuthorIsSystem = jsonObj.LastAuthorIsSystem;
        }
        public IssueLastStatusChangeAuthorParamsVM() { }

        /// <summary>
        /// RuleId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueLastStatusChangeAuthorRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueLastStatusChangeAuthorRuleConditionCommand {
                RuleId = this.RuleId.Value,
                PersonIds = this.PersonIds,
                LastAuthorIsSystem = this.LastAuthorIsSystem,
            };
        }
        public UpdateIssueLastStatusChangeAuthorConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastStatusChangeAuthorConditionCommand()
            {
                PersonIds = this.PersonIds,
                LastAuthorIsSystem = this.LastAuthorIsSystem,
            };
        }
    }
}
