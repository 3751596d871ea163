/*
 * Defines the data a rule action uses to create an issue, restored from stored JSON through
 * FromJson. Only the issue type is marked required; the other references are nullable Guids or
 * lists that may be absent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class AddIssueParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType => 11;

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<AddIssueParamsVM>(value);
        }
        [Display(Name = "Issue type"), Required(ErrorMessage = "Issue type is required!")]
        public Guid IssueTypeCode { get; set; }
        [Display(Name = "Category")]
        public Guid? IssueCategoryId { get; set; }
        [Display(Name = "Subject"), MaxLength(512, ErrorMessage = "Subject shouldn't have more than 512 characters!")]
        public string Subject { get; set; }
        [Display(Name = "Description")]
        public string Description { get; set; }
        [Display(Name = "Assignee Group")]
        public Guid? AssigneeGroupId { get; set; }
        /// <summary>
        /// Null after FromJson when the stored JSON has no such key, so readers must handle null as
        /// well as an empty list.
        /// </summary>
        [Display(Name = "Assignee Persons")]
        public List<Guid> AssigneePersons { get; set; }

        [Display(Name = "Author")]
        public Guid? AuthorId { get; set; }
        /// <summary>
        /// Each entry pairs an attribute Id with a DefaultValue; like AssigneePersons, the list is
        /// null when the JSON lacks it.
        /// </summary>
        [Display(Name = "Inherited attributes")]
        public List<InheritedAttribute> InheritedAttributes { get; set; }
        [Display(Name = "Issue template")]
        public Guid? IssueTemplateId { get; set; }
        /// <summary>
        /// JsonIgnore keeps this flag out of the stored JSON, so it is false on every instance
        /// returned by FromJson.
        /// </summary>
        [JsonIgnore]
        public bool IsIssueTemplate { get; set; }
    }
}
