/*
 * Central configuration item entity. It is a named item of one CI type that can stand for an
 * asset, person, license, document, organization, user group or virtual infrastructure element
 * through optional foreign keys. It carries custom attribute values and links to other items
 * through ConfigurationItemRelationEF rows, where it is either the parent or the child. Lifecycle
 * steps are kept as date-and-person pairs for archiving, liquidation and removal.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// The two relation collections carry [InverseProperty] because ConfigurationItemRelationEF
/// references this type twice, as parent and as child. Without the attribute, the pairing of each
/// collection with its reference would be ambiguous. No constructor sets the collections, so they
/// are null on a new instance until assigned.
/// </summary>
public class ConfigurationItemEF : HorizonEntityBase, IAttributeHolder<ConfigurationItemEF>, ISoftDeleteable
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string DisplayValue { get; set; }
    /// <summary>
    /// CITypeId is the only non-nullable Guid key in this class, so every item needs a CI type. All
    /// other links are optional.
    /// </summary>
    public Guid CITypeId { get; set; }
    public Guid? AssetId { get; set; }
    public Guid? PersonId { get; set; }
    public Guid? LicenseId { get; set; }
    public Guid? LicenseInventoryId { get; set; }
    public Guid? DocumentId { get; set; }
    public Guid? OrganizationId { get; set; }
    public Guid? UserGroupId { get; set; }
    public Guid? ManagedByPersonId { get; set; }
    public Guid? ManagedByUserGroupId { get; set; }
    public Guid? DomainControllerId { get; set; }
    /// <summary>
    /// Directory service fields hold the distinguished name and object Id as text, paired with the
    /// optional DomainControllerId.
    /// </summary>
    public string DirectoryServiceDn { get; set; }
    public string DirectoryServiceObjectId { get; set; }
    public string ObjectId { get; set; }
    public bool Disabled { get; set; }
    public bool Fixed { get; set; }
    /// <summary>
    /// Archiving, liquidation and removal each store a nullable date and the Id of the PersonEF
    /// involved. A null date means no such step is recorded.
    /// </summary>
    public DateTime? ArchivingDate { get; set; }
    public Guid? ArchivingById { get; set; }
    public DateTime? LiquidatedDate { get; set; }
    public Guid? LiquidatedById { get; set; }
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }
    public DateTime? DeploymentDate { get; set; }

    /// <summary>
    /// The X and Y coordinates are non-nullable decimals, so a new item starts at 0,0 until they
    /// are set.
    /// </summary>
    public decimal PositionX { get; set; }
    public decimal PositionY { get; set; }

    public AssetCITypeEF CIType { get; set; }
    public AssetEF Asset { get; set; }
    public PersonEF Person { get; set; }
    public Models.Licenses.LicenseEF License { get; set; }
    public Models.Licenses.LicenseInventoryEF LicenseInventory { get; set; }
    public DocumentEF Document { get; set; }
    public OrganizationEF Organization { get; set; }
    public UserGroupEF UserGroup { get; set; }
    public DomainControllerEF DomainController { get; set; }
    public PersonEF ManagedByPerson { get; set; }
    public UserGroupEF ManagedByUserGroup { get; set; }
    /// <summary>
    /// This single optional structure link is separate from the
    /// ConfigurationItemOrganizationalStructure collection, which joins the item to structures
    /// through rows of its own.
    /// </summary>
    public Guid? OrganizationalStructureId { get; set; }
    public OrganizationalStructureEF OrganizationalStructure { get; set; }
    public Guid? LocationStructureId { get; set; }
    public LocationStructureEF LocationStructure { get; set; }
    public Guid? VInfrastructureElementId { get; set; }
    public Models.VMOrHost.VInfrastructureElementEF VInfrastructureElement { get; set; }
    public PersonEF ArchivingBy { get; set; }
    public PersonEF LiquidatedBy { get; set; }
    public PersonEF RemovedBy { get; set; }
    /// <summary>
    /// A strongly-typed collection of AttributeValueEF, using "ConfigurationItemEF" as the generic parameter.
    /// </summary>
    public ICollection<AttributeValueEF<ConfigurationItemEF>> AttributeValues { get; set; }

    /// <summary>
    /// Navigation property for configuration item relations where this CI is the child.
    /// </summary>
    [InverseProperty(nameof(ConfigurationItemRelationEF.ChildConfigurationItem))]
    public ICollection<ConfigurationItemRelationEF> ConfigurationItemRelationChildConfigurationItem { get; set; }

    /// <summary>
    /// Navigation property for configuration item relations where this CI is the parent.
    /// </summary>
    [InverseProperty(nameof(ConfigurationItemRelationEF.ParentConfigurationItem))]
    public ICollection<ConfigurationItemRelationEF> ConfigurationItemRelationParentConfigurationItem { get; set; }

    /// <summary>
    /// Navigation property for issue relations.
    /// </summary>
    public ICollection<IssueRelationEF> IssueRelation { get; set; }

    /// <summary>
    /// Join rows to organizational structures, each with its own optional creation date.
    /// </summary>
    public ICollection<ConfigurationItemOrganizationalStructureEF> ConfigurationItemOrganizationalStructure { get; set; }
    /// <summary>
    /// Schedule definitions are attached through ConfigurationItemScheduleEF join rows rather than
    /// by a direct key.
    /// </summary>
    public ICollection<ConfigurationItemScheduleEF> ConfigurationItemSchedules { get; set; }
}
