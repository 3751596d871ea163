/*
 * Holds the search phrase and the semicolon flag for a rule condition of type
 * IssueLastCommentContent. The DTO constructor fills both values from the JSON in the DTO's
 * RightOperandValue. The two Get methods copy them into a create or an update command for a rule
 * condition.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
     public class IssueLastCommentContentParamsVM : BaseConditionParamsVM
    {
        [Required(ErrorMessage = "Search phrase was not given!")]
        public string SearchedPhrase { get; set; }
        public bool ValuesSeparatedSemicolons { get; set; }        

        public override int ConditionType
        {
            get { return (int)RuleConditionType.IssueLastCommentContent; }
        }
        public IssueLastCommentContentParamsVM() { }
        public IssueLastCommentContentParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // The JSON is read into a temporary instance of this same class, and only its two
            // values are kept. If the JSON is empty, the deserializer returns null and the next
            // line throws.
            var jsonObj = JsonConvert.DeserializeObject<IssueLastCommentContentParamsVM>(condition.RightOperandValue);
            this.SearchedPhrase = jsonObj.SearchedPhrase;
            this.ValuesSeparatedSemicolons = jsonObj.ValuesSeparatedSemicolons;
        }
        /// <summary>
        /// RuleId must already hold a value, because it is read through .Value.
        /// </summary>
        public CreateIssueLastCommentContentRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueLastCommentContentRuleConditionCommand()
            {
                RuleId = this.RuleId.Value,
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons
            };
        }
        /// <summary>
        /// Unlike the create command, this one carries no RuleId, only the two editable values.
        /// </summary>
        public UpdateIssueLastCommentContentConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueLastCommentContentConditionCommand()
            {
                SearchedPhrase = this.SearchedPhrase,
                ValuesSeparatedSemicolons = this.ValuesSeparatedSemicolons
            };
        }
    }
}
