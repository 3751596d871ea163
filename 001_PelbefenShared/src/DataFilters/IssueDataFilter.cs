/*
 * Holds criteria for filtering issues as plain settable properties, and FromFilter rebuilds them
 * from JSON. Many criteria come as a single nullable id beside a list of ids. Every list and both
 * SLA filters are created by initializers, so a new instance has empty lists rather than null.
 * Nothing in the class applies the criteria; it only carries them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace Pelbefen.Shared.DataFilters
{
    public class IssueDataFilter : DataFilter
    {
        public Guid? AuthorId { get; set; }
        /// <summary>
        /// Json.NET runs the constructor before reading, so list properties absent from the JSON
        /// keep these empty lists.
        /// </summary>
        public List<Guid> AuthorIds { get; set; } = new List<Guid>();
        public Guid? ReporterId { get; set; }
        public List<Guid> ReporterIds { get; set; } = new List<Guid>();
        public Guid? CategoryId { get; set; }
        public List<Guid> CategoryIds { get; set; } = new List<Guid>();
        public Guid? IssueTypeId { get; set; }
        public List<Guid> IssueTypeIds { get; set; } = new List<Guid>();
        public DateTime? CreatedDateFrom { get; set; }
        public DateTime? CreatedDateTo { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public List<Guid> StatusIds { get; set; } = new List<Guid>();
        public List<Guid> PriorityIds { get; set; } = new List<Guid>();
        public List<Guid> UrgencyIds { get; set; } = new List<Guid>();
        public List<Guid> ImpactIds { get; set; } = new List<Guid>();
        public List<Guid> CostCenterIds { get; set; } = new List<Guid>();
        public List<Guid> UserGroupIds { get; set; } = new List<Guid>();
        public List<Guid> Assigness { get; set; } = new List<Guid>();
        public bool MyAssigneeGroupIssues { get; set; }
        public bool NotAssignee { get; set; }
        public bool AssignToMeAsAuthor { get; set; }
        public bool AssignToMeAsReporter { get; set; }
        public bool AssignToMeAsAssigneePerson { get; set; }
        public bool AssignToMeAsObserver { get; set; }
        /// <summary>
        /// Started as new IssueSlaFilter instances, so Value, Sign and Unit can be read without a
        /// null check after construction. Sign is nullable, while Unit is not.
        /// </summary>
        public IssueSlaFilter ResponseTime { get; set; } = new IssueSlaFilter();
        public IssueSlaFilter ResolutionTime { get; set; } = new IssueSlaFilter();
        public bool IsCreatedFromRule { get; set; }
        /// <summary>
        /// These Left* settings pair with the Right* settings, ThresholdValue and Operator further
        /// down. Each side has a field name, an attribute id and a nullable now flag.
        /// </summary>
        public string LeftSubstractionFieldName { get; set; }
        public Guid? LeftSubstractionAttributeId { get; set; }
        public bool? LeftSubstractionAttributeDateTimeNow { get; set; }
        public List<Guid> ServiceCompanyIds { get; set; } = new List<Guid>();
        public List<Guid> CommunicationChannelIds { get; set; } = new List<Guid>();
        public List<Guid> MailBoxConfigurationIds { get; set; } = new List<Guid>();
        public string RightSubstractionFieldName { get; set; }
        public Guid? RightSubstractionAttributeId { get; set; }
        public bool? RightSubstractionAttributeDateTimeNow { get; set; }
        public int ThresholdValue { get; set; }
        public string Operator { get; set; }
        public bool? HasPendingApprovals { get; set; }
        public List<Guid> AssigneeGroupsIds { get; set; } = new List<Guid>();
        public List<Guid> ReporterOrganizationIds { get; set; } = new List<Guid>();
        public bool IsArchived { get; set; }
        /// <summary>
        /// Passes its own class name to the DataFilter base constructor.
        /// </summary>
        public IssueDataFilter() : base(nameof(IssueDataFilter))
        {

        }
        public string Filters { get; set; }
        /// <summary>
        /// Deserializes a JSON string into a new filter with Json.NET default settings. The Filters
        /// property is read from the JSON like any other property.
        /// </summary>
        public static IssueDataFilter FromFilter(string value)
        {
            return JsonConvert.DeserializeObject<IssueDataFilter>(value);
        }
    }
    public class IssueSlaFilter
    {
        public double Value { get; set; }
        public IssueSlaFilterSign? Sign { get; set; }
        public IssueSlaFilterUnit Unit { get; set; }
    }
}
