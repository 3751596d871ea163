/*
 * Flattens an issue into one row of scalar fields. Related records are reduced to name, color and
 * key groups, and collections are pre-rendered into strings with a Formatted suffix instead of
 * nested lists. The only nested objects left are the two SLA entries, the tag list and several
 * string dictionaries. Nothing in the class builds these strings or keeps names in step with keys.
 * A query or mapper fills all of them, and any field it skips stays null, zero or false.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Tags;
using Pelbefen.Web.DTO.HelpDesk.IssueSLA;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueGridInlineDto : BaseDto
    {
        public Guid Id { get; set; }
        public String Number { get; set; }
        /// <summary>
        /// ChangeNumber is a second text number next to Number and the integer AutoNumber; the
        /// class does not relate the three.
        /// </summary>
        public String ChangeNumber { get; set; }
        public int AutoNumber { get; set; }
        public String Subject { get; set; }
        public String Description { get; set; }
        /// <summary>
        /// Description and DescriptionPlainText are both stored; the plain text is not computed
        /// from the description here.
        /// </summary>
        public String DescriptionPlainText { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? DueDateSLA { get; set; }
        public DateTime? SuspendedToDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        /// <summary>
        /// ResumedDate exists in this row shape but IssueDto has no field of that name, so it
        /// cannot be copied across from there.
        /// </summary>
        public DateTime? ResumedDate { get; set; }
        public DateTime? ConfirmationDate { get; set; }

        public String CommunicationChannelName { get; set; }
        /// <summary>
        /// CommunicationChannelSystemCode is typed as a Guid, not as a text code.
        /// </summary>
        public Guid? CommunicationChannelSystemCode { get; set; }
        public Guid? CommunicationChannelId { get; set; }

        public String IssueCategoryName { get; set; }
        public Guid? IssueCategoryId { get; set; }
        /// <summary>
        /// CategoryFullPathName is stored alongside IssueCategoryName, and neither is derived from
        /// the other here.
        /// </summary>
        public String CategoryFullPathName { get; set; }

        public String IssueImpactName { get; set; }
        /// <summary>
        /// Colors for impact, urgency, status and priority are plain strings whose format is not
        /// checked.
        /// </summary>
        public String IssueImpactColor { get; set; }
        public Guid? IssueImpactId { get; set; }

        public String IssueUrgencyName { get; set; }
        public String IssueUrgencyColor { get; set; }
        public Guid? IssueUrgencyId { get; set; }

        public String IssueStatusName { get; set; }
        public String IssueStatusColor { get; set; }
        public Guid? IssueStatusId { get; set; }

        public DateTime? LastStatusChangeDate { get; set; }

        public String IssuePriorityName { get; set; }
        public String IssuePriorityColor { get; set; }
        public Guid? IssuePriorityId { get; set; }

        public String ReporterName { get; set; }
        public string ReporterEmail { get; set; }
        public string ReporterPhoneNumber { get; set; }
        public DateTime? IssueReservationTo { get; set; }
        public DateTime? IssueReservationFrom { get; set; }
        public DateTime? IssueReservationDate { get; set; }
        public bool IssueAllDayReservation { get; set; }
        public String AuthorName { get; set; }
        public Guid? ReporterId { get; set; }
        public Guid? AuthorId { get; set; }
        public Guid? ReporterPhotoId { get; set; }
        public Guid? AuthorPhotoId { get; set; }
        public string AuthorEmail { get; set; }


        public Guid? ResumingId { get; set; }
        public String ResumingName { get; set; }

        public Guid? ReporterOrganizationId { get; set; }
        public String ReporterOrganizationName { get; set; }
        public String AuthorOrganizationName { get; set; }

        public Guid? AssigneeGroupId { get; set; }
        public String AssigneeGroupName { get; set; }

        /// <summary>
        /// Assignees are collapsed into one string, with AssigneePersonFirstId keeping a single
        /// person's key, so the row cannot list every assignee key.
        /// </summary>
        public String AssigneePersonsFormatted { get; set; }
        public Guid? AssigneePersonFirstId { get; set; }
        public String AssigneePersonsDepartmentsFormatted { get; set; }

        public String ObserversFormatted { get; set; }

        public String DocumentsFormatted { get; set; }
        /// <summary>
        /// Related documents arrive as parallel strings for names, keys, kinds and three date
        /// columns; a consumer splitting them relies on the filler using the same order and
        /// separator in each.
        /// </summary>
        public String DocumentsFormattedIds { get; set; }
        public String DocumentsFormattedKinds { get; set; }
        public String DocumentsDate { get; set; }
        public String DocumentsReceivedDate { get; set; }
        public String DocumentsPostedDate { get; set; }

        public String CostCentersFormatted { get; set; }

        public String IssuesFormatted { get; set; }
        /// <summary>
        /// Linked, child and parent issues each have a display string and a separate string of
        /// keys, rather than lists of Guid.
        /// </summary>
        public String IssuesFormattedIds { get; set; }
        public String ChildIssuesFormatted { get; set; }
        public String ChildIssuesFormattedIds { get; set; }
        public String ParentIssuesFormatted { get; set; }
        public String ParentIssuesFormattedIds { get; set; }

        public String OrganizationsFormatted { get; set; }

        public String ServiceCompaniesFormatted { get; set; }

        public String AssetsFormatted { get; set; }

        public String ConfigurationItemsFormatted { get; set; }
        public String ConfigurationItemsIcons { get; set; }
        public String ProductsFormatted { get; set; }
        public String ProjectsFormatted { get; set; }
        public String PersonsFormatted { get; set; }
        public string ReporterOrganizationContactsFormatted { get; set; }
        public string ReporterOrganizationContactsEmailFormatted { get; set; }
        /// <summary>
        /// AssetsValues is the only dictionary created empty; StatusAggregation,
        /// AssigneeGroupAggregation and Values stay null until assigned, so readers must null-check
        /// those but not this one.
        /// </summary>
        public Dictionary<string, string> AssetsValues { get; set; } = new();

        public String IssueTypeName { get; set; }

        public Guid? IssueTypeId { get; set; }

        /// <summary>
        /// Response and resolution SLA are two named single entries, instead of the SLA list used
        /// on IssueDto.
        /// </summary>
        public IssueSLAInlineDto ResponseSLA { get; set; }
        public IssueSLAInlineDto ResolutionSLA { get; set; }

        public string LastCommentContent { get; set; }
        public string LastCommentAuthorFullName { get; set; }
        public DateTime? LastCommentDate { get; set; }
        public Guid? LastCommentUserIdentityId { get; set; }
        /// <summary>
        /// Besides the latest comment, the row keeps the latest resolve and close descriptions as
        /// separate content and date pairs.
        /// </summary>
        public string LastCommentResolveDescriptionContent { get; set; }
        public DateTime? LastCommentResolveDescriptionDate { get; set; }

        public string LastCommentCloseDescriptionContent { get; set; }
        public DateTime? LastCommentCloseDescriptionDate { get; set; }
        public bool HasNewComment { get; set; }
        /// <summary>
        /// NewCommentAuthorIsAgent is a nullable bool, so unlike HasNewComment it has a third,
        /// unset state beside true and false.
        /// </summary>
        public bool? NewCommentAuthorIsAgent { get; set; }

        public string ReporterDepartment { get; set; }
        public string ReporterLocation { get; set; }
        public string ReporterCompany { get; set; }
        public string ReporterCostCenter { get; set; }
        public string ReporterMangerName { get; set; }
        public Guid? ReporterOrganizationalStructureId { get; set; }
        public string ReporterOrganizationalStructureName { get; set; }
        public string ReporterOrganizationalStructureFullName { get; set; }

        public Guid? ReporterLocationStructureId { get; set; }
        public string ReporterLocationStructureName { get; set; }
        public string ReporterLocationStructureFullName { get; set; }
        public string ReporterLocationStructureTerritorialCode { get; set; }


        public int? WorkLogTime { get; set; }


        public Dictionary<string, string> StatusAggregation { get; set; }
        public Dictionary<string ,string> AssigneeGroupAggregation { get; set; }

        public Guid? MailBoxConfigurationId { get; set; }
        /// <summary>
        /// Mailbox details appear as a key plus two text fields, not as a nested configuration
        /// object.
        /// </summary>
        public string MailBoxConfigurationIncomingMailServer  { get; set; }

        public string MailBoxConfigurationName { get; set; }

        ///<summary>
        ///Business process id
        ///</summary>
        public Guid? WorkflowId { get; set; }
        ///<summary>
        ///Business process name
        ///</summary>
        public string WorkflowName { get; set; }
        ///<summary>
        ///Business process stage id
        ///</summary>
        public Guid? WorkflowStageId { get; set; }
        ///<summary>
        /// Business process stage name
        ///</summary>
        public string WorkflowStageName { get; set; }
        public Guid? ServiceRecipientId { get; set; }
        public string ServiceRecipientName { get; set; }
        /// <summary>
        /// Tags carries a nullable annotation, so a null list is an expected value here.
        /// </summary>
        public List<TagInlineDto>? Tags { get; set; }
        public string JiraIssueId { get; set; }
        /// <summary>
        /// Jira data is held as text for the issue id and link, and as key and name pairs for the
        /// transferring user, status and priority.
        /// </summary>
        public string JiraIssueLink { get; set; }
        public Guid? JiraTransferredById { get; set; }
        public string JiraTransferredBy { get; set; }
        public Guid? JiraIssueStatusId { get; set; }
        public String JiraIssueStatusName { get; set; }
        public Guid? JiraIssuePriorityId { get; set; }
        public String JiraIssuePriorityName { get; set; }
        public Guid? ReporterUserGroupId { get; set; }
        public string ReporterUserGroupName { get; set; }
        public string ExternalKey { get; set; }
        public Dictionary<string, string> Values { get; set; }
        /// <summary>
        /// Recipient, Bcc and Cc addresses are each held as one string rather than a list.
        /// </summary>
        public string RecipientMails { get; set; }
        public string RecipientMailsBcc { get; set; }
        public string RecipientMailsCc { get; set; }

        /// <summary>
        /// Recipient Location Id /= Asset Location
        /// </summary>
        public Guid? ServiceRecipientLocationStructureId { get; set; }
        /// <summary>
        /// Service recipient location and organisational structure each have key, name and
        /// full-name fields, in the same shape as the reporter structure fields.
        /// </summary>
        public string ServiceRecipientLocationStructureName { get; set; }
        public string ServiceRecipientLocationStructureFullName { get; set; }
        /// <summary>
        /// Recipient Organizational Structure Id
        /// </summary>
        public Guid? ServiceRecipientOrganizationalStructureId { get; set; }
        public string ServiceRecipientOrganizationalStructureName { get; set; }
        public string ServiceRecipientOrganizationalStructureFullName { get; set; }
        public DateTime? PlannedChangeDate { get; set; }
        public DateTime? ArchivedDate { get; set; }
        /// <summary>
        /// Cancellation is recorded as a date plus the canceling user's key and name.
        /// </summary>
        public DateTime? CanceledDate { get; set; }
        public Guid? CanceledById { get; set; }
        public string CanceledByName{ get; set; }

    }
}
