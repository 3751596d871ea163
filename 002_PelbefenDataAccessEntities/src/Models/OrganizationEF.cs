/*
 * Describes an organization: registry identifiers, a flat set of address columns, a required type
 * and an optional logo file, plus navigation collections to the people, structures, relations,
 * documents and issues tied to it. The constructor fills OrganizationPerson and
 * OrganizationalStructure with empty sets, so a new instance can take members before saving. The
 * other collections stay null until they are loaded or assigned. The two document collections
 * carry InverseProperty because DocumentEF refers to an organization twice.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.DataAccess.Entities.ModelPartials;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class OrganizationEF : HorizonEntityBase, IAttributeHolder<OrganizationEF>
    {
	    public OrganizationEF()
		{
            OrganizationPerson = new HashSet<OrganizationPersonEF>();
            OrganizationalStructure = new HashSet<OrganizationalStructureEF>();
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public string NIP { get; set; }
        public string REGON { get; set; }
        public string KRS { get; set; }
        public string NationalIdNumber { get; set; }
        /// <summary>
        /// Non-nullable, so every organization references a type. A new instance holds Guid.Empty
        /// here until one is assigned.
        /// </summary>
        public Guid OrganizationTypeId { get; set; }
        /// <summary>
        /// Optional key for LogoFileResource; null leaves the organization without a logo.
        /// </summary>
        public Guid? LogoFileResourceId { get; set; }
        public string AddressCity { get; set; }
        public string AddressStreet { get; set; }
        public string AddressZipCode { get; set; }
        public string AddressPropertyNumber { get; set; }
        public string AddressApartmentNumber { get; set; }
        public string AddressCommune { get; set; }
        public string AddressProvince { get; set; }
        public string AddressCounty { get; set; }
        public bool Disabled { get; set; }
        public string MemberEmailMask { get; set; }
        public string ExternalKey { get; set; }

        public FileResourceEF LogoFileResource { get; set; }

        public OrganizationTypeEF OrganizationType { get; set; }
        public ICollection<OrganizationPersonEF> OrganizationPerson { get; set; }
        public ICollection<OrganizationalStructureEF> OrganizationalStructure { get; set; }
        public ICollection<LocationStructureEF> LocationStructure { get; set; }
        public ICollection<ContactRelationEF> ContactRelation { get; set; }
        public ICollection<DocumentRelationEF> DocumentRelation { get; set; }
        public virtual ICollection<IssueRelationEF> IssueRelation { get; set; }
        public ICollection<OrganizationRelationEF> OrganizationRelationOrganization { get; set; }

        /// <summary>
        /// DocumentEF has both SenderOrganization and RecipientOrganization pointing at an
        /// organization. Without this attribute EF could not tell which of them this collection
        /// pairs with.
        /// </summary>
        [InverseProperty(nameof(DocumentEF.SenderOrganization))]
        public ICollection<DocumentEF> DocumentSender { get; set; }
        [InverseProperty(nameof(DocumentEF.RecipientOrganization))]
        public ICollection<DocumentEF> DocumentRecipient { get; set; }
        public ICollection<IssueEF> IssueReporter { get; set; }

		public ICollection<AttributeValueEF<OrganizationEF>> AttributeValues { get; set; }
	}
}
