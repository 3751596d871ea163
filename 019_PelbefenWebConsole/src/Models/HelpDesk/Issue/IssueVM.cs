/*
 * Holds one help-desk issue for the web console. Settable properties hold ids, names, dates and
 * related lists. Read-only properties turn them into display text and flags, and they are computed
 * again on every read, so changing Documents, IssueSLA, LastComment or a date changes what they
 * return at once. IssueSLA feeds ResolutionSLA, ResponseSLA, their remaining-time strings,
 * Localize and GetIssueSLAHistory. Translate rewrites Number and the attribute values in place.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Mvc.Localization;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueVM : IFilterable, ITranslatable, ITitled
    {
        public Guid? Id { get; set; }

        [Display(Name = "Issue type")]
        public Guid? IssueTypeId { get; set; }

        /// <summary>
        /// MaxLength only limits length when a value is present, so a null Number or Subject passes
        /// these checks; nothing here sets a minimum.
        /// </summary>
        [Display(Name = "Number")]
        [MaxLength(255, ErrorMessage = "Number shouldn't have more than 255 characters!")]        
        public string Number { get; set; }

        [Display(Name = "Subject")]
        [MaxLength(512, ErrorMessage = "Subject shouldn't have more than 512 characters!")]
        public string Subject { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// A null Description gives an empty string, so views can bind to this without a null
        /// check.
        /// </summary>
        [Display(Name = "Description")]
        public string DescriptionWithouthHTML
        {
            get
            {
                // Strips tags with a lazy match, so "<b>x</b>" becomes "x". Entities such as
                // "&amp;" are kept as they are, and a tag that spans a line break is not matched,
                // because "." does not match newlines.
                return System.Text.RegularExpressions.Regex.Replace(Description ?? "", "<.*?>", String.Empty);
            }
        }

        [Display(Name = "Category")]
        public Guid? CategoryId { get; set; }

        [Display(Name = "Category")]
        public string CategoryName { get; set; }

        [Display(Name = "Category - full path")]
        public string CategoryFullPathName { get; set; }

        [Display(Name = "Impact")]
        public Guid? IssueImpactId { get; set; }

        [Display(Name = "Impact")]
        public string ImpactName { get; set; }



        [Display(Name = "Urgency")]
        public Guid? IssueUrgencyId { get; set; }

        [Display(Name = "Priority")]
        public Guid? IssuePriorityId { get; set; }

        [Display(Name = "Priority")]
        public string PriorityName { get; set; }

        /// <summary>
        /// CategoryId and IssueCategoryId both carry the label Category but are separate
        /// properties, and nothing in this class keeps them equal.
        /// </summary>
        [Display(Name = "Category")]
        public Guid? IssueCategoryId { get; set; }

        [Display(Name = "Status")]
        public Guid? IssueStatusId { get; set; }

        [Display(Name = "Status")]
        public string StatusName { get; set; }

        [Display(Name = "Urgency")]
        public string UrgencyName { get; set; }

        [Display(Name = "Created date")]
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// A missing date shows as an empty string; the colon in the format follows the current
        /// culture's time separator.
        /// </summary>
        [Display(Name = "Created date")]
        public string CreatedDateDisplay
        {
            get
            {
                return CreatedDate?.ToString("yyyy.MM.dd HH:mm") ?? "";
            }
        }

        [Display(Name = "Due date")]
        public string DueDateDisplay
        {
            get
            {
                return DueDate?.ToString("yyyy.MM.dd HH:mm") ?? "";
            }
        }

        [Display(Name = "Closed date")]
        public string ClosedDateDisplay
        {
            get
            {
                return ClosedDate?.ToString("yyyy.MM.dd HH:mm") ?? "";
            }
        }

        /// <summary>
        /// Unlike DueDay and ClosedDay, this never returns empty: a missing CreatedDate falls back
        /// to today's local date from DateTime.Now, so the result depends on when it is read.
        /// </summary>
        [Display(Name = "Created date")]
        public string CreatedDay
        {
            get
            {
                return (CreatedDate ?? DateTime.Now).Date.ToString("yyyy.MM.dd");
            }
        }

        [Display(Name = "Due date")]
        public DateTime? DueDate { get; set; }

        [Display(Name = "Suspended to")]
        public DateTime? SuspendedToDate { get; set; }

        /// <summary>
        /// Date drops the time part, so any time on the same day gives the same text, in the
        /// year.month.day form without hours.
        /// </summary>
        [Display(Name = "Due date")]
        public string DueDay
        {
            get
            {
                return DueDate?.Date.ToString("yyyy.MM.dd") ?? "";
            }
        }

        /// <summary>
        /// DueDateSLA is stored apart from DueDate, and nothing here derives one from the other;
        /// DueDaySLA formats it the same way as DueDay.
        /// </summary>
        [Display(Name = "Due date SLA")]
        public DateTime? DueDateSLA { get; set; }

        [Display(Name = "Due date SLA")]
        public string DueDaySLA
        {
            get
            {
                return DueDateSLA?.Date.ToString("yyyy.MM.dd") ?? "";
            }
        }

        [Display(Name = "Closed date")]
        public DateTime? ClosedDate { get; set; }

        [Display(Name = "Closed date")]
        public string ClosedDay
        {
            get
            {
                return ClosedDate?.Date.ToString("yyyy.MM.dd") ?? "";
            }
        }

        /// <summary>
        /// Only its presence matters to IsCanceled; it has no display form here.
        /// </summary>
        public DateTime? CanceledDate { get; set; }

        [Display(Name = "Communication channel")]
        public Guid? CommunicationChannelId { get; set; }

        [Display(Name = "Communication channel")]
        public string CommunicationChannelName { get; set; }

        /// <summary>
        /// These nested view models sit beside the matching id and name properties, and nothing
        /// here keeps the two in step.
        /// </summary>
        public Models.HelpDesk.IssueImpact.IssueImpactVM IssueImpact
        {
            get; set;
        }
        
        public Models.HelpDesk.IssueUrgency.IssueUrgencyVM IssueUrgency
        {
            get; set;
        }

        public Models.HelpDesk.IssuePriority.IssuePriorityVM IssuePriority
        {
            get; set;
        }

        public Models.HelpDesk.IssueStatus.IssueStatusVM IssueStatus
        {
            get; set;
        }

        public Models.HelpDesk.IssueCategory.IssueCategoryVM IssueCategory
        {
            get; set;
        }

        public Models.HelpDesk.CommunicationChannel.CommunicationChannelVM CommunicationChannel
        {
            get; set;
        }
        /// <summary>
        /// Source for LastCommentContent and LastCommentDate; when null, both return empty strings.
        /// </summary>
        public Models.HelpDesk.IssueComment.IssueCommentVM LastComment { get; set; }

        [Display(Name = "Last comment")]
        public string LastCommentContent
        {
            get
            {
                // Comment content is HTML-decoded before display, so "&lt;b&gt;" becomes "<b>".
                // The result is not re-encoded here.
                return LastComment == null ? "" : HttpUtility.HtmlDecode(LastComment.Content);
            }
        }

        /// <summary>
        /// Uses hyphens between date parts, unlike the dotted dates of the other display
        /// properties.
        /// </summary>
        [Display(Name = "Last comment date")]
        public string LastCommentDate
        {
            get
            {
                return LastComment == null ? "" : LastComment.CreatedDate.ToString("yyyy-MM-dd HH:mm");
            }
        }

        [Display(Name = "Reporter")]
        public Guid? ReporterId { get; set; }

        [Display(Name = "Reporter")]
        public string ReporterName { get; set; }

        [Display(Name = "Reporter e-mail")]
        public string ReporterEmail { get; set; }

        [Display(Name = "Author")]
        public string AuthorName {get;set;}

        [Display(Name = "Author agent")]
        public Guid? AuthorAgentId { get; set; }

        [Display(Name = "Author agent")]
        public Models.Agent.AgentVM AuthorAgent { get; set; }

        public string AuthorIPAddress { get; set; }

        public Guid? ReporterOrganizationId { get; set; }

        public Models.Core.Organization.OrganizationVM ReporterOrganization { get; set; }

        public List<Models.Core.Contact.ContactVM> ReporterOrganizationContacts { get; set; }

        /// <summary>
        /// Read from the ReporterOrganization object, not from ReporterOrganizationId, so setting
        /// only the id leaves this empty.
        /// </summary>
        [Display(Name = "Reporter organization")]
        public string ReporterOrganizationName
        {
            get
            {
                return ReporterOrganization == null ? "" : ReporterOrganization.Name;
            }
        }

        /// <summary>
        /// Not nullable, unlike the other ids here, so it always holds some Guid value.
        /// </summary>
        [Display(Name = "Author")]
        public Guid AuthorId { get; set; }

        /// <summary>
        /// Null when IssueSLA is null, when no resolution SLA is found, or when that SLA has no
        /// RemainingTime; otherwise it is RemainingTime's own ToString text.
        /// </summary>
        [Display(Name = "ResolutionTime")]
        public String? ResolutionTime
        {
            get
            {
                return ResolutionSLA?.RemainingTime?.ToString();
            }
        }
        
        [Display(Name = "ResponseTime")]
        public String? ResponseTime
        {
            get
            {
                return ResponseSLA?.RemainingTime?.ToString();
            }
        }

        /// <summary>
        /// Returns the first entry in IssueSLA whose definition action is Resolution, or null.
        /// Entries with a null SLADefinition are skipped, because the null-conditional yields null
        /// and that never equals the enum value. If two entries match, list order decides.
        /// </summary>
        public Models.HelpDesk.IssueSLA.IssueSLAVM ResolutionSLA
        {
            get
            {
                
                var isResolutionSLA = (Models.HelpDesk.IssueSLA.IssueSLAVM s) => { return s.SLADefinition?.SLAAction == Shared.SLADefinitionAction.Resolution; };
                return this.IssueSLA?.FirstOrDefault(isResolutionSLA.Invoke);
            }
        }

        /// <summary>
        /// Same search as ResolutionSLA but for the Response action; both read the same IssueSLA
        /// list.
        /// </summary>
        public Models.HelpDesk.IssueSLA.IssueSLAVM ResponseSLA
        {
            get
            {

                var isResponseSLA = (Models.HelpDesk.IssueSLA.IssueSLAVM s) => { return s.SLADefinition?.SLAAction == Shared.SLADefinitionAction.Response; };
                return this.IssueSLA?.FirstOrDefault(isResponseSLA.Invoke);
            }
        }


        [Display(Name = "Persons")]
        public List<Models.Core.Person.PersonVM> AssigneePersons { get; set; }

        /// <summary>
        /// Id of the first assignee in list order. It is null when the list is null or empty, or
        /// when that person's Id is null.
        /// </summary>
        [Display(Name = "Person")]
        public Guid? AssigneePersonFirstId
        {
            get
            {
                return this.AssigneePersons?.FirstOrDefault()?.Id;
            }
        }


        [Display(Name = "Documents")]
        public List<Models.Core.Document.DocumentVM> Documents { get; set; }

        [Display(Name = "CostCenters")]
        public List<Models.Core.CostCenter.CostCenterVM> CostCenters { get; set; }

        [Display(Name = "Products")]
        public List<Models.Product.ProductVM> Products { get; set; }

        [Display(Name = "Projects")]
        public List<Models.Project.ProjectVM> Projects { get; set; }

        /// <summary>
        /// Related issues; IssuesFormatted reads only their Number.
        /// </summary>
        [Display(Name = "Issues")]
        public List<IssueVM> Issues { get; set; }

        [Display(Name = "Organizations")]
        public List<Models.Core.Organization.OrganizationVM> Organizations { get; set; }

        [Display(Name = "Service companies")]
        public List<Models.Core.Organization.OrganizationVM> ServiceCompanies { get; set; }

        [Display(Name = "Assets")]
        public List<Models.CMDB.Asset.AssetVM> Assets { get; set; }

        [Display(Name = "Configuration items")]
        public List<Models.CMDB.ConfigurationItem.ConfigurationItemVM> ConfigurationItems { get; set; }

        [Display(Name = "Related persons")]
        public List<Models.Core.Person.PersonVM> Persons { get; set; }

        /// <summary>
        /// Shared input for the SLA lookups, Localize and GetIssueSLAHistory, so entries added here
        /// show up in all of them.
        /// </summary>
        [Display(Name = "IssueSLA")]
        public List<Models.HelpDesk.IssueSLA.IssueSLAVM> IssueSLA { get; set; }

        /// <summary>
        /// The four Documents properties join the same list in the same order with newlines, so
        /// line n of each belongs to the same document. For example, two documents give two lines
        /// in each property.
        /// </summary>
        [Display(Name = "Documents")]
        public string DocumentsFormatted
        {
            get
            {
                return Documents == null ? "" : String.Join("\n", Documents.Select(d => d.Number));
            }
        }

        [Display(Name = "Documents date")]
        public string DocumentsDate
        {
            get
            {
                return Documents == null ? "" : String.Join("\n", Documents.Select(d => d.DateOfWritingDisplay));
            }
        }

        [Display(Name = "Documents received date")]
        public string DocumentsReceivedDate
        {
            get
            {
                return Documents == null ? "" : String.Join("\n", Documents.Select(d => d.ReceivedDateDisplay));
            }
        }

        [Display(Name = "Documents posted date")]
        public string DocumentsPostedDate
        {
            get
            {
                return Documents == null ? "" : String.Join("\n", Documents.Select(d => d.PostedDateDisplay));
            }
        }

        /// <summary>
        /// Each cost center becomes Name [Number], joined with a comma and space: two centers named
        /// A and B with numbers 1 and 2 give "A [1], B [2]".
        /// </summary>
        [Display(Name = "CostCenters")]
        public string CostCentersFormatted
        {
            get
            {
                return CostCenters == null ? "" : String.Join(", ", CostCenters.Select(d => d.Name + " [" + d.Number + "]"));
            }
        }

        [Display(Name = "Issues")]
        public string IssuesFormatted
        {
            get
            {
                // A related issue with no Number shows as ??? so that it still takes a place in
                // the list.
                return Issues == null ? "" : String.Join(", ", Issues.Select(d => d.Number ?? "???"));
            }
        }

        [Display(Name = "Organizations")]
        public string OrganizationsFormatted
        {
            get
            {
                return Organizations == null ? "" : String.Join(", ", Organizations.Select(d => d.Name));
            }
        }

        [Display(Name = "Service companies")]
        public string ServiceCompaniesFormatted
        {
            get
            {
                return ServiceCompanies == null ? "" : String.Join(", ", ServiceCompanies.Select(d => d.Name));
            }
        }

        [Display(Name = "Assets")]
        public string AssetsFormatted
        {
            get
            {
                return Assets == null ? "" : string.Join(", ", Assets.Select(x => x.Name));
            }
        }

        /// <summary>
        /// AssigneePersons and Persons are separate lists with separate formatted forms; a person
        /// in both appears in both strings.
        /// </summary>
        [Display(Name = "Persons")]
        public string AssigneePersonsFormatted
        {
            get
            {
                return AssigneePersons == null ? "" : String.Join(", ", AssigneePersons.Select(x => x.FullName));
            }
        }

        [Display(Name = "Related persons")]
        public string PersonsFormatted
        {
            get
            {
                return Persons == null ? "" : String.Join(", ", Persons.Select(x => x.FullName));
            }
        }

        [Display(Name = "Reporter user group")]
        public Guid? ReporterUserGroupId { get; set; }

        [Display(Name = "Reporter user group")]
        public string ReporterUserGroupName { get; set; }

        public DateTime? ConfirmationDate { get; set; }

        /// <summary>
        /// Depends only on ClosedDate, so an issue with CanceledDate set but no ClosedDate still
        /// reads as active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this.ClosedDate is null;
            }
        }

        /// <summary>
        /// The type pattern matches only when the nullable date has a value, so this means
        /// CanceledDate is set.
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                return this.CanceledDate is DateTime;
            }
        }

        /// <summary>
        /// Same pattern as IsCanceled, applied to ConfirmationDate.
        /// </summary>
        public bool IsConfirmed
        {
            get
            {
                return this.ConfirmationDate is DateTime;
            }
        }

        /// <summary>
        /// The setter is internal, so only code in this assembly fills the values; Translate skips
        /// them when they are null.
        /// </summary>
        public Dictionary<string, Models.Core.Document.DocumentAttributeValueVM> Values { get; internal set; }

        /// <summary>
        /// IssueSLA must be set before this is called, because the loop reads it without a null
        /// check. Each SLA localizes itself in list order.
        /// </summary>
        internal void Localize(IHtmlLocalizer<SharedResource> htmlLocalizer)
        {
            foreach(var sla in this.IssueSLA) {
                sla.Localize(htmlLocalizer);
            }
        }

        /// <summary>
        /// Flattens every SLA's history into one list, grouped by SLA in IssueSLA order. Before
        /// copying, it writes the SLA's translated name and action display onto each history item,
        /// so the items change in place and the returned list holds the same objects that remain in
        /// each SLA. IssueSLA, every IssueSLAHistory and every SLADefinition must be non-null.
        /// Calling Localize first lets NameTranslated reflect it, if SLA localization sets that
        /// name.
        /// </summary>
        public List<Models.HelpDesk.IssueSLAHistory.IssueSLAHistoryVM> GetIssueSLAHistory()
        {
            List<Models.HelpDesk.IssueSLAHistory.IssueSLAHistoryVM> allHistory = new List<Models.HelpDesk.IssueSLAHistory.IssueSLAHistoryVM>();
            foreach (var sla in this.IssueSLA)
            {
                sla.IssueSLAHistory.ForEach(x => {
                    x.SLAName = sla.SLADefinition.NameTranslated;
                    x.SLAActionName = sla.SLADefinition.SLAActionDisplay;
                });
                allHistory.AddRange(sla.IssueSLAHistory);
            }
            return allHistory;
        }

        /// <summary>
        /// Only Number and the Values entries are translated; Subject, Description and the names
        /// are left as they are. Each value is awaited in turn, so translations run one after
        /// another, not in parallel.
        /// </summary>
        public async Task Translate(Services.TranslationService translationService)
        {
            Number = await translationService.Translate(Number);
            if (Values != null)
            {
                foreach (var (key, value) in Values)
                {
                    await value.Translate(translationService);
                }
            }
        }

        /// <summary>
        /// Reporter, ReporterId and ReporterName are stored separately; no property here derives
        /// one from another.
        /// </summary>
        public Models.Core.Person.PersonVM Reporter { get; set; }

        [Display(Name = "Assignee Group")]
        public Guid? AssigneeGroupId { get; set; }

        [Display(Name = "Assignee Group")]
        public string AssigneeGroupName { get; set; }

        [Display(Name = "Observer Group")]
        public Guid? ObserverGroupId { get; set; }

        [Display(Name = "Observer Group")]
        public string ObserverGroupName { get; set; }

        public bool HasNewComment { get; set; }

        [Display(Name = "Reporter Organizational Structure")]
        public Guid? ReporterOrganizationalStructureId { get; set; }

        [Display(Name = "Reporter Department")]
        public string ReporterDepartment { get; set; }

        [Display(Name = "Reporter Location")]
        public string ReporterLocation { get; set; }

        [Display(Name = "Reporter phone number")]
        public string ReporterPhoneNumber { get; set; }
        /// <summary>
        /// Paired with ReporterOrganizationalStructureId, and ReporterLocationStructure with
        /// ReporterLocationStructureId; each object and id is set on its own.
        /// </summary>
        public Models.Core.OrganizationalStructure.OrganizationalStructureVM ReporterOrganizationalStructure { get; set; }

        public Guid? ReporterLocationStructureId { get; set; }
        public Models.Core.LocationStructure.LocationStructureVM? ReporterLocationStructure { get; set; }

        [Display(Name = "Tags")]
        public List<IssueTagVM> Tags { get; set; }

        /// <summary>
        /// A plain int that defaults to zero, separate from the string Number.
        /// </summary>
        [Display(Name = "Auto number")]
        public int AutoNumber { get; set; }

        /// <summary>
        /// The workflow, stage and form ids are plain values with no logic in this class.
        /// </summary>
        public Guid? WorkflowId { get; set; }

        public Guid? WorkflowStageId { get; set; }

        public Guid? WorkflowFormId { get; set; }

        public bool IsQuestionnaireFill { get; set; }

        public string AuthorEmail { get; set; }

        /// <summary>
        /// Plain settable text, independent of Subject and Number.
        /// </summary>
        public String Title { get; set; }

        public Guid? ServiceRecipientId { get; set; }

        [Display(Name = "Service recipient")]
        public Models.Core.Person.PersonVM ServiceRecipient { get; set; }
        public String? JiraIssueId { get; set; }

        public string? ExternalKey { get; set; }

        [Display(Name = "Jira transferred by")]
        public String? JiraTransferredBy { get; set; }
    }
}
