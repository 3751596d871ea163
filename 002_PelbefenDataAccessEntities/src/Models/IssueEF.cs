/*
 * Maps an issue as an entity: its scalar ids, numbers and dates, reporter, author and service
 * recipient details, and navigations to lookups, workflow, Jira data and child collections. It
 * implements IIssueUpdatingComponent through GetIssueId, the same interface the relation, SLA and
 * solution rows implement, so code holding any of them can reach the owning issue the same way.
 * Its only logic is the IssueStatusId setter, which sets LastStatusChangeDate to local time when
 * the status changes. No collection property has an initializer, so each one stays null on a new
 * instance until it is assigned or loaded.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Utilities;
using Pelbefen.DataAccess.Entities.Models.Tags;

#nullable enable
namespace Pelbefen.DataAccess.Entities.Models
{
    public class IssueEF : HorizonEntityBase, IAttributeHolder<IssueEF>, IIssueUpdatingComponent
    {
        public bool IsTemplate { get; set; }
        public Guid? CommunicationChannelId { get; set; }
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueCategoryId { get; set; }
        public Guid? IssueImpactId { get; set; }
        public Guid? IssueUrgencyId { get; set; }
        public Guid? IssuePriorityId { get; set; }
        /// <summary>
        /// JiraIssuePriorityId and JiraIssueStatusId are keys separate from IssuePriorityId and
        /// IssueStatusId, each with its own Jira navigation. Setting one never changes the other,
        /// and only IssueStatusId has setter logic.
        /// </summary>
        public Guid? JiraIssuePriorityId { get; set; }

        /// <summary>
        /// Backing field for IssueStatusId, kept so the setter can compare the current value with
        /// the incoming one before overwriting it.
        /// </summary>
        private Guid? issueStatusId;
        public Guid? IssueStatusId
        {
            get
            {
                return issueStatusId;
            }
            set
            {
                // Guid? equality treats two nulls as equal and a null against a value as
                // different. So null to null, or A to A, leaves the date alone, while A to B, null
                // to A or A to null sets a new date.
                if (issueStatusId != value)
                {
                    this.issueStatusId = value;
                    // DateTime.Now is local time. Because this runs inside the setter, code that
                    // assigns LastStatusChangeDate itself must do it after changing IssueStatusId,
                    // or this line overwrites it.
                    this.LastStatusChangeDate = DateTime.Now;
                }
            }
        }
        public Guid? JiraIssueStatusId { get; set; }
        /// <summary>
        /// Number and ChangeNumber are free strings. The integer AutoNumber and AutoChangeNumber
        /// fields are kept separately and are 0 on a new instance until assigned.
        /// </summary>
        public string? Number { get; set; }
        public string? ChangeNumber { get; set; }
        public string? Subject { get; set; }
        public string? Description { get; set; }
        public string? DescriptionPlainText { get; set; }
        public DateTime? CreatedDate { get; set; }
        /// <summary>
        /// Unlike every other date on the issue, UpdatedDate is not nullable, so a new instance
        /// holds DateTime.MinValue until it is set.
        /// </summary>
        public DateTime UpdatedDate { get; set; }
        public DateTime? DueDateSLA { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? SuspendedToDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        public DateTime? ResumedDate { get; set; }
        public DateTime? CanceledDate { get; set; }
        public DateTime? LastStatusChangeDate { get; set; }
        public Guid? ReporterId { get; set; }
        public Guid? AuthorAgentId { get; set; }
        public Guid? AuthorId { get; set; }
        public Guid? ResumedById { get; set; }
        public Guid? CanceledById { get; set; }
        public Guid? ReporterOrganizationId { get; set; }
        public Guid? AuthorOrganizationId { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        /// <summary>
        /// The Obsolete attribute makes the compiler warn at each use of this id. The ObserverGroup
        /// navigation carries no such mark.
        /// </summary>
        [Obsolete] public Guid? ObserverGroupId { get; set; }
        public Guid? MailBoxConfigurationId { get; set; }
        public string? EmailId { get; set; }
        public string? EmailThreadId { get; set; }
        public Guid? RemovedById { get; set; }
        public DateTime? RemovedDate { get; set; }
        public Guid? CreatingRuleId { get; set; }
        public Guid? ConfirmedBy { get; set; }
        public DateTime? ConfirmationDate { get; set; }
        public int? ConfirmationType { get; set; }
        public Guid? ReporterOrganizationalStructureId { get; set; }
        public Guid? ReporterLocationStructureId { get; set; }

        /// <summary>
        /// Reporter details are held twice: as structure ids with navigations, and as these plain
        /// strings on the issue row. Nothing in this class keeps the two in step, and the Author
        /// fields below follow the same pattern.
        /// </summary>
        public string? ReporterDepartment { get; set; }
        public string? ReporterLocation { get; set; }
        public string? ReporterCompany { get; set; }
        public string? ReporterCostCenter { get; set; }
        public string? ReporterJobTitle { get; set; }

        public Guid? AuthorOrganizationalStructureId { get; set; }
        public Guid? AuthorLocationStructureId { get; set; }

        public string? AuthorDepartment { get; set; }
        public string? AuthorLocation { get; set; }
        public string? AuthorCompany { get; set; }
        public string? AuthorCostCenter { get; set; }
        public string? AuthorJobTitle { get; set; }

        public Guid? ServiceRecipientId { get; set; }
        public Guid? ServiceRecipientOrganizationalStructureId { get; set; }
        public Guid? ServiceRecipientLocationStructureId { get; set; }

        public UserIdentityEF RemovedBy { get; set; }
        public CommunicationChannelEF CommunicationChannel { get; set; }
        public IssueTypeEF IssueType { get; set; }
        public IssueCategoryEF IssueCategory { get; set; }
        public IssueImpactEF IssueImpact { get; set; }
        public IssueUrgencyEF IssueUrgency { get; set; }
        public IssuePriorityEF IssuePriority { get; set; }
        public IssueStatusEF IssueStatus { get; set; }
        public PersonEF Reporter { get; set; }
        public string? AuthorIPAddress { get; set; }
        public PersonEF Author { get; set; }
        public PersonEF ResumedBy { get; set; }
        public PersonEF CanceledBy { get; set; }

        public OrganizationEF ReporterOrganization { get; set; }
        public OrganizationEF AuthorOrganization { get; set; }
        public UserGroupEF AssigneeGroup { get; set; }
        public UserGroupEF ObserverGroup { get; set; }
        public int AutoNumber { get; set; }
        public int AutoChangeNumber { get; set; }
        public Guid? LastCommentUserIdentityId { get; set; }
        public UserIdentityEF LastCommentUserIdentity { get; set; }
        public DateTime? LastCommentDate { get; set; }
        public Guid? WorkflowId { get; set; }
        public Guid? WorkflowStageId { get; set; }
        public Guid? WorkflowFormId { get; set; }
        public bool IsQuestionnaireFill { get; set; }
        public string? AuthorEmail { get; set; }
        public string? ReporterEmail { get; set; }
        public string? ReporterPhoneNumber { get; set; }
        public DateTime? IssueReservationTo { get; set; }
        public DateTime? IssueReservationFrom { get; set; }
        public DateTime? IssueReservationDate { get; set; }
        public bool IssueAllDayReservation { get; set; }
        public string? RecipientEmail { get; set; }
        public string? RecipientMails { get; set; }
        public string? RecipientMailsCc { get; set; }
        public string? RecipientMailsBcc { get; set; }
        public string? ExternalKey { get; set; }
        public string? ExternalKeyTemporary { get; set; }
        public string? JiraIssueId { get; set; }

        public OrganizationalStructureEF ReporterOrganizationalStructure { get; set; }
        public LocationStructureEF ReporterLocationStructure { get; set; }
        public OrganizationalStructureEF ServiceRecipientOrganizationalStructure { get; set; }
        public LocationStructureEF ServiceRecipientLocationStructure { get; set; }

        public MailBoxConfigurationEF MailBoxConfiguration { get; set; }
        public JiraIssueStatusEF JiraIssueStatus { get; set; }
        public JiraIssuePriorityEF JiraIssuePriority { get; set; }
        /// <summary>
        /// IssueRelationEF has two IssueEF navigations, Issue and ParentIssue, so the pairing can't
        /// be inferred by convention. These attributes bind IssueRelationIssue to relations whose
        /// Issue is this issue, and IssueRelationParentIssue to relations whose ParentIssue is this
        /// issue.
        /// </summary>
        [InverseProperty(nameof(IssueRelationEF.Issue))]
        public ICollection<IssueRelationEF> IssueRelationIssue { get; set; }
        [InverseProperty(nameof(IssueRelationEF.ParentIssue))]
        public ICollection<IssueRelationEF> IssueRelationParentIssue { get; set; }
        public ICollection<IssueSLAEF> IssueSLA { get; set; }
        public ICollection<AttributeValueEF<IssueEF>> AttributeValues { get; set; }
        public ICollection<IssueSolutionEF> IssueSolution { get; set; }
        public ICollection<IssueWorkLogEF> WorkLog { get; set; }
        public ICollection<IssueHistoryEF> IssueHistory { get; set; }
        public ICollection<IssueHttpRequestHistoryEF> IssueHttpRequestHistory { get; set; }
        public ICollection<IssuePreviewEF> IssuePreview { get; set; }
        public ICollection<IssueApprovalEF> IssueApproval { get; set; }
        public ICollection<IssueTagEF> Tags { get; set; }
        public ICollection<IssueCommentEF> IssueComment { get; set; }

        public WorkflowEF? Workflow { get; set; }
        public WorkflowStageEF? WorkflowStage { get; set; }
        public ICollection<IssueWorkflowStageActionEF> IssueWorkflowStageAction { get; set; }
        public ICollection<IssueWorkflowFormEF> IssueWorkflowForms { get; set; }
        public WorkflowFormEF WorkflowForm { get; set; }

        public AgentEF? AuthorAgent { get; set; }

        public PersonEF? ServiceRecipient { get; set; }

        public Guid? ReporterUserGroupId { get; set; }
        public UserGroupEF? ReporterUserGroup { get; set; }

        public Guid? UnconfirmedById { get; set; }
        public PersonEF? UnconfirmedBy { get; set; }
        public DateTime? UnconfirmedDate { get; set; }
        public PersonEF? JiraTransferredBy { get; set; }
        public Guid? JiraTransferredById { get; set; }
        public JiraProjectEF? JiraProject { get; set; }
        public Guid? JiraProjectId { get; set; }
        public DateTime? PlannedChangeDate { get; set; }

        public ICollection<IssueStatusAggregationTimeEF> IssueStatusAggregationTime { get; set; }

        public DateTime? ArchivedDate { get; set; }

        public ICollection<IssueUserAccessEF> IssueUserAccess { get; set; }

        /// <summary>
        /// An issue counts as its own updating component, so this returns its own Id.
        /// </summary>
        /// <summary>
        /// Replaced with a new value whenever the issue or one of its parts changes, so readers can
        /// tell that what they hold is out of date.
        /// </summary>
        public Guid Stamp { get; set; }

        /// <summary>
        /// Returns the entity's own Id, while the relation, SLA and solution rows return their
        /// IssueId foreign key. Callers of IIssueUpdatingComponent therefore get an issue id from
        /// either kind of object.
        /// </summary>
        public Guid? GetIssueId() => this.Id;
    }
}
