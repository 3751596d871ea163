/*
 * Carries one help desk issue together with its related records. Most references appear twice,
 * once as a nullable Guid key and once as a nested DTO, and nothing in the class keeps the two in
 * step. Whoever fills it therefore decides which side is populated. Collection links are nested
 * lists that stay null until assigned. The class holds no logic of its own beyond whatever BaseDto
 * adds, and serves as a plain property bag for serializers and mappers.
 */
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.UserGroup;
using Pelbefen.Web.DTO.Core.UserIdentity;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact;
using Pelbefen.Web.DTO.HelpDesk.IssuePriority;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using Pelbefen.Web.DTO.HelpDesk.IssueSLA;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Project;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueDto : BaseDto
    {
        /// <summary>
        /// Unlike every other identifier in the class, Id is not nullable, so an absent key cannot
        /// be expressed as null.
        /// </summary>
        public Guid Id { get; set; }
        public string Number { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// CreatedDate is nullable while UpdatedDate is not, so an unset UpdatedDate holds
        /// DateTime's default value rather than null; a check for a missing update time has to
        /// compare against that default.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? DueDateSLA { get; set; }
        public DateTime? SuspendedToDate { get; set; }
        public DateTime? ClosedDate { get; set; }
        public DateTime? CanceledDate { get; set; }
        public Guid? CommunicationChannelId { get; set; }
        public Guid? IssueTypeId { get; set; }
        public Guid? IssueCategoryId { get; set; }
        /// <summary>
        /// Each nested object such as IssueCategory sits beside its key (IssueCategoryId); setting
        /// one neither fills nor checks the other, so a mapper must set both if readers use both.
        /// </summary>
        public IssueCategoryDto IssueCategory { get; set; }
        public IssueImpactDto IssueImpact { get; set; }
        public IssueUrgencyDto IssueUrgency { get; set; }
        public IssueStatusDto IssueStatus { get; set; }
        public DateTime? LastStatusChangeDate { get; set; }
        public IssuePriorityDto IssuePriority { get; set; }

        public PersonDto Reporter { get; set; }
        public PersonDto Author { get; set; }
        /// <summary>
        /// AuthorAgentId and AuthorAgent sit beside AuthorId and Author, so an issue can reference
        /// an author person, an author agent, or both.
        /// </summary>
        public Guid? AuthorAgentId { get; set; }
        public AgentDto AuthorAgent { get; set; }
        public string AuthorIPAddress { get; set; }
        public OrganizationDto ReporterOrganization { get; set; }
        public UserGroupDto AssigneeGroup { get; set; }
        
        public Guid? IssueUrgencyId { get; set; }
        public Guid? IssuePriorityId { get; set; }
        public Guid? IssueImpactId { get; set; }
        public Guid? IssueStatusId { get; set; }
        public Guid? ReporterId { get; set; }
        public Guid? AuthorId { get; set; }
        public Guid? ReporterOrganizationId { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        /// <summary>
        /// Marked Obsolete together with ObserverGroup, so any code that reads or writes them gets
        /// a compiler warning; the ObserverGroups list holds observer groups as a collection.
        /// </summary>
        [Obsolete]
        public Guid? ObserverGroupId { get; set; }

        [Obsolete]
        public UserGroupDto ObserverGroup { get; set; }
        public Guid? ServiceRecipientId { get; set; }
        public PersonDto ServiceRecipient { get; set; }
        public List<PersonDto> AssigneePersons { get; set; }
        public List<PersonDto> ObserverPersons { get; set; }
        public List<UserGroupDto> ObserverGroups { get; set; }
        public List<DocumentDto> Documents { get; set; }
        public List<CostCenterDto> CostCenters { get; set; }
        /// <summary>
        /// Issues, ChildIssues and ParentIssues hold IssueDto again, so the type nests into itself,
        /// and how deep a graph goes depends only on how far the filler populates these lists.
        /// </summary>
        public List<IssueDto> Issues { get; set; }
        public List<IssueDto> ChildIssues { get; set; }
        public List<IssueDto> ParentIssues { get; set; }
        public List<IssueSLADto> IssueSLA { get; set; }
        public List<OrganizationDto> Organizations { get; set; }
        public List<OrganizationDto> ServiceCompanies { get; set; }
        public List<AttributeValueDto> AttributeValues { get; set; }
        public List<FileResourceDto> FileAttachments { get; set; }
        public List<AssetDto> Assets { get; set; }
        public List<PersonDto> Persons { get; set; }
        public List<IssueTag.IssueTagDto> Tags { get; set; }
        public List<ProductDto> Products { get; set; }
        public List<ProjectDto> Projects { get; set; }
        public List<OrganizationalStructureDto> OrganizationalStructures { get; set; }
        public List<LocationStructureDto> LocationStructures { get; set; }
        public List<ConfigurationItemDto> ConfigurationItems { get; set; }
        public List<IssueRelationDto> IssueRelationIssue { get; set; }
        /// <summary>
        /// Only a single comment is held, not the comment list; HasNewComment is a separate flag
        /// that nothing here ties to LastComment.
        /// </summary>
        public IssueCommentDto LastComment { get; set; }
        public CommunicationChannelDto CommunicationChannel { get; set; }
        public bool HasNewComment { get; set; }
        public int AutoNumber { get; set; }
        /// <summary>
        /// RemovedById, RemovedBy and RemovedDate describe removal as data only, and nothing here
        /// prevents them from being set independently.
        /// </summary>
        public Guid? RemovedById { get; set; }
        public UserIdentityDto RemovedBy { get; set; }
        public DateTime? RemovedDate { get; set; }
        public DateTime? ConfirmationDate { get; set; }
        /// <summary>
        /// Reporter structure details appear three ways: as keys, as plain strings
        /// (ReporterDepartment, ReporterLocation, ReporterCostCenter) and as nested structures, and
        /// the class derives none of them from another.
        /// </summary>
        public Guid? ReporterOrganizationalStructureId { get; set; }
        public Guid? ReporterLocationStructureId { get; set; }
        public string ReporterDepartment { get; set; }
        public string ReporterLocation { get; set; }
        public string ReporterCostCenter { get; set; }
        public OrganizationalStructureDto ReporterOrganizationalStructure { get; set; }
        public LocationStructureDto ReporterLocationStructure { get; set; }
        /// <summary>
        /// ContactDto is named by its full namespace because Core.Contact is not among the imported
        /// namespaces.
        /// </summary>
        public List<Core.Contact.ContactDto> ReporterOrganizationContacts { get; set; }
        /// <summary>
        /// Work flow FK Id
        /// </summary>
        public Guid? WorkflowId { get; set; }
        /// <summary>
        /// Work flow stage FK Id
        /// </summary>
        public Guid? WorkflowStageId { get; set; }
        /// <summary>
        /// Work flow form guid
        /// </summary>
        public Guid? WorkflowFormId { get; set; }
        /// <summary>
        /// Whether the questionnaire is filled in
        /// </summary>
        public bool IsQuestionnaireFill { get; set; }
        public string AuthorEmail { get; set; }
        public string ReporterEmail { get; set; }
        public string ReporterPhoneNumber { get; set; }
        /// <summary>
        /// Reservation bounds, reservation date and the all-day flag are independent fields; the
        /// class does not relate To and From.
        /// </summary>
        public DateTime? IssueReservationTo { get; set; }
        public DateTime? IssueReservationFrom { get; set; }
        public DateTime? IssueReservationDate { get; set; }
        public bool IssueAllDayReservation { get; set; }
        public Guid? ReporterUserGroupId { get; set; }
        public UserGroupDto ReporterUserGroup { get; set; }
         public List<Guid> KnowledgeBasePostIds { get; set; }
        /// <summary>
        /// JiraIssueId and ExternalKey are free text rather than Guid keys, so their format is set
        /// by whatever fills them.
        /// </summary>
        public string JiraIssueId { get; set; }
        public string ExternalKey { get; set; }
        public Guid? ServiceRecipientOrganizationalStructureId { get; set; }
        public Guid? ServiceRecipientLocationStructureId { get; set; }
        public DateTime? PlannedChangeDate { get; set; }
        public DateTime? ArchivedDate { get; set; }
    }
}
