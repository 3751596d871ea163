/*
 * Describes the action that creates a person ticket. Only the issue type is required. Category,
 * subject, description, assignees, author and an optional template id are also serialized.
 * IsIssueTemplate is marked JsonIgnore, so it exists only in memory.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement
{
    public class AddPersonIssueActionParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType
        {
            get
            { 
                return (int)Shared.RuleActionTypeEnum.AddPersonTicket;
            }
           
        }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddPersonIssueActionParamsVM>(value);
        }
        /// <summary>
        /// Non-nullable, so it always has a value and Required never sees null here.
        /// </summary>
        [Display(Name = "Issue type")]
        [Required(ErrorMessage = "Issue type is required!")]
        public Guid IssueTypeCode { get; set; }
        [Display(Name = "Category")]
        public Guid? IssueCategoryId { get; set; }
        /// <summary>
        /// No Required, so null passes, since MaxLength accepts null. A 513-character subject
        /// fails, and one of 512 passes.
        /// </summary>
        [Display(Name = "Subject")]
        [MaxLength(512, ErrorMessage = "Subject shouldn't have more than 512 characters!")]
        public string Subject { get; set; }
        [Display(Name = "Description")]
        public string Description { get; set; }
        [Display(Name = "Assignee Group")]
        public Guid? AssigneeGroupId { get; set; }
        /// <summary>
        /// A null list and an empty list are both accepted, since nothing validates this property.
        /// </summary>
        [Display(Name = "Assignee Persons")]
        public List<Guid>? AssigneePersons { get; set; }
        [Display(Name = "Author")]
        public Guid? AuthorId { get; set; }
        [Display(Name = "Issue template")]
        public Guid? IssueTemplateId { get; set; }
        /// <summary>
        /// Starts false and is never written to or read from the JSON, so a loaded definition
        /// always has false here.
        /// </summary>
        [JsonIgnore]
        public bool IsIssueTemplate { get; set; } = false;
    }
}
