/*
 * Builds one display row for an issue grid from an IssueGridInlineDto. The DTO constructor copies
 * most fields one to one, but it also derives some values: a placeholder subject, the root
 * category from the category path, a local-time update date, and minute, percentage and expiry
 * figures read from two wrapped SLA objects. After construction, a caller can run Translate to
 * rewrite the number and the custom value map through a TranslationService. A caller can also run
 * TryFormatForExcel to turn two HTML text fields into plain text in place. Display attributes give
 * the captions under which the properties are shown.
 */
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.Tag;
using Pelbefen.Web.Console.Models.HelpDesk.IssueSLA;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// Implements IIdentifiable&lt;Guid&gt; through Id, IStyled through Styles, and ITranslatable
    /// through Translate.
    /// </summary>
    public class IssueGridInlineVM : IStyled, IIdentifiable<Guid>, ITranslatable
    {
        /// <summary>
        /// Leaves every property at its default, so Values is null here, unlike after the DTO
        /// constructor; Translate guards against that case.
        /// </summary>
        public IssueGridInlineVM()
        {

        }

        /// <summary>
        /// The dto is dereferenced at once, so a null argument throws NullReferenceException.
        /// ResponseSLA and ResolutionSLA must be assigned before the SLA-derived fields further
        /// down, because those fields read the wrapped objects rather than the DTO.
        /// </summary>
        public IssueGridInlineVM(IssueGridInlineDto dto)
        {
            Id = dto.Id;
            Number = dto.Number;
            ChangeNumber = dto.ChangeNumber;
            AutoNumber = dto.AutoNumber;
            // A null subject becomes "-" so the row always has text to show; an empty string is
            // kept as it is.
            Subject = dto.Subject ?? "-";
            Description = dto.Description;
            DescriptionPlainText = dto.DescriptionPlainText;
            CreatedDate = dto.CreatedDate;
            // Only this date goes through ToLocalTime; CreatedDate, DueDate and every other date
            // are copied unchanged, so they may be in a different time base from UpdatedDate.
            UpdatedDate = dto.UpdatedDate.ToLocalTime();
            DueDate = dto.DueDate;
            DueDateSLA = dto.DueDateSLA;
            SuspendedToDate = dto.SuspendedToDate;
            ClosedDate = dto.ClosedDate;
            ResumedDate = dto.ResumedDate;
            ConfirmationDate = dto.ConfirmationDate;
            // For channel, category, impact, urgency, status and priority, the property ending in
            // "Id" receives the DTO's display name, and the property ending in "NumericId"
            // receives the DTO's Guid id.
            CommunicationChannelId = dto.CommunicationChannelName;
            CommunicationChannelNumericId = dto.CommunicationChannelId;
            CommunicationChannelSystemCode = dto.CommunicationChannelSystemCode;

            IssueCategoryId = dto.IssueCategoryName;
            IssueCategoryNumericId = dto.IssueCategoryId;
            CategoryFullPathName = dto.CategoryFullPathName;
            // Keeps the part of the path before the first backslash, for example
            // "Hardware\Printers\Jam" gives "Hardware". A path without a backslash is returned
            // whole, an empty path gives an empty string, and a null path stays null because of
            // the null-conditional call.
            IssueRootCategoryName = dto.CategoryFullPathName?.Split("\\").First();

            IssueImpactId = dto.IssueImpactName;
            IssueImpactColor = dto.IssueImpactColor;
            IssueImpactNumericId = dto.IssueImpactId;

            IssueUrgencyId = dto.IssueUrgencyName;
            IssueUrgencyColor = dto.IssueUrgencyColor;
            IssueUrgencyNumericId = dto.IssueUrgencyId;

            IssueStatusId = dto.IssueStatusName;
            IssueStatusColor = dto.IssueStatusColor;
            IssueStatusNumericId = dto.IssueStatusId;

            IssuePriorityId = dto.IssuePriorityName;
            IssuePriorityColor = dto.IssuePriorityColor;
            IssuePriorityNumericId = dto.IssuePriorityId;

            ReporterName = dto.ReporterName;
            ReporterEmail = dto.ReporterEmail;
            ReporterPhoneNumber = dto.ReporterPhoneNumber;

            IssueReservationTo = dto.IssueReservationTo;
            IssueReservationFrom = dto.IssueReservationFrom;
            IssueReservationDate = dto.IssueReservationDate;

            IssueAllDayReservation = dto.IssueAllDayReservation;
            PlannedChangeDate = dto.PlannedChangeDate;
            ArchivedDate = dto.ArchivedDate;
            ReporterId = dto.ReporterId;
            ReporterPhotoId = dto.ReporterPhotoId;
            AuthorName = dto.AuthorName;
            AuthorId = dto.AuthorId;
            AuthorPhotoId = dto.AuthorPhotoId;
            AuthorEmail = dto.AuthorEmail;

            ResumingId = dto.ResumingId;
            ResumingName = dto.ResumingName;

            ReporterOrganizationName = dto.ReporterOrganizationName;
            AuthorOrganizationName = dto.AuthorOrganizationName;

            AssigneeGroupName = dto.AssigneeGroupName;

            AssigneePersonsFormatted = dto.AssigneePersonsFormatted;
            AssigneePersonFirstId = dto.AssigneePersonFirstId;
            AssigneePersonsDepartmentsFormatted = dto.AssigneePersonsDepartmentsFormatted;

            ObserversFormatted = dto.ObserversFormatted;

            DocumentsFormatted = dto.DocumentsFormatted;
            DocumentsFormattedIds = dto.DocumentsFormattedIds;
            DocumentsFormattedKinds = dto.DocumentsFormattedKinds;
            DocumentsDate = dto.DocumentsDate;
            DocumentsReceivedDate = dto.DocumentsReceivedDate;
            DocumentsPostedDate = dto.DocumentsPostedDate;

            CostCentersFormatted = dto.CostCentersFormatted;

            IssuesFormatted = dto.IssuesFormatted;
            IssuesFormattedIds = dto.IssuesFormattedIds;
            ChildIssuesFormatted = dto.ChildIssuesFormatted;
            ChildIssuesFormattedIds = dto.ChildIssuesFormattedIds;
            ParentIssuesFormatted = dto.ParentIssuesFormatted;
            ParentIssuesFormattedIds = dto.ParentIssuesFormattedIds;

            OrganizationsFormatted = dto.OrganizationsFormatted;
            ServiceCompaniesFormatted = dto.ServiceCompaniesFormatted;
            AssetsFormatted = dto.AssetsFormatted;
            ProductsFormatted = dto.ProductsFormatted;
            ProjectsFormatted = dto.ProjectsFormatted;

            // Each SLA is wrapped only when the DTO carries one. When it is null, every field
            // derived from it below stays null instead of zero or false.
            ResponseSLA = dto.ResponseSLA is not null ? new IssueSLAInlineVM(dto.ResponseSLA) : null;
            ResolutionSLA = dto.ResolutionSLA is not null ? new IssueSLAInlineVM(dto.ResolutionSLA) : null;
            // Copies the wrapped SLA's own expiry flag; it is null when that SLA is absent.
            ExpiredInResolution = ResolutionSLA?.IsExpired;
            ExpiredInResponse = ResponseSLA?.IsExpired;
            // The result is assigned to int?, so this is integer division and truncates to whole
            // minutes. For example, 150 seconds gives 2 and 59 seconds gives 0.
            ResolutionElapsedTime = ResolutionSLA?.ElapsedTimeInSeconds / 60;
            ResponseElapsedTime = ResponseSLA?.ElapsedTimeInSeconds / 60;
            // Casting the elapsed seconds to double before dividing keeps the fraction, so 90 of
            // 300 seconds gives 30.0. Nothing clamps the result: 450 of 300 seconds gives 150. A
            // zero duration gives Infinity, or NaN when elapsed is also zero, rather than an
            // exception.
            ResolutionElapsedTimePercentage = ResolutionSLA is null ? null : (double)ResolutionSLA.ElapsedTimeInSeconds / ResolutionSLA.DurationInSeconds * 100;
            ResponseElapsedTimePercentage = ResponseSLA is null ? null : (double)ResponseSLA.ElapsedTimeInSeconds / ResponseSLA.DurationInSeconds * 100;
            // Whole minutes by integer division, as with the elapsed times: 7,250 seconds gives
            // 120.
            ResolutionTimeMinutes = ResolutionSLA?.DurationInSeconds / 60;
            ResponseTimeMinutes = ResponseSLA?.DurationInSeconds / 60;
            // When both flags are known, the result is their OR. Otherwise it is true if either
            // flag is true, and null in every other case. So response false with resolution
            // missing gives null, not false; response true with resolution missing gives true;
            // both false gives false.
            ExpiredInSLA = (ExpiredInResponse.HasValue && ExpiredInResolution.HasValue) ? (ExpiredInResponse.Value || ExpiredInResolution.Value) : (ExpiredInResponse is true || ExpiredInResolution is true) ? true : null;

            ReporterOrganizationContactsFormatted = dto.ReporterOrganizationContactsFormatted;
            ReporterOrganizationContactsEmailFormatted = dto.ReporterOrganizationContactsEmailFormatted;

            LastCommentContent = dto.LastCommentContent;
            LastCommentAuthorFullName = dto.LastCommentAuthorFullName;
            LastCommentDate = dto.LastCommentDate;
            HasNewComment = dto.HasNewComment;
            NewCommentAuthorIsAgent = dto.NewCommentAuthorIsAgent;

            ReporterDepartment = dto.ReporterDepartment;
            ReporterLocation = dto.ReporterLocation;
            ReporterCompany = dto.ReporterCompany;
            ReporterCostCenter = dto.ReporterCostCenter;

            ReporterOrganizationName = dto.ReporterOrganizationName;
            AuthorOrganizationName = dto.AuthorOrganizationName;

            ReporterOrganizationalStructureName = dto.ReporterOrganizationalStructureName;
            ReporterOrganizationalStructureFullName = dto.ReporterOrganizationalStructureFullName;
            ReporterLocationStructureName = dto.ReporterLocationStructureName;
            ReporterLocationStructureFullName = dto.ReporterLocationStructureFullName;
            ReporterLocationStructureTerritorialCode = dto.ReporterLocationStructureTerritorialCode;

            ConfigurationItemsFormatted = dto.ConfigurationItemsFormatted;
            ConfigurationItemsIcons = dto.ConfigurationItemsIcons;

            PersonsFormatted = dto.PersonsFormatted;

            // After this constructor Values is never null, but AssetsValues and the two
            // aggregation maps are copied as they are and may be null.
            Values = dto.Values ?? new Dictionary<string, string>();
            AssetsValues = dto.AssetsValues;

            IssueTypeName = dto.IssueTypeName;
            WorkLogTime = dto.WorkLogTime;
            MailBoxConfigurationIncomingMailServer = dto.MailBoxConfigurationIncomingMailServer;
            MailBoxConfigurationName = dto.MailBoxConfigurationName;

            WorkflowName = dto.WorkflowName;
            WorkflowStageName = dto.WorkflowStageName;

            // Builds a new TagInlineVM for each DTO tag, copying Tag, TagId and Color. A null tag
            // list stays null rather than becoming empty.
            Tags = dto.Tags?.ConvertAll(x => new TagInlineVM { Tag = x.Tag, TagId = x.TagId, Color = x.Color });

            ServiceRecipientId = dto.ServiceRecipientId;
            ServiceRecipientName = dto.ServiceRecipientName;
            ReporterUserGroupId = dto.ReporterUserGroupId;
            ReporterUserGroupName = dto.ReporterUserGroupName;
            ExternalKey = dto.ExternalKey;
            JiraIssueLink = dto.JiraIssueLink;
            LastCommentCloseDescriptionDate = dto.LastCommentCloseDescriptionDate;
            LastCommentCloseDescriptionContent = dto.LastCommentCloseDescriptionContent;
            LastCommentResolveDescriptionDate = dto.LastCommentResolveDescriptionDate;
            LastCommentResolveDescriptionContent = dto.LastCommentResolveDescriptionContent;
            RecipientMails = dto.RecipientMails;
            RecipientMailsBcc = dto.RecipientMailsBcc;
            RecipientMailsCc = dto.RecipientMailsCc;

            ServiceRecipientLocationStructureName = dto.ServiceRecipientLocationStructureName;
            ServiceRecipientLocationStructureFullName = dto.ServiceRecipientLocationStructureFullName;
            ServiceRecipientOrganizationalStructureName = dto.ServiceRecipientOrganizationalStructureName;
            ServiceRecipientOrganizationalStructureFullName = dto.ServiceRecipientOrganizationalStructureFullName;

            JiraTransferredBy = dto.JiraTransferredBy;
            JiraIssueStatusId = dto.JiraIssueStatusId;
            JiraIssueStatusName = dto.JiraIssueStatusName;
            JiraIssuePriorityId = dto.JiraIssuePriorityId;
            JiraIssuePriorityName = dto.JiraIssuePriorityName;

            StatusAggregation = dto.StatusAggregation;
            AssigneeGroupAggregation = dto.AssigneeGroupAggregation;
            LastStatusChangeDate = dto.LastStatusChangeDate;
            ReporterMangerName = dto.ReporterMangerName;

            CanceledDate = dto.CanceledDate;
            CanceledByName = dto.CanceledByName;
        }

        /// <summary>
        /// Row key; it satisfies IIdentifiable&lt;Guid&gt;.
        /// </summary>
        public Guid Id { get; set; }

        [Display(Name = "Number")]
        public string Number { get; set; }

        [Display(Name = "Change number")]
        public string ChangeNumber { get; set; }

        [Display(Name = "Auto number")]
        public int AutoNumber { get; set; }

        [Display(Name = "Subject")]
        public string Subject { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Description plain text")]
        public string DescriptionPlainText { get; set; }

        [Display(Name = "Created date")]
        public DateTime? CreatedDate { get; set; }

        [Display(Name = "Updated date")]
        public DateTime? UpdatedDate { get; set; }

        [Display(Name = "Due date")]
        public DateTime? DueDate { get; set; }

        [Display(Name = "Due date SLA")]
        public DateTime? DueDateSLA { get; set; }

        [Display(Name = "Suspended to")]
        public DateTime? SuspendedToDate { get; set; }

        [Display(Name = "Closed date")]
        public DateTime? ClosedDate { get; set; }

        [Display(Name = "Resumed date")]
        public DateTime? ResumedDate { get; set; }

        [Display(Name = "Confirmation date")]
        public DateTime? ConfirmationDate { get; set; }

        /// <summary>
        /// Holds the channel's name, assigned from dto.CommunicationChannelName.
        /// </summary>
        [Display(Name = "Communication channel")]
        public string CommunicationChannelId { get; set; }

        /// <summary>
        /// Shares its caption with the string property above; this one holds the channel's Guid.
        /// </summary>
        [Display(Name = "Communication channel")]
        public Guid? CommunicationChannelNumericId { get; set; }

        /// <summary>
        /// Copied from the DTO and has no Display caption.
        /// </summary>
        public Guid? CommunicationChannelSystemCode { get; set; }

        /// <summary>
        /// Holds the category name, while IssueCategoryNumericId holds its Guid.
        /// </summary>
        [Display(Name = "Category")]
        public string IssueCategoryId { get; set; }

        /// <summary>
        /// Not present on the DTO; the constructor computes it from CategoryFullPathName.
        /// </summary>
        [Display(Name = "Root category")]
        public string IssueRootCategoryName { get; set; }

        [Display(Name = "Category")]
        public Guid? IssueCategoryNumericId { get; set; }

        [Display(Name = "Category - full path")]
        public string CategoryFullPathName { get; set; }

        /// <summary>
        /// Like the other "Id" strings here, this holds a name; the matching Color and NumericId
        /// properties are set from the same DTO group.
        /// </summary>
        [Display(Name = "Impact")]
        public string IssueImpactId { get; set; }

        public string IssueImpactColor { get; set; }

        [Display(Name = "Impact")]
        public Guid? IssueImpactNumericId { get; set; }

        [Display(Name = "Urgency")]
        public string IssueUrgencyId { get; set; }

        public string IssueUrgencyColor { get; set; }

        [Display(Name = "Urgency")]
        public Guid? IssueUrgencyNumericId { get; set; }

        /// <summary>
        /// Holds the status name, from dto.IssueStatusName.
        /// </summary>
        [Display(Name = "Status")]
        public string IssueStatusId { get; set; }

        /// <summary>
        /// Copied from the DTO without the time conversion applied to UpdatedDate.
        /// </summary>
        [Display(Name = "Last status change date")]
        public DateTime? LastStatusChangeDate { get; set; }

        public string IssueStatusColor { get; set; }

        [Display(Name = "Status")]
        public Guid? IssueStatusNumericId { get; set; }

        [Display(Name = "Priority")]
        public string IssuePriorityId { get; set; }

        public string IssuePriorityColor { get; set; }

        [Display(Name = "Priority")]
        public Guid? IssuePriorityNumericId { get; set; }

        [Display(Name = "Reporter")]
        public string ReporterName { get; set; }

        [Display(Name = "Reporter e-mail")]
        public string ReporterEmail { get; set; }

        [Display(Name = "Reporter phone number")]
        public string ReporterPhoneNumber { get; set; }

        [Display(Name = "Reservation to")]
        public DateTime? IssueReservationTo { get; set; }

        [Display(Name = "Reservation from")]
        public DateTime? IssueReservationFrom { get; set; }

        [Display(Name = "Date of reservation")]
        public DateTime? IssueReservationDate { get; set; }

        [Display(Name = "All day")]
        public bool IssueAllDayReservation { get; set; }

        [Display(Name = "Planned change date")]
        public DateTime? PlannedChangeDate { get; set; }

        [Display(Name = "Archived date")]
        public DateTime? ArchivedDate { get; set; }

        /// <summary>
        /// The reporter's Guid and photo id have no captions and are copied straight from the DTO.
        /// </summary>
        public Guid? ReporterId { get; set; }

        public Guid? ReporterPhotoId { get; set; }

        [Display(Name = "Author")]
        public string AuthorName { get; set; }

        public Guid? AuthorId { get; set; }

        public Guid? AuthorPhotoId { get; set; }

        public Guid? ResumingId { get; set; }

        [Display(Name = "Resuming")]
        public string ResumingName { get; set; }

        [Display(Name = "Reporter organization")]
        public string ReporterOrganizationName { get; set; }

        [Display(Name = "Author organization")]
        public string AuthorOrganizationName { get; set; }

        [Display(Name = "Assignee Group")]
        public string AssigneeGroupName { get; set; }

        [Display(Name = "Persons")]
        public string AssigneePersonsFormatted { get; set; }

        /// <summary>
        /// Holds a single Guid, while AssigneePersonsFormatted holds the text for all assignees.
        /// </summary>
        [Display(Name = "Assignee")]
        public Guid? AssigneePersonFirstId { get; set; }

        [Display(Name = "Assignee department")]
        public string AssigneePersonsDepartmentsFormatted { get; set; }

        [Display(Name = "Observers")]
        public string ObserversFormatted { get; set; }

        /// <summary>
        /// DocumentsFormattedIds and DocumentsFormattedKinds are copied from the DTO in the same
        /// way, without captions.
        /// </summary>
        [Display(Name = "Documents")]
        public string DocumentsFormatted { get; set; }

        public string DocumentsFormattedIds { get; set; }

        public string DocumentsFormattedKinds { get; set; }

        /// <summary>
        /// The three document date properties are strings, not DateTime, so they are shown exactly
        /// as the DTO formatted them.
        /// </summary>
        [Display(Name = "Documents date")]
        public string DocumentsDate { get; set; }

        [Display(Name = "Documents received date")]
        public string DocumentsReceivedDate { get; set; }

        [Display(Name = "Documents posted date")]
        public string DocumentsPostedDate { get; set; }

        [Display(Name = "CostCenters")]
        public string CostCentersFormatted { get; set; }

        /// <summary>
        /// The issue, child and parent lists each come as a text column plus an uncaptioned Ids
        /// string, all copied as they are.
        /// </summary>
        [Display(Name = "Issues")]
        public string IssuesFormatted { get; set; }

        public string IssuesFormattedIds { get; set; }

        [Display(Name = "Child issues")]
        public string ChildIssuesFormatted { get; set; }

        public string ChildIssuesFormattedIds { get; set; }

        [Display(Name = "Parent issues")]
        public string ParentIssuesFormatted { get; set; }

        public string ParentIssuesFormattedIds { get; set; }

        [Display(Name = "Organizations")]
        public string OrganizationsFormatted { get; set; }

        [Display(Name = "Service companies")]
        public string ServiceCompaniesFormatted { get; set; }

        [Display(Name = "Assets")]
        public string AssetsFormatted { get; set; }

        [Display(Name = "Products")]
        public string ProductsFormatted { get; set; }

        [Display(Name = "Projects")]
        public string ProjectsFormatted { get; set; }

        /// <summary>
        /// Null when the DTO has no response SLA, in which case every response-derived property is
        /// null too.
        /// </summary>
        [Display(Name = "ResponseTime")]
        public IssueSLAInlineVM ResponseSLA { get; set; }

        /// <summary>
        /// Null when the DTO has no resolution SLA, in which case every resolution-derived property
        /// is null too.
        /// </summary>
        [Display(Name = "ResolutionTime")]
        public IssueSLAInlineVM ResolutionSLA { get; set; }

        [Display(Name = "Expired in resolution")]
        public bool? ExpiredInResolution { get; set; }

        [Display(Name = "Expired in response")]
        public bool? ExpiredInResponse { get; set; }

        /// <summary>
        /// Three-state value: true, false, or null when the outcome cannot be decided from the
        /// available SLAs.
        /// </summary>
        [Display(Name = "Expired in SLA")]
        public bool? ExpiredInSLA { get; set; }

        /// <summary>
        /// Whole minutes, truncated from the SLA's elapsed seconds.
        /// </summary>
        [Display(Name = "Response elapsed time")]
        public int? ResponseElapsedTime { get; set; }

        [Display(Name = "Resolution elapsed time")]
        public int? ResolutionElapsedTime { get; set; }

        /// <summary>
        /// A percentage, where 100 means the elapsed time equals the SLA duration. Values above 100
        /// are kept.
        /// </summary>
        [Display(Name = "Response elapsed time percentage")]
        public double? ResponseElapsedTimePercentage { get; set; }

        [Display(Name = "Resolution elapsed time percentage")]
        public double? ResolutionElapsedTimePercentage { get; set; }
        
        /// <summary>
        /// Whole minutes, truncated from the response SLA's duration in seconds.
        /// </summary>
        [Display(Name = "ResponseTime [min]")]
        public int? ResponseTimeMinutes { get; set; }

        [Display(Name = "ResolutionTime [min]")]
        public int? ResolutionTimeMinutes { get; set; }

        [Display(Name = "Configuration items")]
        public string ConfigurationItemsFormatted { get; set; }

        public string ConfigurationItemsIcons { get; set; }

        /// <summary>
        /// Starts as the DTO's content and is replaced with plain text by TryFormatForExcel.
        /// </summary>
        [Display(Name = "Last comment")]
        public string? LastCommentContent { get; set; }

        [Display(Name = "Author of last comment")]
        public string? LastCommentAuthorFullName { get; set; }

        [Display(Name = "Last comment date")]
        public DateTime? LastCommentDate { get; set; }

        /// <summary>
        /// The resolve and close description contents and dates are copied unchanged from the DTO.
        /// </summary>
        [Display(Name = "Resolve description")]
        public string LastCommentResolveDescriptionContent { get; set; }

        [Display(Name = "Resolve description date")]
        public DateTime? LastCommentResolveDescriptionDate { get; set; }

        [Display(Name = "Close description")]
        public string LastCommentCloseDescriptionContent { get; set; }

        [Display(Name = "Close description date")]
        public DateTime? LastCommentCloseDescriptionDate { get; set; }

        public bool HasNewComment { get; set; }

        /// <summary>
        /// Nullable, unlike HasNewComment, so it can be null when the DTO does not set it.
        /// </summary>
        public bool? NewCommentAuthorIsAgent { get; set; }

        [Display(Name = "Reporter Department")]
        public string? ReporterDepartment { get; set; }

        [Display(Name = "Reporter Location")]
        public string? ReporterLocation { get; set; }

        [Display(Name = "Reporter Company")]
        public string? ReporterCompany { get; set; }

        [Display(Name = "Reporter cost center")]
        public string? ReporterCostCenter { get; set; }

        [Display(Name = "Reporter organizational structure")]
        public string? ReporterOrganizationalStructureName { get; set; }

        [Display(Name = "Reporter organizational structure - path")]
        public string? ReporterOrganizationalStructureFullName { get; set; }

        [Display(Name = "Reporter location structure")]
        public string? ReporterLocationStructureName { get; set; }

        [Display(Name = "Reporter location structure - path")]
        public string? ReporterLocationStructureFullName { get; set; }

        [Display(Name = "Reporter location structure - territorial code")]
        public string? ReporterLocationStructureTerritorialCode { get; set; }

        [Display(Name = "Reporter organization contacts")]
        public string? ReporterOrganizationContactsFormatted { get; set; }

        public string? ReporterOrganizationContactsEmailFormatted { get; set; }

        public string PersonsFormatted { get; set; }

        [Display(Name = "Author email")]
        public string? AuthorEmail { get; set; }

        [Display(Name = "Type")]
        public string? IssueTypeName { get; set; }

        [Display(Name = "WorkLog time")]
        public int? WorkLogTime { get; set; }

        [Display(Name = "Mailbox configuration - incoming mail server")]
        public string? MailBoxConfigurationIncomingMailServer { get; set; }

        [Display(Name = "Mailbox configuration - name")]
        public string? MailBoxConfigurationName { get; set; }

        [Display(Name = "Workflow")]
        public string? WorkflowName { get; set; }

        [Display(Name = "Workflow stage")]
        public string? WorkflowStageName { get; set; }

        /// <summary>
        /// Null when the DTO has no tag list.
        /// </summary>
        [Display(Name = "Tags")]
        public List<TagInlineVM>? Tags { get; set; }

        [Display(Name = "Service recipient")]
        public string? ServiceRecipientName { get; set; }

        public Guid? ServiceRecipientId { get; set; }

        [Display(Name = "Reporter user group")]
        public string? ReporterUserGroupName { get; set; }

        public Guid? ReporterUserGroupId { get; set; }

        [Display(Name = "External key")]
        public string? ExternalKey { get; set; }

        [Display(Name = "Jira issue")]
        public string? JiraIssueLink { get; set; }

        [Display(Name = "Jira transferred by")]
        public string? JiraTransferredBy { get; set; }

        /// <summary>
        /// The Jira status and priority each come as a captioned Guid plus an uncaptioned name.
        /// </summary>
        [Display(Name = "Jira status")]
        public Guid? JiraIssueStatusId { get; set; }

        public string? JiraIssueStatusName { get; set; }

        [Display(Name = "Jira priority")]
        public Guid? JiraIssuePriorityId { get; set; }

        public string? JiraIssuePriorityName { get; set; }

        [Display(Name = "RecipientMails")]
        public string? RecipientMails { get; set; }

        [Display(Name = "RecipientMailsBcc")]
        public string? RecipientMailsBcc { get; set; }

        [Display(Name = "RecipientMailsCc")]
        public string? RecipientMailsCc { get; set; }

        [Display(Name = "Service recipient location structure name")]
        public string? ServiceRecipientLocationStructureName { get; set; }


        [Display(Name = "Service recipient location structure fullname")]
        public string? ServiceRecipientLocationStructureFullName { get; set; }


        [Display(Name = "Service recipient organizational structure name")]
        public string? ServiceRecipientOrganizationalStructureName { get; set; }

        [Display(Name = "Service recipient organizational structure fullname")]
        public string? ServiceRecipientOrganizationalStructureFullName { get; set; }

        [Display(Name = "ReporterMangerName")]
        public string? ReporterMangerName { get; set; }

        /// <summary>
        /// CanceledDate and CanceledByName have no captions.
        /// </summary>
        public DateTime? CanceledDate { get; set; }

        public string? CanceledByName { get; set; }

        /// <summary>
        /// Replaced entry by entry with translated values by Translate; keys are never changed.
        /// </summary>
        public Dictionary<string, string> Values { get; set; }

        public Dictionary<string, string> AssetsValues { get; set; }

        /// <summary>
        /// The two aggregation maps are copied as they are and are not translated.
        /// </summary>
        public Dictionary<string, string> StatusAggregation { get; set; }

        public Dictionary<string, string> AssigneeGroupAggregation { get; set; }

        /// <summary>
        /// Evaluated on each read, so it follows later changes to either name. It falls back to
        /// AuthorName when ReporterName is null or empty, and it may still be null when both names
        /// are missing.
        /// </summary>
        public string ReporterOrAuthorName => !string.IsNullOrEmpty(ReporterName) ? ReporterName : AuthorName;

        /// <summary>
        /// Neither constructor sets this, so it stays null until a caller assigns it.
        /// </summary>
        public List<string> Styles { get; set; }

        /// <summary>
        /// Number is translated first, then each entry of Values is replaced with its translation,
        /// one awaited call at a time. When Values is null, the method returns right after
        /// translating Number.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            Number = await translationService.Translate(Number);

            // Needed for rows built with the parameterless constructor, where Values is never
            // initialised.
            if (Values == null) return;
            foreach (var pair in Values)
            {
                Values[pair.Key] = await translationService.Translate(pair.Value);
            }
        }
        /// <summary>
        /// Converts the fields in place, so a row used afterwards for HTML display shows the plain
        /// text instead. The empty catch swallows any exception.
        /// </summary>
        public void TryFormatForExcel()
        {
            try
            {
                // Order matters when a conversion throws. If this first call fails, Description is
                // left as HTML. If the next call fails, LastCommentContent has already been
                // converted.
                LastCommentContent = Pelbefen.Utilities.Others.HtmlHelper.ConvertToPlainText(LastCommentContent);
                Description = Pelbefen.Utilities.Others.HtmlHelper.ConvertToPlainText(Description);
            }
            catch
            { }
        }
    }
}
