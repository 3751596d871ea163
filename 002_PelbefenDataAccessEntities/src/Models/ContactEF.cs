/*
 * Contact entity holding name, email, phone, address, fax and web fields, directory service
 * identifiers and an optional synchronization configuration. It also carries removal marks, links
 * to persons and organizations through ContactRelationEF, issue and document relations, and custom
 * attribute values.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public class ContactEF : HorizonEntityBase, IAttributeHolder<ContactEF>
{
    public ContactEF()
    {
        // Only ContactRelation is initialized here. IssueRelation, DocumentRelation and
        // AttributeValues stay null on a new contact until assigned.
        ContactRelation = new HashSet<ContactRelationEF>();
    }

    public string Name { get; set; }
    public string EmailAddress { get; set; }
    /// <summary>
    /// ProxyEmailAddresses is a single string, not a collection.
    /// </summary>
    public string ProxyEmailAddresses { get; set; }

    public string MobilePhone { get; set; }
    public string StationaryPhone { get; set; }

    public string AddressCity { get; set; }
    public string AddressStreet { get; set; }
    public string AddressZipCode { get; set; }
    public string AddressProvince { get; set; }
    public string AddressCountry { get; set; }
    public string Description { get; set; }

    public string DirectoryServiceDn { get; set; }
    public string DirectoryServiceObjectId { get; set; }
    public string ExternalKey { get; set; }

    /// <summary>
    /// The domain controller link and the synchronization configuration link are both optional.
    /// </summary>
    public Guid? DomainControllerId { get; set; }
    public bool Disabled { get; set; }
    public string FaxNumber { get; set; }
    public string WWWAddress { get; set; }

    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
    /// <summary>
    /// Removal is kept as a nullable date and the PersonEF who removed the contact.
    /// </summary>
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }

    public PersonEF RemovedBy { get; set; }

    public virtual ICollection<ContactRelationEF> ContactRelation { get; set; }
    public virtual ICollection<IssueRelationEF> IssueRelation { get; set; }
    public virtual ICollection<DocumentRelationEF> DocumentRelation { get; set; }

    public DomainControllerEF DomainController { get; set; }
    public DirectoryServiceSynchronizationConfigurationEF DirectoryServiceSynchronizationConfiguration { get; set; }

    /// <summary>
    /// A strongly-typed collection of AttributeValueEF.
    /// </summary>
    public ICollection<AttributeValueEF<ContactEF>> AttributeValues { get; set; }
}
