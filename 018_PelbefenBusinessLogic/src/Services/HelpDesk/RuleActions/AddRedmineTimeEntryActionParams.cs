/*
 * Holds the settings for AddRedmineTimeEntryAction. IssueId and Hours are templates checked for
 * placeholders, ActivityId is parsed as an integer, and each mapping pairs an issue attribute id
 * with a Redmine custom field id.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddRedmineTimeEntryActionParams
    {
        public string IssueId { get; set; }
        public string ActivityId { get; set; }
        public string Hours { get; set; }
    
        public List<RedmineToIssueFiledMapping>? FieldMapping { get; set; } = new List<RedmineToIssueFiledMapping>();
    
    }
    public class RedmineToIssueFiledMapping
    {
        public Guid AttributeId { get; set; }
        public string CustomAttributeId { get; set; }
        public string CustomAttributeName { get; set; }
    }
}
