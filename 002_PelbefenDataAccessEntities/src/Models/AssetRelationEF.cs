/*
 * Entity row linking an asset to other records. Every link is a nullable Guid paired with its
 * navigation, so one row may point to a parent asset, a document, an organizational structure, a
 * file, an organization, a relation context, or any mix of them, and carries an optional creation
 * date.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class AssetRelationEF : HorizonEntityBase
{
    public Guid? AssetId { get; set; }
    public AssetEF? Asset { get; set; }
    public Guid? ParentAssetId { get; set; }
    public AssetEF? ParentAsset { get; set; }
    public Guid? DocumentId { get; set; }
    public DocumentEF? Document { get; set; }
    public Guid? OrganizationalStructureId { get; set; }
    public OrganizationalStructureEF? OrganizationalStructure { get; set; }
    public Guid? FileAttachmentId { get; set; }
    public FileResourceEF? FileAttachment { get; set; }
    public Guid? OrganizationId { get; set; }
    public OrganizationEF? Organization { get; set; }
    public Guid? AssetRelationContextId { get; set; }
    public AssetRelationContextEF? AssetRelationContext { get; set; }
    public DateTime? CreatedDate { get; set; }
}
