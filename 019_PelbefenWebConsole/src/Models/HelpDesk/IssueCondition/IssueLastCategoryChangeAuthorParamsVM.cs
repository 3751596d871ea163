/*
 * Keeps the author criteria of the IssueLastCategoryChangeAuthor condition: a list of person ids
 * plus a nullable system flag. Both are read from one JSON object in RightOperandValue and passed
 * together into rule create or update commands.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueLastCategoryChangeAuthorParamsVM : BaseConditionParamsVM
    {
        public override int ConditionType => (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueLastCategoryChangeAuthor;

        public List<Guid> PersonIds { get; set; }

        /// <summary>
        /// Nullable, so it has three states. JSON that lacks this key or holds null leaves it null,
        /// and null is passed on to the commands unchanged.
        /// </summary>
        public bool? LastAuthorIsSystem { get; set; }

        public IssueLastCategoryChangeAuthorParamsVM()
        {

        }

        public IssueLastCategoryChangeAuthorParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON object is parsed once and both properties are taken from it. A JSON null
            // there makes the following two lines throw.
            var valueObject = JsonConvert.DeserializeObject<IssueLastCategoryChangeAuthorParamsVM>(condition.RightOperandValue);
            PersonIds = valueObject.PersonIds;
            LastAuthorIsSystem = valueObject.LastAuthorIsSystem;
        }

        public CreateIssueLastCategoryChangeAuthorRuleConditionCommand GetCreateRuleConditionCommand()
        {
            // RuleId must hold a value; the update command carries both criteria but no id.
            return new CreateIssueLastCategoryChangeAuthorRuleConditionCommand()
            {
                RuleId = RuleId.Value,
                PersonIds = PersonIds,
                LastAuthorIsSystem = LastAuthorIsSystem
            };
        }

        public UpdateIssueLastCategoryChangeAuthorConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastCategoryChangeAuthorConditionCommand()
            {
                PersonIds = PersonIds,
                LastAuthorIsSystem = LastAuthorIsSystem
            };
        }
    }
}
