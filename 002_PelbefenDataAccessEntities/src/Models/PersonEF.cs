/*
 * Models a person: name parts, identifiers, directory-service links, status flags, employment and
 * login dates, external keys and a photo. It also carries navigation collections to organizations,
 * identities, documents, issues, absences, duties, group memberships, deputies and attribute
 * values. The constructor creates empty sets for five of these collections, so a new person can
 * take links before saving; the rest stay null until loaded or assigned. Several collections carry
 * InverseProperty because the related type refers to a person more than once. FullName is derived
 * from the name fields on each read.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.DataAccess.Entities.ModelPartials;
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class PersonEF : HorizonEntityBase, IAttributeHolder<PersonEF>
    {
        public PersonEF()
        {
            OrganizationPerson          = new HashSet<OrganizationPersonEF>();
            UserIdentity                = new HashSet<UserIdentityEF>();
            PersonAbsences              = new HashSet<PersonAbsenceEF>();
            PersonSubstitutes           = new HashSet<PersonAbsenceEF>();
            PersonDuties                = new HashSet<PersonDutyEF>();
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Nullable and separate from DisplayName; FullName does not read it.
        /// </summary>
        public string? DisplayValue { get; set; }

        public string IdentificationNumber { get; set; }
        public string NationalIdNumber { get; set; }
        public byte? Gender { get; set; }
        public string DirectoryServiceDn { get; set; }
        public string DirectoryServiceObjectId { get; set; }
        public Guid? PhotoFileResourceId { get; set; }
        public Guid? DomainControllerId { get; set; }
        public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }

        /// <summary>
        /// Disabled and DisabledDate are independent columns, and nothing in this class keeps them
        /// in step.
        /// </summary>
        public bool Disabled { get; set; }
        public DateTime? DisabledDate { get; set; }

        public LanguageCode Language { get; set; }

        public string RedmineUserId { get; set; }

        /// <summary>
        /// Plain strings kept beside the UserIdentity and OrganizationPerson collections. This
        /// class does not derive them from those collections.
        /// </summary>
        public string UserLogins { get; set; }
        public string OrganizationalStructures { get; set; }

        public bool Absent { get; set; }
        public bool IsAgentServiceDesk { get; set; }
        public bool IsAgentManagement { get; set; }
        public bool BusinessApprover { get; set; }

        public DateTime? RemovedDate { get; set; }

        /// <summary>
        /// A self-reference: the remover is another PersonEF row keyed by RemovedById, and both
        /// members are nullable.
        /// </summary>
        public Guid? RemovedById { get; set; }
        public PersonEF RemovedBy { get; set; }

        public DateTime? EmploymentEnd { get; set; }

        public DateTime? EmploymentStart { get; set; }

        public DateTime? LastLoginDate { get; set; }
        public Guid? SystemCode { get; set; }

        public string ExternalKey { get; set; }
        public string ExternalName { get; set; }

        public string JiraUserId { get; set; }

        public string Notes { get; set; }

        public bool IsVIP { get; set; }
        public FileResourceEF PhotoFileResource { get; set; }
        public ICollection<ContactRelationEF> ContactRelation { get; set; }

        [InverseProperty(nameof(DocumentEF.Sender))]
        public ICollection<DocumentEF> DocumentSender { get; set; }
        [InverseProperty(nameof(DocumentEF.Recipient))]
        public ICollection<DocumentEF> DocumentRecipient { get; set; }
        public ICollection<DocumentRelationEF> DocumentRelation { get; set; }
        [InverseProperty(nameof(IssueRelationEF.Person))]
        public ICollection<IssueRelationEF> IssueRelation { get; set; }
        [InverseProperty(nameof(OrganizationPersonEF.Person))]
        public ICollection<OrganizationPersonEF> OrganizationPerson { get; set; }
        [InverseProperty(nameof(UserIdentityEF.Person))]
        public ICollection<UserIdentityEF> UserIdentity { get; set; }
        /// <summary>
        /// IssueEF refers to a person as Author, Reporter and ServiceRecipient. Naming each partner
        /// here keeps the three issue collections from being mixed up or rejected as ambiguous.
        /// </summary>
        [InverseProperty(nameof(IssueEF.Author))]
        public ICollection<IssueEF> IssueAuthor { get; set; }
        [InverseProperty(nameof(IssueEF.Reporter))]
        public ICollection<IssueEF> IssueReporter { get; set; }
        [InverseProperty(nameof(IssueEF.ServiceRecipient))]
        public ICollection<IssueEF> IssueServiceRecipient { get; set; }
        public DomainControllerEF DomainController { get; set; }
        public DirectoryServiceSynchronizationConfigurationEF DirectoryServiceSynchronizationConfiguration { get; set; }
        public ICollection<UserGroupMemberEF> UserGroupMember { get; set; }
        /// <summary>
        /// PersonAbsenceEF points at a person twice, as Person and Substitute. PersonAbsences
        /// gathers absences taken by this person; PersonSubstitutes gathers those where this person
        /// is the substitute.
        /// </summary>
        [InverseProperty(nameof(PersonAbsenceEF.Person))]
        public ICollection<PersonAbsenceEF> PersonAbsences { get; set; }
        [InverseProperty(nameof(PersonAbsenceEF.Substitute))]
        public ICollection<PersonAbsenceEF> PersonSubstitutes { get; set; }
        public ICollection<PersonDutyEF> PersonDuties { get; set; }
        /// <summary>
        /// DeputyManagerEF likewise has Manager and Deputy. DeputyManagers lists rows where this
        /// person is the manager; DeputedBy lists rows where this person is the deputy.
        /// </summary>
        [InverseProperty(nameof(DeputyManagerEF.Manager))]
        public ICollection<DeputyManagerEF> DeputyManagers { get; set; }
        [InverseProperty(nameof(DeputyManagerEF.Deputy))]
        public ICollection<DeputyManagerEF> DeputedBy { get; set; }
        public ICollection<AttributeValueEF<PersonEF>> AttributeValues { get; set; }

        public string? MidName { get; set; }

        /// <summary>
        /// Nullable collections that the constructor does not create, so check for null before
        /// adding.
        /// </summary>
        public ICollection<MobileDeviceTaskEF>? RequestedTasks { get; set; }
        public ICollection<ConfigurationOverrideEF>? ConfigurationOverrides { get; set; }
        public Guid? AgentConfigurationGroupId { get; set; }
        public ConfigurationGroupEF AgentConfigurationGroup { get; set; }
		/// <summary>
		/// Computed on every read and has no setter. A null or empty DisplayName falls through to
		/// concatenation, so FirstName A and LastName B give "A B". C# treats a null operand as
		/// empty, so a null FirstName with B gives " B", and two nulls give a single space.
		/// </summary>
		public string FullName
		{
			get
			{
				// If DisplayName is available, use it; otherwise combine first + last
				if (!string.IsNullOrEmpty(DisplayName))
					return DisplayName;
				return FirstName + " " + LastName;
			}
		}

	}
}
