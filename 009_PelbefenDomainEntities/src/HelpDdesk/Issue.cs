/*
 * Models a help-desk issue whose tracked properties log each real value change into one list of
 * AttributeChange records. The issue also maps incoming attribute values onto those properties or
 * onto generic attribute-value rows. Tracked setters, the updaters and UpdateAttributeValue all go
 * through UpdateAttribute, AddAttribute or RemoveAttribute, which call ChangeAttribute.
 * ChangeAttribute appends to the private changes list exposed by Changes only when the old and new
 * values differ. UpdateAttributeValue dispatches on one definition's system attribute code per
 * call. MapDictionaryAttribute regroups loaded select-control rows, and Clone and DeepCopy produce
 * shallow and partly deep copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.Domain.Entities.HelpDdesk
{
    public partial class Issue : BaseModel, ICloneable
    {
        /// <summary>
        /// Backing fields for the tracked properties below. Their setters pass them by ref to
        /// UpdateAttribute, which writes the new value only after logging a change, so assigning
        /// one of these fields directly bypasses the change log.
        /// </summary>
        private string subject;
        private string description;
        private DateTime? dueDate;
        private DateTime? dueDateSLA;
        private DateTime? suspendedToDate;
        private Guid? issueCategoryId;
        private Guid? issueImpactId;
        private Guid? issueUrgencyId;
        private Guid? issuePriorityId;
        private Guid? issueStatusId;
        private Guid? reporterId;
        private Guid? reporterOrganizationId;
        private Guid? authorOrganizationId;
        private Guid? assigneeGroupId;
        private Guid? communicationChannelId;
        private DateTime? issueReservationTo;
        private DateTime? issueReservationFrom;
        private DateTime? issueReservationDate;
        private DateTime? plannedChangeDate;
        private DateTime? archivedDate;
        private bool issueAllDayReservation;
        private Guid? serviceRecipientId;
        private Guid? reporterUserGroupId;
        private string? reporterEmail;
        private Guid? authorAgentId;

        /// <summary>Issue number</summary>
        public string Number { get; set; }
        /// <summary>Change number</summary>
        public string ChangeNumber { get; set; }
        /// <summary>Issue number without Prefix - Auto incrementet</summary>
        public int AutoNumber { get; set; }

        /// <summary>Issue Template</summary>
        public bool IsTemplate { get; set; }
        /// <summary>Is Questionnaire Fill</summary>
        public bool IsQuestionnaireFill { get; set; }

        /// <summary>
        /// Plain auto-properties like this one are stored without going through UpdateAttribute, so
        /// setting them adds nothing to Changes.
        /// </summary>
        public string AuthorEmail { get; set; }
        /// <summary>Reporter phone number</summary>
        public string ReporterPhoneNumber { get; set; }
        /// <summary>Recipient email</summary>
        public string RecipientEmail { get; set; }
        /// <summary>Recipient emails</summary>
        public string? RecipientMails { get; set; }
        /// <summary>Recipient emails for BCC</summary>
        public string? RecipientMailsBcc { get; set; }
        /// <summary>Recipient emails for CC</summary>
        public string? RecipientMailsCc { get; set; }

        /// <summary>Subject ranked string type system attribute</summary>
        public string Subject
        {
            get { return subject; }
            // Records an Update entry tagged IssueSubject only when the text differs. Example:
            // setting Subject to "A" and then to "B" adds one entry with PreviousValueText "A" and
            // ValueText "B". Assigning "B" a second time adds nothing.
            set { UpdateAttribute<string>(ref subject, value, SystemAttributeCode.IssueSubject); }
        }

        /// <summary>Description plain text type system attribute</summary>
        public string? DescriptionPlainText { get; set; }

        /// <summary>Description ranked string type system attribute</summary>
        public string? Description
        {
            get { return description; }
            set 
            {
                // UpdateAttribute returns true only when it recorded a change and stored the
                // value. The plain-text copy is therefore rebuilt only for real, non-null changes,
                // and setting Description to null leaves DescriptionPlainText as it was.
                if (UpdateAttribute<string?>(ref description, value, SystemAttributeCode.IssueDescription) && description != null)
                {
                    // If the conversion throws, the exception is swallowed. DescriptionPlainText
                    // then keeps its previous text, while Description already holds the new HTML.
                    try
                    {
                        this.DescriptionPlainText = HtmlHelper.ConvertToPlainText(description);
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>Issue reservation to system attribute</summary>
        public DateTime? IssueReservationTo
        {
            get { return issueReservationTo; }
            // Like every tracked date here, the value is compared through ChangeAttribute. Going
            // from null to a date, or from a date to null, counts as a change, while two equal
            // DateTime values do not.
            set { UpdateAttribute<DateTime?>(ref issueReservationTo, value, SystemAttributeCode.IssueReservationTo); }
        }

        /// <summary>Issue reservation from system attribute</summary>
        public DateTime? IssueReservationFrom
        {
            get { return issueReservationFrom; }
            set { UpdateAttribute<DateTime?>(ref issueReservationFrom, value, SystemAttributeCode.IssueReservationFrom); }
        }

        /// <summary>Issue reservation date system attribute</summary>
        public DateTime? IssueReservationDate
        {
            get { return issueReservationDate; }
            set { UpdateAttribute<DateTime?>(ref issueReservationDate, value, SystemAttributeCode.IssueReservationDate); }
        }

        /// <summary>Issue reservation all day system attribute</summary>
        public bool IssueAllDayReservation
        {
            get { return issueAllDayReservation; }
            // With T = bool, the null tests in ChangeAttribute never hold, so only a flip between
            // true and false is recorded.
            set { UpdateAttribute<bool>(ref issueAllDayReservation, value, SystemAttributeCode.IssueAllDayReservation); }
        }

        /// <summary>Planned change date</summary>
        public DateTime? PlannedChangeDate
        {
            get { return plannedChangeDate; }
            set { UpdateAttribute<DateTime?>(ref plannedChangeDate, value, SystemAttributeCode.IssuePlannedChangeDate); }
        }

        /// <summary>Archived date</summary>
        public DateTime? ArchivedDate
        {
            get { return archivedDate; }
            // Any non-null date set here also makes IsArchived return true, because that check
            // reads only this value.
            set { UpdateAttribute<DateTime?>(ref archivedDate, value, SystemAttributeCode.IssueArchivedDate); }
        }

        /// <summary>Issue created date</summary>
        public DateTime? CreatedDate { get; set; }

        /// <summary>Issue modified date</summary>
        public DateTime UpdatedDate { get; set; }

        /// <summary>Issue due date</summary>
        public DateTime? DueDate { 
            get { return dueDate; }
            set { UpdateAttribute<DateTime?>(ref dueDate, value, SystemAttributeCode.IssueDueDate); }
        }

        /// <summary>Issue SLA due time</summary>
        public DateTime? DueDateSLA
        {
            get { return dueDateSLA; }
            set { UpdateAttribute<DateTime?>(ref dueDateSLA, value, SystemAttributeCode.IssueDueDateSLA); }
        }

        /// <summary>Suspended to date</summary>
        public DateTime? SuspendedToDate
        {
            get { return suspendedToDate; }
            set { UpdateAttribute<DateTime?>(ref suspendedToDate, value, SystemAttributeCode.IssueSuspendedToDate); }
        }

        /// <summary>Communication Channel</summary>
        public Guid? CommunicationChannelId
        {
            get { return communicationChannelId; }
            // Only the Id is tracked. The CommunicationChannel navigation below is a plain field,
            // so changing it alone records nothing and does not update this Id.
            set { UpdateAttribute<Guid?>(ref communicationChannelId, value, SystemAttributeCode.IssueCommunicationChannel); }
        }

        private CommunicationChannel? communicationChannel;
        /// <summary>Communication Channel</summary>
        public CommunicationChannel? CommunicationChannel
        {
            get { return communicationChannel; }
            set { communicationChannel = value; }
        }

        /// <summary>Unique Identifier of the creating rule</summary>
        public Guid? CreatingRuleId { get; set; }
        
        /// <summary>Unique Identifier of the Issue Type</summary>
        public Guid? IssueTypeId { get; set; }

        //Navigation Objects
        public IssueType? IssueType { get; set; }

        /// <summary>Unique Identifier (Guid) for the email communication used by the Issue.</summary>
        public Guid? MailBoxConfigurationId { get; set; }
        public MailboxConfiguration? MailBoxConfiguration { get; set; }

        /// <summary>E-mail Id which is associated with it's original e-mail message</summary>
        public string EmailId { get; set; }

        /// <summary>EmailThreadId Email Thread Id to sync the Issue from Email server</summary>
        public string EmailThreadId { get; set; }

        /// <summary>Unique Identifier of the Issue Category</summary>
        public Guid? IssueCategoryId
        {
            get { return issueCategoryId; }
            // Assigning the category Id logs a change tagged IssueCategory. UpdateAttributeValue
            // routes the DTO's IdValue here for that code.
            set { UpdateAttribute<Guid?>(ref issueCategoryId, value, SystemAttributeCode.IssueCategory); }
        }

        private IssueCategory? issueCategory;
        public IssueCategory? IssueCategory
        {
            get { return issueCategory; }
            set { issueCategory = value; }
        }

        /// <summary>Unique Identifier of the Issue Impact</summary>
        public Guid? IssueImpactId
        {
            get { return issueImpactId; }
            set { UpdateAttribute<Guid?>(ref issueImpactId, value, SystemAttributeCode.IssueImpact); }
        }

        private IssueImpact? issueImpact;
        public IssueImpact? IssueImpact
        {
            get { return issueImpact; }
            set { issueImpact = value; }
        }

        /// <summary>Unique Identifier of the Issue Urgency</summary>
        public Guid? IssueUrgencyId
        {
            get { return issueUrgencyId; }
            set { UpdateAttribute<Guid?>(ref issueUrgencyId, value, SystemAttributeCode.IssueUrgency); }
        }

        private IssueUrgency? issueUrgency;
        public IssueUrgency? IssueUrgency
        {
            get { return issueUrgency; }
            set { issueUrgency = value; }
        }

        /// <summary>Unique Identifier of the Issue Priority</summary>
        public Guid? IssuePriorityId
        {
            get { return issuePriorityId; }
            set { UpdateAttribute<Guid?>(ref issuePriorityId, value, SystemAttributeCode.IssuePriority); }
        }

        private IssuePriority? issuePriority;
        public IssuePriority? IssuePriority
        {
            get { return issuePriority; }
            set { issuePriority = value; }
        }

        /// <summary>JIRA Issue Priority Identifier, needed for mapping JIRA to ONE</summary>
        public Guid? JiraIssuePriorityId { get; set; }

        /// <summary>Unique Identifier of the Issue Status</summary>
        public Guid? IssueStatusId
        {
            get { return issueStatusId; }
            // UpdateAttributeValue writes this property for two codes, IssueStatus and
            // IssueCloseStatus. Both are logged under IssueStatus, because the tag comes from this
            // setter and not from the caller.
            set { UpdateAttribute<Guid?>(ref issueStatusId, value, SystemAttributeCode.IssueStatus); }
        }

        private IssueStatus? issueStatus;
        public IssueStatus? IssueStatus
        {
            get { return issueStatus; }
            set { issueStatus = value; }
        }

        /// <summary>Last status change date - needed for SLA rules calculations expression object type</summary>
        public DateTime? LastStatusChangeDate { get; set; }

        /// <summary>JIRA Issue Status Identifier, needed for mapping JIRA to ONE</summary>
        public Guid? JiraIssueStatusId { get; set; }

        /// <summary>Unique Identifier (Guid) for the User Identity associated with the User that reported the Issue</summary>
        public Guid? ReporterId
        {
            get { return reporterId; }
            // UpdateAttributeValue fills this from IdValue or, failing that, from the first
            // element of IdValueList, so the change log sees a single Guid either way.
            set { UpdateAttribute<Guid?>(ref reporterId, value, SystemAttributeCode.IssueReporter); }
        }

        private Person? reporter;
        public Person? Reporter
        {
            get { return reporter; }
            set { reporter = value; }
        }

        /// <summary>Author Agent Identifier</summary>
        public Guid? AuthorAgentId
        {
            get { return authorAgentId; }
            set { UpdateAttribute<Guid?>(ref authorAgentId, value, SystemAttributeCode.IssueAuthorAgent); }
        }

        private Agent? authorAgent;
        public Agent? AuthorAgent
        {
            get { return authorAgent; }
            set { authorAgent = value; }
        }
        
        /// <summary>Unique Identifier (Guid) for the User Identity associated with the User that is the Issue owner</summary>
        public Guid? ServiceRecipientId
        {
            get { return serviceRecipientId; }
            set { UpdateAttribute<Guid?>(ref serviceRecipientId, value, SystemAttributeCode.IssueServiceRecipient); }
        }
        
        private Person? serviceRecipient;
        public Person? ServiceRecipient
        {
            get { return serviceRecipient; }
            set { serviceRecipient = value; }
        }

        /// <summary>Author IP Address</summary>
        public string? AuthorIPAddress { get; set; }

        /// <summary>Reporter organizational structure identifier</summary>
        public Guid? ReporterOrganizationalStructureId { get; set; }

        /// <summary>Reporter location structure identifier</summary>
        public Guid? ReporterLocationStructureId { get; set; }

        /// <summary>Reporter department</summary>
        public string? ReporterDepartment { get; set; }
        /// <summary>Reporter location</summary>
        public string? ReporterLocation { get; set; }
        /// <summary>Reporter company</summary>
        public string? ReporterCompany { get; set; }
        /// <summary>Reporter cost center</summary>
        public string? ReporterCostCenter { get; set; }
        /// <summary>Reporter job title</summary>
        public string? ReporterJobTitle { get; set; }

        // Navigations
        public OrganizationalStructure? ReporterOrganizationalStructure { get; set; }
        public LocationStructure? ReporterLocationStructure { get; set; }


        /// <summary>Author department</summary>
        public string? AuthorDepartment { get; set; }
        /// <summary>Author location</summary>
        public string? AuthorLocation { get; set; }
        /// <summary>Author company</summary>
        public string? AuthorCompany { get; set; }
        /// <summary>Author cost center</summary>
        public string? AuthorCostCenter { get; set; }
        /// <summary>Author job title</summary>
        public string? AuthorJobTitle { get; set; }
        /// <summary>Author organizational structure identifier</summary>
        public Guid? AuthorOrganizationalStructureId { get; set; }
        /// <summary>Author location structure identifier</summary>
        public Guid? AuthorLocationStructureId { get; set; }

        /// <summary>Recipient organizational structure identifier</summary>
        public Guid? ServiceRecipientOrganizationalStructureId { get; set; }
        /// <summary>Recipient location structure identifier</summary>
        public Guid? ServiceRecipientLocationStructureId { get; set; }

        /// <summary>Unique Identifier (Guid) for the Issue Creator</summary>
        public Guid? AuthorId { get; set; }
        /// <summary>
        /// AuthorId and Author are untracked, unlike ReporterId. DeepCopy also leaves the Author
        /// object shared with the original.
        /// </summary>
        public Person? Author { get; set; }

        /// <summary>Unique Identifier (Guid) for the Reporter organization identifier</summary>
        public Guid? ReporterOrganizationId
        {
            get { return reporterOrganizationId; }
            set { UpdateAttribute<Guid?>(ref reporterOrganizationId, value, SystemAttributeCode.IssueReporterOrganization); }
        }

        private Organization? reporterOrganization;
        public Organization? ReporterOrganization
        {
            get { return reporterOrganization; }
            set { reporterOrganization = value; }
        }

        /// <summary>Unique Identifier (Guid) for the Author organization identifier</summary>
        public Guid? AuthorOrganizationId
        {
            get { return authorOrganizationId; }
            set { UpdateAttribute<Guid?>(ref authorOrganizationId, value, SystemAttributeCode.IssueAuthorOrganization); }
        }

        private Organization? authorOrganization;
        public Organization? AuthorOrganization
        {
            get { return authorOrganization; }
            set { authorOrganization = value; }
        }

        /// <summary>Optional Unique Identifier (Guid) for the assignee group</summary>
        public Guid? AssigneeGroupId
        {
            get { return assigneeGroupId; }
            // Holds a single assignee group Id set from IdValue. Individual assignees live in
            // AssigneePersons, which is not change-tracked.
            set { UpdateAttribute<Guid?>(ref assigneeGroupId, value, SystemAttributeCode.IssueAssigneeGroup); }
        }

        private UserGroup? assigneeGroup;
        public UserGroup? AssigneeGroup
        {
            get { return assigneeGroup; }
            set { assigneeGroup = value; }
        }

        /// <summary>Unique Identifier (Guid) for the reporter user group</summary>
        public Guid? ReporterUserGroupId
        {
            get { return reporterUserGroupId; }
            set { UpdateAttribute<Guid?>(ref reporterUserGroupId, value, SystemAttributeCode.IssueReporterUserGroup); }
        }

        private UserGroup? reporterUserGroup;
        public UserGroup? ReporterUserGroup
        {
            get { return reporterUserGroup; }
            set { reporterUserGroup = value; }
        }

        /// <summary>Reporter email address string type system attribute</summary>
        public string? ReporterEmail
        {
            get { return reporterEmail; }
            // Both UpdateAttributeValue and GetSystemAttributeStringValue map the
            // IssueReporterEmail code to this property.
            set { UpdateAttribute<string?>(ref reporterEmail, value, SystemAttributeCode.IssueReporterEmail); }
        }

        /// <summary>List of assignee persons</summary>
        public List<Person>? AssigneePersons { get; set; }
        /// <summary>First assignee person Id</summary>
        public Guid? AssigneePersonsId
        {
            // Yields null for a null or empty list; otherwise it yields the Id of the first person
            // in list order. Example: [P1, P2] gives P1's Id.
            get 
            { 
                if(AssigneePersons == null || AssigneePersons.Count == 0)
                {
                    return null;
                }
                else
                {
                    return null == AssigneePersons ? null : AssigneePersons.Select(x=>x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>List of observer persons</summary>
        public List<Person>? ObserverPersons { get; set; }
        
        /// <summary>List of observer groups</summary>
        public List<UserGroup>? ObserverGroups { get; set; }
        
        /// <summary>List of reporter organization contacts</summary>
        public List<Contact>? ReporterOrganizationContacts { get; set; }
        
        /// <summary>List of organizations</summary>
        public List<Organization>? Organizations { get; set; }
        
        /// <summary>List of service companies</summary>
        public List<Organization>? ServiceCompanies { get; set; }
        
        /// <summary>List of documents</summary>
        public List<Document>? Documents { get; set; }
        
        /// <summary>List of cost centers</summary>
        public List<CostCenter>? CostCenters { get; set; }
        
        /// <summary>First CostCenter Id</summary>
        public Guid? CostCentersId
        {
            // Follows the same rule as AssigneePersonsId: null for a missing or empty list, else
            // the Id of the first cost center in list order.
            get
            {
                if (CostCenters == null || CostCenters.Count == 0)
                {
                    return null;
                }
                else
                {
                    return null == CostCenters.Count ? null : CostCenters.Select(x=>x.Id).FirstOrDefault();
                }
            }
        }
        
        /// <summary>List of products</summary>
        public List<Product>? Products { get; set; }
        
        /// <summary>List of projects</summary>
        public List<Project>? Projects { get; set; }
        
        /// <summary>List of issues</summary>
        public List<Issue>? Issues { get; set; }
        /// <summary>
        /// Filled only by UpdateChildIssues, which appends. DeepCopy does not reassign this list or
        /// ParentIssues, so a copy shares both with the original.
        /// </summary>
        public List<Issue>? ChildIssues { get; set; }
        public List<Issue>? ParentIssues { get; set; }

        /// <summary>Issue service level agreements</summary>
        public List<IssueSLA>? IssueSLA { get; set; }

        /// <summary>List of attachments</summary>
        public List<FileResource>? FileAttachments { get; set; }

        /// <summary>List of assets</summary>
        public List<Asset>? Assets { get; set; }
        
        /// <summary>First Asset Id</summary>
        public Guid? AssetsId
        {
            // Reads Assets, which UpdateAssets fills. UpdateAttributeValue sends the IssueAssets
            // code to UpdateAttributesAssets instead, so that route leaves this value unchanged.
            get
            {
                if (Assets == null || Assets.Count == 0)
                {
                    return null;
                }
                else
                {
                    return null == Assets.Count ? null : Assets.Select(x=>x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>List of configuration items</summary>
        public List<ConfigurationItem>? ConfigurationItems { get; set; }
        
        /// <summary>First Configuration Item</summary>
        public Guid? ConfigurationItemsId
        {
            // Reads ConfigurationItems, which UpdateConfigurationItems fills. The
            // IssueConfigurationItems code in UpdateAttributeValue writes to
            // AttributesConfigurationItems instead and does not affect this value.
            get
            {
                if (ConfigurationItems == null || ConfigurationItems.Count == 0)
                {
                    return null;
                }
                else
                {
                    return null == ConfigurationItems.Count ? null : ConfigurationItems.Select(x=>x.Id).FirstOrDefault();
                }
            }
        }

        /// <summary>Dictionary with system attributes changes</summary>
        public Dictionary<Guid, List<Guid>>? AttributesAssets { get; set; }
        /// <summary>Dictionary with system attributes changes</summary>
        public Dictionary<Guid, List<Guid>>? AttributesConfigurationItems { get; set; }
        /// <summary>List of persons</summary>
        public List<Person>? Persons { get; set; }
        /// <summary>Dictionary with system attributes changes</summary>
        public Dictionary<Guid, List<Guid>>? AttributesPersons { get; set; }
        /// <summary>List of location structures</summary>
        public List<LocationStructure>? LocationStructures { get; set; }
        /// <summary>Dictionary with system attributes changes</summary>
        public Dictionary<Guid, List<Guid>>? AttributesLocationStructures { get; set; }
        /// <summary>List of organizational structures</summary>
        public List<OrganizationalStructure>? OrganizationalStructures { get; set; }
        /// <summary>Dictionary with system attributes changes</summary>
        public Dictionary<Guid, List<Guid>>? AttributesOrganizationalStructures { get; set; }

        /// <summary>List of attributes values</summary>
        public List<IssueAttributeValue> AttributeValues { get; set; }

        /// <summary>Last comment</summary>
        public IssueComment? LastComment { get; set; }

        /// <summary>List of issue relations</summary>
        public List<IssueRelation> IssueRelationIssue { get; set; }
        /// <summary>List of issue relations</summary>
        public List<IssueRelation> IssueRelationParentIssue { get; set; }

        public List<IssueWorkLog>? WorkLog { get; set; }

        /// <summary>Issue history</summary>
        public List<IssueHistory>? History { get; set; }

        /// <summary>List of tags on the issue</summary>
        public List<IssueTag>? Tags { get; set; }

        /// <summary>Changes to the issue</summary>
        public List<AttributeChange> Changes
        {
            // Returns the live internal list, not a copy, so a caller that adds to or clears it
            // changes the issue's recorded change log.
            get { return changes; }
        }

        /// <summary>Removed by user id</summary>
        public Guid? RemovedById { get; set; }
        public UserIdentity? RemovedBy { get; set; }
        public DateTime? RemovedDate { get; set; }

        /// <summary>Has new comment</summary>
        public bool HasNewComment { get; set; }
        /// <summary>Issue closed from web date</summary>
        public DateTime? ClosedDate { get; set; }
        /// <summary>Issue canceled from web date</summary>
        public DateTime? CanceledDate { get; set; }

        //Confirmation
        public Guid? ConfirmedBy { get; set; }
        /// <summary>
        /// A non-null ConfirmationDate alone makes IsConfirmed and IsClosedOrConfirmed true.
        /// ConfirmedBy and ConfirmationType are not checked by those methods.
        /// </summary>
        public DateTime? ConfirmationDate { get; set; }
        public int? ConfirmationType { get; set; }

        //Unconfirmation
        public Guid? UnconfirmedById { get; set; }
        public DateTime? UnconfirmedDate { get; set; }

        //Comment
        public Guid? LastCommentUserIdentityId { get; set; }
        public DateTime? LastCommentDate { get; set; }

        //Workflow
        public Guid? WorkflowId { get; set; }
        public Guid? WorkflowStageId { get; set; }
        public Guid? WorkflowFormId { get; set; }

        // - Jira Export
        /// <summary>External key to sync the Issue from Jira issue tracker</summary>
        public string? ExternalKey { get; set; }
        /// <summary>Temporary store for jira id of export Issue to Jira issue tracker</summary>
        public string? ExternalKeyTemporary { get; set; }
        /// <summary>Issue Id of Issue in Jira issue tracker</summary>
        public string? JiraIssueId { get; set; }
        /// <summary>Issue transferred by user</summary>
        public Guid? JiraTransferredById { get; set; }
        /// <summary>Issue transferred in project</summary>
        public Guid? JiraProjectId { get; set; }

        // --- Questionnaire
        /// <summary>List of knowledge base questionnaire post ids</summary>
        public List<Guid>? KnowledgeBasePosts { get; set; }

        /// <summary>
        /// Creates seven lists up front so callers can add to them without null checks. Other
        /// collections, such as Assets, Tags or AssigneePersons, stay null until their Update
        /// method or a caller creates them.
        /// </summary>
        public Issue()
        {
            AttributeValues = new List<IssueAttributeValue>();
            CostCenters = new List<CostCenter>();
            Documents = new List<Document>();
            IssueRelationIssue = new List<IssueRelation>();
            FileAttachments = new List<FileResource>();
            IssueRelationParentIssue = new List<IssueRelation>();
            Persons = new List<Person>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the same seven lists exist before Id
        /// is assigned.
        /// </summary>
        public Issue(Guid issueId) : this()
        {
            Id = issueId;
        }


        /// <summary>
        /// The change log that ChangeAttribute appends to. MemberwiseClone copies this reference,
        /// so a Clone or DeepCopy writes its tracked changes into the same list as the original.
        /// </summary>
        List<AttributeChange> changes = new List<AttributeChange>();



        /// <summary>
        /// Unlike the set-syncing updaters below, this only appends. Each id becomes a new Issue
        /// stub holding just that Id, nothing is removed, and an id already present is added again.
        /// Example: Issues [X] with ids {X, Y} ends as [X, X, Y].
        /// </summary>
        public void UpdateIssues(IEnumerable<Guid> issueIds)
        {
            if (Issues == null)
            {
                Issues = new List<Issue>(); ;
            }
            foreach (var issueId in issueIds)
            {
                // The stub is built by the parameterless constructor, so it carries its own empty
                // lists and its own empty change log.
                Issues.Add(new Issue
                {
                    Id = issueId
                });
            }
        }

        /// <summary>
        /// Uses the same append-only rule as UpdateIssues, for the ChildIssues list that the
        /// IssueChildIssue code feeds.
        /// </summary>
        public void UpdateChildIssues(IEnumerable<Guid> issueIds)
        {
            if (ChildIssues == null)
            {
                ChildIssues = new List<Issue>(); ;
            }
            foreach (var issueId in issueIds)
            {
                ChildIssues.Add(new Issue
                {
                    Id = issueId
                });
            }
        }

        /// <summary>
        /// Uses the same append-only rule as UpdateIssues, for the ParentIssues list that the
        /// IssueParentIssue code feeds.
        /// </summary>
        public void UpdateParentIssues(IEnumerable<Guid> issueIds)
        {
            if (ParentIssues == null)
            {
                ParentIssues = new List<Issue>(); ;
            }
            foreach (var issueId in issueIds)
            {
                ParentIssues.Add(new Issue
                {
                    Id = issueId
                });
            }
        }

        /// <summary>
        /// Syncs Documents to exactly the given ids. Ids not yet present are added as stubs holding
        /// only Id, entries whose Id is absent are removed, and matching entries keep their loaded
        /// objects. Example: Documents [A, B] with ids {B, C} ends as [B, C], where B is the
        /// original object and C is a new stub.
        /// </summary>
        public void UpdateDocuments(IEnumerable<Guid> documentIds)
        {

            if (Documents == null)
            {
                Documents = new List<Document>();
            }

            // newList is deferred, so each Any runs against Documents as it grows during the add
            // loop, and a repeated input id is added only once. The input is enumerated several
            // times, once here and once per existing document below, so it must be re-enumerable.
            var newList = documentIds.Where(i => !Documents.Any(d => d.Id == i));
            // Materialised with ToList before any removal, because removing from Documents while a
            // lazy query still walks that list would throw.
            var deleteList = Documents.Where(d => !documentIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                Documents.Add(new Document
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                // Each entry comes from the list itself, so Remove finds it again and drops it.
                Documents.Remove(e);
            }

        }

        /// <summary>
        /// Applies the same set sync as UpdateDocuments to ServiceCompanies, using Organization
        /// stubs. The IssueServiceCompanies code calls it.
        /// </summary>
        public void UpdateServiceCompanies(IEnumerable<Guid> serviceComaniesIds)
        {

            if (ServiceCompanies == null)
            {
                ServiceCompanies = new List<Organization>();
            }

            var newList = serviceComaniesIds.Where(i => !ServiceCompanies.Any(d => d.Id == i));
            var deleteList = ServiceCompanies.Where(d => !serviceComaniesIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                ServiceCompanies.Add(new Organization
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                ServiceCompanies.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to Organizations. The IssueOrganization code calls it with the
        /// full new id set.
        /// </summary>
        public void UpdateOrganizations(IEnumerable<Guid> organizationsIds)
        {
            if (Organizations == null)
            {
                Organizations = new List<Organization>();
            }

            var newList = organizationsIds.Where(i => !Organizations.Any(d => d.Id == i));
            var deleteList = Organizations.Where(d => !organizationsIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                Organizations.Add(new Organization
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                Organizations.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to assignees. Surviving entries keep their places and new
        /// stubs are appended, so AssigneePersonsId then reads a survivor first. Example: [P1, P2]
        /// with ids {P2, P3} ends as [P2, P3], and AssigneePersonsId is P2's Id.
        /// </summary>
        public void UpdateAssigneePerson(IEnumerable<Guid> assigneePersonIds)
        {
            if (AssigneePersons == null)
            {
                AssigneePersons = new List<Person>();
            }

            var newList = assigneePersonIds.Where(i => !AssigneePersons.Any(d => d.Id == i));
            var deleteList = AssigneePersons.Where(d => !assigneePersonIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                AssigneePersons.Add(new Person
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                AssigneePersons.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to ObserverPersons, adding Person stubs for new ids and
        /// removing persons whose Id is not given.
        /// </summary>
        public void UppdateObserverPersons(IEnumerable<Guid> observerIds)
        {
            if (ObserverPersons == null)
            {
                ObserverPersons = new List<Person>();
            }
            var newList = observerIds.Where(x => !ObserverPersons.Any(y => y.Id == x));
            var deleteList = ObserverPersons.Where(x => !observerIds.Any(y => x.Id == y)).ToList();

            foreach (var id in newList)
            {
                ObserverPersons.Add(new Person
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                ObserverPersons.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to ObserverGroups, using UserGroup stubs keyed by Id.
        /// </summary>
        public void UpdateObserverGroups(IEnumerable<Guid> observerGroupIds)
        {
            if (ObserverGroups == null)
            {
                ObserverGroups = new List<UserGroup>();
            }
            var newList = observerGroupIds.Where(x => !ObserverGroups.Any(y => y.Id == x));
            var deleteList = ObserverGroups.Where(x => !observerGroupIds.Any(y => x.Id == y)).ToList();

            foreach (var id in newList)
            {
                ObserverGroups.Add(new UserGroup
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                ObserverGroups.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same sync over plain Guids instead of stub objects. Remove drops the first
        /// equal Guid, so a value held twice but absent from the input appears twice in deleteList
        /// and both copies go. Example: [A, A] with no ids ends empty.
        /// </summary>
        public void UpdateKnowledgeBasePosts(IEnumerable<Guid> postsIds)
        {
            if (KnowledgeBasePosts == null)
            {
                KnowledgeBasePosts = new List<Guid>();
            }

            var newList = postsIds.Where(x => !KnowledgeBasePosts.Any(y => y == x));
            var deleteList = KnowledgeBasePosts.Where(x => !postsIds.Any(y => x == y)).ToList();

            foreach (var id in newList)
            {
                KnowledgeBasePosts.Add(id);
            }

            foreach (var e in deleteList)
            {
                KnowledgeBasePosts.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to ReporterOrganizationContacts, adding Contact stubs for new
        /// ids.
        /// </summary>
        public void UppdateReporterOrganizationContacts(IEnumerable<Guid> contactIds)
        {

            if (ReporterOrganizationContacts == null)
            {
                ReporterOrganizationContacts = new List<Contact>();
            }
            var newList = contactIds.Where(x => !ReporterOrganizationContacts.Any(y => y.Id == x));
            var deleteList = ReporterOrganizationContacts.Where(x => !contactIds.Any(y => x.Id == y)).ToList();

            foreach (var id in newList)
            {
                ReporterOrganizationContacts.Add(new Contact
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                ReporterOrganizationContacts.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to CostCenters. CostCentersId then reads the first remaining
        /// entry.
        /// </summary>
        public void UpdateCostCenters(IEnumerable<Guid> costCenterIds)
        {
            if (CostCenters == null)
            {
                CostCenters = new List<CostCenter>();
            }

            var newList = costCenterIds.Where(i => !CostCenters.Any(d => d.Id == i));
            var deleteList = CostCenters.Where(d => !costCenterIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                CostCenters.Add(new CostCenter
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                CostCenters.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to Products, adding Product stubs for new ids.
        /// </summary>
        public void UpdateProducts(IEnumerable<Guid> productIds)
        {
            if (Products == null)
            {
                Products = new List<Product>();
            }

            var newList = productIds.Where(i => !Products.Any(d => d.Id == i));
            var deleteList = Products.Where(d => !productIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                Products.Add(new Product
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                Products.Remove(e);
            }
        }

        /// <summary>
        /// Applies the same set sync to Projects, adding Project stubs for new ids.
        /// </summary>
        public void UpdateProjects(IEnumerable<Guid> projectIds)
        {
            if (Projects == null)
            {
                Projects = new List<Project>();
            }

            var newList = projectIds.Where(i => !Projects.Any(d => d.Id == i));
            var deleteList = Projects.Where(d => !projectIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                Projects.Add(new Project
                {
                    Id = id
                });
            }
            foreach (var e in deleteList)
            {
                Projects.Remove(e);
            }
        }

        /// <summary>
        /// Replaces, rather than merges, the id list stored under attributeId and leaves other
        /// attributes' lists untouched. Example: {K1: [A]} with ids {B, C} for K1 gives {K1: [B,
        /// C]}. ToList stores a new list, so later changes to the caller's collection do not carry
        /// over, and a null input throws ArgumentNullException.
        /// </summary>
        public void UpdateAttributesPersons(IEnumerable<Guid> personIds, Guid attributeId)
        {
            if (AttributesPersons == null)
            {
                AttributesPersons = new Dictionary<Guid, List<Guid>>();
            }

            if (AttributesPersons.ContainsKey(attributeId))
            {
                AttributesPersons[attributeId] = personIds.ToList();
            }
            else
            {
                AttributesPersons.Add(attributeId, personIds.ToList());
            }
        }

        /// <summary>
        /// Uses the same replace-per-attribute rule as UpdateAttributesPersons, for location
        /// structure ids.
        /// </summary>
        public void UpdateAttributesLocationStructures(IEnumerable<Guid> locationStructureIds, Guid attributeId)
        {
            if (AttributesLocationStructures == null)
            {
                AttributesLocationStructures = new Dictionary<Guid, List<Guid>>();
            }

            if (AttributesLocationStructures.ContainsKey(attributeId))
            {
                AttributesLocationStructures[attributeId] = locationStructureIds.ToList();
            }
            else
            {
                AttributesLocationStructures.Add(attributeId, locationStructureIds.ToList());
            }
        }

        /// <summary>
        /// Uses the same replace-per-attribute rule as UpdateAttributesPersons, for organizational
        /// structure ids.
        /// </summary>
        public void UpdateAttributesOrganizationalStructures(IEnumerable<Guid> organizationalStructureIds, Guid attributeId)
        {
            if (AttributesOrganizationalStructures == null)
            {
                AttributesOrganizationalStructures = new Dictionary<Guid, List<Guid>>();
            }

            if (AttributesOrganizationalStructures.ContainsKey(attributeId))
            {
                AttributesOrganizationalStructures[attributeId] = organizationalStructureIds.ToList();
            }
            else
            {
                AttributesOrganizationalStructures.Add(attributeId, organizationalStructureIds.ToList());
            }
        }

        /// <summary>
        /// Runs the set sync keyed on TagId instead of Id. New tags become IssueTag rows with only
        /// TagId set, and rows whose TagId is not in the input are removed.
        /// </summary>
        public void UpdateTags(IEnumerable<Guid> tagIds)
        {
            if (Tags == null)
            {
                Tags = new List<IssueTag>();
            }
            var newList = tagIds.Where(i => !Tags.Any(d => d.TagId == i));
            var deleteList = Tags.Where(d => !tagIds.Any(i => d.TagId == i)).ToList();

            foreach (var id in newList)
            {
                Tags.Add(new IssueTag
                {
                    TagId = id
                });
            }

            foreach (var e in deleteList)
            {
                Tags.Remove(e);
            }
        }

        /// <summary>
        /// Runs the same sync as UpdateDocuments, except that newList is materialised before the
        /// adds, so a repeated input id yields one stub per occurrence. Example: with no
        /// attachments, ids {F, F} add two stubs with Id F.
        /// </summary>
        public void UpdateAttachments(IEnumerable<Guid> attachmentIds)
        {
            if (FileAttachments == null)
            {
                FileAttachments = new List<FileResource>();
            }

            var newList = attachmentIds.Where(i => !FileAttachments.Any(d => d.Id == i)).ToList();
            var deleteList = FileAttachments.Where(d => !attachmentIds.Any(i => d.Id == i)).ToList();

            foreach (var id in newList)
            {
                FileAttachments.Add(new FileResource
                {
                    Id = id
                });
            }

            foreach (var e in deleteList)
            {
                FileAttachments.Remove(e);
            }
        }

        /// <summary>
        /// Syncs Assets and so changes what AssetsId returns. UpdateAttributeValue does not call
        /// this method.
        /// </summary>
        public void UpdateAssets(IEnumerable<Guid> assetIds)
        {
            if (Assets == null)
            {
                Assets = new List<Asset>();
            }

            var newList = assetIds.Where(i => !Assets.Any(c => c.Id == i));
            var delList = Assets.Where(c => !assetIds.Any(i => c.Id == i)).ToList();

            foreach (var id in newList)
            {
                Assets.Add(new Asset
                {
                    Id = id
                });
            }

            foreach (var e in delList)
            {
                Assets.Remove(e);
            }
        }

        /// <summary>
        /// Syncs ConfigurationItems and so changes what ConfigurationItemsId returns. The
        /// IssueConfigurationItems code in UpdateAttributeValue uses the dictionary variant
        /// instead.
        /// </summary>
        public void UpdateConfigurationItems(IEnumerable<Guid> ciIds)
        {
            if (ConfigurationItems == null)
            {
                ConfigurationItems = new List<ConfigurationItem>();
            }

            var newList = ciIds.Where(i => !ConfigurationItems.Any(c => c.Id == i));
            var delList = ConfigurationItems.Where(c => !ciIds.Any(i => c.Id == i)).ToList();

            foreach (var id in newList)
            {
                ConfigurationItems.Add(new ConfigurationItem
                {
                    Id = id
                });
            }

            foreach (var e in delList)
            {
                ConfigurationItems.Remove(e);
            }
        }

        /// <summary>
        /// Replaces the asset id list stored under this attribute definition Id, in the same way as
        /// UpdateAttributesPersons.
        /// </summary>
        public void UpdateAttributesAssets(IEnumerable<Guid> assetds, Guid attributeId)
        {
            if (AttributesAssets == null)
            {
                AttributesAssets = new Dictionary<Guid, List<Guid>>();
            }

            if (AttributesAssets.ContainsKey(attributeId))
            {
                AttributesAssets[attributeId] = assetds.ToList();
            }
            else
            {
                AttributesAssets.Add(attributeId, assetds.ToList());
            }
        }

        /// <summary>
        /// Replaces the configuration item id list stored under this attribute definition Id, in
        /// the same way as UpdateAttributesPersons.
        /// </summary>
        public void UpdateAttributesConfigurationItems(IEnumerable<Guid> ciIds, Guid attributeId)
        {
            if (AttributesConfigurationItems == null)
            {
                AttributesConfigurationItems = new Dictionary<Guid, List<Guid>>();
            }

            if (AttributesConfigurationItems.ContainsKey(attributeId))
            {
                AttributesConfigurationItems[attributeId] = ciIds.ToList();
            }
            else
            {
                AttributesConfigurationItems.Add(attributeId, ciIds.ToList());
            }
        }

        /// <summary>
        /// Returns the current value for one of seven string-typed system codes, checked in turn. A
        /// listed code can still yield null when its property is unset. Any other code, for example
        /// IssueDueDate, falls through to the empty-string return.
        /// </summary>
        public string GetSystemAttributeStringValue(Guid attributeCode)
        {
            if (attributeCode == SystemAttributeCode.IssueSubject)
            {
                return this.Subject;
            }
            else if (attributeCode == SystemAttributeCode.IssueDescription)
            {
                return this.Description;
            }
            else if (attributeCode == SystemAttributeCode.IssueReporterEmail)
            {
                return this.ReporterEmail;
            }
            else if (attributeCode == SystemAttributeCode.IssueReporterPhoneNumber)
            {
                return this.ReporterPhoneNumber;
            }
            else if (attributeCode == SystemAttributeCode.IssueReporterLocation)
            {
                return this.ReporterLocation;
            }
            else if (attributeCode == SystemAttributeCode.IssueReporterCostCenter)
            {
                return this.ReporterCostCenter;
            }
            else if (attributeCode == SystemAttributeCode.IssueExternalKey)
            {
                return this.ExternalKey;
            }

            // Returns an empty string, not null, for an unhandled code. A caller therefore cannot
            // tell an unhandled code from a listed attribute whose value is empty.
            return "";
        }

        /// <summary>
        /// Applies one DTO value by comparing the definition's SystemAttributeCode with each known
        /// code in order, and the first match wins. Scalar codes assign a property, and list codes
        /// pass IdValueList to an updater as the full new set. Anything unmatched reaches the final
        /// else, which stores the value in AttributeValues and logs it under the definition Id.
        /// orderIndex is written only on rows that this call creates.
        /// </summary>
        public void UpdateAttributeValue(AttributeDefinition attributeDefinition, AttributeValueForManipulationDto item, int orderIndex)
        {
            if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueType)
            {
                // IssueTypeId is a plain auto-property, so this assignment records no change,
                // unlike the category and status branches below.
                this.IssueTypeId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCategory)
            {
                this.IssueCategoryId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueStatus)
            {
                this.IssueStatusId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus)
            {
                // The close-status code writes the same IssueStatusId as the status code, and the
                // setter logs it under IssueStatus.
                this.IssueStatusId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssuePriority)
            {
                this.IssuePriorityId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueUrgency)
            {
                this.IssueUrgencyId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueImpact)
            {
                this.IssueImpactId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueSubject)
            {
                this.Subject = item.StringValue;
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterEmail)
            {
                this.ReporterEmail = item.StringValue;
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterPhoneNumber)
            {
                // ReporterPhoneNumber is a plain property, so this branch changes the value
                // without logging anything.
                this.ReporterPhoneNumber = item.StringValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueDescription)
            {
                // Goes through the Description setter, which also refreshes DescriptionPlainText
                // after a real change.
                this.Description = item.StringValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueDueDate)
            {
                this.DueDate = item.DateTimeValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueDueDateSLA)
            {
                this.DueDateSLA = item.DateTimeValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueSuspendedToDate)
            {
                this.SuspendedToDate = item.DateTimeValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporter)
            {
                // Uses IdValue when present, otherwise the first element of IdValueList. The Cast
                // to Guid? makes an empty list give null instead of Guid.Empty. Example: IdValue
                // null and IdValueList [G1, G2] sets ReporterId to G1. If both IdValue and
                // IdValueList are null, Cast throws.
                this.ReporterId = item.IdValue != null ? item.IdValue : item.IdValueList.Cast<Guid?>().FirstOrDefault();
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipient)
            {
                // Uses the same IdValue-then-first-list-element rule as the reporter branch,
                // through the tracked ServiceRecipientId setter.
                this.ServiceRecipientId = item.IdValue != null ? item.IdValue : item.IdValueList.Cast<Guid?>().FirstOrDefault();
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientLocationStructure)
            {
                // Plain auto-property, so no change entry is recorded for the recipient's
                // structure Ids.
                this.ServiceRecipientLocationStructureId = item.IdValue;
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientOrganizationalStructure)
            {
                this.ServiceRecipientOrganizationalStructureId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueDocuments)
            {
                // The list becomes the full new set of documents, so an empty IdValueList removes
                // every document.
                this.UpdateDocuments(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCostCenters)
            {
                this.UpdateCostCenters(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssuePersons)
            {
                // Persons go to the per-attribute dictionary keyed by this definition's Id, not to
                // the Persons list, so several person attributes can each keep their own ids.
                this.UpdateAttributesPersons(item.IdValueList, attributeDefinition.Id);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueProducts)
            {
                this.UpdateProducts(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueProjects)
            {
                this.UpdateProjects(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueTags)
            {
                this.UpdateTags(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueIssue)
            {
                // Issue links are appended, not synced, so sending the same list twice doubles the
                // stubs.
                this.UpdateIssues(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueChildIssue)
            {
                this.UpdateChildIssues(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueParentIssue)
            {
                this.UpdateParentIssues(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueServiceCompanies)
            {
                this.UpdateServiceCompanies(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueOrganization)
            {
                this.UpdateOrganizations(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterEmail)
            {
                this.ReporterEmail = item.StringValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterPhoneNumber)
            {
                this.ReporterPhoneNumber = item.StringValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganization)
            {
                this.ReporterOrganizationId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterLocation)
            {
                this.ReporterLocation = item.StringValue;
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterLocationStructure)
            {
                this.ReporterLocationStructureId = item.IdValue;
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterCostCenter)
            {
                this.ReporterCostCenter = item.StringValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAttachments)
            {
                this.UpdateAttachments(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssets)
            {
                // Asset ids are stored per definition in AttributesAssets. The Assets list and
                // AssetsId are left as they were.
                this.UpdateAttributesAssets(item.IdValueList, attributeDefinition.Id);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems)
            {
                this.UpdateAttributesConfigurationItems(item.IdValueList, attributeDefinition.Id);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup)
            {
                // Tracked setter: the change is logged under IssueAssigneeGroup only when the
                // group Id differs.
                this.AssigneeGroupId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueObserverGroup)
            {
                this.UpdateObserverGroups(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson)
            {
                this.UpdateAssigneePerson(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueObserverPerson)
            {
                // Observer persons are synced to exactly IdValueList, so ids left out are removed.
                this.UppdateObserverPersons(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganizationContact)
            {
                // Reporter organization contacts are synced to exactly IdValueList, so ids left
                // out are removed.
                this.UppdateReporterOrganizationContacts(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueCommunicationChannel)
            {
                this.CommunicationChannelId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueLocationStructure)
            {
                this.UpdateAttributesLocationStructures(item.IdValueList, attributeDefinition.Id);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueOrganizationalStructure)
            {
                this.UpdateAttributesOrganizationalStructures(item.IdValueList, attributeDefinition.Id);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueComment)
            {
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterUserGroup)
            {
                this.ReporterUserGroupId = item.IdValue;
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueKnowledgeBasePost)
            {
                // Knowledge base post ids are synced as plain Guids to exactly IdValueList.
                this.UpdateKnowledgeBasePosts(item.IdValueList);
            }

            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueWorkLogType)
            {
                // Nullable Guid ToString gives an empty string when IdValue is null, so val holds
                // either the Guid text or an empty string.
                string val = item.IdValue.ToString() ?? "";
                // Reuses the existing row for this AttributeId when there is one. Otherwise it
                // builds a row with a fresh Id and the issue's DralaDexId, which joins
                // AttributeValues only in the branch below.
                var vmodel = AttributeValues.FirstOrDefault(c => c.AttributeId == item.AttributeId) ?? (new IssueAttributeValue
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this.DralaDexId
                });
                // The old text is captured before it is overwritten, so UpdateAttribute can
                // compare old and new. Only this local copy is passed by ref, and the row's
                // StringValue is set directly on the following lines.
                var beforeStringValue = vmodel.StringValue;
                vmodel.AttributeId = item.AttributeId;
                vmodel.DataType = (AttributeDataType)item.DataType;
                vmodel.StringValue = val;
                // The row is new exactly when no row with this AttributeId exists yet; it then
                // gets orderIndex and a Create entry. Otherwise an Update entry is logged only if
                // the text changed. Both kinds of entry carry the definition Id instead of a
                // system code.
                if (!AttributeValues.Any(c => c.AttributeId == item.AttributeId))
                {
                    vmodel.OrderIndex = orderIndex;
                    AttributeValues.Add(vmodel);
                    AddAttribute(val, SystemAttributeAdditionalData: attributeDefinition.Id);
                }
                else
                {
                    UpdateAttribute(ref beforeStringValue, val, SystemAttributeAdditionalData: attributeDefinition.Id);
                }
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAuthorAgent)
            {
                this.AuthorAgentId = item.IdValue;
            }
            else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueExternalKey)
            {
                // ExternalKey is a plain property, so this branch does not log the change.
                this.ExternalKey = item.StringValue;
            }

            else
            {
                // The reservation, planned-change, archive and all-day codes set their typed
                // property here and then also fall through to the generic storage below. A
                // definition whose code matches no branch reaches that storage directly.
                if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReservationTo)
                {
                    this.IssueReservationTo = item.DateTimeValue;
                }
                else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReservationFrom)
                {
                    this.IssueReservationFrom = item.DateTimeValue;
                }
                else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReservationDate)
                {
                    this.IssueReservationDate = item.DateTimeValue;
                }
                else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssuePlannedChangeDate)
                {
                    this.PlannedChangeDate = item.DateTimeValue;
                }
                else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueArchivedDate)
                {
                    this.ArchivedDate = item.DateTimeValue;
                }
                else if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueAllDayReservation)
                {
                    // A missing BitValue leaves the all-day flag as it was instead of resetting it
                    // to false.
                    if (item.BitValue.HasValue)
                    {
                        this.IssueAllDayReservation = item.BitValue.Value;
                    }
                }

                // Non-select controls keep one AttributeValues row per attribute. Single- and
                // multi-select controls keep one row per chosen value, handled by the two branches
                // that follow. Select controls with any other data type get only the property
                // assignment above, if any.
                if (attributeDefinition.ControlType != AttributeControlType.MultiSelect &&
                    attributeDefinition.ControlType != AttributeControlType.SingleSelect)
                {
                    // Reuses the row for this AttributeId, or prepares a new one with a fresh Id
                    // and the issue's DralaDexId that is added only if none exists.
                    var vmodel = AttributeValues.FirstOrDefault(c => c.AttributeId == item.AttributeId) ?? (new IssueAttributeValue
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId
                    });

                    // Summarises the row's old value as the first non-null of bit, date,
                    // dictionary id, integer, decimal and string. strValue below uses the same
                    // order, so both sides describe the same kind of value. Example: a row holding
                    // DateTimeValue D and a DTO holding only StringValue "x" logs D's text
                    // changing to "x".
                    string? beforeStringValue = vmodel.BitValue?.ToString() ??
                        vmodel.DateTimeValue?.ToString() ??
                        vmodel.DictionaryValueId?.ToString() ??
                        vmodel.NumericValue?.ToString() ??
                        vmodel.DecimalValue?.ToString() ??
                        vmodel.StringValue?.ToString();

                    // Every typed field is overwritten, including with null, so a value of another
                    // type left from an earlier write is cleared.
                    vmodel.BitValue = item.BitValue;
                    vmodel.AttributeId = item.AttributeId;
                    vmodel.DataType = (AttributeDataType)item.DataType;
                    vmodel.DateTimeValue = item.DateTimeValue;
                    vmodel.DictionaryValueId = item.DictionaryValueId;
                    vmodel.NumericValue = item.NumericValue;
                    vmodel.StringValue = item.StringValue;
                    vmodel.DecimalValue = item.DecimalValue;

                    string? strValue = item.BitValue?.ToString() ??
                        item.DateTimeValue?.ToString() ??
                        item.DictionaryValueId?.ToString() ??
                        item.NumericValue?.ToString() ??
                        item.DecimalValue?.ToString() ??
                        item.StringValue?.ToString();

                    // A new row gets orderIndex and a Create entry; an existing row gets an Update
                    // entry only if the summary text changed. A new row whose summary is null logs
                    // nothing, because AddAttribute compares it against a null default.
                    if (!AttributeValues.Any(c => c.AttributeId == item.AttributeId))
                    {
                        vmodel.OrderIndex = orderIndex;
                        AttributeValues.Add(vmodel);
                        AddAttribute(strValue, SystemAttributeAdditionalData: attributeDefinition.Id);
                    }
                    else
                    {
                        UpdateAttribute(ref beforeStringValue, strValue, SystemAttributeAdditionalData: attributeDefinition.Id);
                    }
                }

                else if (attributeDefinition.DataType == AttributeDataType.DictionaryValue)
                {
                    // Rows to drop are this attribute's rows whose DictionaryValueId is not in the
                    // new DictionaryValueIds. A null list makes the ?? false apply, so every row
                    // of the attribute is dropped. The list is built before the adds, so rows
                    // added below are never in it.
                    var delList = AttributeValues.Where(c => c.AttributeId == item.AttributeId && !(item.DictionaryValueIds?.Any(y => y == c.DictionaryValueId) ?? false)).ToList();

                    // Each id either matches an existing row, which stays in place with no log
                    // entry, or becomes a new row with orderIndex and a Create entry holding the
                    // id text. A repeated id is added once, because the second pass finds the
                    // first row. Example: rows {d1, d2} and ids {d2, d3} add d3, then delete d1.
                    foreach (var id in item.DictionaryValueIds ?? new List<Guid>())
                    {
                        var ava = AttributeValues.FirstOrDefault(c => c.AttributeId == item.AttributeId && c.DictionaryValueId == id) ?? (new IssueAttributeValue
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = this.DralaDexId
                        });

                        ava.AttributeId = item.AttributeId;
                        ava.DataType = (AttributeDataType)item.DataType;
                        ava.DictionaryValueId = id;

                        var strValue = id.ToString();
                        if (!AttributeValues.Any(c => c.AttributeId == item.AttributeId && c.DictionaryValueId == id))
                        {
                            ava.OrderIndex = orderIndex;
                            AttributeValues.Add(ava);
                            AddAttribute(strValue, SystemAttributeAdditionalData: attributeDefinition.Id);
                        }
                    }

                    // Each removal logs a Delete entry whose ValueText, not PreviousValueText,
                    // holds the removed value, because RemoveAttribute passes it as the new value
                    // against a null default.
                    foreach (var e in delList)
                    {
                        var strValue = e.DictionaryValueId?.ToString();
                        this.AttributeValues.Remove(e);
                        RemoveAttribute(strValue, SystemAttributeAdditionalData: attributeDefinition.Id);
                    }

                }
                else if (attributeDefinition.DataType == AttributeDataType.String)
                {

                    // Runs the same set sync as the dictionary branch, but matches rows on
                    // StringValue with exact, case-sensitive equality. A null StringValueList
                    // deletes every row of the attribute.
                    var delList = AttributeValues.Where(c => c.AttributeId == item.AttributeId && !(item.StringValueList?.Any(y => c.StringValue == y) ?? false)).ToList();


                    foreach (var val in item.StringValueList ?? new List<string>())
                    {
                        var ava = AttributeValues.FirstOrDefault(c => c.AttributeId == item.AttributeId && c.StringValue == val) ?? (new IssueAttributeValue
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = this.DralaDexId
                        });

                        ava.AttributeId = item.AttributeId;
                        ava.DataType = (AttributeDataType)item.DataType;
                        ava.StringValue = val;
                        var strValue = val;

                        if (!AttributeValues.Any(c => c.AttributeId == item.AttributeId && c.StringValue == val))
                        {
                            ava.OrderIndex = orderIndex;
                            AttributeValues.Add(ava);
                            AddAttribute(strValue, SystemAttributeAdditionalData: attributeDefinition.Id);
                        }
                    }

                    foreach (var e in delList)
                    {
                        // A removed row whose StringValue is null logs nothing, because
                        // ChangeAttribute then compares null against null.
                        var strValue = e.StringValue;
                        this.AttributeValues.Remove(e);
                        RemoveAttribute(strValue, SystemAttributeAdditionalData: attributeDefinition.Id);
                    }

                }
            }
        }

        /// <summary>
        /// Logs a Delete entry by comparing the removed value against default(T). For reference
        /// types that default is null, so removing a null value logs nothing. The local beforeVal
        /// takes the ref write, so no field of the issue changes.
        /// </summary>
        private bool RemoveAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? SystemAttributeAdditionalData = null)
        {
            T beforeVal = default(T);
            return this.ChangeAttribute<T>(ref beforeVal, val, AttributeChangeType.Delete, systemAttributeCode, SystemAttributeAdditionalData);
        }

        /// <summary>
        /// Logs a Create entry the same way, against default(T). A null string logs nothing, while
        /// an empty string is logged with an empty ValueText.
        /// </summary>
        private bool AddAttribute<T>(T val, Guid? systemAttributeCode = null, Guid? SystemAttributeAdditionalData = null)
        {
            T beforeVal = default(T);
            return this.ChangeAttribute<T>(ref beforeVal, val, AttributeChangeType.Create, systemAttributeCode, SystemAttributeAdditionalData);
        }

        /// <summary>
        /// The caller's field is passed by ref. When ChangeAttribute finds a difference it logs the
        /// entry and stores newValue into that field; when the values are equal the field stays as
        /// it is and false is returned.
        /// </summary>
        private bool UpdateAttribute<T>(ref T oldValue, T newValue, Guid? systemAttributeCode = null, Guid? SystemAttributeAdditionalData = null)
        {
            return this.ChangeAttribute<T>(ref oldValue, newValue, AttributeChangeType.Update, systemAttributeCode, SystemAttributeAdditionalData);
        }

        /// <summary>
        /// Treats null-to-value, value-to-null and unequal non-null values as changes, and appends
        /// one AttributeChange with both values as text and the change type. Example: old "a" and
        /// new "b" log PreviousValueText "a" and ValueText "b", and the method returns true. Both
        /// null, or both "a", return false with nothing logged.
        /// </summary>
        private bool ChangeAttribute<T>(ref T oldValue, T newValue, AttributeChangeType changeType, Guid? systemAttributeCode = null, Guid? SystemAttributeAdditionalData = null)
        {
            // The && binds tighter than ||, so Equals is called only when oldValue is not null.
            // For non-nullable value types both null tests are false, and Equals alone decides.
            if ((oldValue == null && newValue != null) || (oldValue != null && newValue == null) || oldValue != null && !oldValue.Equals(newValue))
            {
                var item = new AttributeChange
                {
                    SystemAttributeCode = systemAttributeCode,
                    AttributeDefinitionId = SystemAttributeAdditionalData,
                    PreviousValueText = oldValue?.ToString(),
                    ValueText = newValue?.ToString(),
                    ChangeType = changeType
                };
                changes.Add(item);
                // Writes through the ref parameter. This is how tracked setters store their new
                // value, and they do so only after a real change.
                oldValue = newValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Regroups loaded select-control rows from one row per chosen value into one row per
        /// attribute: dictionary rows get DictionaryValueIds, and string rows get StringValueList.
        /// Example: rows (A, d1), (A, d2), (B, d3) become a row for A with [d1, d2] and a row for B
        /// with [d3], and the three originals are removed. Each row needs its Attribute navigation
        /// loaded, and each dictionary row its DictionaryValueId.
        /// </summary>
        public void MapDictionaryAttribute()
        {

            if (AttributeValues != null)
            {
                // Collects the distinct Ids of select attributes that have dictionary rows. The
                // deleteList on the next line captures the per-value rows before the grouped rows
                // are added, so the grouped rows are not removed.
                var dictionaryAttcribtes = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.DictionaryValue).Select(x => x.AttributeId).Distinct().ToList();
                var deleteList = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.DictionaryValue).ToList();
                foreach (var attId in dictionaryAttcribtes)
                {
                    // The grouped row takes its Attribute from the first row with that Id and
                    // leaves DictionaryValueId unset, since its values now live in
                    // DictionaryValueIds.
                    var model = new IssueAttributeValue
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId,
                        AttributeId = attId,
                        Attribute = AttributeValues.Where(x => x.AttributeId == attId)?.FirstOrDefault()?.Attribute,
                        DictionaryValueIds = AttributeValues
                                        .Where(x => x.AttributeId == attId)
                                        .Select(x => x.DictionaryValueId!.Value)
                                        .ToList()
                    };
                    model.DataType = model.Attribute.DataType;
                    AttributeValues.Add(model);
                }

                foreach (var item in deleteList)
                {
                    AttributeValues.Remove(item);
                }

                // Second pass: the same regrouping for select rows whose DataType is String,
                // collecting their StringValue texts into StringValueList in list order.
                var multiDictionaryAttcribtes = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.String).Select(x => x.AttributeId).Distinct().ToList();

                var multiDeleteList = AttributeValues.Where(x => (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect) && x.DataType == AttributeDataType.String).ToList();

                foreach (var attId in multiDictionaryAttcribtes)
                {
                    var model = new IssueAttributeValue
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = this.DralaDexId,
                        AttributeId = attId,
                        Attribute = AttributeValues.Where(x => x.AttributeId == attId)?.FirstOrDefault()?.Attribute,
                        StringValueList = AttributeValues
                                        .Where(x => x.AttributeId == attId)
                                        .Select(x => x.StringValue)
                                        .ToList()
                    };
                    model.DataType = model.Attribute.DataType;
                    AttributeValues.Add(model);
                }

                foreach (var item in multiDeleteList)
                {
                    AttributeValues.Remove(item);
                }
            }
        }

        /// <summary>
        /// Only the two dates decide the result. No status Id is consulted, so changing
        /// IssueStatusId alone does not change what this returns.
        /// </summary>
        public bool IsClosedOrConfirmed()
        {
            return this.ClosedDate != null || this.ConfirmationDate != null;
        }

        public bool IsConfirmed()
        {
            return this.ConfirmationDate != null;
        }

        public bool IsClosed()
        {
            return this.ClosedDate != null;
        }

        public bool IsArchived()
        {
            return this.ArchivedDate != null;
        }

        /// <summary>
        /// MemberwiseClone copies every field as it is, so navigation objects, lists, dictionaries
        /// and the changes log are shared with the original. Tracked setters on the copy log into
        /// that shared list.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Starts from the shallow Clone, then replaces navigation objects with their own Clone
        /// results and lists with new lists from ToList. The new lists hold the same element
        /// objects, so editing an element shows in both issues, while adding or removing one does
        /// not. Members not reassigned stay shared, among them the changes log, the Attributes
        /// dictionaries, KnowledgeBasePosts, ChildIssues, ParentIssues, Author and AuthorAgent.
        /// </summary>
        public Issue DeepCopy()
        {
            Issue copy = (Issue)this.Clone();
            // Navigation setters are untracked, so these reassignments add nothing to the shared
            // change log. A null navigation stays null through the ?. chain.
            copy.CommunicationChannel = (CommunicationChannel?)this.CommunicationChannel?.Clone();
            copy.IssueType = (IssueType?)this.IssueType?.Clone();
            copy.MailBoxConfiguration = (MailboxConfiguration?)this.MailBoxConfiguration?.Clone();
            copy.IssueCategory = (IssueCategory?)this.IssueCategory?.Clone();
            copy.IssueImpact = (IssueImpact?)this.IssueImpact?.Clone();
            copy.IssueUrgency = (IssueUrgency?)this.IssueUrgency?.Clone();
            copy.IssuePriority = (IssuePriority?)this.IssuePriority?.Clone();
            copy.IssueStatus = (IssueStatus?)this.IssueStatus?.Clone();
            copy.Reporter = (Person?)this.Reporter?.Clone();
            copy.ReporterOrganizationalStructure = (OrganizationalStructure?)this.ReporterOrganizationalStructure?.Clone();
            copy.ReporterLocationStructure = (LocationStructure?)this.ReporterLocationStructure?.Clone();
            copy.ReporterOrganization = (Organization?)this.ReporterOrganization?.Clone();
            copy.AuthorOrganization = (Organization?)this.AuthorOrganization?.Clone();
            copy.AssigneeGroup = (UserGroup?)this.AssigneeGroup?.Clone();
            // ToList gives the copy its own list holding the same Person objects, so
            // UpdateAssigneePerson on the copy does not change the original's list.
            copy.AssigneePersons = this.AssigneePersons?.ToList();
            copy.ObserverPersons = this.ObserverPersons?.ToList();
            copy.ObserverGroups = this.ObserverGroups?.ToList();
            copy.ReporterOrganizationContacts = this.ReporterOrganizationContacts?.ToList();
            copy.Organizations = this.Organizations?.ToList();
            copy.ServiceCompanies = this.ServiceCompanies?.ToList();
            copy.Organizations = this.Organizations?.ToList();
            copy.Documents = this.Documents?.ToList();
            copy.CostCenters = this.CostCenters?.ToList();
            copy.Products = this.Products?.ToList();
            copy.Projects = this.Projects?.ToList();
            copy.Issues = this.Issues?.ToList();
            copy.IssueSLA = this.IssueSLA?.ToList();
            copy.FileAttachments = this.FileAttachments?.ToList();
            copy.Assets = this.Assets?.ToList();
            copy.ConfigurationItems = this.ConfigurationItems?.ToList();
            copy.Persons = this.Persons?.ToList();
            copy.LocationStructures = this.LocationStructures?.ToList();
            copy.OrganizationalStructures = this.OrganizationalStructures?.ToList();
            // UpdateAttributeValue on the copy can add and remove rows without touching the
            // original's list. Editing a reused row, as its reuse paths do, changes that row in
            // both issues.
            copy.AttributeValues = this.AttributeValues?.ToList();
            copy.LastComment = (IssueComment?)this.LastComment?.Clone();
            copy.IssueRelationIssue = this.IssueRelationIssue?.ToList();
            copy.IssueRelationParentIssue = this.IssueRelationParentIssue?.ToList();
            copy.WorkLog = this.WorkLog?.ToList();
            copy.History = this.History?.ToList();
            copy.Tags = this.Tags?.ToList();
            copy.RemovedBy = (UserIdentity?)this.RemovedBy?.Clone();
            copy.ServiceRecipient = (Person?)this.ServiceRecipient?.Clone();
            copy.ReporterUserGroup = (UserGroup?)this.ReporterUserGroup?.Clone();
            return copy;
        }
    }
}
